/*
 * Talks to the game's web API from coroutines: login, sign-up, logout, account deletion, creating,
 * listing, fetching and saving players, posting trial results and reading version data. Most
 * routines follow one shape: reset the shared LastSuccess flag, raise RequestErrorEvent and stop
 * when the device has no network, otherwise build a request through ServerRequests with the stored
 * API token, yield until it completes, then set LastSuccess and parse the response or report the
 * error. Callers that need the outcome yield on a routine and then read LastSuccess. Players
 * fetched from the server are kept in PlayerDatas and handed to PersistentDataManager, and a
 * repeating timer set up in Start pushes the current player to the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace WELVAZA
{
    public class NetworkingManager : MonoBehaviour
    {
        /// <summary>
        /// Server primary key of the most recent player made by CreatePlayerRoutine, read from its
        /// response; stays -1 until a creation succeeds and keeps the previous value after a failed
        /// one.
        /// </summary>
        public int lastCreatedPlayerPk = -1;
        /// <summary>
        /// When true, Start schedules SaveCurrentPlayerData with InvokeRepeating, so with the
        /// default interval the first save runs 30 seconds after Start and then every 30 seconds.
        /// </summary>
        public bool SaveLoop = true;
        /// <summary>
        /// Used as both the first delay and the repeat rate; changing it after Start does not alter
        /// the loop already scheduled.
        /// </summary>
        public float SaveLoopInterval = 30f;
        // List of all players
        List<PlayerData> PlayerDatas = new List<PlayerData>();
        /// <summary>
        /// Shared by the request routines, so when two run at once it holds the outcome of
        /// whichever wrote it last; each resets it to false before sending so a stale true from an
        /// earlier call isn't read as success.
        /// </summary>
        public bool LastSuccess; // set for example in the coroutine so that requests can check is it successful
        /// <summary>
        /// Only the routines that build URLs from urlRoot depend on Start having run; the save, put
        /// and trial routines read gameSettings.ApiUrl directly at call time.
        /// </summary>
        private string urlRoot; // URL root to which route will be added
        /// <summary>
        /// Raw response text, not parsed here; stays empty until a version check succeeds.
        /// </summary>
        public string VersionCheckData = "";

        /// <summary>
        /// Optional; every raise is guarded by a null check, so leaving it unassigned only silences
        /// error reporting.
        /// </summary>
        public GameEvent RequestErrorEvent;
        /// <summary>
        /// Set before the reachability check and cleared only after a successful post, so after an
        /// offline or failed attempt InGameRetryRequest resends it instead of saving.
        /// </summary>
        TrialPerformance _latestTrialPerformance = null; // keep the trial performance to resend if connection isn't available    
        /// <summary>
        /// Optional logger on the same GameObject; every use is null-checked, so user-facing
        /// messages are skipped when it is missing.
        /// </summary>
        ConsoleLogger console;

        /// <summary>
        /// Resolves the API root, starts the optional save loop and caches the logger; routines
        /// using urlRoot rely on this having run.
        /// </summary>
        void Start()
        {
            // Fills urlRoot only if nothing has set it yet, so an earlier value wins over the game
            // settings.
            if (urlRoot == null)
            { urlRoot = PersistentDataManager.Instance.gameSettings.ApiUrl; }

            // An empty root is only logged; requests still run and go to bare paths such as
            // "/api/login".
            if (string.IsNullOrEmpty(urlRoot))
            { Debug.LogError("Server URL not set in GameSettings."); }

            if (SaveLoop)
            { InvokeRepeating(nameof(SaveCurrentPlayerData), SaveLoopInterval, SaveLoopInterval); }

            console = GetComponent<ConsoleLogger>();
        }

        /// <summary>
        /// Fire-and-forget wrapper; a caller that needs LastSuccess after login must yield on
        /// LoginRoutine instead.
        /// </summary>
        public void Login(string email, string password)
        {
            StartCoroutine(LoginRoutine(email, password));
        }

        /// <summary>
        /// Asks the server to end the session and, on success, clears Unity's cookie cache; the
        /// ApiToken stored in GameData is left unchanged.
        /// </summary>
        public IEnumerator LogoutRoutine()
        {
            LastSuccess = false;

            // Offline is detected before a request is built, so nothing is sent and LastSuccess
            // stays false.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                if (RequestErrorEvent != null)
                {
                    // raise event with empty values to show default error
                    RequestErrorEvent.Raise("", "");
                }
            }
            else
            {
                // ServerRequests.GET attaches the stored token as the Cookie header when it is not
                // empty.
                using (UnityWebRequest req = ServerRequests.GET(urlRoot + "/api/logout", PersistentDataManager.Instance.GameData.ApiToken))
                {
                    // The coroutine is suspended here until the response or a transport failure
                    // arrives, without blocking the main thread.
                    yield return req.SendWebRequest();


                    // Only Result.Success counts; HTTP error statuses come back as ProtocolError
                    // and take the else branch just like connection failures.
                    if (req.result == UnityWebRequest.Result.Success)
                    {
                        LastSuccess = true;
                        Debug.Log(req.downloadHandler.text);
                        UnityWebRequest.ClearCookieCache();
                    }
                    else
                    {
                        if (console != null) { console.Log("Uloskirjautuminen ei onnistunut!"); }
                        // Passes both the transport error and the server's response body so
                        // listeners can show the server's own message.
                        if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                        Debug.LogError(req.error);
                    }
                    req.Dispose();
                }
            }
        }

        public void GetUsers()
        {
            StartCoroutine(GetUsersRoutine());
        }

        /// <summary>
        /// Fetches the user list; the body is only written to the debug log and is neither parsed
        /// nor stored.
        /// </summary>
        public IEnumerator GetUsersRoutine()
        {
            LastSuccess = false;

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                if (RequestErrorEvent != null)
                {
                    // raise event with empty values to show default error
                    RequestErrorEvent.Raise("", "");
                }
            }
            else
            {
                using (UnityWebRequest req = ServerRequests.GET(urlRoot + "/api/users/", PersistentDataManager.Instance.GameData.ApiToken))
                {
                    yield return req.SendWebRequest();


                    if (req.result == UnityWebRequest.Result.Success)
                    {
                        LastSuccess = true;
                        Debug.Log(req.downloadHandler.text);
                    }
                    else
                    {
                        if (console != null) { console.Log("Käyttäjien hakeminen ei onnistunut!"); }
                        if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                        Debug.LogError(req.error);
                    }
                    req.Dispose();
                }
            }
        }
        /// <summary>
        /// Posts the credentials as JSON; on success stores the session cookie segment from the
        /// response as the API token, sets the current user, then fetches that user's players.
        /// </summary>
        public IEnumerator LoginRoutine(string email, string password)
        {
            LastSuccess = false;

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                if (RequestErrorEvent != null)
                {
                    // raise event with empty values to show default error
                    RequestErrorEvent.Raise("", "");
                }
            }
            else
            {
                // JsonUtility writes LoginInfo's public fields, giving a body like
                // {"email":"...","password":"..."}.
                string body = JsonUtility.ToJson(new ServerModels.LoginInfo(email, password));

                // Sends whatever token is already stored, which may be empty before the first
                // login; an empty token adds no Cookie header.
                using (UnityWebRequest req = ServerRequests.POST(urlRoot + "/api/login", body, PersistentDataManager.Instance.GameData.ApiToken))
                {
                    LastSuccess = false;
                    yield return req.SendWebRequest();


                    if (req.result == UnityWebRequest.Result.Success)
                    {
                        // The nested UpdatePlayersRoutine below resets this flag, so after
                        // LoginRoutine returns LastSuccess reports the player fetch: a successful
                        // login followed by a failed fetch ends false.
                        LastSuccess = true;
                        // User reads id and name from the body and the token from the set-cookie
                        // header, so token is "" when no session_token segment is present.
                        ServerModels.User user = new ServerModels.User(req);
                        // Must be stored before the player fetch, because UpdatePlayersRoutine
                        // builds its request from GameData.ApiToken.
                        PersistentDataManager.Instance.GameData.ApiToken = user.token;
                        PersistentDataManager.Instance.GameData.SetCurrentUser(user.username, user.token, user.gameUserId);

                        // Get all players from server for this user
                        yield return StartCoroutine(UpdatePlayersRoutine());
                    }
                    else
                    {
                        if (console != null) { console.Log("Kirjautuminen ei onnistunut!"); }
                        if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                        Debug.LogError(req.error);
                    }

                    req.uploadHandler.Dispose();
                    req.Dispose();
                }
            }
        }

        /// <summary>
        /// Sends the same login request as LoginRoutine but keeps nothing from the response: no
        /// token, user or players are stored, and only LastSuccess tells whether the credentials
        /// were accepted.
        /// </summary>
        public IEnumerator CheckCredentialsRoutine(string email, string password)
        {
            LastSuccess = false;

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                if (RequestErrorEvent != null)
                {
                    // raise event with empty values to show default error
                    RequestErrorEvent.Raise("", "");
                }
            }
            else
            {
                string body = JsonUtility.ToJson(new ServerModels.LoginInfo(email, password));

                using (UnityWebRequest req = ServerRequests.POST(urlRoot + "/api/login", body, PersistentDataManager.Instance.GameData.ApiToken))
                {
                    LastSuccess = false;
                    yield return req.SendWebRequest();


                    if (req.result == UnityWebRequest.Result.Success)
                    {
                        LastSuccess = true;
                    }
                    else
                    {
                        if (console != null) { console.Log("Kirjautuminen ei onnistunut!"); }
                        if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                        Debug.LogError(req.error);
                    }
                    req.Dispose();
                }
            }
        }



        /// <summary>
        /// Deletes the account tied to the stored token; the local token, user and player cache are
        /// not touched here.
        /// </summary>
        public IEnumerator DeleteUserRoutine()
        {
            LastSuccess = false;

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                if (RequestErrorEvent != null)
                {
                    // raise event with empty values to show default error
                    RequestErrorEvent.Raise("", "");
                }
            }
            else
            {
                using (UnityWebRequest req = ServerRequests.DELETE(urlRoot + "/api/user", PersistentDataManager.Instance.GameData.ApiToken))
                {
                    LastSuccess = false;
                    yield return req.SendWebRequest();



                    if (req.result == UnityWebRequest.Result.Success)
                    {
                        LastSuccess = true;
                        if (console != null) { console.Log("Käyttäjä poistettu."); }
                    }
                    else
                    {
                        if (console != null) { console.Log("Käyttäjän poistaminen ei onnistunut!"); }
                        // UnityWebRequest.Delete creates no download handler, so the body is read
                        // through ?. and falls back to an empty string.
                        if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler?.text ?? ""); }
                        Debug.LogError(req.error);
                    }
                    req.Dispose();
                }
            }
        }

        /// <summary>
        /// Parameter order is password then email, matching SignUpInfo's constructor, so swapped
        /// arguments at a call site would send each value under the other key; nothing from the
        /// response is stored and no token is obtained here.
        /// </summary>
        public IEnumerator SignUpRoutine(string password, string email)
        {
            LastSuccess = false;

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                if (RequestErrorEvent != null)
                {
                    // raise event with empty values to show default error
                    RequestErrorEvent.Raise("", "");
                }
            }
            else
            {
                string body = JsonUtility.ToJson(new ServerModels.SignUpInfo(password, email));

                using (UnityWebRequest req = ServerRequests.POST(urlRoot + "/api/signup", body, PersistentDataManager.Instance.GameData.ApiToken))
                {
                    LastSuccess = false;
                    yield return req.SendWebRequest();



                    if (req.result == UnityWebRequest.Result.Success)
                    {
                        LastSuccess = true;
                    }
                    else
                    {
                        if (console != null){ console.Log("Kirjautuminen ei onnistunut!"); }
                        if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                        Debug.LogError(req.error);
                    }
                    req.Dispose();
                }
            }
        }

        /// <summary>
        /// Posts a new player built from game and adaptation data and records the server's pk in
        /// lastCreatedPlayerPk; the local PlayerDatas list is not updated.
        /// </summary>
        public IEnumerator CreatePlayerRoutine(PlayerGameData playerGameData, PlayerAdaptationData adaptationData)
        {
            LastSuccess = false;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                if (RequestErrorEvent != null)
                {
                    // raise event with empty values to show default error
                    RequestErrorEvent.Raise("", "");
                }
            }
            else
            {
                // PlayerDetail embeds both data objects as JSON strings, so the body carries
                // nested, escaped JSON.
                string body = JsonUtility.ToJson(new ServerModels.PlayerDetail(playerGameData, adaptationData));

                using (UnityWebRequest req = ServerRequests.POST(urlRoot + "/api/players", body, PersistentDataManager.Instance.GameData.ApiToken))
                {
                    LastSuccess = false;

                    yield return req.SendWebRequest();


                    if (req.result == UnityWebRequest.Result.Success)
                    {
                        LastSuccess = true;
                        // The response is read back as a PlayerDetail and only its pk is kept.
                        ServerModels.PlayerDetail playerDetails = JsonUtility.FromJson<ServerModels.PlayerDetail>(req.downloadHandler.text);
                        lastCreatedPlayerPk = playerDetails.pk;
                        Debug.Log(req.downloadHandler.text);
                    }
                    else
                    {
                        if (console != null) { console.Log("Pelaajan luominen ei onnistunut!"); }
                        if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                        Debug.LogError(req.error);
                    }


                    req.uploadHandler.Dispose();
                    req.Dispose();
                }
            }
        }

        /// <summary>
        /// Fire-and-forget wrapper around UpdatePlayersRoutine.
        /// </summary>
        public void UpdatePlayers()
        {
            StartCoroutine(UpdatePlayersRoutine());
        }

        /// <summary>
        /// Replaces the whole local player list with the server's list for the current session and
        /// hands it to PersistentDataManager.
        /// </summary>
        public IEnumerator UpdatePlayersRoutine()
        {
            LastSuccess = false;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                if (RequestErrorEvent != null)
                {
                    // raise event with empty values to show default error
                    RequestErrorEvent.Raise("", "");
                }
            }
            else
            {
                // Which players come back depends on the session token sent with the request.
                using (UnityWebRequest req = ServerRequests.GET(urlRoot + "/api/players", PersistentDataManager.Instance.GameData.ApiToken))
                {
                    LastSuccess = false;
                    yield return req.SendWebRequest();

                    if (req.result == UnityWebRequest.Result.Success)
                    {
                        LastSuccess = true;
                        Debug.Log(req.downloadHandler.text);

                        // Expects an object with a data array of PlayerDetail records, e.g.
                        // {"data":[{...},{...}]}; two records give two PlayerData entries.
                        ServerModels.PlayerList playerListDetails = JsonUtility.FromJson<ServerModels.PlayerList>(req.downloadHandler.text);
                        // Cleared only inside the success branch, so a failed request keeps the
                        // previous list.
                        PlayerDatas.Clear();
                        foreach (ServerModels.PlayerDetail detail in playerListDetails.data)
                        {
                            // Each record's gameData and adaptationData are JSON strings that must
                            // be decoded a second time; Archived and Pk from the outer record then
                            // overwrite the embedded values, so the server's columns win.
                            PlayerGameData playerGameData = JsonUtility.FromJson<PlayerGameData>(detail.gameData);
                            playerGameData.Archived = detail.archived;
                            playerGameData.Pk = detail.pk;
                            PlayerAdaptationData playerAdaptationData = JsonUtility.FromJson<PlayerAdaptationData>(detail.adaptationData);

                            PlayerData playerData = new PlayerData(playerGameData, playerAdaptationData);
                            PlayerDatas.Add(playerData);
                        }

                        // send data to Persistent manager
                        PersistentDataManager.Instance.UpdatePlayerList(PlayerDatas);
                    }
                    else
                    {
                        if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                        if (console != null) { console.Log("Pelaajien päivitys ei onnistunut!"); }
                        Debug.LogError(req.error);
                    }
                    req.Dispose();
                }
            }
        }

        /// <summary>
        /// Fetches one player by id and swaps it into the local list by GameData.Id; the list is
        /// not passed on to PersistentDataManager here.
        /// </summary>
        public IEnumerator RetrievePlayerData(string id)
        {
            
            LastSuccess = false;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                if (RequestErrorEvent != null)
                {
                    // raise event with empty values to show default error
                    RequestErrorEvent.Raise("", "");
                }
            }
            else
            {
                // The id is appended without escaping, so it must already be valid in a URL path.
                using (UnityWebRequest req = ServerRequests.GET(urlRoot + "/api/players/" + id, PersistentDataManager.Instance.GameData.ApiToken))
                {
                    LastSuccess = false;
                    yield return req.SendWebRequest();

                    if (req.result == UnityWebRequest.Result.Success)
                    {
                        LastSuccess = true;
                        ServerModels.PlayerDetail playerDetails = JsonUtility.FromJson<ServerModels.PlayerDetail>(req.downloadHandler.text);
                        PlayerGameData playerGameData = JsonUtility.FromJson<PlayerGameData>(playerDetails.gameData);
                        // Only Pk is copied from the outer record here; Archived stays as stored
                        // inside gameData.
                        playerGameData.Pk = playerDetails.pk;
                        PlayerAdaptationData playerAdaptationData = JsonUtility.FromJson<PlayerAdaptationData>(playerDetails.adaptationData);
                        PlayerData retrievedPlayerData = new PlayerData(playerGameData, playerAdaptationData);

                        // replace the old save
                        foreach (PlayerData saved in PlayerDatas)
                        {
                            // Removing inside foreach would break the enumerator on its next step,
                            // so the loop stops right after the first match; only one earlier
                            // entry with that Id is replaced.
                            if (saved.GameData.Id == retrievedPlayerData.GameData.Id)
                            {
                                PlayerDatas.Remove(saved);
                                break;
                            }
                        }
                        // Appended whether or not an old entry existed, so a new id grows the list
                        // and a replaced player moves to the end.
                        PlayerDatas.Add(retrievedPlayerData);

                        Debug.Log(req.downloadHandler.text);
                    }
                    else
                    {
                        if (console != null) { console.Log("Pelaajadatan lataaminen ei onnistunut!"); }
                        if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }                        
                        Debug.LogError(req.error);
                    }
                    req.Dispose();
                }
            }
        }

        /// <summary>
        /// Linear search by GameData.Id returning the first match, or null when no cached player
        /// has that id, as before any player fetch has filled the list.
        /// </summary>
        public PlayerData GetPlayerData(string id)
        {
            foreach (PlayerData playerData in PlayerDatas)
            {
                if (playerData.GameData.Id == id)
                {
                    return playerData;
                }
            }
            return null;
        }

        /// <summary>
        /// Called by the repeating timer and by InGameRetryRequest; each call starts its own
        /// coroutine, so saves can overlap.
        /// </summary>
        public void SaveCurrentPlayerData()
        {
            StartCoroutine(SaveCurrentPlayerDataRoutine());
        }

        /// <summary>
        /// Saves the current player locally, then PUTs it to /api/players/{id} only when logged in
        /// and online; with no current player it does nothing and leaves LastSuccess untouched.
        /// </summary>
        public IEnumerator SaveCurrentPlayerDataRoutine()
        {
            if (PersistentDataManager.Instance.CurrentPlayerGameData != null)
            {
                // The local save runs before any login or network check, so it happens even
                // offline or logged out.
                PersistentDataManager.Instance.SaveCurrentPlayerData();


                // send them to server
                if (PersistentDataManager.Instance.LoggedIn)
                {
                    LastSuccess = false;

                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                        if (RequestErrorEvent != null)
                        {
                            // raise event with empty values to show default error
                            RequestErrorEvent.Raise("", "");
                        }
                    }
                    else
                    {
                        // Built from PersistentDataManager's current data after the local save
                        // above.
                        ServerModels.PlayerDetail details = new ServerModels.PlayerDetail(PersistentDataManager.Instance.CurrentPlayerGameData, PersistentDataManager.Instance.CurrentPlayerAdaptationData);
                        string body = JsonUtility.ToJson(details);

                        // Uses gameSettings.ApiUrl rather than urlRoot, and the player's string id
                        // rather than pk in the route.
                        using (UnityWebRequest req = ServerRequests.PUT(PersistentDataManager.Instance.gameSettings.ApiUrl + "/api/players/" + details.id, body, PersistentDataManager.Instance.GameData.ApiToken))
                        {
                            LastSuccess = false;

                            yield return req.SendWebRequest();


                            if (req.result == UnityWebRequest.Result.Success)
                            {
                                LastSuccess = true;
                                Debug.Log(req.downloadHandler.text);
                            }
                            else
                            {
                                if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                                Debug.LogError(req.error);
                                if (console != null) { console.Log("Pelaajan tallentaminen ei onnistunut!"); }
                            }

                            req.uploadHandler.Dispose();
                            req.Dispose();
                        }
                    }
                }
            }
        }



        // separate coroutine for putting player data for player switch, so that it doesn't overwrite current player with that data
        public IEnumerator PutPlayerDataRoutine(PlayerData playerData)
        {
            // A null argument or a logged-out state ends the routine before LastSuccess is reset,
            // so it keeps its previous value; unlike the save routine, no local save is made.
            if (playerData == null) { Debug.LogError("Player data is null! Aborting."); yield break; }


            // send them to server
            if (PersistentDataManager.Instance.LoggedIn)
            {
                LastSuccess = false;

                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                    if (RequestErrorEvent != null)
                    {
                        // raise event with empty values to show default error
                        RequestErrorEvent.Raise("", "");
                    }
                }
                else
                {
                    // Body and route both come from the given player, so this PUT can update a
                    // player other than the current one.
                    ServerModels.PlayerDetail details = new ServerModels.PlayerDetail(playerData.GameData, playerData.AdaptationData);
                    string body = JsonUtility.ToJson(details);

                    using (UnityWebRequest req = ServerRequests.PUT(PersistentDataManager.Instance.gameSettings.ApiUrl + "/api/players/" + details.id, body, PersistentDataManager.Instance.GameData.ApiToken))
                    {
                        LastSuccess = false;

                        yield return req.SendWebRequest();


                        if (req.result == UnityWebRequest.Result.Success)
                        {
                            LastSuccess = true;
                            Debug.Log(req.downloadHandler.text);
                        }
                        else
                        {
                            if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                            if (console != null) { console.Log("Pelaajan tallentaminen ei onnistunut!"); }
                            Debug.LogError(req.error);

                        }

                        req.uploadHandler.Dispose();
                        req.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Posts one trial result for the given player; the pending copy in _latestTrialPerformance
        /// lets an offline or failed post be retried.
        /// </summary>
        public IEnumerator PostTrialPerformance(PlayerGameData playerData, TrialPerformance performance)
        {
            // The non-short-circuit | evaluates both comparisons; either null aborts before
            // LastSuccess or the pending copy changes.
            if ((playerData == null) | (performance == null)) { Debug.LogError("Player data or performance is null! Aborting."); yield break; }

            // send them to server
            if (PersistentDataManager.Instance.LoggedIn == true)
            {
                LastSuccess = false;
                // Replaced on every call, so only the newest unsent performance is kept and an
                // earlier failed one is dropped.
                _latestTrialPerformance = performance;

                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    if (console != null) { console.Log("Tarkasta internet-yhteys!"); }
                    if (RequestErrorEvent != null)
                    {
                        // raise event with empty values to show default error
                        RequestErrorEvent.Raise("", "");
                    }
                }
                else
                {
                    // TrialPerformanceServerData flattens the trial into scalar fields with text
                    // timestamps.
                    string body = JsonUtility.ToJson(new ServerModels.TrialPerformanceServerData(playerData, performance));
                    

                    // create new performance
                    using (UnityWebRequest req = ServerRequests.POST(PersistentDataManager.Instance.gameSettings.ApiUrl + "/api/trialperformances", body, PersistentDataManager.Instance.GameData.ApiToken))
                    {
                        LastSuccess = false;

                        yield return req.SendWebRequest();


                        if (req.result == UnityWebRequest.Result.Success)
                        {
                            LastSuccess = true;
                            // Cleared only here, so offline or failed posts leave it set for
                            // InGameRetryRequest.
                            _latestTrialPerformance = null;
                            Debug.Log(req.downloadHandler.text);
                        }
                        else
                        {
                            if (RequestErrorEvent != null) { RequestErrorEvent.Raise(req.error, req.downloadHandler.text); }
                            Debug.LogError(req.error);
                        }

                        req.uploadHandler.Dispose();
                        req.Dispose();
                    }
                }
            }
        }




        /// <summary>
        /// Runs exactly one of its two paths per call, so a pending trial post is retried without
        /// also saving the player.
        /// </summary>
        public void InGameRetryRequest()
        {
            // If a trial performance didn't get posted to server previously,
            // try again by re-saving the player data (saving routine always tries to send data to server) 
            // (this might be called when activating Retry button)
            if (_latestTrialPerformance != null)
            {
                // Posted for whichever player is current at retry time.
                StartCoroutine(PostTrialPerformance(PersistentDataManager.Instance.CurrentPlayerGameData, _latestTrialPerformance));
            }
            else
            {
                SaveCurrentPlayerData();
            }
        }


        // ----------------- Methods for processing data when scene events / UI events occur -------- // 

        // Send trial data when one trial ends and nothing came after it
        public void OnTrialEndAnswerComplete(Trial trial, TrialPerformance perf)
        {
            // save last performance
            StartCoroutine(PostTrialPerformance(PersistentDataManager.Instance.CurrentPlayerGameData, perf));
        }

        /// <summary>
        /// Fetches version information quietly: no LastSuccess change, no event and no console
        /// message, and offline or failure leaves VersionCheckData as it was.
        /// </summary>
        public IEnumerator GetLatestGameClientVersionsRoutine()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            { yield break; }

            using (UnityWebRequest req = ServerRequests.GET(urlRoot + "/api/version", PersistentDataManager.Instance.GameData.ApiToken))
            {
                yield return req.SendWebRequest();


                if (req.result == UnityWebRequest.Result.Success)
                {
                    VersionCheckData = req.downloadHandler.text;                    
                }
                
                req.Dispose();
            }
        }
    }
}

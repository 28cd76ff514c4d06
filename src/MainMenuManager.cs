/*
 * Runs the main menu: it switches between screen panels, drives login, sign-up, logout, user
 * deletion and player creation through NetworkingManager coroutines, and lists the current user's
 * players. Network routines are awaited, and their outcome is read afterwards from
 * NetworkingManager.LastSuccess or from the persisted current user. Local state lives in
 * PersistentDataManager.Instance.GameData and is saved after each change that matters. On Start it
 * checks the client version against the server and opens either the login screen or a player
 * refresh. Starting a game loads or fetches the player data, picks the next scene and plays a
 * transition before loading it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Localization.Settings;


namespace WELVAZA
{
    public class MainMenuManager : MonoBehaviour
    {
        public GameObject PlayerListRoot;
        public GameObject PlayerListItemPrefab;

        public SceneManagementSystem SceneManagement;
        public SceneDefinition NextScene;
        public SceneDefinition StartCinematicScene;

        public TextMeshProUGUI ErrorText;

        public GameObject MainScreen;
        public GameObject LogInScreen;
        public GameObject SignUpScreen;
        public GameObject CreatePlayerScreen;
        public GameObject UserScreen;
        public GameObject DeleteUserScreen;
        public GameObject LoadingScreen;
        public GameObject VersionScreen;
        public GameObject EmailVerificationSentScreen;

        public TextMeshProUGUI VersionText;
        public TextMeshProUGUI VersionScreenTitleText;
        public TextMeshProUGUI VersionScreenMainText;

        public GameObject VersionButton;

        /// <summary>
        /// Every screen ChangeScreens may toggle; a screen passed in but missing from this array
        /// will not be activated.
        /// </summary>
        public GameObject[] Screens;

        public SlantedColorsScreenTransition SceneTransition;

        /// <summary>
        /// List items created by the last refresh, kept so the next refresh can destroy them.
        /// </summary>
        private List<GameObject> _playerNameObjects = new();

        private bool _displayArchivedPlayers = false;

        public NetworkingManager NetworkingManager;

        /// <summary>
        /// The version check runs in parallel with the login or refresh flow and can override the
        /// visible screen if the server blocks this version.
        /// </summary>
        private void Start()
        {
            StartCoroutine(VersionCheckRoutine());

            if (PersistentDataManager.Instance.LoggedIn)
                StartCoroutine(UpdatePlayersRoutine());
            else
                EnableLogInScreen();

            // Cover the view instantly first, so the clear routine animates away from a fully
            // covered screen.
            SceneTransition.FillTransitionInstant();
            StartCoroutine(SceneTransition.ClearTransitionRoutine());
        }

        // ACTIONS FOR SETTING ACTIVE SCREENS (NEEDED FOR INSPECTOR)
        public void EnableMainScreen()
        {
            if (MainScreen == null)
                return;

            // The player list is rebuilt every time the main screen opens, so it matches the
            // current user.
            ChangeScreens(MainScreen);
            RefreshPlayerList();
        }

        public void EnableLogInScreen()
        {
            if (LogInScreen == null)
                return;

            ChangeScreens(LogInScreen);
        }

        public void EnableSignUpScreen()
        {
            if (SignUpScreen == null)
                return;

            ChangeScreens(SignUpScreen);
        }

        public void EnableDeleteUserScreen()
        {
            if (DeleteUserScreen == null)
                return;

            ChangeScreens(DeleteUserScreen);
        }

        public void EnableUserScreen()
        {
            if (UserScreen == null)
                return;

            ChangeScreens(UserScreen);
        }

        public void EnableEmailVerificationSentScreen()
        {
            if (EmailVerificationSentScreen == null)
                return;

            ChangeScreens(EmailVerificationSentScreen);
        }

        public void EnableCreatePlayerScreen()
        {
            if (CreatePlayerScreen == null)
                return;

            ChangeScreens(CreatePlayerScreen);
        }

        public void EnableLoadingScreen()
        {
            if (LoadingScreen == null)
                return;

            ChangeScreens(LoadingScreen);
        }

        public void EnableVersionScreen()
        {
            if (VersionScreen == null)
                return;

            ChangeScreens(VersionScreen);
        }

        // LOGGING IN LOGIC
        public void UserButtonPressed()
        {
            if (PersistentDataManager.Instance.GameData.GetCurrentUser() == null)
                EnableLogInScreen();
            else
                EnableUserScreen();
        }

        public void LogInUser(string email, string password)
        {
            StartCoroutine(LogInRoutine(email, password));
        }

        #region Player info stuff

        /// <summary>
        /// Success is judged by whether a current user exists once the networking routine has
        /// finished, not by LastSuccess.
        /// </summary>
        public IEnumerator LogInRoutine(string email, string password)
        {
            EnableLoadingScreen();

            yield return StartCoroutine(NetworkingManager.LoginRoutine(email, password));

            // If login success. Else return to login screen
            if (PersistentDataManager.Instance.GameData.GetCurrentUser() != null)
            {
                PersistentDataManager.Instance.SaveGame();
                EnableMainScreen();
            }
            else
                EnableLogInScreen();

            RefreshPlayerList();
        }

        public void DeleteUser(string email, string password)
        {
            StartCoroutine(DeleteUserRoutine(email, password));
        }

        /// <summary>
        /// Goes ahead only when the entered email equals the current user's UserName; otherwise it
        /// exits without changing the screen.
        /// </summary>
        public IEnumerator DeleteUserRoutine(string email, string password)
        {
            if (PersistentDataManager.Instance.GameData.GetCurrentUser().UserName != email)
            {
                yield break;
            }

            EnableLoadingScreen();

            yield return StartCoroutine(NetworkingManager.CheckCredentialsRoutine(email, password));

            // If credentials no good, return to delete user screen
            if (!NetworkingManager.LastSuccess)
            {
                EnableDeleteUserScreen();
                yield break;
            }

            // Credentials are checked first, and the account is deleted only after they pass.
            yield return StartCoroutine(NetworkingManager.DeleteUserRoutine());

            if (NetworkingManager.LastSuccess)
            {
                // Removes the local user record and clears the current user before saving, so the
                // saved game no longer points at the deleted account.
                PersistentDataManager.Instance.GameData.DeleteUser(PersistentDataManager.Instance.GameData.GetCurrentUser());
                PersistentDataManager.Instance.GameData.CurrentUser = null;
                PersistentDataManager.Instance.SaveGame();
                EnableLogInScreen();
            }
        }

        // SIGNING UP LOGIC
        public void SignUpUser(string password, string email)
        {
            StartCoroutine(SignUpRoutine(password, email));
        }

        /// <summary>
        /// The verification screen is shown once the request has finished, whatever its result.
        /// </summary>
        public IEnumerator SignUpRoutine(string password, string email)
        {
            EnableLoadingScreen();

            yield return StartCoroutine(NetworkingManager.SignUpRoutine(password, email));

            EnableEmailVerificationSentScreen();
        }

        // LOGGING OUT LOGIC
        public void LogOutUser()
        {
            StartCoroutine(NetworkingManager.LogoutRoutine());

            PersistentDataManager.Instance.GameData.CurrentUser = null;
            PersistentDataManager.Instance.SaveGame();

            EnableLogInScreen();
        }

        // player creation
        public void StartCreatePlayerRoutine(PlayerGameData playerGameData, PlayerAdaptationData adaptationData)
        {
            StartCoroutine(CreatePlayerRoutine(playerGameData, adaptationData));
        }

        /// <summary>
        /// Without a logged-in user no player is created and the main screen opens directly.
        /// </summary>
        public IEnumerator CreatePlayerRoutine(PlayerGameData playerGameData, PlayerAdaptationData adaptationData)
        {
            if (PersistentDataManager.Instance.GameData.GetCurrentUser() != null)
            {
                EnableLoadingScreen();

                yield return StartCoroutine(NetworkingManager.CreatePlayerRoutine(playerGameData, adaptationData));

                // A failed creation logs the user out instead of returning to the menu.
                if (!NetworkingManager.LastSuccess)
                {
                    LogOutUser();
                    yield break;
                }

                // The server key is copied into the new player, then reset to -1 so a later
                // creation cannot reuse it.
                playerGameData.Pk = NetworkingManager.lastCreatedPlayerPk;
                NetworkingManager.lastCreatedPlayerPk = -1;
                PersistentDataManager.Instance.SaveNewPlayer(playerGameData);
                PersistentDataManager.Instance.SaveGame();
            }

            EnableMainScreen();
        }

        /// <summary>
        /// Used at start for a user who is already logged in; a failed refresh logs them out.
        /// </summary>
        public IEnumerator UpdatePlayersRoutine()
        {
            EnableLoadingScreen();

            yield return StartCoroutine(NetworkingManager.UpdatePlayersRoutine());

            if (!NetworkingManager.LastSuccess)
            {
                LogOutUser();
                yield break;
            }

            EnableMainScreen();
        }
        #endregion

        /// <summary>
        /// Activates only the given screen and deactivates every other one in Screens.
        /// </summary>
        public void ChangeScreens(GameObject screen)
        {
            foreach (GameObject g in Screens)
            {
                g.SetActive(screen == g);
            }
        }

        /// <summary>
        /// Destroys the previous items, then lists players whose Users contain the current user
        /// name. Archived players appear only while the archive display is toggled on, and are
        /// flagged as archived.
        /// </summary>
        public void RefreshPlayerList()
        {
            if (_playerNameObjects == null)
            {
                _playerNameObjects = new();
            }
            foreach (GameObject playerListItem in _playerNameObjects)
            {
                Destroy(playerListItem);
            }

            _playerNameObjects.Clear();

            string currentUsername = PersistentDataManager.Instance.GameData.CurrentUser;
            // A missing user name is set to an empty string before it is matched against each
            // player's user list.
            if (string.IsNullOrEmpty(currentUsername))
            {
                currentUsername = "";
            }

            foreach (GameData.PlayerInfo playerInfo in PersistentDataManager.Instance.GameData.PlayerInfos)
            {
                if (playerInfo.Users.Contains(currentUsername))
                {
                    if (!playerInfo.Archived)
                    {
                        GameObject listItem = Instantiate(PlayerListItemPrefab, PlayerListRoot.transform);
                        _playerNameObjects.Add(listItem);
                        listItem.GetComponent<MainMenuPlayerListItem>().Init(playerInfo.PlayerName, playerInfo.Id);

                    }
                    else if (_displayArchivedPlayers)
                    {
                        GameObject listItem = Instantiate(PlayerListItemPrefab, PlayerListRoot.transform);
                        _playerNameObjects.Add(listItem);
                        listItem.GetComponent<MainMenuPlayerListItem>().Init(playerInfo.PlayerName, playerInfo.Id, true);
                    }
                }
            }
        }

        /// <summary>
        /// Blocks a second locale switch while the coroutine is still waiting for localization to
        /// initialise.
        /// </summary>
        bool localeChangeActive = false;
        /// <summary>
        /// Toggles between locale indices 0 and 1: a stored 0 becomes 1, and any other value
        /// becomes 0.
        /// </summary>
        public void ChangeLocale()
        {
            int newSelectedLocale = PersistentDataManager.Instance.GameData.Locale;

            if (newSelectedLocale == 0)
                newSelectedLocale = 1;
            else
                newSelectedLocale = 0;

            if (localeChangeActive)
                return;

            StartCoroutine(ChangeLocaleRoutine(newSelectedLocale));
        }


        /// <summary>
        /// Waits for localization settings to initialise before indexing AvailableLocales, then
        /// stores the chosen index in the game data.
        /// </summary>
        IEnumerator ChangeLocaleRoutine(int locale)
        {
            localeChangeActive = true;
            yield return LocalizationSettings.InitializationOperation;
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[locale];
            PersistentDataManager.Instance.GameData.Locale = locale;
            localeChangeActive = false;
        }

        public void StartGameWithPlayer(string id)
        {
            StartCoroutine(StartGameWithPlayerRoutine(id));
        }

        /// <summary>
        /// When logged in, the player data is fetched from the server and saved locally before the
        /// current player is set without another save; offline, the stored player is selected
        /// directly.
        /// </summary>
        public IEnumerator StartGameWithPlayerRoutine(string id)
        {
            EnableLoadingScreen();

            if (PersistentDataManager.Instance.LoggedIn)
            {
                yield return NetworkingManager.RetrievePlayerData(id);

                if (!NetworkingManager.LastSuccess)
                {
                    LogOutUser();
                    yield break;
                }

                PlayerData playerData = NetworkingManager.GetPlayerData(id);

                PersistentDataManager.Instance.SavePlayerData(playerData);
                PersistentDataManager.Instance.SetCurrentPlayerWithoutSaving(id);
            }
            else
            {
                PersistentDataManager.Instance.SetCurrentPlayer(id);
            }

            SceneDefinition followingScene = NextScene;

            // A player with no experience yet starts with the cinematic scene.
            bool HasSomeXpAndHasCompletedCinematic = false;
            foreach (ResourceItemValueData xpBit in PersistentDataManager.Instance.CurrentPlayerGameData.GameSave.ExperienceLevelData._itemValues)
            {
                if (xpBit.Amount > 0)
                {
                    HasSomeXpAndHasCompletedCinematic = true;
                }
            }

            if (!HasSomeXpAndHasCompletedCinematic)
            {
                followingScene = StartCinematicScene;
            }

            // The transition has to finish covering the screen before the scene load starts.
            yield return StartCoroutine(SceneTransition.FillTransitionRoutine());

            SceneManagement.LoadScene(followingScene);
        }

        public void ExitGame()
        {
            PersistentDataManager.Instance.SaveGame();
            Application.Quit();
        }

        #region Error Handling

        public void OnRequestError(string error, string text)
        {
        }

        #endregion

        public void ArchiveDisplayToggle()
        {
            _displayArchivedPlayers = !_displayArchivedPlayers;
            RefreshPlayerList();
        }

        public void ArchivePlayerToggle(string playerId)
        {
            StartCoroutine(ArchivePlayerToggleRoutine(playerId));
        }

        /// <summary>
        /// Flips the local archived flag, copies it into the stored player data, and saves locally.
        /// When logged in, it saves and refreshes only once the server update succeeds.
        /// </summary>
        public IEnumerator ArchivePlayerToggleRoutine(string playerId)
        {
            GameData.PlayerInfo playerInfo = PersistentDataManager.Instance.GameData.GetPlayerInfo(playerId);
            if (playerInfo != null)
            {
                playerInfo.Archived = !playerInfo.Archived;
            }

            PlayerData playerData = PersistentDataManager.Instance.LoadPlayerData(playerId);
            playerData.GameData.Archived = playerInfo.Archived;

            if (PersistentDataManager.Instance.LoggedIn)
            {
                yield return StartCoroutine(NetworkingManager.PutPlayerDataRoutine(playerData));

                if (NetworkingManager.LastSuccess)
                {
                    PersistentDataManager.Instance.SavePlayerData(playerData);
                    RefreshPlayerList();
                }
            }
            else
            {
                PersistentDataManager.Instance.SavePlayerData(playerData);
                RefreshPlayerList();
            }
        }

        /// <summary>
        /// Shows the app version, then compares it with the server entry for this platform.
        /// Example: app 1.1.0 and server 1.2.0 give the label "1.1.0 !"; unless the behaviour is
        /// SILENT the version button appears, and a behaviour of BLOCK also opens the version
        /// screen.
        /// </summary>
        public IEnumerator VersionCheckRoutine()
        {
            string currentVersion = Application.version;

            VersionText.text = currentVersion;

            yield return StartCoroutine(NetworkingManager.GetLatestGameClientVersionsRoutine());

            string versionResponseString = NetworkingManager.VersionCheckData;

            ServerModels.GameClientVersionResponse result = null;
            if (!string.IsNullOrEmpty(versionResponseString))
            {
                result = JsonUtility.FromJson<ServerModels.GameClientVersionResponse>(versionResponseString);
            }

            // An empty or unparsable response leaves only the plain version label.
            if (result == null)
                yield break;

            ServerModels.GameClientVersion currentServerVersion = GetCurrentPlatformVersion(result.data);
            if (currentServerVersion == null)
                yield break;

            if (currentServerVersion.id != currentVersion)
            {
                VersionText.text = currentVersion + " !";

                if (currentServerVersion.behaviour != "SILENT")
                    VersionButton?.SetActive(true);

                if (VersionScreenTitleText != null)
                    VersionScreenTitleText.text = currentServerVersion.id;
                if (VersionScreenMainText != null)
                    VersionScreenMainText.text = currentServerVersion.release_notes;

                if (currentServerVersion.behaviour == "BLOCK")
                {
                    EnableVersionScreen();
                }
            }

        }

        /// <summary>
        /// Editor and standalone builds on the same OS share a platform key; any platform not
        /// listed here gets null, which ends the version check.
        /// </summary>
        public ServerModels.GameClientVersion GetCurrentPlatformVersion(ServerModels.GameClientVersion[] gameClientVersions)
        {
            if (gameClientVersions == null || gameClientVersions.Length == 0)
                return null;

            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                return GetClientVersion("WINDOWS", gameClientVersions);
            if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                return GetClientVersion("MAC", gameClientVersions);
            if (Application.platform == RuntimePlatform.Android)
                return GetClientVersion("ANDROID", gameClientVersions);
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return GetClientVersion("IOS", gameClientVersions);

            return null;

        }

        /// <summary>
        /// Returns the first entry whose platform, as a string, equals the key, or null if none
        /// does.
        /// </summary>
        public ServerModels.GameClientVersion GetClientVersion(string platform, ServerModels.GameClientVersion[] gameClientVersions)
        {
            foreach (ServerModels.GameClientVersion gameClientVersion in gameClientVersions)
            {
                if (gameClientVersion.platform.ToString() == platform)
                    return gameClientVersion;
            }

            return null;
        }
    }
}

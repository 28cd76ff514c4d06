/*
 * Defines the JSON shapes exchanged with the web API, written and read through Unity's
 * JsonUtility, so public field names are the JSON keys and renaming a field changes what is sent
 * or parsed. Requests use LoginInfo, SignUpInfo, PlayerDetail and TrialPerformanceServerData;
 * responses are read into User, PlayerDetail, PlayerList and the version types. PlayerDetail
 * carries game and adaptation data as embedded JSON strings, which NetworkingManager encodes on
 * send and decodes a second time on receive. User also extracts the session cookie that later
 * requests send back.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Linq;

namespace WELVAZA
{
    public static class ServerModels
    {
        [System.Serializable]
        public class LoginInfo
        {
            public string email = "";
            public string password = "";

            public LoginInfo(string email, string password)
            {
                this.email = email;
                this.password = password;
            }
        }

        [System.Serializable]
        public class SignUpInfo
        {
            public string password = "";
            public string email = "";

            /// <summary>
            /// Takes password first, unlike LoginInfo; the JSON keys come from the field names, not
            /// the argument order.
            /// </summary>
            public SignUpInfo(string password, string email)
            {
                this.password = password;
                this.email = email;
            }
        }



        // used to save data into array
        [System.Serializable]
        public class Player
        {
            public string gameUser = "";
            public string id = "";
            public string playerName = "";

            public Player(PlayerGameData playerGameData)
            {
                id = playerGameData.Id;
                playerName = playerGameData.PlayerName;
                // Takes the first entry of Users; a null Users gives a null gameUser.
                gameUser = playerGameData.Users?[0];

            }
        }

        // used to get player object list from server
        [System.Serializable]
        public class PlayerDetail
        {
            /// <summary>
            /// Both hold whole objects as JSON text, a string inside the JSON rather than a nested
            /// object.
            /// </summary>
            public string gameData;
            public string adaptationData;
            public bool archived;
            /// <summary>
            /// -1 marks a player without a server key; the constructor copies Pk from the game
            /// data.
            /// </summary>
            public int pk = -1;

            public string gameUser = "";
            public string id = "";
            public string playerName = "";

            public PlayerDetail(PlayerGameData playerGameData, PlayerAdaptationData adaptationData)
            {
                pk = playerGameData.Pk;
                id = playerGameData.Id;
                playerName = playerGameData.PlayerName;
                gameUser = playerGameData.Users?[0]; // take first user id
                // Serializing to strings here is why receivers call FromJson twice, once for the
                // record and once per embedded field.
                this.gameData = JsonUtility.ToJson(playerGameData);
                this.adaptationData = JsonUtility.ToJson(adaptationData);
                archived = playerGameData.Archived;
            }
        }
        [System.Serializable]
        public class PlayerList
        {
            /// <summary>
            /// Maps the top-level "data" key of the player list response.
            /// </summary>
            public PlayerDetail[] data;

            public PlayerList(PlayerDetail[] data)
            {
                this.data = data;
            }

            /// <summary>
            /// JsonUtility.FromJson cannot produce an array as the top-level type, so this
            /// constructor reads the response into this PlayerList, as UpdatePlayersRoutine does.
            /// </summary>
            public PlayerList(string json)
            {
                JsonUtility.FromJsonOverwrite(json, this);
            }
        }

        [System.Serializable]
        public class User
        {
            public string gameUserId = "";
            public string username = "";
            public string token = "";


            /// <summary>
            /// Builds from a completed login response: gameUserId and username come from the JSON
            /// body, token from the set-cookie header; any token field in the body is ignored.
            /// </summary>
            public User(UnityWebRequest req)
            {
                User user = JsonUtility.FromJson<User>(req.downloadHandler.text);
                gameUserId = user.gameUserId;
                username = user.username;

                string responseToken = req.GetResponseHeader("set-cookie");

                if (responseToken != null)
                {
                    // Splits on ';' and keeps the first segment containing session_token, e.g.
                    // "session_token=abc; Path=/; HttpOnly" gives "session_token=abc", which
                    // ServerRequests later sends as the Cookie header; token stays "" when no
                    // segment matches.
                    string[] tokenItems = responseToken.Split(';');
                    for (int i = 0; i < tokenItems.Length; i++)
                    {
                        if (tokenItems[i].Contains("session_token"))
                        {
                            token = tokenItems[i];
                            break;
                        }
                    }
                }
            }
        }

        
        [System.Serializable]
        public class TrialPerformanceServerData // required to save time in ISO 8601 format
        {
            // We don't send individually keypresses, and we don't sent positions of objects on screen
            public int playerPk = -1;
            public string playerId = "";
            public string playerName = "";
            public string trial = "";
            public string content = "";
            public string correctAnswer = "";
            public bool correct = false;
            public string answers = "";
            public float trialDuration = 0f;

            public string trialStartTime = "";
            public string trialEndTime = "";

            /// <summary>
            /// Every default set first is overwritten below; correct reflects only the first
            /// answer, not later ones.
            /// </summary>
            public TrialPerformanceServerData(PlayerGameData playerGameData, TrialPerformance performance)
            {
                playerPk = -1;
                playerId= "";
                playerName = "";
                trial = "";
                content = "";
                correctAnswer = "";
                answers = "";
                trialStartTime = DateTime.MinValue.ToString("s");
                trialEndTime = DateTime.MinValue.ToString("s");

                playerPk = playerGameData.Pk;
                playerId = playerGameData.Id;
                playerName = playerGameData.PlayerName;
                trial = performance.SaveableTrialData.Name;
                content = performance.SaveableTrialData.Content;
                correctAnswer = performance.SaveableTrialData.Correct;
                correct = performance.FirstAnswerCorrect;
                // All the answers in one string
                foreach (TrialAnswer answer in performance.TrialAnswers)
                {
                    // Joins answer inputs with a trailing comma, e.g. inputs "a" and "b" give
                    // "a,b,"; no answers leave "".
                    answers += answer.InputString + ",";
                }

                // The "s" format gives yyyy-MM-ddTHH:mm:ss, with no fractional seconds or zone
                // offset.
                trialStartTime = performance.TrialStartTime.ToString("s");
                trialEndTime = performance.TrialEndTime.ToString("s");
                trialDuration = performance.TrialDuration;
            }
        }


        /// <summary>
        /// Mirrors one version record; every field is a string, pk included.
        /// </summary>
        [System.Serializable]
        public class GameClientVersion
        {
            public string pk = "";
            public string id = "";
            public string released_at = "";
            public string release_notes = "";
            public string platform = "";
            public string behaviour = "";
        }
        [System.Serializable]
        public class GameClientVersionResponse
        {
            /// <summary>
            /// The array sits under "data" because JsonUtility cannot parse a top-level array.
            /// </summary>
            public GameClientVersion[] data;
        }
    }
}

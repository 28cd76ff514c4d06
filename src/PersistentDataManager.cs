/*
 * Keeps the game-wide save, meaning the player list and the current player, under the "game" key
 * of the default ES3 file. Each player also has three records under a "PlayerName_Id" key: game
 * data in the default file, trial data in trial_data.json and adaptation data in
 * adaptation_data.json. Awake registers the singleton, reads the selected GameSettings from
 * Resources and loads the save, creating one when the default file is missing. Loading the current
 * player fills the Current fields and initialises the PlayerGameDataManager on the same
 * GameObject, whose live save is copied back when player data is saved. Switching players saves
 * the outgoing player first, and quitting saves everything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sirenix.Serialization;
using UnityEngine;

namespace WELVAZA {
    public class PersistentDataManager: MonoBehaviour {
        #region Paths and Keys

        private GameData gameData;

        #endregion
        public GameSettings gameSettings;

        /// <summary>
        /// These three fields hold the loaded player's records in memory; trial and adaptation
        /// changes reach disk only through SaveCurrentPlayerData.
        /// </summary>
        public PlayerGameData CurrentPlayerGameData;
        public PlayerTrialData CurrentPlayerTrialData;
        public PlayerAdaptationData CurrentPlayerAdaptationData;

        public const string TrialDataFileName = "trial_data.json";

        public const string AdaptationDataFileName = "adaptation_data.json";

        /// <summary>
        /// Set by Awake; a second instance logs an error and replaces the first.
        /// </summary>
        public static PersistentDataManager Instance { get; private set; }

        public GameData GameData { get { return gameData; } }

        void Awake() {
            if (Instance != null) {
                Debug.LogError("More than one PersistentDataManager in scene!");
            }

            Instance = this;

            GameSettingsSelector gameSettingsSelector =
                Resources.Load<GameSettingsSelector>("GameSettingsSelector");
            if (gameSettingsSelector == null) {
                Debug.LogError(
                    "GameSettingsSelector not configured properly! There needs to be a GameSettingsSelector in Resources folder named GameSettingsSelector. Aborting.");
                return;
            }

            gameSettings = gameSettingsSelector.SelectedGameSettings;

            LoadGame();
        }

        // Start is called before the first frame update
        private void Start() {
        }

        #region Logging in with player names

        public bool LoggedIn { get { return GameData.CurrentUser != null; } }

        #endregion

        /// <summary>
        /// Replaces all players with an empty GameData, then saves, which also reloads.
        /// </summary>
        public void NewGame() {
            gameData = new GameData();
            SaveGame();
        }

        /// <summary>
        /// Writes all three records of the current player. Nothing is written when the
        /// PlayerGameDataManager is missing or has no save.
        /// </summary>
        public void SaveCurrentPlayerData() {
            //Get the current game save from the character state manager and update the current player data.
            var characterStateManager =
                GetComponent<PlayerGameDataManager>();
            if (characterStateManager == null) {
                Debug.LogError(
                    "PlayerGameDataManager component missing on GameObject! Not saving player data.");
                return;
            }

            var saveData = characterStateManager.GetSaveData();
            if (saveData == null) {
                Debug.Log(
                    "Current player data is null! Not saving player data.");
                return;
            }

            // The manager's live save replaces the stored GameSave before writing, so the file
            // receives the in-game state.
            CurrentPlayerGameData.GameSave = saveData;

            // Looked up by Id, so the key uses the stored name and id of this player.
            var playerInfo = gameData.GetPlayerInfo(CurrentPlayerGameData.Id);

            //Save the current player data.
            ES3.Save(GetPlayerGameDataKey(playerInfo), CurrentPlayerGameData);
            ES3.Save(GetPlayerGameDataKey(playerInfo), CurrentPlayerTrialData, TrialDataFileName);
            ES3.Save(GetPlayerGameDataKey(playerInfo), CurrentPlayerAdaptationData, AdaptationDataFileName);
        }

        /// <summary>
        /// Compares the LastUpdated stamp of the given data with the stored one for the same
        /// player, both parsed with the invariant culture. Returns true only when the given stamp
        /// is strictly later, so equal stamps give false. With no stored record, ES3 returns the
        /// default passed here, CurrentPlayerGameData.
        /// </summary>
        public bool IsPlayerDataNewerThanSaved(PlayerGameData playerGameData) {
            PlayerGameData saveData = ES3.Load<PlayerGameData>(
                GetPlayerGameDataKey(gameData.GetPlayerInfo
                    (playerGameData.Id)), CurrentPlayerGameData);
            DateTime other = DateTime.Parse(
                playerGameData.GameSave.LastUpdated,
                CultureInfo.InvariantCulture);
            DateTime my = DateTime.Parse(
                saveData.GameSave.LastUpdated,
                CultureInfo.InvariantCulture);
            return other > my;
        }

        /// <summary>
        /// Stores data received for one player. The game and adaptation records are always
        /// overwritten, while a trial record is written only when none exists, so earlier trials
        /// are kept.
        /// </summary>
        public void SavePlayerData(PlayerData playerData) {
            string key = GetPlayerGameDataKey(gameData.GetPlayerInfo(
                playerData.GameData.Id));
            ES3.Save(key, playerData.GameData);

            //Data writing happens only when logging in so let's not overwrite it if new
            if(!ES3.KeyExists(key, TrialDataFileName)) {
                PlayerTrialData newTrialData = new PlayerTrialData();
                ES3.Save(key, newTrialData, TrialDataFileName);
            }
            
            ES3.Save(key, playerData.AdaptationData, AdaptationDataFileName);
        }

        /// <summary>
        /// Writes the player list, then the current player, and then reloads both from disk, which
        /// rebuilds the PlayerGameDataManager's save.
        /// </summary>
        public void SaveGame() {
            Debug.Log("Saving game.");
            ES3.Save("game", gameData);
            SaveCurrentPlayerData();
            LoadGame();
        }

        /// <summary>
        /// Example: the name "Player" with the id "7" gives the key "Player_7".
        /// </summary>
        public static string GetPlayerGameDataKey(GameData.PlayerInfo player) {
            return player == null ? "" : player.PlayerName + "_" + player.Id;
        }

        public void LoadGame() {
            // Without arguments, ES3.FileExists checks the default save file. If it is missing, a
            // new game is created and saved, and SaveGame then loads it.
            if (!ES3.FileExists()) {
                Debug.Log("No save data found! Creating new game.");
                NewGame();
                return;
            }

            //Load game save.
            gameData = ES3.Load("game", new GameData());

            //Load player.
            LoadCurrentPlayer();
        }

        /// <summary>
        /// Takes the same steps as GetNewPlayer followed by SaveNewPlayer. A null save uses the
        /// first template, and an empty Id returns null before anything is stored. Otherwise the
        /// player is added, given empty trial and adaptation records and made current.
        /// </summary>
        public PlayerGameData CreateNewPlayer(string name, string userId,
            PlayerGameSave gameSave) {
            //Use first game save template if no game save specified.
            if (gameSave == null) {
                if (gameSettings.GameSaveTemplates == null
                    || gameSettings.GameSaveTemplates.Length == 0) {
                    Debug.LogError(
                        "No game save templates found! Cannot create a player. Aborting.");
                    return null;
                }

                gameSave = gameSettings.GameSaveTemplates[0];
            }

            var newPlayer = new PlayerGameData(name, userId, gameSave);

            //Break if id ended up null.
            if (string.IsNullOrEmpty(newPlayer.Id)) {
                return null;
            }

            //Add to player list.
            var playerInfo = gameData.AddNewPlayer(newPlayer);

            //Save the updated game save.
            ES3.Save(GetPlayerGameDataKey(playerInfo), newPlayer);
            ES3.Save(GetPlayerGameDataKey(playerInfo), new PlayerTrialData(), TrialDataFileName);
            ES3.Save(GetPlayerGameDataKey(playerInfo), new PlayerAdaptationData(), AdaptationDataFileName);

            //Set current player.
            SetCurrentPlayer(newPlayer.Id);

            return newPlayer;
        }

        /// <summary>
        /// Adds an already built player to the list, writes its game data with empty trial and
        /// adaptation records, and makes it current, which first saves the outgoing player.
        /// </summary>
        public PlayerGameData SaveNewPlayer(PlayerGameData newPlayer) {
            
            //Add to player list.
            var playerInfo = gameData.AddNewPlayer(newPlayer);

            //Save the updated game save.
            ES3.Save(GetPlayerGameDataKey(playerInfo), newPlayer);
            ES3.Save(GetPlayerGameDataKey(playerInfo), new PlayerTrialData(), TrialDataFileName);
            ES3.Save(GetPlayerGameDataKey(playerInfo), new PlayerAdaptationData(), AdaptationDataFileName);

            //Set current player.
            SetCurrentPlayer(newPlayer.Id);

            return newPlayer;
        }
        
        /// <summary>
        /// Builds a player without adding or saving it. Returns null when a null save has no
        /// template to fall back on, or when the new Id is empty.
        /// </summary>
        public PlayerGameData GetNewPlayer(string name, string userId,
            PlayerGameSave gameSave) {
            //Use first game save template if no game save specified.
            if (gameSave == null) {
                if (gameSettings.GameSaveTemplates == null
                    || gameSettings.GameSaveTemplates.Length == 0) {
                    Debug.LogError(
                        "No game save templates found! Cannot create a player. Aborting.");
                    return null;
                }

                gameSave = gameSettings.GameSaveTemplates[0];
            }

            var newPlayer = new PlayerGameData(name, userId, gameSave);

            //Break if id ended up null.
            if (string.IsNullOrEmpty(newPlayer.Id)) {
                return null;
            }

            return newPlayer;
        }

        /// <summary>
        /// The outgoing player is saved before the switch. An unknown id changes nothing beyond
        /// that save; a match is stored as current, the player list is saved and the player's
        /// records are loaded.
        /// </summary>
        public void SetCurrentPlayer(string id) {
            SaveCurrentPlayerData();

            //Find the character info with the same id in the player infos.
            foreach (var playerInfo in gameData.PlayerInfos) {
                if (playerInfo.Id != id) {
                    continue;
                }

                Debug.Log("Current player set to " + playerInfo.PlayerName);

                //Set and save the current character info.
                gameData.CurrentPlayer = playerInfo;
                ES3.Save("game", gameData);

                //Load current player.
                LoadCurrentPlayer();

                break;
            }
        }
        /// <summary>
        /// Same as SetCurrentPlayer but without saving the outgoing player first, so that player's
        /// unsaved in-memory changes are not written.
        /// </summary>
        public void SetCurrentPlayerWithoutSaving(string id) {

            //Find the character info with the same id in the player infos.
            foreach (var playerInfo in gameData.PlayerInfos) {
                if (playerInfo.Id != id) {
                    continue;
                }

                Debug.Log("Current player set to " + playerInfo.PlayerName);

                //Set and save the current character info.
                gameData.CurrentPlayer = playerInfo;
                ES3.Save("game", gameData);

                //Load current player.
                LoadCurrentPlayer();

                break;
            }
        }

        /// <summary>
        /// Loads the current player's three records. A missing trial or adaptation record is
        /// replaced by a new empty one. Missing game data or a missing PlayerGameDataManager
        /// returns early and leaves the Current fields unchanged.
        /// </summary>
        public void LoadCurrentPlayer() {
            if (gameData.CurrentPlayer == null) {
                Debug.LogError("Current player not set! Cannot load. Aborting.");
                return;
            }

            //Load the current player's save from file.
            var loadedPlayer =
                ES3.Load<PlayerGameData>(GetPlayerGameDataKey(gameData
                    .CurrentPlayer));

            if (loadedPlayer == null) {
                Debug.LogError(
                    "Current player data is null! Aborting.");
                return;
            }

            var playerManager =
                GetComponent<PlayerGameDataManager>();
            if (playerManager == null) {
                Debug.LogError(
                    "PlayerGameDataManager component missing on GameObject! Aborting.");
                return;
            }

            CurrentPlayerGameData = loadedPlayer;
            // Init builds a new PlayerGameSave from the loaded GameSave and the selected settings.
            playerManager.Init(loadedPlayer);

            var loadedTrialData =
                ES3.Load<PlayerTrialData>(GetPlayerGameDataKey(gameData
                    .CurrentPlayer), TrialDataFileName);

            if (loadedTrialData == null) {
                Debug.Log(
                    "Current player trial data is null! Creating new.");
                loadedTrialData = new PlayerTrialData();
            }
            CurrentPlayerTrialData = loadedTrialData;
            
            var loadedAdaptationData =
                ES3.Load<PlayerAdaptationData>(GetPlayerGameDataKey(gameData
                    .CurrentPlayer), AdaptationDataFileName);

            if (loadedAdaptationData == null) {
                Debug.Log(
                    "Current player adatation data is null! Creating new.");
                loadedAdaptationData = new PlayerAdaptationData();
            }
            CurrentPlayerAdaptationData = loadedAdaptationData;
        }
        
        /// <summary>
        /// Reads another player's game and adaptation records by id without changing the current
        /// player; trial data is not included.
        /// </summary>
        public PlayerData
            LoadPlayerData(string id) {
            //Load the current player's save from file.
            var key = GetPlayerGameDataKey(this.GameData.GetPlayerInfo(id));
            var loadedPlayer =
                ES3.Load<PlayerGameData>(key);

            if (loadedPlayer == null) {
                Debug.LogError(
                    "Current player data is null! Aborting.");
                return null;
            }

            var loadedAdaptationData =
                ES3.Load<PlayerAdaptationData>(key, AdaptationDataFileName);

            if (loadedAdaptationData == null) {
                Debug.Log(
                    "Current player adatation data is null! Creating new.");
                loadedAdaptationData = new PlayerAdaptationData();
            }

            return new PlayerData(loadedPlayer, loadedAdaptationData);
        }

        /// <summary>
        /// Only changes memory; the record is written by the next SaveCurrentPlayerData.
        /// </summary>
        public void AddNewTrialPerformance(TrialPerformance performance) {
            if (CurrentPlayerTrialData == null) {
                Debug.LogError("No CurrentTrialData found! Aborting.");
                return;
            }
            CurrentPlayerTrialData.AddTrialPerformance(performance);
        
        }
        /// <summary>
        /// Replaces the stored node states with the dictionary's array form, which is written on
        /// the next save.
        /// </summary>
        public void AdaptationUpdated(AdaptationNodeStateDictionary allAdaptationNodeStates) {
            if (CurrentPlayerAdaptationData == null) {
                Debug.LogError("No CurrentPlayerAdaptationData found! Aborting.");
                return;
            }
            CurrentPlayerAdaptationData.NodeStates = allAdaptationNodeStates.AsArray;
        }

        public void UpdatePlayerList(List<PlayerData> playerDatas) {

            foreach(var playerData in playerDatas) {
                UpdatePlayerInfo(playerData);
            }

        }
        /// <summary>
        /// Matches players by Id. A known player only has its Archived flag copied. An unknown one
        /// is added to the list and gets its game data, a new empty trial record and the given
        /// adaptation data written. The list itself reaches the "game" key only when SaveGame or a
        /// SetCurrentPlayer method runs.
        /// </summary>
        public void UpdatePlayerInfo(PlayerData playerData) {
            GameData.PlayerInfo playerInfo = null;
            foreach(var info in GameData.PlayerInfos) {
                if(info.Id == playerData.GameData.Id) {

                    playerInfo = info;
                    //Update archived state and end if no further information needed
                    playerInfo.Archived = playerData.GameData.Archived;
                    break;
                }
            }

            if(playerInfo == null) {
                playerInfo = GameData.AddNewPlayer(playerData.GameData);
                string key = GetPlayerGameDataKey(playerInfo);
                ES3.Save(key, playerData.GameData);
                PlayerTrialData newTrialData = new PlayerTrialData();
                ES3.Save(key, newTrialData, TrialDataFileName);
                
                ES3.Save(key, playerData.AdaptationData, AdaptationDataFileName);

            }

        }

        /// <summary>
        /// Writes the player list and the current player's records, then reloads them.
        /// </summary>
        void OnApplicationQuit() {
            //Save current player.
            SaveGame();
        }
    }
}

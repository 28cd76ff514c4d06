/*
 * Holds the live PlayerGameSave of the current player. Awake fills an unassigned CollectionChanged
 * and ItemDatabase from Resources. Init builds a new save asset from stored player data and the
 * selected game settings. GetSaveData wraps the live save so it can be written back to storage.
 */
using ES3Types;
using UnityEngine;

namespace WELVAZA {
    public class PlayerGameDataManager: MonoBehaviour {
        public ItemDatabase ItemDatabase;
        public GameEvent CollectionChanged;

        /// <summary>
        /// Replaced on every successful Init and read by GetSaveData when the player is saved.
        /// </summary>
        public PlayerGameSave CurrentPlayerSave;

        private void Awake() {
            // If CollectionChanged cannot be loaded, Awake returns early, so the ItemDatabase
            // fallback below is skipped as well.
            if(CollectionChanged == null) {
                GameEvent collectionChanged =
                    Resources.Load<GameEvent>("CollectionChanged");
                if (collectionChanged == null){
                    Debug.LogError("CollectionChangedEvent not in Resources. Can't load!");
                    return;
                }
                else {
                    CollectionChanged = collectionChanged;
                }
            }

            if (ItemDatabase == null) {
                GameSettingsSelector gameSettingsSelector =
                    Resources.Load<GameSettingsSelector>(
                        "GameSettingsSelector");
                if (gameSettingsSelector == null) {
                    Debug.LogError(
                        "GameSettingsSelector not configured properly! There needs to be a GameSettingsSelector in Resources folder named GameSettingsSelector. Aborting.");
                    return;
                }

                ItemDatabase = gameSettingsSelector.SelectedGameSettings.ItemDatabase;
            }
        }

        #region Init

        /// <summary>
        /// Each call creates a new PlayerGameSave asset and replaces CurrentPlayerSave. If the
        /// settings selector is missing, the asset is still created but CurrentPlayerSave stays as
        /// it was.
        /// </summary>
        public void Init(PlayerGameData playerGameData) {
            //Instantiate player asset.
            var newPlayerSave = ScriptableObject.CreateInstance<PlayerGameSave>();

            GameSettingsSelector gameSettingsSelector =
                Resources.Load<GameSettingsSelector>("GameSettingsSelector");
            if (gameSettingsSelector == null) {
                Debug.LogError(
                    "GameSettingsSelector not configured properly! There needs to be a GameSettingsSelector in Resources folder named GameSettingsSelector. Aborting.");
                return;
            }

            if (ItemDatabase == null) {
                ItemDatabase = gameSettingsSelector.SelectedGameSettings
                    .ItemDatabase;
            }

            //Instantiate all player game save lists.
            newPlayerSave.Init(playerGameData.GameSave, gameSettingsSelector.SelectedGameSettings);

            CurrentPlayerSave = newPlayerSave;
           
        }
        #endregion

        #region Save
        /// <summary>
        /// Returns null until Init has set a save, and PersistentDataManager then skips saving
        /// player data.
        /// </summary>
        public PlayerGameSaveData GetSaveData() {
            if (CurrentPlayerSave == null) {
                Debug.Log("No save game to return! Aborting.");
                return null;
            }

            return new PlayerGameSaveData(CurrentPlayerSave);
        }

        #endregion
    }
}

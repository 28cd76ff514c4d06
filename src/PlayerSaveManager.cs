/*
 * Gives access to the current player save held by PlayerGameDataManager, and finds or creates the
 * level save for a scene by name. The three getters take the active scene's name and return the
 * world drops, placeables or world nodes from its level save. Because the lookup creates missing
 * entries, calling any getter in a new scene adds a level save to the current save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WELVAZA
{
    /// <summary>
    /// Gives access to the current player save data and its per-scene level saves
    /// </summary>
    public class PlayerSaveManager : MonoBehaviour
    {
        public PlayerGameDataManager PlayerGameDataManager;
        /// <summary>
        /// Read through on every access, not cached.
        /// </summary>
        public PlayerGameSave CurrentPlayerSave { get { return PlayerGameDataManager.CurrentPlayerSave; } }

        private void Start()
        {
            if (CurrentPlayerSave == null)
                Debug.LogError("CurrentPlayerSave not set in PlayerSaveManager!");
        }


        /// <summary>
        /// Returns the level save for the given scene, creating it if it does not exist yet.
        /// </summary>
        public PlayerLevelSave GetPlayerLevelCollections(string sceneName)
        {
            // A missing list is replaced with an empty one so that a new level save can be
            // appended.
            if (CurrentPlayerSave.LevelSaves == null)
                CurrentPlayerSave.LevelSaves = new List<PlayerLevelSave>();
            foreach (PlayerLevelSave worldCollection in CurrentPlayerSave.LevelSaves)
            {
                // Null entries are logged and skipped.
                if (worldCollection == null)
                {
                    Debug.LogError("LevelSave is null!");
                    continue;
                }

                // Scene names are compared exactly, and the first matching entry is returned.
                if (worldCollection.Scene == sceneName)
                    return worldCollection;
            }

            // The new save is appended, so later calls with the same name find it.
            PlayerLevelSave newLevelSave = GameSaveDataUtilities.NewLevelSave(sceneName);
            CurrentPlayerSave.LevelSaves.Add(newLevelSave);

            return newLevelSave;
        }

        public WorldDropCollection GetCurrentSceneWorldDropCollection()
        {
            string sceneName = SceneManager.GetActiveScene().name;
            PlayerLevelSave worldCollections = GetPlayerLevelCollections(sceneName);
            return worldCollections?.WorldDrops;
        }
        public PlaceableCollection GetCurrentScenePlaceableCollection()
        {
            string sceneName = SceneManager.GetActiveScene().name;
            PlayerLevelSave worldCollections = GetPlayerLevelCollections(sceneName);
            return worldCollections?.Placeables;
        }
        public WorldNodeCollection GetCurrentSceneWorldNodeCollection()
        {
            string sceneName = SceneManager.GetActiveScene().name;
            PlayerLevelSave worldCollections = GetPlayerLevelCollections(sceneName);
            return worldCollections?.WorldNodes;
        }
    }
}

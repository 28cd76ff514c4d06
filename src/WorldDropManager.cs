/*
 * Keeps the scene's spawned drop objects in step with the current scene's drop collection. Start
 * fetches the collection from the player save manager and runs one sync. Later syncs run when the
 * change handler receives this collection's id. A sync first destroys objects whose value id is no
 * longer in the collection, then instantiates the prefab for each value that has no object yet;
 * both steps match by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class WorldDropManager : MonoBehaviour
    {
        public List<WorldDrop> WorldDropObjects = new List<WorldDrop>();

        private WorldDropCollection WorldDropCollection;
        
        private void Start()
        {
            var playerSaveManager = Utils.GetPlayerSaveManager();
            
            WorldDropCollection = playerSaveManager.GetCurrentSceneWorldDropCollection();

            if (WorldDropCollection == null)
            {
                Debug.LogError($"{nameof(WorldDropCollection)} not set in {nameof(WorldDropManager)}!");
            }

            if (WorldDropObjects == null)
            {
                WorldDropObjects = new List<WorldDrop>();
            }

            // The first sync spawns every saved drop that has no object yet in WorldDropObjects.
            OnWorldDropCollectionChanged(WorldDropCollection.Id);
        }

        /// <summary>
        /// Instantiates, updates and deletes the WorldDrop objects in scene. Triggered by WorldDropCollectionChanged event.
        /// </summary>
        public void OnWorldDropCollectionChanged(string collectionId)
        {
            // Changes to any other collection are ignored.
            if (collectionId != WorldDropCollection.Id) return;
            
            // Destroy obsolete drops from scene
            for (var i = 0; i < WorldDropObjects.Count; i++)
            {
                var worldDropObject = WorldDropObjects[i];
                if(!WorldDropCollection.ItemValues.Exists(itemValue => itemValue.Id == worldDropObject.ItemValue.Id))
                {
                    Destroy(worldDropObject.gameObject);
                    WorldDropObjects.Remove(worldDropObject);
                    // Stepping the index back keeps the element that shifted into slot i from
                    // being skipped after the removal.
                    i--;
                }
            }
            
            // Instantiate drops if they don't exist in scene
            foreach (var itemValue in WorldDropCollection.ItemValues)
            {
                // Only values without an object of the same id are spawned, so repeated syncs do
                // not create duplicates.
                if(!WorldDropObjects.Exists(worldDrop => worldDrop.ItemValue.Id == itemValue.Id))
                {
                    // The prefab must carry a WorldDrop component. The spawned object stores the
                    // value so later syncs can match it by id.
                    var worldDrop = Instantiate(
                        itemValue.Item.Prefab, 
                        itemValue.Position, 
                        Quaternion.identity).GetComponent<WorldDrop>();
                    worldDrop.ItemValue = itemValue;
                    WorldDropObjects.Add(worldDrop);
                }
            }
        }
    }
}

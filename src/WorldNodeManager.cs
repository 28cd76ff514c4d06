/*
 * On scene start, adds every WorldResourceNode found in the scene to the current scene's node
 * collection, adding only ids that are not already saved. The change handler only filters by
 * collection id and takes no further action.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class WorldNodeManager : MonoBehaviour
    {
        public List<WorldResourceNode> WorldNodeObjects = new List<WorldResourceNode>();

        private WorldNodeCollection WorldNodeCollection;

        private void Start()
        {
            var playerSaveManager = Utils.GetPlayerSaveManager();
            
            WorldNodeCollection = playerSaveManager.GetCurrentSceneWorldNodeCollection();

            if (WorldNodeCollection == null)
            {
                Debug.LogError($"{nameof(WorldNodeCollection)} not set in {nameof(WorldNodeManager)}!");
            }

            if (WorldNodeObjects == null)
            {
                WorldNodeObjects = new List<WorldResourceNode>();
            }
            
            // By default FindObjectsOfType returns only active objects, so inactive nodes are
            // neither tracked nor registered.
            WorldResourceNode[] worldNodes = FindObjectsOfType<WorldResourceNode>();
            foreach (WorldResourceNode worldNode in worldNodes)
            {
                WorldNodeObjects.Add(worldNode);
                var worldNodeValue = new WorldNodeItemValue(worldNode);
                
                // An existing saved entry takes precedence over the new value, so a node keeps its
                // timestamps across scene loads.
                if(!WorldNodeCollection.ItemValues.Exists(itemValue => itemValue.Id == worldNodeValue.Id))
                    WorldNodeCollection.ItemValues.Add(worldNodeValue);
            }
            
            OnWorldNodeCollectionChanged(WorldNodeCollection.Id);
        }

        public void OnWorldNodeCollectionChanged(string collectionId)
        {
            if (collectionId != WorldNodeCollection.Id) return;
        }
    }
}

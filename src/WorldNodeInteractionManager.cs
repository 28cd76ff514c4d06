/*
 * Tracks the world resource nodes that the player's trigger overlaps and drives the harvest
 * button. The button is shown when the first node enters and hidden when the last one leaves.
 * Pressing harvest interacts with the most recently entered node that is still in the list. Start
 * looks up the inventory and the drop collection and creates the list, so the trigger methods need
 * Start to have run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Manages the interactions with world nodes including triggering events for UI changes
    /// </summary>
    public class WorldNodeInteractionManager : MonoBehaviour
    {
        public GameEvent DisplayHarvestButtonEvent;
        public GameEvent HideHarvestButtonEvent;
        /// <summary>
        /// Kept in the order the nodes entered. The same node is added again if it enters twice.
        /// </summary>
        List<WorldResourceNode> HarvestableObjects;

        private ResourceCollection PlayerResourceCollection;
        private WorldDropCollection LevelDropCollection;
        private WorldNodeCollection LevelNodeCollection;

        // Start is called before the first frame update
        void Start()
        {
            // Assign collections
            PlayerSaveManager playerSaveManager = Utils.GetPlayerSaveManager();
            if (playerSaveManager != null)
            {
                PlayerResourceCollection = playerSaveManager.CurrentPlayerSave.Inventory;
                // Through PlayerSaveManager this creates a level save for the active scene if it
                // has none yet.
                LevelDropCollection = playerSaveManager.GetCurrentSceneWorldDropCollection();
                if (PlayerResourceCollection == null || LevelDropCollection == null)
                    Debug.LogError($"Could not assign PlayerCollections in PlayerPickUpManager. Inventory: {PlayerResourceCollection}, WorldDrops: {LevelDropCollection}.");
            }
            else
            {
                Debug.LogError($"Could not assign PlayerCollections in PlayerPickUpManager. Inventory: {PlayerResourceCollection}, WorldDrops: {LevelDropCollection}.");
            }

            // Set up
            HarvestableObjects = new List<WorldResourceNode>();
        }

        public void PlayerTriggerEnter(GameObject enteredGameObject)
        {
            WorldResourceNode enteredResourceNode = enteredGameObject.GetComponent<WorldResourceNode>();
            if (enteredResourceNode == null)
                return;

            // The event is raised only on the change from no nodes to one.
            if (HarvestableObjects.Count == 0 && DisplayHarvestButtonEvent != null)
                DisplayHarvestButtonEvent.Raise();

            HarvestableObjects.Add(enteredResourceNode);
        }

        public void PlayerTriggerExit(GameObject exitedGameObject)
        {
            WorldResourceNode exitedResourceNode = exitedGameObject.GetComponent<WorldResourceNode>();
            if (exitedResourceNode == null)
                return;

            // Only the first occurrence is removed, so a node that entered twice keeps the button
            // shown.
            HarvestableObjects.Remove(exitedResourceNode);

            if (HarvestableObjects.Count == 0 && HideHarvestButtonEvent != null)
                HideHarvestButtonEvent.Raise();
        }

        public void HarvestButtonPressed()
        {
            if (HarvestableObjects.Count == 0)
                return;

            // For example, if A enters and then B, B is harvested. After B leaves, A is harvested.
            HarvestableObjects[HarvestableObjects.Count - 1].Interact();
        }
    }
}

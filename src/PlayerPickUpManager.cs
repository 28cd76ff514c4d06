/*
 * Tracks world drops and decorations inside the player's pickup trigger and turns them into pickup
 * events. A world drop is sent through PickUpWorldDropEvent as soon as it enters, when that event
 * is assigned. Decorations wait for the pickup button, which always acts on the most recently
 * entered object. Objects leave the list when picked up or when they exit, and the hide-button
 * event fires once the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class PlayerPickUpManager : MonoBehaviour
    {
        public GameEvent DisplayPickUpButtonEvent;
        public GameEvent HidePickUpButtonEvent;

        /// <summary>
        /// Ordered by entry time; the last element is the newest object, and both pickup paths read
        /// it.
        /// </summary>
        private List<GameObject> PickUppableObjects;

        private ResourceCollection PlayerResourceCollection;
        private WorldDropCollection LevelDropCollection;
        private PlaceableCollection PlaceableCollection;
        
        public GameEvent PickUpWorldDropEvent;
        public GameEvent PickUpDecorationEvent;

        void Start()
        {
            var playerSaveManager = Utils.GetPlayerSaveManager();
            if (playerSaveManager != null)
            {
                PlayerResourceCollection = playerSaveManager.CurrentPlayerSave.Inventory;
                LevelDropCollection = playerSaveManager.GetCurrentSceneWorldDropCollection();
                PlaceableCollection = playerSaveManager.GetCurrentScenePlaceableCollection();

                if (PlayerResourceCollection == null || LevelDropCollection == null || PlaceableCollection == null)
                {
                    Debug.LogError($"Could not assign PlayerCollections in PlayerPickUpManager. Inventory: {PlayerResourceCollection}, WorldDrops: {LevelDropCollection}, Placeables: {PlaceableCollection}.");
                }
            }
            else
            {
                Debug.LogError($"Could not assign PlayerCollections in PlayerPickUpManager. Inventory: {PlayerResourceCollection}, WorldDrops: {LevelDropCollection}, Placeables: {PlaceableCollection}.");
            }
            
            PickUppableObjects = new List<GameObject>();
        }
        
        /// <summary>
        /// Objects with neither a WorldDrop nor a Placeable are ignored. A world drop is handed on
        /// at once, while a placeable raises the show-button event.
        /// </summary>
        public void  PlayerPickUpTriggerEnter(GameObject enteredGameObject)
        {
            var worldDrop = enteredGameObject.GetComponent<WorldDrop>();
            var placeable = enteredGameObject.GetComponent<Placeable>();
            if (worldDrop == null && placeable == null) { return; }
            
            PickUppableObjects.Add(enteredGameObject);
            if (worldDrop != null)
            {
                PickUpWorldDrop();
            }
            if (placeable != null)
            {
                if (PickUppableObjects.Count >= 0 && DisplayPickUpButtonEvent != null)
                {
                    DisplayPickUpButtonEvent.Raise();
                }
            }
        }

        /// <summary>
        /// List.Remove simply returns false for an object that was never tracked; the button hides
        /// once nothing is left.
        /// </summary>
        public void  PlayerPickUpTriggerExit(GameObject exitedGameObject)
        {
            var worldDrop = exitedGameObject.GetComponent<WorldDrop>();
            var placeable = exitedGameObject.GetComponent<Placeable>();
            if (worldDrop == null && placeable == null) { return; }


            PickUppableObjects.Remove(exitedGameObject);
            if (PickUppableObjects.Count == 0 && HidePickUpButtonEvent != null)
            {
                HidePickUpButtonEvent.Raise();
            }
        }

        /// <summary>
        /// Takes the newest entry; it is removed from the list only when PickUpWorldDropEvent is
        /// assigned and raised, otherwise it stays tracked.
        /// </summary>
        public void PickUpWorldDrop()
        {
            if (PickUppableObjects.Count == 0) { return; }
            var worldDropGameObject = PickUppableObjects[PickUppableObjects.Count-1];

            var worldDrop = worldDropGameObject.GetComponent<WorldDrop>();
            
            if (worldDrop != null && worldDrop.ItemValue != null && worldDrop.ItemValue.Item != null)
            {
                if (PickUpWorldDropEvent != null)
                {
                    PickUpWorldDropEvent.Raise(worldDrop.ItemValue);
                    PickUppableObjects.Remove(worldDropGameObject);
                    if (PickUppableObjects.Count == 0 && HidePickUpButtonEvent != null)
                    {
                        HidePickUpButtonEvent.Raise();
                    }
                }
            }
        }
        /// <summary>
        /// Tries the world-drop path first: a newest object with a valid WorldDrop is handled and
        /// the method returns, raised event or not. Otherwise a valid Placeable raises
        /// PickUpDecorationEvent with its item value and leaves the list.
        /// </summary>
        public void PickUpButtonPressed()
        {
            if (PickUppableObjects.Count == 0) { return; }
            var pickUppedObjectGameObject = PickUppableObjects[PickUppableObjects.Count-1];
            
            var worldDrop = pickUppedObjectGameObject.GetComponent<WorldDrop>();
            if (worldDrop != null && worldDrop.ItemValue != null && worldDrop.ItemValue.Item != null)
            {
                if (PickUpWorldDropEvent != null)
                {
                    PickUpWorldDropEvent.Raise(worldDrop.ItemValue);
                    PickUppableObjects.Remove(pickUppedObjectGameObject);
                    if (PickUppableObjects.Count == 0 && HidePickUpButtonEvent != null)
                    {
                        HidePickUpButtonEvent.Raise();
                    }
                }
                return;
            }
            
            var placeable = pickUppedObjectGameObject.GetComponent<Placeable>();
            if(placeable != null)
            {
                if (placeable != null && placeable.ItemValue != null && placeable.ItemValue.Item != null)
                {
                    if (PickUpDecorationEvent != null)
                    {
                        PickUpDecorationEvent.Raise(placeable.ItemValue);
                        PickUppableObjects.Remove(pickUppedObjectGameObject);
                        if (PickUppableObjects.Count == 0 && HidePickUpButtonEvent != null)
                        {
                            HidePickUpButtonEvent.Raise();
                        }
                    }
                }
            }
        }
    }
}

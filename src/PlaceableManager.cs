using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using WELVAZA;
using Yarn;

namespace WELVAZA
{
  public class PlaceableManager : MonoBehaviour {

        public List<Placeable> PlaceableObjects = new List<Placeable>();

        private PlaceableCollection PlaceableCollection;
        private WorldNodeCollection WorldNodeCollection;

        // Start is called before the first frame update
        void Start()
        {
          //initialize
          var PlayerSaveManager = Utils.GetPlayerSaveManager();
          // The manager continues after logging, so a missing collection makes the first change
          // check below throw.
          PlaceableCollection = PlayerSaveManager.GetCurrentScenePlaceableCollection();
          if (PlaceableCollection == null)
          {
            Debug.LogError("PlaceableCollection not set in PlaceableManager!");
          }

          WorldNodeCollection = PlayerSaveManager.GetCurrentSceneWorldNodeCollection();
          if (WorldNodeCollection == null)
          {
            Debug.LogError("WorldNodeCollection not set in PlaceableManager!");
          }
          
          if(PlaceableObjects == null) {
            PlaceableObjects = new List<Placeable>();
          }

          // Runs the sync once at start so objects from the save are spawned when the scene loads.
          OnPlaceableCollectionChanged(PlaceableCollection.Id);
        }

        /// <summary>
        /// Whenever a Collection changes we update placeables accordingly (i.e. instantiate new ones, destroy removed ones)
        /// </summary>
        /// <param name="collectionId"></param>
        public void OnPlaceableCollectionChanged(string collectionId)
        {
            // Every collection broadcasts through the same event, so changes to other collections
            // are ignored here.
            if (collectionId != PlaceableCollection.Id)
            {
                return;
            }

            // WARNING: the below code is somewhat inefficient and might not work for many placeables. Scene loading might get slow with many.
            for (var i = 0; i < PlaceableObjects.Count; i++) {
              //get the current placeable gameobject
              var placeableObject = PlaceableObjects[i];

              // if we don't have this placeable in the collection, we must delete the gameObject and remove from the list
              if (!PlaceableCollection.ItemValues.Exists(itemValue => itemValue.Id == placeableObject.ItemValue.Id)) {

                // if there is a worldNode, we first remove it from the worldnode collection
                var worldNode = placeableObject.GetComponentInChildren<WorldResourceNode>();
                if (worldNode != null) {
                  // The node is removed from the node collection before the object is destroyed,
                  // so the collection does not keep a reference to a destroyed node.
                  WorldNodeCollection.RemoveWorldNode(worldNode);  
                }

                //destroy the game object
                Destroy(placeableObject.gameObject);

                // delete from the list of placaeableObjects
                PlaceableObjects.Remove(placeableObject);

                //since we remove something from the list, we must go back one step in the list
                i--;
              }

            }

            // go through each of the itemValues of the collectionm checking if we have a prefab and we don't have an object in the scene
            foreach (var itemValue in PlaceableCollection.ItemValues)
            {
                // check if we have it, if not we instantiate it.
                if(!PlaceableObjects.Exists(placeable=>placeable.ItemValue.Id == itemValue.Id)) {

                  // Placeables are always spawned with no rotation; only the position is saved.
                  var newGameObject = GameObject.Instantiate(itemValue.Item.Prefab,  itemValue.Position, Quaternion.identity);

                  // The prefab must carry a Placeable component on its root, or this assignment
                  // throws.
                  var newPlaceable = newGameObject.GetComponent<Placeable>();
                  newPlaceable.ItemValue = itemValue;

                  PlaceableObjects.Add(newPlaceable);


                  //if any of it's children is a WorldNode, we initialize the WorldNode
                  var worldNode = newGameObject.GetComponentInChildren<WorldResourceNode>();
                  
                  if (worldNode != null) {
                    // The node takes the placeable's id, which ties the saved node data to this
                    // placeable.
                    worldNode.Init(newPlaceable.ItemValue.Id);
                    WorldNodeCollection.AddWorldNode(worldNode);  
                  }

                }
            }
        }
    }

}

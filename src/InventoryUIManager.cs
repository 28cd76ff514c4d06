/*
 * Builds one listing object per item value of the player's saved inventory and parents each under
 * ItemListRoot. The collection is fetched once in Start from the save manager. OnCollectionChange
 * clears the selection and rebuilds the list only when the changed collection's id matches.
 * ResetCollection destroys the previous listing objects before creating new ones.
 */
using System.Collections.Generic;
using ES3Types;
using UnityEngine;

namespace WELVAZA
{
    public class InventoryUIManager : MonoBehaviour
    {
        public GameObject ItemListRoot;
        public GameEvent InventoryItemValueSelectedEvent;
        private ResourceCollection _collection;

        public GameObject ListingItemPrefab;
        private List<GameObject> _listingItems;

        void Start()
        {
            var saveManager = Utils.GetPlayerSaveManager();
            _collection = saveManager?.CurrentPlayerSave?.Inventory;

            if (_collection == null)
            {
                // Execution continues, and ResetCollection then leaves an empty list.
                Debug.LogError("Could not assign InventoryCollection in InventoryUI!");
            }
            
            ResetCollection();
        }


        public void OnCollectionChange(string collectionId)
        {
            if (InventoryItemValueSelectedEvent != null)
            {
                // Raised with no arguments before the id check, so selection listeners are
                // notified on every collection change, whether it matches or not.
                InventoryItemValueSelectedEvent.Raise();
            }
            
            // A missing collection gives a null id, which differs from any non-null collectionId,
            // so nothing is rebuilt.
            if (_collection?.Id != collectionId)
            {
                return;
            }
            
            ResetCollection();
        }

        public void ResetCollection()
        {
            if (_listingItems != null)
            {
                foreach (var listingItem in _listingItems)
                {
                    Destroy(listingItem);
                }
                _listingItems.Clear();   
            }

            _listingItems = new List<GameObject>();

            if (_collection == null)
            {
                return;
            }
            
            foreach (var itemValue in _collection.ItemValues)
            {
                // Created under this transform, then reparented to ItemListRoot; it is initialised
                // with its item value only if it has an InventoryUIGridItem.
                var resourceItemObj = Instantiate(ListingItemPrefab, transform);
                
                resourceItemObj.transform.parent = ItemListRoot.transform;
                _listingItems.Add(resourceItemObj);
                resourceItemObj.GetComponent<InventoryUIGridItem>()?.Init(itemValue);
            }
        }
    }
}

/*
 * Builds the shop grid from the current player save's phone shop collection, one listing prefab
 * per resource item value under this page. Start reads the collection once and builds the grid.
 * OnCollectionChange rebuilds only when its id matches the shop's, and unlike the other listings
 * it raises no selection event first. ResetCollection destroys the previously spawned listings,
 * then spawns one per item value and has each draw itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WELVAZA
{
    public class ShopAppListingPageManager : BasePhoneAppPageManager
    {
        public ResourceCollection collection;
        public GameObject ListingItemPrefab;
        public List<GameObject> ListingItems;

        // Start is called before the first frame update
        void Start()
        {
            PlayerSaveManager playerCollectionManager = Utils.GetPlayerSaveManager();

            if (playerCollectionManager != null)
            {
                // When the manager is missing, collection keeps whatever was assigned to the
                // field, and no error is logged.
                collection = playerCollectionManager.CurrentPlayerSave.PhoneShop;
            }

            ResetCollection();
        }

        public void OnCollectionChange(string collectionId)
        {
            if (collection?.Id != collectionId)
            {
                return;
            }

            int collectionCount = collection.ItemValues.Count;
            int listingCount = ListingItems.Count;

            ResetCollection();
        }

        public void ResetCollection()
        {
            if (ListingItems != null)
            {
                foreach (GameObject oldItem in ListingItems)
                {
                    Destroy(oldItem);
                }
                ListingItems.Clear();
            }

            // A fresh list is made every time, even when the cleared old one existed.
            ListingItems = new List<GameObject>();

            if (collection == null)
            {
                return;
            }

            foreach (ResourceItemValue itemValue in collection.ItemValues)
            {
                var newItemContainer =
                    GameObject.Instantiate(ListingItemPrefab, transform);

                ListingItems.Add(newItemContainer);

                ShopListingItem listingItem =
                    newItemContainer.GetComponent<ShopListingItem>();

                listingItem.ItemValue = itemValue;
                // The item's own id is passed, so OnChange draws the slot instead of skipping it.
                listingItem.OnChange(itemValue?.Id);
            }
        }
    }
}

/*
 * Builds the crafting grid from the current player save's recipe collection, creating one listing
 * prefab instance per item value under this object's transform. Start looks up the save and builds
 * the grid once. OnCollectionChange first raises the selection event with a null item, then
 * rebuilds only when the given id matches the held collection. ResetCollection destroys every
 * listing it spawned before spawning new ones, so ListingItems holds only the current set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WELVAZA
{
    public class CraftingAppListingPageManager : BasePhoneAppPageManager
    {
        public GameEvent CraftingItemValueSelectedEvent;
        public PermanentCollectableCollection collection;
        public GameObject ListingItemPrefab;
        public List<GameObject> ListingItems;
        // Start is called before the first frame update
        void Start()
        {
            PlayerSaveManager playerCollectionManager = Utils.GetPlayerSaveManager();
            // Null-conditional access leaves collection null when either the manager or its
            // current save is missing, and ResetCollection then builds nothing.
            collection = playerCollectionManager?.CurrentPlayerSave?.CraftingRecipes;

            if (collection == null)
            {
                Debug.LogError("Could not assign CraftingCollection in CraftingApp!");
            }

            if (collection == null)
            {
                Debug.LogError("Could not assign CraftingCollection in CraftingApp!");
            }

            ResetCollection();
        }

        public void OnCollectionChange(string collectionId)
        {
            if (CraftingItemValueSelectedEvent != null)
            {
                CraftingItemValueSelectedEvent.Raise(null);
            }

            // Events for other collections are ignored, so unrelated changes cause no rebuild.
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

            ListingItems = new List<GameObject>();

            if (collection == null)
            {
                return;
            }

            foreach (PermanentCollectableItemValue itemValue in collection.ItemValues)
            {
                var newItemContainer =
                    GameObject.Instantiate(ListingItemPrefab, transform);

                ListingItems.Add(newItemContainer);

                CraftingListingItem listingItem =
                    newItemContainer.GetComponent<CraftingListingItem>();

                // ItemValue must be set before OnChange, which only draws the slot when the passed
                // id equals ItemValue.Id; passing the item's own id makes it draw, and a null item
                // gives a null id and an empty slot.
                listingItem.ItemValue = itemValue;
                listingItem.OnChange(itemValue?.Id);
            }
        }
    }
}

/*
 * Lists the player's inventory resources as a grid and shows a detail popup for the selected one.
 * Init caches the save's inventory and the settings item database, then builds one listing prefab
 * per resource. OnCollectionChange reacts only to the inventory's own id, rebuilding the grid and
 * then clearing the selection. Selecting a resource checks it is still in the inventory before a
 * coroutine hides any open detail, waits for its animation and shows the new one; selecting null
 * hides the detail and restores the mask.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ManagementUIInventoryItemListing : ManagementUITab
    {
        private ManagementUIManager _manager;

        private ResourceItemValue _selectedItemValue;

        public GameObject ItemListRoot;

        public GameObject ItemDetailRoot;
        public GameObject ItemDetail;
        public GameObject ItemDetailMask;

        public GameEvent ItemValueSelectedEvent;

        private ResourceCollection _collection;

        public GameObject ListingItemPrefab;

        private List<GameObject> _listingItems;

        public ItemDatabase ItemDatabase;

        public override void Init(ManagementUIManager manager)
        {
            _manager = manager;

            ColorTabObjects();
            
            if (ItemDetailMask != null)
            {
                // The mask starts visible so no detail shows until a resource is selected.
                ItemDetailMask.gameObject.SetActive(true);
            }

            var saveManager = Utils.GetPlayerSaveManager();

            _collection = saveManager?.CurrentPlayerSave?.Inventory;

            if (_collection == null)
            {
                // Only logs; ResetCollection then returns early and the grid stays empty.
                Debug.LogError("Could not assign InventoryCollection in InventoryUI!");
            }

            ItemDatabase = Utils.GetGameSettings()?.ItemDatabase;

            ResetCollection();
        }

        public void OnCollectionChange(string collectionId)
        {
            if (_collection?.Id != collectionId)
            {
                return;
            }

            ResetCollection();
            // Cleared after the rebuild because the selected resource may no longer exist or its
            // listing was just destroyed.
            ItemValueSelected(null);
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
                var inventoryItemPrefab = Instantiate(ListingItemPrefab, transform);
                // Reparented under ItemListRoot so its layout arranges the entry.
                inventoryItemPrefab.transform.SetParent(ItemListRoot.transform);

                _listingItems.Add(inventoryItemPrefab);

                var inventoryListingItem = inventoryItemPrefab.GetComponent<InventoryListingItem>();
                
                // Unity's implicit bool conversion treats a missing component as false, so a
                // prefab without this component is left unconfigured.
                if (inventoryListingItem)
                {
                    inventoryListingItem.Background.color = _manager.GetItemColor(itemValue.Item); 
                    inventoryListingItem.ItemValue = itemValue;

                    inventoryListingItem.OnChange(itemValue?.Id);
                }

                var listingItemGridItem = inventoryItemPrefab.GetComponent<InventoryUIGridItem>();
                if (listingItemGridItem)
                {
                    listingItemGridItem.Init(itemValue);
                }
            }
        }

        public void HideItemDetail()
        {
            ItemValueSelected(null);
        }

        public void ItemValueSelected(ResourceItemValue itemValue)
        {
            if (itemValue != null)
            {
                // A value no longer in the inventory, such as one held by a stale listing, hides
                // the detail and shows the mask instead of opening it.
                if (!_collection.ItemValues.Contains(itemValue))
                {
                    ItemDetailRoot?.SetActive(false);
                    ItemDetailMask?.SetActive(true);
                    return;
                }

                _selectedItemValue = itemValue;

                if (ItemDetailMask != null)
                {
                    ItemDetailMask.gameObject.SetActive(false);
                }

                ItemDetailRoot?.SetActive(true);
                
                // Coroutine so the wait for a closing detail does not block the caller.
                StartCoroutine(ItemDetailDisplayRoutine(itemValue));
            }
            else
            {
                
                if (IsDetailDisplayed(ItemDetail))
                {
                    ItemDetailPopUpHide(ItemDetail);
                }

                if (ItemDetailMask != null)
                {
                    ItemDetailMask?.SetActive(true);
                }
            }
            
        }

        public IEnumerator ItemDetailDisplayRoutine(ResourceItemValue itemValue)
        {
            if (IsDetailDisplayed(ItemDetail))
            {
                ItemDetailPopUpHide(ItemDetail);
                // Lets the previous detail finish hiding before the panel is refilled with the new
                // resource.
                yield return new WaitForSeconds(ItemDetailDisplayHideAnimationDuration);
            }

            // Unlike the crafting detail, no craftability flag is passed, only the item, database,
            // color and value.
            ItemDetailRoot?.GetComponent<ManagementUIItemValueDetail>().Init(itemValue, ItemDatabase, _manager.GetItemColor(itemValue.Item));

            ItemDetailPopUpDisplay(ItemDetail);
        }
    }
}

/*
 * Builds a grid of crafting recipe entries from the current player save and shows a detail popup
 * for the selected recipe, including whether crafting is possible now. Init caches the recipes,
 * inventory, currencies, energy and crafting energy cost, then calls ResetCollection, which
 * destroys the old entries, sizes the grid and instantiates one prefab per recipe.
 * OnCollectionChange rebuilds only for the recipe or inventory id. A non-null selection starts a
 * coroutine that hides any open detail, waits for its animation, then fills and shows the detail;
 * a null selection hides it and shows the mask.
 */
using DG.Tweening;

using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{

    public class ManagementUICraftingItemListing : ManagementUITab
    {
        private ManagementUIManager _manager;

        public GameObject ItemListRoot;

        public GameObject ItemDetailRoot;
        public GameObject ItemDetail;
        public GameObject ItemDetailMask;

        public GameEvent ItemValueSelectedEvent;
        
        private PermanentCollectableCollection _collection;

        private ResourceCollection _inventory;

        private ResourceCollection _currencies;

        private ActionEnergy _energy;

        private float _craftingEnergyCost;

        private PermanentCollectableItemValue _currentItemValue;

        public GameObject ListingItemPrefab;

        private List<GameObject> _listingItems;

        public ItemDatabase ItemDatabase;

        public ResourceItem CraftingToken;

        public override void Init(ManagementUIManager manager)
        {
            _manager = manager;

            ColorTabObjects();
            
            if (ItemDetailMask != null)
            {
                // The mask starts visible so no detail shows until a recipe is selected.
                ItemDetailMask.gameObject.SetActive(true);
            }

            var saveManager = Utils.GetPlayerSaveManager();

            _collection = saveManager?.CurrentPlayerSave?.CraftingRecipes;

            _inventory = saveManager?.CurrentPlayerSave?.Inventory;

            _currencies = saveManager?.CurrentPlayerSave?.Currencies;

            _energy = saveManager?.CurrentPlayerSave?.Energy;

            var settings = Utils.GetGameSettings();

            // Read once here, so a settings change after Init is not seen until Init runs again.
            _craftingEnergyCost = settings.ActionEnergySettings.CraftItemCost;

            // Only logs; the following ResetCollection then returns early, leaving the grid empty.
            if (_collection == null)
            {
                Debug.LogError("Could not assign InventoryCollection in InventoryUI!");
            }

            // Overwrites whatever database was assigned to the public field, so the settings copy
            // is the one the detail panel receives.
            ItemDatabase = settings.ItemDatabase;

            ResetCollection();
        }

        public void OnCollectionChange(string collectionId)
        {
            if (ItemValueSelectedEvent != null) 
            {
                // Runs before the id check, so every change notification clears the selection for
                // listeners, even one for an unrelated collection.
                ItemValueSelectedEvent.Raise(null);
            }

            if (_collection?.Id != collectionId && _inventory.Id != collectionId)
            {
                return;
            }

            ResetCollection();
        }

        public void ResetCollection()
        {
            // The entries that referenced the old selection are about to be destroyed, so the
            // selection is dropped with them.
            _currentItemValue = null;

            if (_listingItems != null)
            {
                foreach (var listingItem in _listingItems)
                {
                    if (listingItem != null)
                    {
                        Destroy(listingItem);
                    }
                }

                _listingItems.Clear();
            }

            // A fresh list is created even when there are no recipes, so the next rebuild always
            // has a list to walk.
            _listingItems = new List<GameObject>();

            if (_collection == null)
            {
                return;
            }

            // Called before instantiating so the grid constraint is set while the children are
            // added.
            ResizeTab(_collection.ItemValues.Count);

            foreach (var itemValue in _collection.ItemValues)
            {
                var craftingItemPrefab = Instantiate(ListingItemPrefab, transform);
                // Created under this tab first, then moved under ItemListRoot so its
                // GridLayoutGroup positions the entry.
                craftingItemPrefab.transform.SetParent(ItemListRoot.transform);

                _listingItems.Add(craftingItemPrefab);

                var craftingListingItem = craftingItemPrefab.GetComponent<CraftingListingItem>();

                if (craftingListingItem != null)
                {
                    // The background tint comes from the manager's per-item color, so recipes are
                    // colored like the same items elsewhere.
                    craftingListingItem.Background.color = _manager.GetItemColor(itemValue.Item); 
                    craftingListingItem.ItemValue = itemValue;

                    craftingListingItem.OnChange(itemValue?.Id);
                }

                var listingItemGridItem = craftingItemPrefab.GetComponent<CraftingUIGridItem>();
                if (listingItemGridItem != null)
                {
                    // The grid item receives the inventory together with the recipe.
                    listingItemGridItem.Init(itemValue, _inventory);
                }
            }
        }

        public void ResizeTab(int collectionItemAmount)
        {
            RectTransform canvas = GetComponent<RectTransform>();
            GridLayoutGroup gridLayout = ItemListRoot.GetComponent<GridLayoutGroup>();

            // Up to 30 entries fill 10 fixed columns; more switch to 3 fixed rows so the grid
            // grows sideways, e.g. 45 entries give 3 rows of 15.
            if (collectionItemAmount <= 30)
            {
                gridLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                gridLayout.constraintCount = 10;

            }
            else
            {
                gridLayout.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                gridLayout.constraintCount = 3;
            }

            // Height steps with row count at 10 per row: 25 entries give 170 (three rows), 15 give
            // 110, 8 give 60; above 30, three rows keep it at 170.
            if (collectionItemAmount > 20)
            {
                canvas.sizeDelta = new Vector2(canvas.sizeDelta.x, 170);
            }
            else if (collectionItemAmount > 10)
            {
                canvas.sizeDelta = new Vector2(canvas.sizeDelta.x, 110);
            }
            else
            {
                canvas.sizeDelta = new Vector2(canvas.sizeDelta.x, 60.0f);
            }
        }

        public void ItemValueSelected(PermanentCollectableItemValue itemValue)
        {
            if (itemValue != null)
            {
                _currentItemValue = itemValue;

                if (ItemDetailMask != null)
                {
                    ItemDetailMask.gameObject.SetActive(false);
                }

                ItemDetailRoot?.SetActive(true);

                // Run as a coroutine so waiting for a hide animation does not block the caller.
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

        public IEnumerator ItemDetailDisplayRoutine(PermanentCollectableItemValue itemValue)   
        {
            if (IsDetailDisplayed(ItemDetail))
            {
                ItemDetailPopUpHide(ItemDetail);
                // Waits for the hide animation so the panel is not refilled while the previous
                // item is still animating out.
                yield return new WaitForSeconds(ItemDetailDisplayHideAnimationDuration);
            }
            
            var hasToken = false;

            // No break, so the last matching currency entry decides; with no match hasToken stays
            // false.
            foreach (var item in _currencies.ItemValues)
            {
                if (item.Item == CraftingToken)
                {
                    hasToken = item.Amount > 0;
                }
            }

            // Both a positive token amount and enough energy are required; with no token,
            // CanUseEnergy is not called.
            var canCraft = hasToken && _energy.CanUseEnergy(_craftingEnergyCost);
            

            ItemDetailRoot?.GetComponent<ManagementUIItemValueDetail>().Init(itemValue, ItemDatabase, _manager.GetItemColor(itemValue.Item), _inventory, canCraft);

            ItemDetailPopUpDisplay(ItemDetail);
        }

        public void HideItemDetail()
        {
            // Hiding goes through the null-selection path so the popup and mask follow one rule.
            ItemValueSelected(null);
        }
    }
}

/*
 * Shop tab with two views, chosen by CurrentTab: buying from the player's phone shop collection
 * and selling from the inventory. OnEnable pulls the shop, inventory and currency collections from
 * the current player save. ResetCollection then rebuilds one listing object per item and marks
 * which shop items are unlocked by robot level, affordable in ShopCurrency and already learned.
 * Selecting an item slides in a detail panel filled by ManagementUIItemValueDetail.
 * Collection-change events rebuild the list and restore the selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ManagementUIShopItemListing : ManagementUITab
    {
        [System.Serializable]
        public enum Tab
        {
            ShopBuy,
            InventorySell
        }
        private ManagementUIManager _manager;
        [SerializeField] public GameObject ItemListRoot;
        [SerializeField] public GameObject ItemDetailRoot;
        [SerializeField] public GameObject ItemDetail;
        [SerializeField] public GameObject ItemDetailMask;
        [SerializeField] public GameEvent ItemValueSelectedEvent;
        private ResourceItemValue _selectedItemValue;
        private PlayerSaveManager _saveManager;
        
        private ResourceCollection _shopCollection;
        /// <summary>
        /// Follows CurrentTab: the shop collection for ShopBuy and the inventory for InventorySell.
        /// </summary>
        public ResourceCollection CurrentCollection
        {
            get
            {
                if (CurrentTab == Tab.ShopBuy)
                {
                    return _shopCollection;
                }

                return _inventoryCollection;
            }
        } 
        private ResourceCollection _inventoryCollection;
        private ResourceCollection _currencyCollection;

        [SerializeField] public ResourceItem ShopCurrency;

        [SerializeField] public GameObject ListingItemPrefab;
        /// <summary>
        /// Instances created by the last ResetCollection, destroyed on the next one.
        /// </summary>
        List<GameObject> _listingItems;

        [SerializeField] public ItemDatabase ItemDatabase;

        [SerializeField] public GameObject[] TabButtons;

        [SerializeField] public float SelectedTabHeight = 60f;
        [SerializeField] public float UnselectedTabHeight = 50f;
        [SerializeField] public Color SelectedTabColor;
        [SerializeField] public Color UnselectedTabColor;

        [SerializeField] public Tab CurrentTab = Tab.ShopBuy;

        void OnEnable()
        {
            // Collections are fetched once and kept. A missing one is only logged, and the next
            // enable tries again.
            if (_currencyCollection == null || _inventoryCollection == null || _shopCollection == null)
            {
                _saveManager = Utils.GetPlayerSaveManager();
                _shopCollection = _saveManager?.CurrentPlayerSave?.PhoneShop;
                _inventoryCollection = _saveManager?.CurrentPlayerSave?.Inventory;
                _currencyCollection = _saveManager?.CurrentPlayerSave?.Currencies;
                if (_shopCollection == null || _inventoryCollection == null || _currencyCollection  == null)
                {
                    Debug.LogError("Could not assign collections in ShopUI!");
                }
            }
            // The item database is read again on every enable.
            ItemDatabase = Utils.GetGameSettings()?.ItemDatabase;
        }

        public int GetShopCurrencyAmount()
        {
            if (ShopCurrency == null || _currencyCollection == null)
            {
                return 0;
            }
            // Returns the amount of the first currency entry whose item id matches ShopCurrency,
            // or 0 when none matches.
            foreach (var currencyValue in _currencyCollection.ItemValues)
            {
                if (currencyValue != null && currencyValue.Item.Id == ShopCurrency.Id)
                {
                    return currencyValue.Amount;
                }
            }
            return 0;
        }
        
        public override void Init(ManagementUIManager manager)
        {
            _manager = manager;
            ColorTabObjects();
            if (ItemDetailMask != null)
            {
                ItemDetailMask.gameObject.SetActive(true);
            }
            // Starts with the detail mask shown, the same state as having no selection.
            ResetCollection(CurrentCollection);
        }

        public void SetTab(int tab)
        {
            // Index 0 selects buying; any other index selects selling.
            CurrentTab = tab == 0 ? Tab.ShopBuy : Tab.InventorySell;
            
            ResetCollection(CurrentCollection);

            // The button at the chosen index gets the selected height and color, and the rest get
            // the unselected ones. A null TabButtons array makes the lifted comparison false, so
            // the loop is skipped.
            for (int i = 0; i < TabButtons?.Length; i++)
            {
                TabButtons[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, tab == i ? SelectedTabHeight : UnselectedTabHeight);
                TabButtons[i].GetComponent<Image>().color = tab == i ? SelectedTabColor : UnselectedTabColor;
            }

            // Switching tabs drops any selection and hides the detail panel.
            ItemValueSelected(null);
        }

        public void OnCollectionChange(string collectionId) // refresh if change is appropriate
        {
            // The event below clears the selection, so it is kept here to be shown again.
            var selectedItemValue = _selectedItemValue;
            if (ItemValueSelectedEvent != null)
            {
                ItemValueSelectedEvent.Raise();
            }
            
            // Changes to any collection other than the one on show do not rebuild the list.
            if (CurrentCollection.Id != collectionId)
            {
                return;
            }
            
            ResetCollection(CurrentCollection);
            // Reselects the saved value so the detail panel reopens after the rebuild.
            ItemValueSelected(selectedItemValue);
        }

        public void ResetCollection(ResourceCollection collection)
        {
            if (_listingItems != null)
            {
                foreach (var item in _listingItems)
                {
                    Destroy(item);
                }
                _listingItems.Clear();
            }
            
            _listingItems = new List<GameObject>();
            
            // A null collection leaves an empty list and skips ResizeTab.
            if (collection == null)
            {
                return;
            }

            int i = 0;
            
            int robotLevel = Utils.GetRobotLevel(_saveManager.CurrentPlayerSave);
            foreach (var value in collection.ItemValues)
            {
                if (value.Item == null)
                {
                    continue;
                }
                // Counts only entries that have an item; this count drives ResizeTab.
                i++;

                // Holds the highest robot level among the item's transformations, or -1 when it
                // has none; levels 2 and 5 give 5.
                int maxTransformationRequiredRobotLevel = -1;
                foreach (var t in value.Item.Transformations)
                {
                    if (t.RequiredRobotLevel > maxTransformationRequiredRobotLevel)
                    {
                        maxTransformationRequiredRobotLevel = t.RequiredRobotLevel;
                    }
                }
                
                var instance = Instantiate(ListingItemPrefab, this.transform);
                
                // Reparented into the grid root, which lays the entries out.
                instance.transform.SetParent(ItemListRoot.transform);
                _listingItems.Add(instance);
                // The prefab may carry a listing row, a grid cell or both, and each component
                // present is filled.
                var listingItem = instance.GetComponent<InventoryListingItem>();
                if (listingItem)
                {
                    listingItem.Background.color = _manager.GetItemColor(value.Item);
                    listingItem.ItemValue = value;
                    listingItem.OnChange(value?.Id);
                }

                var gridItem = instance.GetComponent<InventoryUIGridItem>();
                if (gridItem)
                {
                    gridItem.Init(value);
                    if (CurrentTab == Tab.ShopBuy)
                    {
                        // Only items with a transformation that takes ShopCurrency as a source are
                        // treated as buyable; others keep the markers Init set.
                        var shopTransformation = value.Item.HasTransformationSource(ShopCurrency);
                        if (shopTransformation != null)
                        {
                            // With robot level 4 and a required level of 5, the cell is disabled
                            // and keeps Init's type marker instead of a price marker.
                            gridItem.SetEnabled(robotLevel >= maxTransformationRequiredRobotLevel);
                            if (robotLevel >= maxTransformationRequiredRobotLevel)
                            {
                                int shopCost = -1;
                                // The cost is the ShopCurrency amount among that transformation's
                                // sources, or -1 if the currency is not listed.
                                foreach (var amount in shopTransformation.SourceItems)
                                {
                                    if (amount.Item.Id == ShopCurrency.Id)
                                    {
                                        shopCost = amount.Amount;
                                        break;
                                    }
                                }

                                // The currency marker shows only when the player can pay: a cost
                                // of 30 with 25 in hand hides it.
                                gridItem.SetIndicatorActive(shopTransformation != null && shopCost > -1 && shopCost <= GetShopCurrencyAmount());
                                gridItem.SetIndicatorSprite(ShopCurrency.Icon);
                                
                                // Recipes already learned are drawn half transparent and lose the
                                // currency marker.
                                if (Utils.AlreadyLearnedCraftingRecipe(value?.Item, _saveManager.CurrentPlayerSave.CraftingRecipes))
                                {
                                    gridItem.ItemImage.color = new Color(1f, 1f, 1f, 0.5f);
                                    gridItem.SetIndicatorActive(false);
                                }
                                else
                                {
                                    gridItem.ItemImage.color = new Color(1f, 1f, 1f, 1f);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The sell view never shows the type or currency marker.
                        gridItem.SetIndicatorActive(false);
                    }
                }
            }
            
            ResizeTab(i);
        }

        public void HideItemDetail()
        {
            ItemValueSelected(null);
        }
        
        public void ItemValueSelected(ResourceItemValue itemValue)
        {
            if (itemValue != null)
            {
                _selectedItemValue = itemValue;
                if (ItemDetailMask != null)
                {
                    ItemDetailMask.gameObject.SetActive(false);
                }
                ItemDetailRoot?.SetActive(true);
                // A coroutine animates the panel, so a panel already showing can slide out first.
                StartCoroutine(ItemDetailDisplayRoutine(itemValue));
            }
            else
            {
                _selectedItemValue = null;
                // Clearing hides the panel only if it sits fully displayed; a panel caught
                // mid-animation is left alone.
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
                // Waits for the hide tween so the panel's content changes only once it is off
                // screen.
                yield return new WaitForSeconds(ItemDetailDisplayHideAnimationDuration);
            }
            
            // Fills the panel for the current tab, using the manager's color for the item.
            ItemDetailRoot?.GetComponent<ManagementUIItemValueDetail>().InitShop(itemValue, ItemDatabase, _manager.GetItemColor(itemValue.Item), CurrentTab);

            ItemDetailPopUpDisplay(ItemDetail);
        }

        public void ResizeTab(int collectionItemAmount)
        {
            RectTransform rectTransform = this.GetComponent<RectTransform>();
            GridLayoutGroup gridLayoutGroup = this.ItemListRoot.GetComponent<GridLayoutGroup>();
            // Up to 30 items use 10 columns; more items switch to 3 fixed rows, so the grid
            // extends sideways.
            if (collectionItemAmount <= 30)
            {
                gridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                gridLayoutGroup.constraintCount = 10;
            }
            else
            {
                gridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                gridLayoutGroup.constraintCount = 3;
            }


            // The height steps with the count: 8 items give 60, 15 give 110 and 25 give 170.
            if (collectionItemAmount > 20)
            {
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 170);
            }
            else if (collectionItemAmount > 10)
            {
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 110);
            }
            else
            {
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 60);
            }
        }

    }
}

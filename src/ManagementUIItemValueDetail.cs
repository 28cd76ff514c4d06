/*
 * Shows a detail panel for one selected inventory or shop entry, either a resource item with an
 * amount or a recipe-like collectable, and turns button presses into GameEvent raises. Each Init
 * variant first calls Reset to destroy the link rows made for the previous selection, stores the
 * value, then fills texts, colors, the icon, the Buy/Sell cost label and which action buttons are
 * shown. Those choices depend on the item's transformations involving MainCurrency or on their
 * target types. Recipe materials, linked recipes and world nodes are built as rows instantiated
 * from LinkedObjectPrefab and recorded in _linkedObjects so the next Reset can remove them. The
 * action methods read the stored value fields, so they reflect whatever the last Init set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Sirenix.Utilities;

namespace WELVAZA
{
    public class ManagementUIItemValueDetail : MonoBehaviour
    {
        /// <summary>
        /// Set by the resource Init variants and by InitLinkedRecipes. Reset does not clear it, so
        /// Sell, Buy, Drop, Decorate and Learn raise the last stored resource value even after a
        /// recipe was shown.
        /// </summary>
        public ResourceItemValue ResourceItemValue;
        /// <summary>
        /// Set only by the recipe Init; CraftRecipe raises it.
        /// </summary>
        public PermanentCollectableItemValue PermanentCollectableItemValue;
        /// <summary>
        /// InitLinkedRecipes uses this as the fallback database when none is passed. The Init
        /// variants take a database argument but do not store it here.
        /// </summary>
        public ItemDatabase ItemDatabase;
        public TextMeshProUGUI ItemNameText;
        public TextMeshProUGUI ItemTypeText;
        public TextMeshProUGUI ItemRarityText;
        public TextMeshProUGUI ItemDescriptionText;
        public TextMeshProUGUI ItemFlavorText;
        public TextMeshProUGUI ItemValueAmountText;
        public TextMeshProUGUI ItemCostText;
        
        public Image ItemImage;
        public Image ItemImageBackground;

        public GameEvent InventoryItemValueSelected;
        public GameObject CraftButton;

        public BuySellButton SellObject;
        public BuySellButton BuyObject;
        public GameObject DropObject;
        public GameObject LearnObject;
        public GameObject DecorateObject;
        
        /// <summary>
        /// Every row instantiated from LinkedObjectPrefab is added here. Reset destroys and clears
        /// these rows, and UpdateLinkedRecipes scans them to find recipe rows.
        /// </summary>
        private List<GameObject> _linkedObjects = new List<GameObject>();

        /// <summary>
        /// The currency item whose Id is looked up in an item's transformations to work out buy and
        /// sell prices and which trade buttons appear.
        /// </summary>
        public ResourceItem MainCurrency;

        public GameObject LinkedRecipesRoot;
        public Toggle ShowUnlearnedToggle;
        public GameObject LinkedWorldNodesRoot;
        public GameObject LinkedRecipeMaterialsRoot;
        public GameObject LinkedObjectPrefab;
        public GameEvent CraftRecipeEvent;
        public GameEvent DropItemEvent;
        public GameEvent SellItemEvent;
        public GameEvent BuyItemEvent;
        public GameEvent PlaceDecorationEvent;
        public GameEvent LearnRecipeEvent;

        /// <summary>
        /// Handles a resource entry outside the shop. Reset runs before the null check, so a null
        /// value or item still clears old link rows but leaves texts and buttons as they were.
        /// </summary>
        public void Init(ResourceItemValue itemValue, ItemDatabase itemDatabase, Color itemTypeColor)
        {
            Reset();

            if (itemValue == null || itemValue.Item == null) return;

            ResourceItemValue = itemValue;

            SetTexts(itemValue);
            SetColors(itemTypeColor);
            SetImage(ResourceItemValue.Item.Icon);
            SetCosts(itemValue.Item);
            SetResourceItemButtons(itemValue.Item);
        }
        
        /// <summary>
        /// Same steps as the resource Init, but the buttons follow the shop tab instead of showing
        /// every available action.
        /// </summary>
        public void InitShop(ResourceItemValue itemValue, ItemDatabase itemDatabase, Color itemTypeColor, ManagementUIShopItemListing.Tab tab)
        {
            Reset();

            if (itemValue == null || itemValue.Item == null) return;

            ResourceItemValue = itemValue;

            SetTexts(itemValue);
            SetColors(itemTypeColor);
            SetImage(ResourceItemValue.Item.Icon);
            SetCosts(itemValue.Item);
            SetShopItemButtons(itemValue.Item, tab);
        }

        /// <summary>
        /// Handles a recipe entry, which gets no colors or cost label. The craft button becomes
        /// interactable only when the inventory holds the required materials and the caller's
        /// canCraft flag is also true.
        /// </summary>
        public void Init(PermanentCollectableItemValue itemValue, ItemDatabase itemDatabase, Color itemTypeColor, ResourceCollection inventory, bool canCraft)
        {
            Reset();

            if (itemValue == null || itemValue.Item == null) return;

            PermanentCollectableItemValue = itemValue;

            SetTexts(itemValue);
            SetImage(itemValue.Item.Icon);
            // Also builds the material rows. It returns false for a null recipe, a recipe without
            // a ResourceItem transformation, or a null inventory.
            var canCraftButtonEnabled = InitRecipeMaterials(itemValue.Item, inventory);
            canCraftButtonEnabled = canCraftButtonEnabled && canCraft;
            // CraftButton must be assigned and carry a Button component here, unlike the fields
            // that are null-checked elsewhere.
            CraftButton.GetComponent<Button>().interactable = canCraftButtonEnabled;
        }

        /// <summary>
        /// Fills ItemCostText from the currency amounts in the item's transformations; -1 marks a
        /// price as absent.
        /// </summary>
        private void SetCosts(BaseCollectionItem item)
        {
            if (item == null) return;

            if (ItemCostText != null)
            {
                int costSell = -1;
                int costBuy = -1;

                // The transformation returned for MainCurrency as a target is the sell price
                // source. Its TargetItems are searched by Id for the currency, and the first
                // match's Amount becomes the sell price.
                var sellTrans = item.HasTransformationTarget(MainCurrency);
                if (sellTrans != null && sellTrans.TargetItems != null)
                {
                    var sellItemAmount = sellTrans.TargetItems.FirstOrDefault(itemAmount => 
                            (itemAmount.Item.Id == MainCurrency.Id));
                    if (sellItemAmount.Item != null)
                    {
                        costSell = sellItemAmount.Amount;
                    }
                }
                // Mirrors the sell lookup on SourceItems, giving the currency paid to obtain the
                // item.
                var buyTrans = item.HasTransformationSource(MainCurrency);
                if (buyTrans != null && buyTrans.SourceItems != null)
                {
                    var buyItemAmount = buyTrans.SourceItems.FirstOrDefault(itemAmount =>
                            (itemAmount.Item.Id == MainCurrency.Id));
                    if (buyItemAmount.Item != null)
                    {
                        costBuy = buyItemAmount.Amount;
                    }
                }

                // Buy is listed before Sell, each on its own line. For example, buy 50 and sell 20
                // give "Buy: 50\nSell: 20\n", and having neither price hides the label. A price of
                // 0 still shows, since only -1 counts as absent.
                var costString = "";
                costString += costBuy > -1 ? $"Buy: {costBuy}\n" : "";
                costString += costSell > -1 ? $"Sell: {costSell}\n" : "";

                if (costString.Length == 0)
                {
                    ItemCostText.gameObject.SetActive(false);
                }
                else
                {
                    ItemCostText.gameObject.SetActive(true);
                    ItemCostText.text = costString;
                }
            }
        }

        /// <summary>
        /// The ShopBuy tab can only show Buy and the InventorySell tab only Sell. Each hides both
        /// buttons when the item has no matching currency transformation, and any other tab value
        /// leaves both buttons as they were.
        /// </summary>
        private void SetShopItemButtons(ResourceItem item, ManagementUIShopItemListing.Tab tab = ManagementUIShopItemListing.Tab.ShopBuy)
        {
            if (item == null) return;

            if (tab == ManagementUIShopItemListing.Tab.ShopBuy)
            {
                var buyTrans = item.HasTransformationSource(MainCurrency);

                if (buyTrans != null)
                {
                    BuyObject?.gameObject.SetActive(true);
                    SellObject?.gameObject.SetActive(false);
                    // BuySellButton receives the transformation itself, so its shown amounts come
                    // from that object rather than from ItemCostText.
                    BuyObject?.Init(buyTrans);
                }
                else
                {
                    BuyObject?.gameObject.SetActive(false);
                    SellObject?.gameObject.SetActive(false);
                }
            }
            else if (tab == ManagementUIShopItemListing.Tab.InventorySell)
            {
                var sellTrans = item.HasTransformationTarget(MainCurrency);
                if (sellTrans != null)
                {
                    BuyObject?.gameObject.SetActive(false);
                    SellObject?.gameObject.SetActive(true);
                    SellObject?.Init(sellTrans);
                }
                else
                {
                    BuyObject?.gameObject.SetActive(false);
                    SellObject?.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows the craft button when the recipe has a transformation whose target type is
        /// ResourceItem.
        /// </summary>
        private void SetRecipeItemButtons(PermanentCollectableItem item)
        {
            if (item == null) return;

            if (CraftButton != null)
            {
                var trans = item.HasTransformationTargetType(typeof(ResourceItem));
                CraftButton.gameObject.SetActive(trans != null);
            }
        }

        /// <summary>
        /// Each action is shown when the item has a transformation of the matching kind: Sell for
        /// MainCurrency as target, Buy for it as source, Drop for a WorldDropItem target type,
        /// Decorate for PlaceableItem and Learn for PermanentCollectableItem. Unassigned buttons
        /// are skipped.
        /// </summary>
        private void SetResourceItemButtons(ResourceItem item)
        {
            if (item == null) return;

            if (SellObject != null)
            {
                var sellTrans = item.HasTransformationTarget(MainCurrency);
                if (sellTrans != null)
                {
                    SellObject.gameObject.SetActive(true);
                    SellObject.Init(sellTrans);
                } else
                {
                    SellObject.gameObject.SetActive(false);
                }
            }
            if (BuyObject != null)
            {
                var buyTrans = item.HasTransformationSource(MainCurrency);
                if (buyTrans != null)
                {
                    BuyObject.gameObject.SetActive(true);
                    BuyObject.Init(buyTrans);
                }
                else
                {
                    BuyObject.gameObject.SetActive(false);
                }
            }
            if (DropObject != null)
            {
                var dropTrans = item.HasTransformationTargetType(typeof(WorldDropItem));
                DropObject.gameObject.SetActive(dropTrans != null);
            }
            if (DecorateObject != null)
            {
                var decorateTrans = item.HasTransformationTargetType(typeof(PlaceableItem));
                DecorateObject.gameObject.SetActive(decorateTrans != null);
            }
            if (LearnObject != null)
            {
                var learnTrans = item.HasTransformationTargetType(typeof(PermanentCollectableItem));
                LearnObject.gameObject.SetActive(learnTrans != null);
            }
        }

        /// <summary>
        /// The description argument is the label's current text, so the description stays unchanged
        /// and is only re-set to itself.
        /// </summary>
        private void SetTexts(ResourceItemValue itemValue)
        {
            SetTexts(itemValue.Item?.DisplayName,
                ItemDescriptionText?.text,
                itemValue.Amount.ToString(),
                itemValue.Item?.FlavorText);

            // Name and rarity use the rarity's MainColor. Without a rarity, the name falls back to
            // black and the rarity label to white.
            ItemNameText.color = itemValue?.Item?.Rarity?.MainColor ?? Color.black;
            // The type label takes its name and DarkColor from Utils.GetResourceItemType, and is
            // blank and white when that returns null.
            var type = Utils.GetResourceItemType(itemValue?.Item);
            ItemTypeText.text = type?.DisplayName ?? "";
            ItemTypeText.color = type?.DarkColor ?? Color.white;

            ItemRarityText.text = itemValue?.Item?.Rarity?.DisplayName ?? "";
            ItemRarityText.color = itemValue?.Item?.Rarity?.MainColor ?? Color.white;
        }
        
        /// <summary>
        /// Recipes show no amount, so the empty string passed here hides the amount panel in
        /// SetTexts.
        /// </summary>
        private void SetTexts(PermanentCollectableItemValue itemValue)
        {
            SetTexts(itemValue.Item?.DisplayName,
                ItemDescriptionText?.text,
                "",
                itemValue.Item?.FlavorText);

            // The rarity shown is that of the first output item of the recipe's first
            // transformation, and only when that output is a ResourceItem. Otherwise the name is
            // black and the rarity label blank.
            TransformationItemAmount[] outputs = itemValue.Item.Transformations?[0]?.TargetItems;
            ItemRarity rarity = null;
            if (outputs != null && outputs.Length > 0) {
                rarity = (outputs[0].Item as ResourceItem)?.Rarity;
            }

            ItemNameText.color = (rarity == null ? Color.black : rarity.MainColor);
            // Recipes use the type looked up by the "recipe" key, whatever their outputs are.
            var type = Utils.GetResourceItemType("recipe");
            ItemTypeText.text = type?.DisplayName ?? "";
            ItemTypeText.color = type?.DarkColor ?? Color.white;

            ItemRarityText.text = rarity?.DisplayName ?? "";
            ItemRarityText.color = (rarity == null ? Color.white : rarity.MainColor);
        }
        
        private void SetTexts(string name, string description, string amount, string flavor)
        {
            if (ItemNameText != null) ItemNameText.text = name;
            if (ItemValueAmountText != null) ItemValueAmountText.text = amount;
            // The amount label's parent is toggled, so a null, blank or whitespace amount hides
            // the whole amount container, not just the text.
            if (amount.IsNullOrWhitespace()) ItemValueAmountText?.transform.parent.gameObject.SetActive(false);
            else ItemValueAmountText?.transform.parent.gameObject.SetActive(true);
            if (ItemFlavorText != null) ItemFlavorText.text = flavor;
            if (ItemDescriptionText != null) ItemDescriptionText.text = description;
        }

        private void SetImage(Sprite sprite)
        {
            if (ItemImage != null) ItemImage.sprite = sprite;
        }
        
        /// <summary>
        /// The item-type color tints both the icon background and the description text.
        /// </summary>
        private void SetColors(Color itemTypeColor)
        {
            if (ItemImageBackground != null) ItemImageBackground.color = itemTypeColor;
            if (ItemDescriptionText != null) ItemDescriptionText.color = itemTypeColor;
        }

        /// <summary>
        /// Re-applies ShowUnlearnedToggle to existing recipe rows without rebuilding them. Every
        /// recipe row is first set to the toggle state, then rows whose Id matches a recipe in the
        /// player's CraftingRecipes are forced active.
        /// </summary>
        public void UpdateLinkedRecipes()
        {
            var recipeCollection = Utils.GetPlayerSaveManager()?.CurrentPlayerSave?.CraftingRecipes;
            Dictionary<string, ManagementUIItemDetailLinkedItem> itemIds = new Dictionary<string, ManagementUIItemDetailLinkedItem>();

            foreach (var link in _linkedObjects)
            {
                var comp = link.GetComponent<ManagementUIItemDetailLinkedItem>();
                if (comp != null && comp.Type == "recipe")
                {
                    // Rows are keyed by Id with Dictionary.Add, so two recipe rows with the same
                    // Id would throw ArgumentException.
                    itemIds.Add(comp.Id, comp);
                    if (ShowUnlearnedToggle != null)
                    {
                        comp.gameObject.SetActive(ShowUnlearnedToggle.isOn);
                    }
                }
            }

            foreach (var recipe in recipeCollection.ItemValues)
            {
                if (recipe.Item != null && itemIds.ContainsKey(recipe.Item.Id)) {
                    itemIds[recipe.Item.Id].gameObject.SetActive(true);
                    // Removing the entry means each row is activated at most once, even if the
                    // saved collection lists the recipe twice.
                    itemIds.Remove(recipe.Item.Id);
                }
            }
        }

        /// <summary>
        /// Finds the recipe this item teaches through its PermanentCollectableItem transformation
        /// and shows that recipe's materials. No inventory is passed on, so every row shows 0 owned
        /// and the bool result is dropped.
        /// </summary>
        public void InitRecipeMaterials(ResourceItem item, ResourceCollection inventory)
        {
            var trans = item.HasTransformationTargetType(typeof(PermanentCollectableItem));
            InitRecipeMaterials(trans?.TargetItems[0].Item as PermanentCollectableItem, null);
        }

        /// <summary>
        /// Builds one row per source material of the recipe's ResourceItem transformation, labelled
        /// "owned/required", and returns whether the inventory covers all requirements.
        /// </summary>
        public bool InitRecipeMaterials(PermanentCollectableItem recipe, ResourceCollection inventory)
        {
            if (recipe == null)
            {
                LinkedRecipeMaterialsRoot?.SetActive(false);
                return false;
            }
            LinkedRecipeMaterialsRoot?.SetActive(true);

            var trans = recipe.HasTransformationTargetType(typeof(ResourceItem));
            if (trans == null) return false;

            // The overall answer comes from the inventory's own HasRequiredItemAmounts check, not
            // from the per-row counts below.
            var hasMaterialsInInventory = (inventory != null) ? inventory.HasRequiredItemAmounts(trans.SourceItems) : false;

            foreach (TransformationItemAmount itemVal in trans.SourceItems)
            {
                ResourceItem itemType = itemVal.Item as ResourceItem;
                var t = Instantiate(LinkedObjectPrefab, LinkedRecipeMaterialsRoot.transform);
                _linkedObjects.Add(t);
                var itemAmount = 0;

                // The owned amount sums every inventory stack with the same Id. For example,
                // stacks of 3 and 4 against a need of 5 give the label "7/5".
                if( inventory != null) { 
                    foreach(var itemValue in inventory.ItemValues)
                    {
                        if(itemValue.Item?.Id == itemType.Id)
                        {
                            itemAmount += itemValue.Amount;
                        }
                    }
                }

                var linkedComp = t.GetComponent<ManagementUIItemDetailLinkedItem>();
                if(linkedComp != null)
                {
                    linkedComp.Init(itemType, $"{itemAmount}/{itemVal.Amount}");
                }

                var gridItem = t.GetComponent<InventoryUIGridItem>();
                if(gridItem != null)
                {
                    // The last argument is owned > required, so "7/5" passes true and "5/5" passes
                    // false.
                    gridItem.InitRecipeMaterial(itemType, $"{itemAmount}/{itemVal.Amount}", (itemAmount > itemVal.Amount));
                }

            }
            return hasMaterialsInInventory;
        }

        /// <summary>
        /// Lists every recipe in the database that consumes the item as a source, one row each.
        /// Null arguments fall back to the stored fields, and both fields are overwritten with
        /// whatever values end up used.
        /// </summary>
        public void InitLinkedRecipes(ResourceItemValue itemValue = null, ItemDatabase itemDatabase = null)
        {
            if(itemValue == null)
            {
                itemValue = this.ResourceItemValue;
            }
            this.ResourceItemValue = itemValue;
            if (itemDatabase == null)
            {
                itemDatabase = this.ItemDatabase;
            }
            this.ItemDatabase = itemDatabase;

            var recipeCollection = Utils.GetPlayerSaveManager()?.CurrentPlayerSave?.CraftingRecipes;

            bool hasLinkedRecipes = false;

            // This check comes after the fields are stored, so a call that returns early here has
            // still updated them.
            if (itemDatabase == null || itemValue == null || LinkedObjectPrefab == null) return;

            var recipes = itemDatabase.PermanentCollectableItems;
            foreach(var recipe in recipes)
            {
                var trans = recipe.HasTransformationTargetType(typeof(ResourceItem));
                if(trans != null && trans.SourceItems != null && trans.TargetItems != null)
                {

                    foreach(var itemAmount in trans.SourceItems)
                    {
                        var source = itemAmount.Item as ResourceItem;
                        // Items are compared by reference here, not by Id as in the cost lookup.
                        if(source == itemValue.Item)
                        {
                            hasLinkedRecipes = true;

                            var t = Instantiate(LinkedObjectPrefab, LinkedRecipesRoot.transform);
                            _linkedObjects.Add(t);
                            var linkedItem = t.GetComponent<ManagementUIItemDetailLinkedItem>();
                            if(linkedItem != null)
                            {
                                linkedItem.Init(recipe, itemValue.Item);
                                
                                // A recipe the player has learned keeps its row active and
                                // interactable. The break leaves the source loop, so one recipe
                                // yields one row even if it lists the item twice.
                                bool hasRecipe = recipeCollection.ItemValues.Any(i => i.Item == recipe);
                                if (hasRecipe)
                                {
                                    break;
                                }

                                // Unlearned recipes get a non-clickable row, which is hidden while
                                // the toggle is off. UpdateLinkedRecipes can later show it again.
                                var b = linkedItem.GetComponent<Button>();
                                if(b != null)
                                {
                                    b.interactable = false;
                                }
                                if (ShowUnlearnedToggle != null && !ShowUnlearnedToggle.isOn)
                                {
                                    t.SetActive(false);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            // The section is hidden when no recipe uses the item.
            LinkedRecipesRoot.SetActive(hasLinkedRecipes);
        }

        /// <summary>
        /// Adds a row for each world node whose loot rows have a ResourceItem transformation
        /// producing the item. A node can get several rows if several loot rows or tables match.
        /// </summary>
        private void InitLinkedWorldResourceNodes(ResourceItemValue itemValue, ItemDatabase itemDatabase)
        {
            bool hasLinkedNodes = false;

            if (itemDatabase == null || itemValue == null || LinkedObjectPrefab == null) return;

            var worldNodes = itemDatabase.WorldNodeItems;
            foreach (var node in worldNodes)
            {
                var tables = node.LootTables;
                if (tables != null && tables.Length > 0)
                {
                    foreach (var table in tables)
                    {
                        foreach (var row in table.Loot)
                        {
                            // The match is on the transformation targets of the loot row's item,
                            // so the node links to what that loot item turns into.
                            var trans = row.Item.HasTransformationTargetType(typeof(ResourceItem));
                            if (trans != null && trans.SourceItems != null && trans.TargetItems != null)
                            {

                                foreach (var itemAmount in trans.TargetItems)
                                {
                                    var source = itemAmount.Item as ResourceItem;
                                    if (source == itemValue.Item)
                                    {
                                        hasLinkedNodes = true;

                                        var t = Instantiate(LinkedObjectPrefab, LinkedWorldNodesRoot.transform);
                                        _linkedObjects.Add(t);
                                        var comp = t.GetComponent<ManagementUIItemDetailLinkedItem>();
                                        if (comp != null)
                                        {
                                            comp.Init(node, itemValue.Item);
                                            // The break ends only the target loop for this loot
                                            // row, and only when the row has the linked-item
                                            // component.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            LinkedWorldNodesRoot.SetActive(hasLinkedNodes);
        }

        /// <summary>
        /// Sell and Buy pass MainCurrency along with the stored value, so listeners receive the
        /// currency to trade in.
        /// </summary>
        public void SellItem()
        {
            if(SellItemEvent != null)
            {
                SellItemEvent.Raise(ResourceItemValue, MainCurrency);
            }
        }

        public void BuyItem()
        {
            if(BuyItemEvent != null)
            {
                BuyItemEvent.Raise(ResourceItemValue, MainCurrency);
            }
        }

        /// <summary>
        /// Drop, Decorate and Learn raise only the stored resource value; each does nothing when
        /// its event is unassigned.
        /// </summary>
        public void DropItem()
        {
            if(DropItemEvent != null)
            {
                DropItemEvent.Raise(ResourceItemValue);
            }
        }

        public void DecorateItem()
        {
            if(PlaceDecorationEvent != null)
            {
                PlaceDecorationEvent.Raise(ResourceItemValue);
            }
        }

        public void LearnRecipe()
        {
            if(LearnRecipeEvent != null)
            {
                LearnRecipeEvent.Raise(ResourceItemValue);
            }
        }

        /// <summary>
        /// Raises the stored recipe value, which is null if no recipe Init has run.
        /// </summary>
        public void CraftRecipe()
        {
            if(CraftRecipeEvent != null)
            {
                CraftRecipeEvent.Raise(PermanentCollectableItemValue);
            }
        }

        /// <summary>
        /// Raises the selection event with no value.
        /// </summary>
        public void Close()
        {
            if (InventoryItemValueSelected != null)
            {
                InventoryItemValueSelected.Raise();
            }
        }

        /// <summary>
        /// Unity defers Destroy to the end of the frame, so old rows stay in the hierarchy until
        /// then. The list is cleared at once so new rows are tracked separately.
        /// </summary>
        public void Reset()
        {
            foreach (var link in _linkedObjects)
            {
                Destroy(link);
            }
            _linkedObjects.Clear();
        }
    }
}

/*
 * Builds the management UI on the canvas and connects its tabs, bar buttons and item details to
 * named events. BuildManagementUI creates the ManagementUIManager and then its tab array through
 * Tab<T>. Tab<T> makes each tab inactive with a list, a mask and a hidden detail root, then hands
 * the tab and detail root to a per-tab callback. Those callbacks make a selection event per tab,
 * give it to the slot prefab and the detail, and subscribe the tab's ItemValueSelected to it.
 * ItemValueDetail sets the sell, buy, learn and craft events that BuildItemActions routes to the
 * player actions.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The management UI: a bar of tab buttons (the hot keys raise the same tab indices) and the
    /// sliding panel that holds the tabs in ManagementTabs order (inventory, crafting, shop,
    /// quests) and the settings page. Each item tab lists its collection and shows the chosen
    /// item's detail; the quest tab lists Vilma and shows her quest, which it can start.
    /// </summary>
    public static partial class Game
    {
        /// <summary>
        /// Set by BuildManagementUI; the bar and close-button lambdas read it when clicked.
        /// </summary>
        public static ManagementUIManager Management;

        static void BuildManagementUI(Transform canvas)
        {
            GameObject panel = Obj("ManagementUI", canvas);
            Management = panel.AddComponent<ManagementUIManager>();
            Management.ManagementUIRoot = panel;
            // -1 lies outside Tabs, whose indices run from 0 to 4.
            Management.StartTab = -1;
            Management.OnScreenY = 0;
            Management.OffScreenY = -1000;
            Management.MainCurrency = Coin;
            Management.HideItemDetailEvent = Event("HideItemDetail");
            // Both casts require Obj to have made RectTransforms; otherwise they throw
            // InvalidCastException.
            Management.ContentRoot = (RectTransform)Obj("ManagementContent", panel.transform).transform;
            Management.Lid = (RectTransform)Obj("ManagementLid", panel.transform).transform;
            // A zero y scale gives the lid no height at the start.
            Management.Lid.localScale = new Vector3(1, 0, 1);
            // The lambda reads Management at click time, when it has been set.
            Management.HideButton = Button("ManagementCloseButton", panel.transform, "Sulje", () => Management.Hide()).gameObject;
            Transform tabs = Management.ContentRoot;
            // The order fixes the indices: inventory 0, crafting 1, shop 2, quest 3, settings 4.
            // Tab buttons raise (int)tab, and the settings button raises Tabs.Length - 1 = 4, so
            // adding an entry after the settings page would shift that index onto the new entry.
            Management.Tabs = new[]
            {
                InventoryTab(tabs).gameObject, CraftingTab(tabs).gameObject, ShopTab(tabs).gameObject, QuestTab(tabs).gameObject,
                SettingsPage(tabs).gameObject,
            };
            panel.Listen(Event("CollectionChanged", "String"), t => t.StringEvent.AddListener(Management.OnCollectionChanged));
            // Carries an index to the same handler that the bar buttons call directly.
            panel.Listen(Event("DisplayManagementUITab", "Int"), t => t.IntEvent.AddListener(Management.OnManagementBarButtonPressed));
            // Gives the input manager the DisplayManagementUITab event, so hot keys reach
            // OnManagementBarButtonPressed through the listener above.
            PlayerInputObject.GetComponent<PlayerInputActionManager>().DisplayManagementUITab = Event("DisplayManagementUITab");

            Transform bar = Obj("ManagementBar", canvas).transform;
            // Three of the four tab buttons are stored on the manager; the quest button is not.
            Management.InventoryTabButton = TabButton("InventoryTabButton", bar, "Tavarat", ManagementTabs.Tab.Inventory);
            Management.CraftTabButton = TabButton("CraftingTabButton", bar, "Työpaja", ManagementTabs.Tab.Crafting);
            Management.ShopTabButton = TabButton("ShopTabButton", bar, "Myymälä", ManagementTabs.Tab.Shop);
            TabButton("QuestsTabButton", bar, "Apupyynnöt", ManagementTabs.Tab.Quests);
            // Not made with TabButton: it gets no indicator, and its index is computed from the
            // array length.
            Button("SettingsTabButton", bar, "Asetukset", () => Management.OnManagementBarButtonPressed(Management.Tabs.Length - 1));
        }

        /// <summary>A bar button that opens its tab and bobs when the tab has something new.</summary>
        static GameObject TabButton(string name, Transform bar, string label, ManagementTabs.Tab tab)
        {
            // The enum value is cast and used as the index, so ManagementTabs.Tab.Quests opens the
            // quest tab only while its value equals that tab's position in Tabs.
            Button button = Button(name, bar, label, () => Management.OnManagementBarButtonPressed((int)tab));
            button.gameObject.Add<ManagementUINavigationButtonIndicator>(i =>
            {
                // The indicator's background is the button's own rect, and its icon is a new child
                // image.
                i.Background = (RectTransform)button.transform;
                i.Icon = (RectTransform)Image(name + "Icon", button.transform).transform;
            });
            return button.gameObject;
        }

        /// <summary>The tab's list, its detail (hidden under a mask until an item is chosen) and its listeners.</summary>
        static T Tab<T>(string name, Transform parent, string maskText, Action<T, GameObject> detail) where T : ManagementUITab
        {
            // The component is added while the tab is inactive, so Unity delays its Awake until
            // the tab is first activated, after all its fields are set here.
            var tab = Obj(name, parent).Inactive().AddComponent<T>();
            GameObject list = Obj(name + "List", tab.transform);
            list.AddComponent<GridLayoutGroup>();
            GameObject mask = Obj(name + "Mask", tab.transform);
            Text(name + "MaskText", mask.transform, maskText);
            // Serves as both ItemDetailRoot and ItemDetail below.
            GameObject detailRoot = Obj(name + "Detail", tab.transform).Inactive();
            // Set returns the tab, so the calls chain. This runs before detail, so the callback
            // finds ItemListRoot set, which QuestTab reads.
            tab.Set("ItemListRoot", list).Set("ItemDetailMask", mask).Set("ItemDetailRoot", detailRoot).Set("ItemDetail", detailRoot);
            detail(tab, detailRoot);
            return tab;
        }

        static ManagementUIInventoryItemListing InventoryTab(Transform parent) =>
            Tab<ManagementUIInventoryItemListing>("InventoryTab", parent, "Valitse tavara.", (tab, detail) =>
            {
                // Created first because the prefab, the detail and the listener each read this
                // property.
                tab.ItemValueSelectedEvent = Event("InventoryTabItemSelected", "ResourceItemValue");
                tab.ListingItemPrefab = GridItem("InventoryGridItem", tab.ItemValueSelectedEvent);
                // The inventory detail offers sell and learn.
                ItemValueDetail(detail, "Inventory", tab.ItemValueSelectedEvent, sell: true, buy: false, learn: true, craft: false);
                tab.gameObject.Listen(tab.ItemValueSelectedEvent, t => t.ResourceItemValueEvent.AddListener(tab.ItemValueSelected));
                ListenToTabEvents(tab, tab.OnCollectionChange, tab.HideItemDetail);
            });

        static ManagementUICraftingItemListing CraftingTab(Transform parent) =>
            Tab<ManagementUICraftingItemListing>("CraftingTab", parent, "Valitse ohje.", (tab, detail) =>
            {
                tab.CraftingToken = CraftingToken;
                tab.ItemValueSelectedEvent = Event("CraftingTabItemSelected", "PermanentCollectableItemValue");
                // Learned recipes use CraftingGridItem instead of the resource GridItem.
                tab.ListingItemPrefab = CraftingGridItem(tab.ItemValueSelectedEvent);
                // Craft only. Its button calls d.CraftRecipe, and the detail's CraftRecipe event
                // is the one PlayerActions.CraftItem and the epic-moment screen both hear.
                ItemValueDetail(detail, "Crafting", tab.ItemValueSelectedEvent, sell: false, buy: false, learn: false, craft: true);
                tab.gameObject.Listen(tab.ItemValueSelectedEvent, t => t.PermanentCollectableItemValueEvent.AddListener(tab.ItemValueSelected));
                ListenToTabEvents(tab, tab.OnCollectionChange, tab.HideItemDetail);
            });

        static ManagementUIShopItemListing ShopTab(Transform parent) =>
            Tab<ManagementUIShopItemListing>("ShopTab", parent, "Valitse ostettava tai myytävä.", (tab, detail) =>
            {
                tab.ShopCurrency = Coin;
                tab.ItemValueSelectedEvent = Event("ShopTabItemSelected", "ResourceItemValue");
                tab.ListingItemPrefab = GridItem("ShopGridItem", tab.ItemValueSelectedEvent);
                // Shop sub-tabs: index 0 is buy and 1 is sell. Both buttons sit on the tab itself,
                // beside the list and the detail.
                tab.TabButtons = new[]
                {
                    Button("ShopBuyTabButton", tab.transform, "Osta", () => tab.SetTab(0)).gameObject,
                    Button("ShopSellTabButton", tab.transform, "Myy", () => tab.SetTab(1)).gameObject,
                };
                // Both a sell and a buy button are created.
                ItemValueDetail(detail, "Shop", tab.ItemValueSelectedEvent, sell: true, buy: true, learn: false, craft: false);
                tab.gameObject.Listen(tab.ItemValueSelectedEvent, t => t.ResourceItemValueEvent.AddListener(tab.ItemValueSelected));
                ListenToTabEvents(tab, tab.OnCollectionChange, tab.HideItemDetail);
            });

        static ManagementUIQuestListing QuestTab(Transform parent) =>
            Tab<ManagementUIQuestListing>("QuestTab", parent, "Valitse hahmo.", (tab, detail) =>
            {
                // Same name and type as the quest manager's StartQuest listener, so
                // Quests.OnQuestStart hears this event.
                tab.StartQuestEvent = Event("StartQuest", "Quest");
                // The only list entry. It is built directly in the list root rather than from a
                // prefab and added to ListingItems by hand.
                GameObject vilma = Obj("VilmaQuestItem", tab.ItemListRoot.transform);
                vilma.Add<QuestUIGridItem>(q =>
                {
                    q.Character = new[] { Vilma };
                    // The button's image also serves as the character icon.
                    q.Icon = Button(vilma, null, q.OnButtonClick).image;
                    q.QuestAvailableIndicator = Image("VilmaQuestAvailable", vilma.transform).gameObject;
                });
                tab.ListingItems.Add(vilma);
                detail.Add<ManagementUIQuestDetail>(d =>
                {
                    d.Icon = Image("QuestCharacterIcon", detail.transform);
                    d.QuestIndicator = Image("QuestIndicator", detail.transform);
                    d.MainHeader = Text("QuestCharacterName", detail.transform);
                    d.SecondaryHeader = Text("QuestName", detail.transform);
                    d.FlavorText = Text("QuestFlavor", detail.transform);
                    d.Requirements = Obj("QuestRequirements", detail.transform);
                    d.Rewards = Obj("QuestRewards", detail.transform);
                    // Requirement and reward entries use the resource grid slot with no selection
                    // event.
                    d.LinkedObjectPrefab = GridItem("QuestItem", null);
                    d.CraftingTokenItem = CraftingToken;
                });
                // Not stored on the detail; a click calls the tab's StartActivity.
                Button("StartQuestButton", detail.transform, "Aloita", tab.StartActivity);
                // A null onChange makes ListenToTabEvents skip CollectionChanged, leaving only
                // HideItemDetail.
                ListenToTabEvents(tab, null, tab.HideItemDetail);
            });

        static void ListenToTabEvents(ManagementUITab tab, UnityEngine.Events.UnityAction<string> onChange, UnityEngine.Events.UnityAction hideDetail)
        {
            if (onChange != null) ListenToChanges(tab, onChange);
            // The parameterless HideItemDetail, the event that Management.HideItemDetailEvent
            // holds; every tab that gets this listener hides its detail on it.
            tab.gameObject.Listen(Event("HideItemDetail"), t => t.Event.AddListener(hideDetail));
        }

        /// <summary>
        /// An item's detail in a tab: name, type, rarity, texts, amount, prices and picture, the
        /// action buttons the tab offers, the recipe's materials and a close button.
        /// </summary>
        static void ItemValueDetail(GameObject detail, string prefix, GameEvent selected, bool sell, bool buy, bool learn, bool craft)
        {
            // All six events are set whatever the flags; the flags only decide which buttons
            // exist. For example, the inventory (sell, learn) gets SellButton and LearnButton but
            // no buy or craft button.
            detail.Add<ManagementUIItemValueDetail>(d =>
            {
                Transform t = detail.transform;
                d.ItemImageBackground = Image(prefix + "DetailImageBackground", t);
                // The picture is a child of its background image.
                d.ItemImage = Image(prefix + "DetailImage", d.ItemImageBackground.transform);
                d.ItemNameText = Text(prefix + "DetailName", t);
                d.ItemTypeText = Text(prefix + "DetailType", t);
                d.ItemRarityText = Text(prefix + "DetailRarity", t);
                d.ItemDescriptionText = Text(prefix + "DetailDescription", t);
                d.ItemFlavorText = Text(prefix + "DetailFlavor", t);
                // The amount text sits in a row object of its own under the detail.
                d.ItemValueAmountText = Text(prefix + "DetailAmount", Obj(prefix + "DetailAmountRow", t).transform);
                d.ItemCostText = Text(prefix + "DetailCost", t);
                d.MainCurrency = Coin;
                d.LinkedRecipeMaterialsRoot = Obj(prefix + "DetailMaterials", t);
                d.LinkedObjectPrefab = LinkedItem();
                // Every tab's selection event goes into InventoryItemValueSelected, including the
                // crafting and shop tabs' events.
                d.InventoryItemValueSelected = selected;
                if (sell) d.SellObject = BuySell(prefix + "SellButton", t, BuySellButton.BuySell.Sell, d.SellItem);
                if (buy) d.BuyObject = BuySell(prefix + "BuyButton", t, BuySellButton.BuySell.Buy, d.BuyItem);
                if (learn) d.LearnObject = Button(prefix + "LearnButton", t, "Opettele", d.LearnRecipe).gameObject;
                if (craft) d.CraftButton = Button(prefix + "CraftButton", t, "Valmista", d.CraftRecipe).gameObject;
                Button(prefix + "CloseDetailButton", t, "Sulje", d.Close);
                // Names and types match BuildItemActions' listeners for sell, buy, learn and
                // craft.
                d.SellItemEvent = Event("SellItem", "ResourceItemValue", "ResourceItem");
                d.BuyItemEvent = Event("BuyItem", "ResourceItemValue", "ResourceItem");
                d.LearnRecipeEvent = Event("LearnRecipe", "ResourceItemValue");
                d.CraftRecipeEvent = Event("CraftRecipe", "PermanentCollectableItemValue");
                d.DropItemEvent = Event("DropItem", "ResourceItemValue");
                d.PlaceDecorationEvent = Event("PlaceDecoration", "ResourceItemValue");
            });
        }

        /// <summary>A row that names a linked item and an amount, e.g. a recipe's material "Metalli 3/2".</summary>
        static GameObject LinkedItem()
        {
            GameObject row = Prefab("LinkedItem");
            row.Add<ManagementUIItemDetailLinkedItem>(l =>
            {
                l.ItemImage = Image("LinkedItemImage", row.transform);
                l.ItemName = Text("LinkedItemName", row.transform);
                l.ItemAmount = Text("LinkedItemAmount", row.transform);
            });
            return row;
        }

        /// <summary>A grid slot of a resource: its picture, amount, type and craftable marks; a click raises the selection.</summary>
        static GameObject GridItem(string name, GameEvent selected)
        {
            // Used by the inventory and shop tabs, the quest detail and the epic-moment rewards;
            // the last two pass null for selected.
            GameObject slot = Prefab(name);
            slot.Add<InventoryUIGridItem>(i =>
            {
                i.Button = Button(slot, null, i.OnClick);
                i.EmptySlotObject = Obj("EmptySlot", slot.transform);
                i.ItemObject = Obj("Item", slot.transform);
                i.ItemImage = Image("ItemImage", i.ItemObject.transform);
                i.ItemTypeIndicator = Image("TypeIndicator", i.ItemObject.transform);
                i.CraftableIndicator = Image("CraftableIndicator", i.ItemObject.transform);
                // Both marks start hidden.
                i.CraftableIndicator.gameObject.SetActive(false);
                i.ItemTypeIndicator.gameObject.SetActive(false);
                i.AmountObject = Obj("Amount", i.ItemObject.transform);
                i.AmountText = Text("AmountText", i.AmountObject.transform);
                (i.CraftingColor, i.PlaceableColor) = (Color.blue, Color.magenta);
                i.InventoryItemValueSelectedEvent = selected;
            });
            return slot;
        }

        /// <summary>A grid slot of a learned recipe: its picture and a mark when its materials are held.</summary>
        static GameObject CraftingGridItem(GameEvent selected)
        {
            // For example, the tool recipe's transformation takes 2 Metal, and the played save
            // template holds 3 Metal.
            GameObject slot = Prefab("CraftingGridItem");
            slot.Add<CraftingUIGridItem>(i =>
            {
                // Unlike in GridItem, the button is not stored on the slot component; only its
                // click is wired to OnClick.
                Button(slot, null, i.OnClick);
                i.EmptySlotObject = Obj("EmptySlot", slot.transform);
                i.ItemObject = Obj("Item", slot.transform);
                i.ItemImage = Image("ItemImage", i.ItemObject.transform);
                i.CraftableIndicator = Image("CraftableIndicator", i.ItemObject.transform);
                i.AmountObject = Obj("Amount", i.ItemObject.transform);
                i.AmountText = Text("AmountText", i.AmountObject.transform);
                // The crafting tab's ItemValueSelectedEvent, which the tab's ItemValueSelected
                // listens to.
                i.CraftingItemValueSelectedEvent = selected;
            });
            return slot;
        }
    }
}

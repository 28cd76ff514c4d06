/*
 * Builds the phone's three item apps and registers them with the phone. SetupItemApps calls
 * ItemApp once per app with a name, a selection event name and the item type that event carries.
 * ItemApp makes that event once and hands it to two callbacks: one fills the listing component on
 * the app's root page, and the other fills the manager on the app's root panel prefab. Because
 * both callbacks get the same event, a selection raised from the listing's slots reaches the
 * manager's selection handler. The slot and detail builders below make the prefabs those callbacks
 * store, and BuySell makes the priced buttons that the details use.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using WELVAZA;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The item apps of the phone: the inventory (sell, learn a recipe), crafting (craft a learned
    /// recipe) and the shop (buy). Each lists its collection on its root page and opens the chosen
    /// item's detail beside the phone.
    /// </summary>
    public static partial class Game
    {
        /// <summary>
        /// Set by SetupItemApps and null until it runs.
        /// </summary>
        public static PhoneApp InventoryApp, CraftingApp, ShopApp;

        /// <summary>
        /// Each listing callback sets the slot prefab and rebuilds the list on collection changes.
        /// The inventory and crafting callbacks also store the selection event on the listing; the
        /// shop callback leaves it to the slot prefab. Each app callback stores the detail prefab
        /// and subscribes the manager to the same event. Inventory and shop both carry a
        /// ResourceItemValue, but their events have different names, InventoryItemValueSelected and
        /// ShopItemValueSelected.
        /// </summary>
        static void SetupItemApps()
        {
            InventoryApp = ItemApp<InventoryAppManager, InventoryAppListingPageManager>("Reppu", "InventoryItemValueSelected", "ResourceItemValue",
                (e, listing) => { listing.InventoryItemValueSelectedEvent = e; listing.ListingItemPrefab = InventoryListingItem(e); ListenToChanges(listing, listing.OnCollectionChange); },
                (e, app) => { app.InventoryItemValueDetailPrefab = InventoryDetail(e); app.gameObject.Listen(e, t => t.ResourceItemValueEvent.AddListener(app.InventoryItemValueSelected)); });
            CraftingApp = ItemApp<CraftingAppManager, CraftingAppListingPageManager>("Valmistus", "CraftingItemValueSelected", "PermanentCollectableItemValue",
                (e, listing) => { listing.CraftingItemValueSelectedEvent = e; listing.ListingItemPrefab = CraftingListingItem(e); ListenToChanges(listing, listing.OnCollectionChange); },
                (e, app) => { app.CraftingItemValueDetailPrefab = CraftingDetail(e); app.gameObject.Listen(e, t => t.PermanentCollectableItemValueEvent.AddListener(app.CraftingItemValueSelected)); });
            ShopApp = ItemApp<ShopAppManager, ShopAppListingPageManager>("Kauppa", "ShopItemValueSelected", "ResourceItemValue",
                (e, listing) => { listing.ListingItemPrefab = ShopListingItem(e); ListenToChanges(listing, listing.OnCollectionChange); },
                (e, app) => { app.ShopItemValueDetailPrefab = ShopDetail(e); app.gameObject.Listen(e, t => t.ResourceItemValueEvent.AddListener(app.ShopItemValueSelected)); });
            // Apps are added in this order: inventory, crafting, shop.
            foreach (PhoneApp app in new[] { InventoryApp, CraftingApp, ShopApp }) AddPhoneApp(app);
        }

        /// <summary>An app whose root page lists items (rebuilt on collection changes) and whose manager shows the chosen one.</summary>
        static PhoneApp ItemApp<TApp, TListing>(string name, string selectedEvent, string itemType,
            Action<GameEvent, TListing> listing, Action<GameEvent, TApp> app)
            where TApp : BasePhoneAppManager where TListing : BasePhoneAppPageManager
        {
            // One event per app, given to the listing, its slot prefab, the detail prefab and the
            // manager's listener alike.
            GameEvent selected = Event(selectedEvent, itemType);
            // The first callback adds TListing to the root page object p. The second adds TApp to
            // a.RootPanelPrefab, so the manager sits on the panel prefab and not on a page.
            return App(name, a => Page(name, a, PhoneAppPage.PhoneAppPageType.ROOT, p => listing(selected, p.AddComponent<TListing>())),
                a => app(selected, a.RootPanelPrefab.AddComponent<TApp>()));
        }

        /// <summary>Wires a handler of the collections' change event on the component's object.</summary>
        static void ListenToChanges(Component c, UnityAction<string> onChange) =>
            c.gameObject.Listen(Event("CollectionChanged", "String"), t => t.StringEvent.AddListener(onChange));

        /// <summary>A listing slot: its button (clicks reach T's OnClick), empty-slot object, picture and amount.</summary>
        static GameObject Slot<T>(string name, Func<T, UnityAction> onClick, Action<T, GameObject, UnityEngine.UI.Image, GameObject, TMPro.TextMeshProUGUI> set)
            where T : Component
        {
            GameObject slot = Prefab(name);
            // T is added before the button so that onClick can bind to this instance; for example,
            // i => i.OnClick yields the new component's OnClick.
            T item = slot.AddComponent<T>();
            Button(slot, null, onClick(item));
            // AmountText is a child of Amount, so deactivating Amount also hides the text.
            GameObject amount = Obj("Amount", slot.transform);
            set(item, Obj("EmptySlot", slot.transform), Image("ItemImage", slot.transform), amount, Text("AmountText", amount.transform));
            return slot;
        }

        static GameObject InventoryListingItem(GameEvent selected) =>
            Slot<InventoryListingItem>("InventoryListingItem", i => i.OnClick, (i, empty, image, amount, text) =>
            {
                (i.EmptySlotObject, i.ItemImage, i.AmountObject, i.AmountText) = (empty, image, amount, text);
                // GetComponent looks only on the slot root. Button ran before this callback, so
                // any Image it placed there is found; otherwise this is null.
                i.Background = i.GetComponent<UnityEngine.UI.Image>();
                // Created under the slot; the crafting slot gets no such indicator.
                i.ItemTypeIndicator = Image("RecipeIndicator", i.transform);
                i.InventoryItemValueSelectedEvent = selected;
            });

        static GameObject CraftingListingItem(GameEvent selected) =>
            Slot<CraftingListingItem>("CraftingListingItem", i => i.OnClick, (i, empty, image, amount, text) =>
            {
                (i.EmptySlotObject, i.ItemImage, i.AmountObject, i.AmountText) = (empty, image, amount, text);
                i.Background = i.GetComponent<UnityEngine.UI.Image>();
                i.CraftingItemValueSelectedEvent = selected;
            });

        static GameObject ShopListingItem(GameEvent selected) =>
            Slot<ShopListingItem>("ShopListingItem", i => i.OnClick, (i, empty, image, amount, text) =>
            {
                (i.EmptySlotObject, i.ItemImage, i.AmountObject, i.AmountText) = (empty, image, amount, text);
                // The shop slot stores its indicator as ItemTypeIndicatorImage and sets no
                // Background.
                i.ItemTypeIndicatorImage = Image("RecipeIndicator", i.transform);
                i.ShopItemValueSelectedEvent = selected;
            });

        static GameObject InventoryDetail(GameEvent selected)
        {
            GameObject detail = Prefab("InventoryItemDetail");
            // The buttons call the detail's own methods. The events set after them use the same
            // names and types that BuildItemActions listens to for selling and learning.
            detail.Add<InventoryItemValueDetail>(d =>
            {
                (d.ItemNameText, d.ItemDescriptionText, d.ItemValueAmountText, d.ItemImage) = DetailTexts(detail, "Inventory");
                d.MainCurrency = Coin;
                d.SellObject = BuySell("PhoneSellButton", detail.transform, BuySellButton.BuySell.Sell, d.SellItem);
                d.LearnObject = Button("PhoneLearnButton", detail.transform, "Opettele", d.LearnRecipe).gameObject;
                d.DropObject = Button("PhoneDropButton", detail.transform, "Pudota", d.DropItem).gameObject;
                d.DecorateObject = Button("PhoneDecorateButton", detail.transform, "Sisusta", d.DecorateItem).gameObject;
                Button("PhoneCloseDetailButton", detail.transform, "Sulje", d.Close);
                d.InventoryItemValueSelected = selected;
                // BuildItemActions hears this event and passes the value and the item on to
                // PlayerActions.SellItem.
                d.SellItemEvent = Event("SellItem", "ResourceItemValue", "ResourceItem");
                d.LearnRecipeEvent = Event("LearnRecipe", "ResourceItemValue");
                d.DropItemEvent = Event("DropItem", "ResourceItemValue");
                d.PlaceDecorationEvent = Event("PlaceDecoration", "ResourceItemValue");
            });
            return detail;
        }

        static GameObject CraftingDetail(GameEvent selected)
        {
            GameObject detail = Prefab("CraftingItemDetail");
            detail.Add<CraftingItemValueDetail>(d =>
            {
                (d.ItemNameText, d.ItemDescriptionText, _, d.ItemImage) = DetailTexts(detail, "Crafting");
                d.IngredientsText = Text("CraftingIngredients", detail.transform);
                d.CraftButtonObject = Button("PhoneCraftButton", detail.transform, "Valmista", d.CraftItem).gameObject;
                Button("PhoneCloseDetailButton", detail.transform, "Sulje", d.Close);
                d.CraftingItemValueSelected = selected;
                // BuildItemActions routes this to PlayerActions.CraftItem. The epic-moment screen
                // listens for CraftRecipe, not for this event.
                d.CraftItemEvent = Event("CraftItem", "PermanentCollectableItemValue");
            });
            return detail;
        }

        static GameObject ShopDetail(GameEvent selected)
        {
            GameObject detail = Prefab("ShopItemDetail");
            detail.Add<ShopItemValueDetail>(d =>
            {
                (d.ItemNameText, d.ItemDescriptionText, d.ItemValueAmountText, d.ItemImage) = DetailTexts(detail, "Shop");
                d.ShopCurrency = Coin;
                d.BuyButtonObject = BuySell("PhoneBuyButton", detail.transform, BuySellButton.BuySell.Buy, d.BuyItem);
                Button("PhoneCloseDetailButton", detail.transform, "Sulje", d.Close);
                d.ShopItemValueSelected = selected;
                // Heard by PlayerActions.BuyItem. The management tabs' detail raises an event with
                // the same name and types.
                d.BuyItemEvent = Event("BuyItem", "ResourceItemValue", "ResourceItem");
            });
            return detail;
        }

        /// <summary>
        /// Returns name, description, amount and picture in that order, each named prefix plus
        /// part; for example, "Shop" gives ShopItemName through ShopItemImage.
        /// </summary>
        static (TMPro.TextMeshProUGUI, TMPro.TextMeshProUGUI, TMPro.TextMeshProUGUI, UnityEngine.UI.Image) DetailTexts(GameObject detail, string prefix) =>
            (Text(prefix + "ItemName", detail.transform), Text(prefix + "ItemDescription", detail.transform),
             Text(prefix + "ItemAmount", detail.transform), Image(prefix + "ItemImage", detail.transform));

        /// <summary>A buy or sell button that shows its price in coins.</summary>
        static BuySellButton BuySell(string name, Transform parent, BuySellButton.BuySell kind, UnityAction onClick)
        {
            // The label starts empty; its text component is handed to BuySellButton as b.Text
            // below.
            var button = Button(name, parent, "", onClick);
            return button.gameObject.Add<BuySellButton>(b =>
            {
                b.BuyOrSell = kind;
                b.ButtonObject = button.gameObject;
                // Passing true includes inactive children, so the label is found even while the
                // button is hidden.
                b.Text = button.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
                b.CoinImage = Image("CoinImage", button.transform);
                b.Currency = Coin;
                (b.BuyColor, b.SellColor) = (Color.green, Color.yellow);
            });
        }
    }
}

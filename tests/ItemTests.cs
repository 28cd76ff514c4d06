/*
 * Plays the item features through the game scene's UI from the second save template. It covers the
 * phone apps, the management tabs for inventory, crafting, shop and quests, and the currency,
 * experience and acquired-item displays. Each test asserts on the screen text and cross-checks the
 * save through Held, which sums every stack of an item. ShopDetailShown asks the shop listing
 * whether its item detail panel is up, for cases the screen text does not settle. The waits let
 * panels and animations finish before the next click.
 */
using System.Linq;
using UnityEngine;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    /// <summary>
    /// The item jobs, played by the one who has played (three metals, 50 coins, a crafting token,
    /// level 0 with 1 experience).
    /// </summary>
    public class ItemTests : GameSceneTest
    {
        static PlayerGameSave Save => Game.SaveManager.CurrentPlayerSave;
        static int Held(ResourceCollection c, ResourceItem item) => c.ItemValues.Where(v => v.Item == item).Sum(v => v.Amount);

        void StartPlayed() => StartGame(Game.Settings.GameSaveTemplates[1]);

        static bool ShopDetailShown()
        {
            var shop = UnityEngine.Object.FindObjectOfType<ManagementUIShopItemListing>();
            return shop.IsDetailDisplayed(shop.ItemDetail);
        }

        [Fact]
        public void TheInventoryShowsThePlayersItemsInThePhoneAndTheManagementTabWithADetail()
        {
            StartPlayed();
            OpenApp("Reppu");
            Run("click Metalli", "wait 1");
            Assert.Contains("ItemImage [image Metalli]", Screen());
            Assert.Contains("InventoryItemName \"Metalli\"", Screen());
            Assert.Contains("InventoryItemAmount \"3\"", Screen());
            // The phone shows the sell price, 5. The management detail below lists both prices,
            // buy 10 and sell 5.
            Assert.Contains("Label \"Myy: 5\"", Screen());

            Run("click ClosePhoneButton", "wait 1", "click InventoryTabButton", "wait 1");
            // The tab shows this prompt until an item is clicked.
            Assert.Contains("InventoryTabMaskText \"Valitse tavara.\"", Screen());
            Run("click Metalli", "wait 1");
            Assert.Contains("InventoryDetailName \"Metalli\"", Screen());
            Assert.Contains("InventoryDetailType \"Materiaali\"", Screen());
            Assert.Contains("InventoryDetailCost \"Buy: 10\\nSell: 5\\n\"", Screen());
            Run("click ManagementCloseButton", "wait 1");
            Assert.DoesNotContain("InventoryDetailName", Screen());

            // A tab pressed as the panel slides away stays on; its button shows the panel again.
            Run("click CraftingTabButton", "wait 1", "click ManagementCloseButton", "wait 0.45", "click CraftingTabButton", "wait 1", "click CraftingTabButton", "wait 1");
            // The lid's vertical scale is 0, and the second tab is still active after the close
            // was interrupted 0.45 s in.
            Assert.Equal((0f, true), (Game.Management.Lid.localScale.y, Game.Management.Tabs[1].activeSelf));
        }

        [Fact]
        public void ARecipeIsBoughtLearnedAndCraftedAndTheCodeRefusesWithoutMaterialOrEnergy()
        {
            StartPlayed();
            // Buying the tool instruction in the shop and then learning it from the inventory
            // makes the recipe appear in the crafting tab.
            Run("input Shop", "wait 1", "click Työkaluohje", "wait 1", "click ShopBuyButton", "wait 1");
            Run("input Inventory", "wait 1", "click Työkaluohje", "wait 1", "click InventoryLearnButton", "wait 0.1");
            Assert.Contains("\"Työkaluohje opittu!\"", Screen());
            Run("input Crafting", "wait 1", "click Työkaluresepti", "wait 1");
            // Three metals are held against the two the recipe needs.
            Assert.Contains("LinkedItemAmount \"3/2\"", Screen());
            Run("click CraftingCraftButton", "wait 1");
            Assert.Contains("EpicMomentTitle \"Valmistus onnistui!\"", Screen());
            // Crafting spends 2 of the 3 metals and the one crafting token, and gives one tool:
            // (1, 1, 0).
            Assert.Equal((1, 1, 0), (Held(Save.Inventory, Game.Tool), Held(Save.Inventory, Game.Metal), Held(Save.Currencies, Game.CraftingToken)));

            Run("click EpicMomentButton", "click ManagementCloseButton", "wait 1");
            OpenApp("Valmistus");
            Run("click Työkaluresepti", "wait 1", "click PhoneCraftButton", "wait 0.1");
            // One metal is left, so a second craft from the phone is refused.
            Assert.Contains("\"Repussa ei ole tarvittavia materiaaleja. (2xMetalli)\"", Screen());
            Save.Energy.CurrentEnergy = 0.5f;
            Run("click PhoneCraftButton", "wait 0.1");
            // With energy set to 0.5, the refusal names energy. Either way no second tool is made.
            Assert.Contains("\"Ei tarpeeksi energiaa!\"", Screen());
            Assert.Equal(1, Held(Save.Inventory, Game.Tool));
        }

        [Fact]
        public void ItemsAreBoughtAndSoldTheCurrencyDisplayFollowsToZeroAndAtZeroAPurchaseIsRefusedAndARewardReachesTheCoins()
        {
            StartPlayed();
            Assert.Contains("CoinDisplayText \"50\"", Screen());
            OpenApp("Kauppa");
            Run("click Metalli", "wait 1", "click PhoneBuyButton", "wait 0.1");
            Assert.Contains("\"Metalli ostettu 10 kolikolla.\"", Screen());
            // Buying a metal for 10 moves the display from 50 to 40. The two shop clicks that
            // follow bring it to 0.
            Assert.Contains("CoinDisplayText \"40\"", Screen());
            Run("click ClosePhoneButton", "wait 1", "input Shop", "wait 1", "click Työkaluohje", "wait 1", "click ShopBuyButton", "wait 1", "click ShopBuyButton", "wait 0.1");
            Assert.Contains("CoinDisplayText \"0\"", Screen());
            float energy = Save.Energy.CurrentEnergy;
            Run("click Metalli", "wait 1", "click ShopBuyButton", "wait 0.1");
            Assert.Contains("\"Sinulla ei ole 10 kolikkoa.\"", Screen());
            // The refused purchase changes nothing: metals stay at 3 + 1 = 4, and energy is
            // unchanged.
            Assert.Equal((4, energy), (Held(Save.Inventory, Game.Metal), Save.Energy.CurrentEnergy));

            Run("click ManagementCloseButton", "wait 1", "input Quests", "wait 1", "click VilmaQuestItem", "wait 1", "click StartQuestButton", "wait 1.1",
                "click Juttele", "click DialogueContinueButton", "wait 1", "click EpicMomentButton");
            // Vilma's quest reward lands in the currencies, 0 + 30 = 30, and not as an inventory
            // item.
            Assert.Contains("CoinDisplayText \"30\"", Screen());
            Assert.Equal(0, Held(Save.Inventory, Game.Coin));
            Run("input Shop", "wait 1", "click ShopSellTabButton", "wait 1", "click Metalli", "wait 1", "click ShopSellButton", "wait 0.1");
            Assert.Contains("\"Metalli myyty 5 kolikolla.\"", Screen());
            // Selling one metal for 5 raises the display from 30 to 35, and the detail panel stays
            // up after the sale.
            Assert.Contains("CoinDisplayText \"35\"", Screen());
            Run("wait 1");
            Assert.True(ShopDetailShown());
        }

        [Fact]
        public void AShopValueLeftBySwitchingTabsIsNotShownAgainWhenTheSoldItemsChange()
        {
            StartPlayed();
            Run("input Shop", "wait 1", "click Metalli", "wait 1", "click ShopSellTabButton", "wait 1");
            OpenApp("Kauppa");
            Run("click Metalli", "wait 1", "click PhoneBuyButton", "wait 1");
            // A phone purchase changes the items the shop sells. The value chosen on the buy tab
            // before switching to sell stays hidden.
            Assert.False(ShopDetailShown());
        }

        [Fact]
        public void AQuestStartsFromTheQuestTabIsCompletedInVilmasDialogueAndShowsAsDoneAfterARestart()
        {
            StartPlayed();
            Run("input Quests", "wait 1", "click VilmaQuestItem", "wait 1");
            Assert.Contains("QuestName \"Metallia Vilmalle\"", Screen());
            Assert.Contains("AmountText \"3/2\"", Screen());
            Run("click StartQuestButton", "wait 1");
            // Starting the quest teleports the player to the VilmaTeleport point.
            Assert.Equal(GameObject.Find("VilmaTeleport").transform.position, GameObject.FindWithTag("Player").transform.position);
            Assert.DoesNotContain("MendedRobot", Screen());

            Run("wait 0.1", "click Juttele");
            Assert.Contains("DialogueText \"Vilma: Hei! Toisitko minulle kaksi metallia?", Screen());
            Run("click DialogueContinueButton", "wait 1");
            Assert.Contains("EpicMomentText \"Vilma on kiitollinen!\"", Screen());
            Assert.Contains("MendedRobot [image Korjattu robotti]", Screen());
            // Completion takes two metals (3 to 1) and adds 30 coins (50 to 80).
            Assert.Equal((1, 80), (Held(Save.Inventory, Game.Metal), Held(Save.Currencies, Game.Coin)));

            // Quit, then Game.Setup and a fresh load of the scene, reads the game back from the
            // data folder, as a restart would.
            Run("quit");
            Game.Setup();
            Load(Game.GameScene);
            Run("wait 0.1");
            Assert.Contains("MendedRobot [image Korjattu robotti]", Screen());
            QuestValue done = Assert.Single(Save.Quests.QuestValues);
            // The restart keeps one quest value with an amount of 1 and one completion time.
            Assert.Equal((Game.MetalQuest, 1), (done.Quest, done.Amount));
            Assert.Single(done.CompletionDateTimes);
            Run("input Quests", "wait 1", "click VilmaQuestItem", "wait 1");
            // A finished quest no longer opens its detail in the quest tab.
            Assert.DoesNotContain("QuestName", Screen());
            Run("input Move -1,0", "wait 2", "input Move 0,0", "input Interact", "click Juttele");
            // After the restart, Vilma's line is her thanks, not her request.
            Assert.Contains("DialogueText \"Vilma: Robotti toimii taas, kiitos!\"", Screen());
        }

        [Fact]
        public void TheItemAcquiredIndicatorTheExperienceDisplayAndALevelGained()
        {
            StartPlayed();
            Assert.Contains("LevelText \"0\"", Screen());
            // The template starts at level 0 with 1 of 100 experience.
            Assert.Contains("ExperienceText \"1 / 100\"", Screen());
            Run("input Shop", "wait 1", "click Metalli", "wait 1", "click ShopBuyButton", "wait 0.3");
            Assert.Contains("AcquiredItemImage [image Metalli]", Screen());
            Run("wait 1");
            // The acquired-item image shows just after a purchase and is gone a second later.
            Assert.DoesNotContain("AcquiredItemImage", Screen());
            // Ten simulated correct answers raise the level from 0 to 1. The display then reads 1
            // / 200.
            for (int i = 0; i < 10; i++) Run("click SimulateCorrectButton", "wait 0.1");
            Assert.Contains("EpicMomentTitle \"Uusi taso!\"", Screen());
            Assert.Contains("LevelText \"1\"", Screen());
            Assert.Contains("ExperienceText \"1 / 200\"", Screen());
        }
    }
}

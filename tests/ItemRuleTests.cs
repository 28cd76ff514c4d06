/*
 * Exercises item collections, transformation conditions and quest completion mostly through their
 * methods, with one shop purchase in the UI. Collections made with Asset stand alone. The
 * condition and quest tests start from the second save template and read its inventory and
 * currencies through Held, which sums every stack of an item. Amount wraps one item and count in
 * the array form the collection methods take.
 */
using System.Linq;
using WELVAZA.Host;
using Xunit;
using static WELVAZA.Host.Build;

namespace WELVAZA.Tests
{
    /// <summary>The rules the item jobs rest on: collections, transformation conditions, quest completion.</summary>
    public class ItemRuleTests : GameSceneTest
    {
        static TransformationItemAmount[] Amount(BaseCollectionItem item, int amount) => new[] { new TransformationItemAmount { Item = item, Amount = amount } };
        static PlayerGameSave Save => Game.SaveManager.CurrentPlayerSave;
        static int Held(ResourceCollection c, ResourceItem item) => c.ItemValues.Where(v => v.Item == item).Sum(v => v.Amount);

        [Fact]
        public void CollectionsMergeStacksRemoveOnlyWhatTheyHoldAndKeepFixedSlots()
        {
            var bag = Asset<ResourceCollection>("Reppu");
            bag.AddItemValue(new ResourceItemValue(Game.Metal, 2));
            bag.AddItemValue(new ResourceItemValue(Game.Metal, 3));
            // Two adds of the same item merge into one stack of 2 + 3 = 5.
            Assert.Equal(5, Assert.Single(bag.ItemValues).Amount);
            Assert.True(bag.HasRequiredItemAmounts(Amount(Game.Metal, 5)));
            Assert.False(bag.HasRequiredItemAmounts(Amount(Game.Metal, 6)));
            // Deleting 6 from a stack of 5 fails as a whole and leaves the stack at 5. Deleting
            // exactly 5 removes the stack instead of leaving one of 0.
            Assert.False(bag.DeleteItemAmounts(Amount(Game.Metal, 6)));
            Assert.Equal(5, bag.ItemValues[0].Amount);
            Assert.True(bag.DeleteItemAmounts(Amount(Game.Metal, 5)));
            Assert.Empty(bag.ItemValues);

            // A fixed collection of one slot, opened with an empty slot. Metal fills that slot, so
            // coin has no room.
            var slots = Asset<ResourceCollection>("Lokerot", c => c.FixedSize = 1);
            slots.AddNullValue();
            Assert.True(slots.AddItemValue(new ResourceItemValue(Game.Metal, 2)));
            Assert.False(slots.AddItemValue(new ResourceItemValue(Game.Coin, 1)));
            Assert.False(slots.CanCreateItemAmounts(Amount(Game.Coin, 1)));
            // With 2 metal passed as the second argument, the coin fits, because the metal's slot
            // counts as freed.
            Assert.True(slots.CanCreateItemAmounts(Amount(Game.Coin, 1), Amount(Game.Metal, 2)));
            Assert.True(slots.DeleteItemAmounts(Amount(Game.Metal, 2)));
            // Deleting from a fixed slot keeps the slot with a null item, so the size stays at
            // one.
            Assert.Null(Assert.Single(slots.ItemValues).Item);

            var recipes = Asset<PermanentCollectableCollection>("Reseptit");
            // A permanent collectable is held at most once: a second create fails and one value
            // remains.
            Assert.True(recipes.CreateItemAmounts(Amount(Game.ToolRecipe, 1)));
            Assert.False(recipes.CreateItemAmounts(Amount(Game.ToolRecipe, 1)));
            Assert.Single(recipes.ItemValues);
        }

        [Fact]
        public void TransformationConditionsOnQuestsAndTheRobotLevelGateTheActions()
        {
            StartGame(Game.Settings.GameSaveTemplates[1]);
            var questDone = Asset<QuestItemTransformationCondition>("TehtavaTehty", c => c.Quest = Game.MetalQuest);
            var levelOne = Asset<RobotLevelItemTransformationCondition>("Taso1", c => c.RobotLevel = 1);
            var belowOne = Asset<RobotLevelItemTransformationCondition>("AlleTason1", c => { c.RobotLevel = 1; c.CurrentRobotLevelSameOrExceedsConditionLevel = false; });
            // At the start the metal quest is not done and the robot is below level 1, so only the
            // inverted level condition holds.
            Assert.Equal((false, false, true), (questDone.IsSatisfied(), levelOne.IsSatisfied(), belowOne.IsSatisfied()));

            ItemTransformation buy = Game.Metal.Transformations[0];
            buy.Conditions = new BaseItemTransformationCondition[] { belowOne, questDone };
            // The level condition holds, so the error message comes from the unfinished quest.
            Assert.Equal("Tehtävä tekemättä!", buy.GetTransformationConditionNotSatisfiedErrorMessage());
            Run("input Shop", "wait 1", "click Metalli", "wait 1", "click ShopBuyButton", "wait 0.1");
            Assert.Contains("\"Tehtävä tekemättä!\"", Screen());
            // The shop shows the same refusal, and the coins stay at 50.
            Assert.Equal(50, Held(Save.Currencies, Game.Coin));

            Assert.True(Game.Quests.CompleteQuest(Game.MetalQuest.Id));
            Assert.True(buy.TransformationConditionsSatisfied());
            Run("click ShopBuyButton", "wait 0.1");
            // Completing the quest raised the coins to 80, and buying a metal for 10 brings them
            // to 70.
            Assert.Equal(70, Held(Save.Currencies, Game.Coin));
            Game.RobotExperience.GainExperience(100);
            // 1 + 100 experience reaches level 1, so the inverted level condition now fails and
            // its message is returned.
            Assert.Equal("REI-O on liian korkealla tasolla!", buy.GetTransformationConditionNotSatisfiedErrorMessage());
        }

        [Fact]
        public void CompletingAQuestMovesItsItemsBetweenInventoryAndCurrenciesAndCountsEachCompletion()
        {
            StartGame(Game.Settings.GameSaveTemplates[1]);
            // An unknown quest id is refused.
            Assert.False(Game.Quests.CompleteQuest("tuntematon"));
            // Completion takes 2 of the 3 metals and adds 30 coins, giving (1, 80).
            Assert.True(Game.Quests.CompleteQuest(Game.MetalQuest.Id));
            Assert.Equal((1, 80), (Held(Save.Inventory, Game.Metal), Held(Save.Currencies, Game.Coin)));
            // A second completion with one metal held fails and changes nothing.
            Assert.False(Game.Quests.CompleteQuest(Game.MetalQuest.Id));
            Assert.Equal((1, 80), (Held(Save.Inventory, Game.Metal), Held(Save.Currencies, Game.Coin)));

            // With source items kept, completion still needs two metals but takes none: 1 + 1 = 2
            // stay, and the coins go from 80 + 30 to 110.
            Game.MetalQuest.DestroySourceItems = false;
            Save.Inventory.AddItemValue(new ResourceItemValue(Game.Metal, 1));
            Assert.True(Game.Quests.CompleteQuest(Game.MetalQuest.Id));
            Assert.Equal((2, 110), (Held(Save.Inventory, Game.Metal), Held(Save.Currencies, Game.Coin)));
            // Both completions share one quest value, which counts 2 and keeps a time for each.
            QuestValue done = Assert.Single(Save.Quests.QuestValues);
            Assert.Equal((2, 2), (done.Amount, done.CompletionDateTimes.Count));
        }
    }
}

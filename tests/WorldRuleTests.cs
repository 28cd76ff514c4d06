/*
 * Checks the rules behind world actions: spending and gaining action energy, weighted loot rolls,
 * and placing items from the backpack app. Energy is read and set through the current player save,
 * so values set in a test carry into the scene commands that follow. The energy test calls
 * ActionEnergyManager directly with hand-made trials. The loot test works on a LootTable alone
 * under a fixed random seed.
 */
using System.Linq;
using UnityEngine;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    /// <summary>The rules the world jobs rest on: energy costs and gains, loot rolls, placement.</summary>
    public class WorldRuleTests : GameSceneTest
    {
        /// <summary>
        /// This is the current player's save, which holds the energy values the tests set and read.
        /// </summary>
        static PlayerGameSave Save => Game.SaveManager.CurrentPlayerSave;

        [Fact]
        public void EnergyIsSpentOnlyAsFarAsItGoesAndGainedFromPhoneTrialAnswersTimesTheirMultiplierUpToTheMax()
        {
            StartGame();
            Save.Energy.CurrentEnergy = 0.3f;
            // Walking costs more than the 0.3 left, so energy stops at 0 rather than going below,
            // and the message is shown.
            Run("input Move 1,0", "wait 1.2", "input Move 0,0");
            Assert.Equal(0f, Save.Energy.CurrentEnergy);
            Assert.Contains("\"Ei tarpeeksi energiaa!\"", Screen());
            // A negative amount is refused.
            Assert.False(Save.Energy.UseEnergy(-1));

            var energy = Game.PlayerActions.GetComponent<ActionEnergyManager>();
            // With a base gain of 3 per right answer, the gain is scaled by the phone trial type's
            // multiplier.
            energy.EnergySettings.BaseEnergyGainPerCorrectAnswer = 3;
            Trial Phone(float multiplier) => ScriptableObject.CreateInstance<Trial>().Set("TrialType",
                ScriptableObject.CreateInstance<PhoneTrialType>().Set("TrialTypeActionEnergyMultiplier", multiplier));
            energy.OnTrialAnswerRegistered(Phone(2), new TrialAnswer(), true);
            energy.OnTrialAnswerRegistered(Phone(2), new TrialAnswer(), false);
            // From 0, the right and the wrong answer on a multiplier-2 phone trial add 8 together.
            Assert.Equal(8f, Save.Energy.CurrentEnergy);
            // A non-phone trial type and a null answer add nothing, as 8 - 5 = 3 below confirms.
            energy.OnTrialAnswerRegistered(ScriptableObject.CreateInstance<Trial>().Set("TrialType", ScriptableObject.CreateInstance<BaseTrialType>()), new TrialAnswer(), true);
            energy.OnTrialAnswerRegistered(Phone(1), null, true);
            energy.ChangeInEnergyAmount(-5);
            Assert.Equal(3f, Save.Energy.CurrentEnergy);
            energy.ChangeInEnergyAmount(-5);
            // Spending 5 out of 3 stops at 0.
            Assert.Equal(0f, Save.Energy.CurrentEnergy);
            energy.OnTrialAnswerRegistered(Phone(40), new TrialAnswer(), true);
            // 3 • 40 = 120 is capped at 100.
            Assert.Equal(100f, Save.Energy.CurrentEnergy);
        }

        [Fact]
        public void LootRollsPickRowsByTheirWeightAndAPresetTotalAboveTheWeightsLeavesSomeRollsEmpty()
        {
            // A fixed seed makes the roll counts repeatable.
            Random.InitState(7);
            var table = ScriptableObject.CreateInstance<LootTable>();
            table.AmountOfDrops = 400;
            table.Loot = new[]
            {
                new LootTable.LootTableRow { Item = Game.MetalDrop, ItemAmount = 2, Weight = 3 },
                new LootTable.LootTableRow { Item = Game.Pickaxe, Weight = 1 },
            };
            var drops = table.GetDrops();
            Assert.Equal(400, drops.Count);
            // Weights 3 and 1 give about three quarters of 400, around 300, MetalDrop rows
            // carrying their amount of 2.
            Assert.InRange(drops.Count(d => d.Item == Game.MetalDrop && d.ItemAmount == 2), 270, 330);
            // Every roll lands on one of the two rows.
            Assert.Equal(400, drops.Count(d => d.Item == Game.MetalDrop || d.Item == Game.Pickaxe));

            table.UsePreterminedTotalWeight = true;
            // Against a total of 8 the weights cover only 4, so about half of the 400 rolls,
            // around 200, give nothing.
            table.PreterminedTotalWeight = 8;
            Assert.InRange(table.GetDrops().Count, 170, 230);
        }

        [Fact]
        public void OnlyItemsThatCanBeDroppedOrPlacedOfferItWithoutEnergyNothingLandsAndWhatLandsLiesBelowThePlayer()
        {
            // Starts the game from the second save template.
            StartGame(Game.Settings.GameSaveTemplates[1]);
            Run("input Move 1,0", "wait 1", "input Move 0,0");
            OpenApp("Reppu");
            Run("click Hakku", "wait 1");
            // The pickaxe offers neither the drop nor the decorate button.
            Assert.DoesNotContain("PhoneDropButton", Screen());
            Assert.DoesNotContain("PhoneDecorateButton", Screen());

            Save.Energy.CurrentEnergy = 0.5f;
            Run("click Kukkaruukku", "wait 1", "click PhoneDecorateButton", "wait 0.1");
            Assert.Contains("\"Ei tarpeeksi energiaa!\"", Screen());
            // Without enough energy, nothing is placed.
            Assert.Empty(Object.FindObjectsOfType<Placeable>());

            Save.Energy.CurrentEnergy = 50;
            Run("click PhoneDecorateButton", "wait 0.1");
            Placeable placed = Assert.Single(Object.FindObjectsOfType<Placeable>());
            // The item lands 2 units below the player, and the scene's placeable collection holds
            // exactly its value.
            Assert.Equal(Game.PlayerObject.transform.position + new Vector3(0, -2, 0), placed.transform.position);
            Assert.Equal(placed.ItemValue, Assert.Single(Game.SaveManager.GetCurrentScenePlaceableCollection().ItemValues));
        }
    }
}

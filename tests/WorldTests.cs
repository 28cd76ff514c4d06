/*
 * Plays the game through movement, touch, zoom and action input and checks positions, the camera,
 * the action button, inventory and energy. Short helpers walk in a direction for a set time and
 * read the current save and item counts. The tests cover picking up items, decorating, harvesting
 * and the shop. One restarts the scene to check that a placed decoration is still there.
 */
using System.Linq;
using UnityEngine;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    /// <summary>
    /// The world and player jobs. The player starts at (0,0) and walks 2 units a second; the ore
    /// rock stands at (4,0), the teleport at (-4,0) (to Vilma, at (10,0)) and the drop spot 2 units
    /// below the player.
    /// </summary>
    public class WorldTests : GameSceneTest
    {
        static PlayerGameSave Save => Game.SaveManager.CurrentPlayerSave;
        static Transform PlayerAt => Game.PlayerObject.transform;
        /// <summary>
        /// Sums every inventory stack of the item.
        /// </summary>
        static int Held(ResourceItem item) => Save.Inventory.ItemValues.Where(v => v.Item == item).Sum(v => v.Amount);

        /// <summary>
        /// Starts from the second save template, which already has items such as metal and the
        /// flower pot.
        /// </summary>
        void StartPlayed() => StartGame(Game.Settings.GameSaveTemplates[1]);
        /// <summary>
        /// Always releases the move input afterwards, so later steps start with the player standing
        /// still.
        /// </summary>
        void Walk(string direction, float seconds) => Run("input Move " + direction, "wait " + seconds, "input Move 0,0");

        [Fact]
        public void KeysAndTheJoystickMoveThePlayerSlowerWithoutEnergyTheCameraFollowsAndZoomKeepsItsLimits()
        {
            StartGame();
            Assert.Same(PlayerAt, Game.FollowCamera.Follow);
            Walk("1,0", 1);
            float x = PlayerAt.position.x;
            // At 2 units a second, one second of walking ends between 1.6 and 2.
            Assert.InRange(x, 1.6f, 2f);
            // Dragging a touch upward from 150,150 to 150,250 moves the player up by about the
            // same distance.
            Run("input Touch 150,150", "input Touch 150,250", "wait 1");
            Assert.Contains("JoystickKnob [image]", Screen());
            Run("input TouchEnd", "wait 0.5");
            Assert.DoesNotContain("Joystick", Screen());
            Assert.InRange(PlayerAt.position.y, 1.6f, 2f);

            Save.Energy.CurrentEnergy = 0;
            Walk("-1,0", 1);
            // Without energy, one second of walking covers only 0.2 to 0.3 units.
            Assert.InRange(x - PlayerAt.position.x, 0.2f, 0.3f);

            // Zooming in three times leaves the size at its lower limit of 1.
            Run("input Zoom 1", "input Zoom 1", "input Zoom 1");
            Assert.Equal(1f, Game.FollowCamera.m_Lens.OrthographicSize);
            for (int i = 0; i < 8; i++) Run("click IncreaseZoomButton");
            // Eight clicks stop at a size of 8, and one more step back leaves 7.
            Assert.Equal(8f, Game.FollowCamera.m_Lens.OrthographicSize);
            Run("input Zoom -1", "click DecreaseZoomButton");
            Assert.Equal(7f, Game.FollowCamera.m_Lens.OrthographicSize);
        }

        [Fact]
        public void NearARockATeleportOrACharacterTheRightActionButtonShowsAndInteractDoesIt()
        {
            StartPlayed();
            Assert.DoesNotContain("MainActionButton", Screen());
            // Two seconds of walking reach the rock; four seconds back reach the teleport.
            Walk("1,0", 2);
            Assert.Contains("MainActionButtonIcon [image Louhi]", Screen());
            Walk("-1,0", 4);
            Assert.DoesNotContain("Louhi", Screen());
            Assert.Contains("MainActionButtonIcon [image Siirry]", Screen());
            Run("input Interact");
            // The teleport puts the player at 8.5, close enough to Vilma for the talk action.
            Assert.Equal(new Vector3(8.5f, 0, 0), PlayerAt.position);
            Assert.DoesNotContain("Siirry", Screen());
            Assert.Contains("MainActionButtonIcon [image Juttele]", Screen());
            Run("click Juttele");
            Assert.Contains("DialogueText \"Vilma: Hei! Toisitko minulle kaksi metallia?", Screen());
        }

        [Fact]
        public void HarvestingTheRockDropsMetalThatIsPickedUpAndTheCodeRefusesWithoutAPickaxeOrEnergyOrOnceEmpty()
        {
            StartGame();
            Walk("1,0", 2);
            Run("click Louhi");
            Assert.Contains("\"Sinulla ei ole tarvittavia työkaluja. (Hakku)\"", Screen());
            Save.Inventory.CreateItemAmounts(new[] { new TransformationItemAmount { Item = Game.Pickaxe, Amount = 1 } });
            // With the pickaxe added, half a unit of energy is still too little to harvest.
            Save.Energy.CurrentEnergy = 0.5f;
            Run("click Louhi");
            Assert.Contains("\"Ei tarpeeksi energiaa!\"", Screen());
            Assert.Equal(0, Held(Game.Metal));

            Save.Energy.CurrentEnergy = 50;
            Run("click Louhi", "wait 0.1");
            Assert.Contains("\"Metalli lisätty reppuun.\"", Screen());
            Assert.Contains("AcquiredItemImage [image Metalli]", Screen());
            // One harvest costs 2 energy and yields one metal.
            Assert.Equal((1, 48f), (Held(Game.Metal), Save.Energy.CurrentEnergy));
            Run("click Louhi", "wait 0.1", "click Louhi", "wait 0.1", "click Louhi", "wait 0.1");
            // The last of the three further clicks finds the rock empty, so only two of them
            // harvest and the player holds 3 metal.
            Assert.Contains("\"Malmikivi on tyhjä ja se täydentyy aina 30 sekunnin jälkeen.\"", Screen());
            Run("input Inventory", "wait 1", "click Metalli", "wait 1");
            Assert.Contains("InventoryDetailAmount \"3\"", Screen());
        }

        [Fact]
        public void AnItemIsDroppedADecorationPlacedAndPickedUpAndAPlacedOneComesBackAfterARestart()
        {
            StartPlayed();
            OpenApp("Reppu");
            // Drops one metal and places the flower pot, both at the spot below the player.
            Run("click Metalli", "wait 1", "click PhoneDropButton", "wait 0.5", "click Kukkaruukku", "wait 1", "click PhoneDecorateButton", "wait 0.5");
            Assert.Contains("\"Metalli tiputettu!\"", Screen());
            Assert.Contains("\"Kukkaruukku sisustettu!\"", Screen());
            Assert.Equal((2, 0), (Held(Game.Metal), Held(Game.FlowerPot)));
            Run("click ClosePhoneButton", "wait 1");
            Assert.DoesNotContain("Poimi", Screen());

            // Walking 0.8 seconds toward the drop spot picks the metal back up on contact. The
            // placed pot needs the pick-up action instead.
            Walk("0,-1", 0.8f);
            Assert.Equal(3, Held(Game.Metal));
            Assert.Contains("MainActionButtonIcon [image Poimi]", Screen());
            Run("click Poimi");
            Assert.Contains("\"Kukkaruukku lisätty reppuun.\"", Screen());
            Assert.Equal(1, Held(Game.FlowerPot));
            Assert.DoesNotContain("Poimi", Screen());

            OpenApp("Reppu");
            // Places the pot again and quits. The setup and reload below then rebuild the scene
            // from the save, so the pot must still be there.
            Run("click Kukkaruukku", "wait 1", "click PhoneDecorateButton", "wait 0.5", "quit");
            Game.Setup();
            Load(Game.GameScene);
            Run("wait 0.1");
            Assert.DoesNotContain("Poimi", Screen());
            Walk("0,-1", 1.2f);
            Assert.Contains("MainActionButtonIcon [image Poimi]", Screen());
        }

        [Fact]
        public void EnergyFallsWithMovementAndActionsRisesWithTrialAnswersAndTheHudShowsIt()
        {
            StartGame();
            Assert.Contains("EnergyText \"100/100\"", Screen());
            Walk("1,0", 3.1f);
            // A 3.1-second walk drains 3 energy, and standing still for 2 seconds drains none.
            Assert.Contains("EnergyText \"97/100\"", Screen());
            Run("wait 2");
            Assert.Contains("EnergyText \"97/100\"", Screen());
            OpenApp("Tehtävät");
            Run("click 6", "wait 3", "click 4");
            // The two trial answers raise energy by 2.
            Assert.Contains("EnergyText \"99/100\"", Screen());
            Run("click ClosePhoneButton", "wait 1", "input Shop", "wait 1", "click Metalli", "wait 1", "click ShopBuyButton", "wait 0.1");
            Assert.Contains("\"Metalli ostettu 10 kolikolla.\"", Screen());
            // Buying metal costs 10 coins and 1 energy.
            Assert.Contains("EnergyText \"98/100\"", Screen());
        }
    }
}

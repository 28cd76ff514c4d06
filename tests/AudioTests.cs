using System.Linq;
using UnityEngine;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    /// <summary>What would be heard: the state of the scene's audio sources.</summary>
    public class AudioTests : GameSceneTest
    {
        static MusicManager Music => Game.Music;
        static ActionEnergy Energy => Game.SaveManager.CurrentPlayerSave.Energy;

        static void Enter(string zone) =>
            Game.PlayerObject.GetComponent<PlayerTriggerManager>().OnTriggerEnter2D(GameObject.Find(zone).GetComponent<Collider2D>());

        [Fact]
        public void MusicFollowsThePhoneAndEnergy_AZonePlaysItsAmbience_SoundsFollowBuyingCraftingAndLevelling()
        {
            Game.Settings.GameSaveTemplates[1].Energy.CurrentEnergy = 50;
            StartGame(Game.Settings.GameSaveTemplates[1]);
            Assert.True(Music.IslandMusic.isPlaying);
            OpenApp("Kauppa");
            Assert.False(Music.IslandMusic.isPlaying);
            Assert.True(Music.REIOMusicLevels[2].isPlaying);
            Run("click Metalli", "wait 1", "click PhoneBuyButton", "wait 0.3");
            Assert.True(Game.SoundEffects.Buy.isPlaying);
            Assert.Equal((false, true), (Music.REIOMusicLevels[2].isPlaying, Music.REIOMusicLevels[1].isPlaying));
            AudioSource popUp = Object.FindObjectOfType<ItemAcquiredIndicatorObject>().GetComponent<AudioSource>();
            Assert.Equal((true, "ItemAcquiredSound"), (popUp.isPlaying, popUp.clip.name));
            Run("click ClosePhoneButton", "wait 1");
            Assert.Equal((true, false), (Music.IslandMusic.isPlaying, Music.REIOMusicLevels[1].isPlaying));

            Enter("ForestZone");
            Assert.True(Game.Ambience.Forest.isPlaying);
            Enter("VillageZone");
            Assert.Equal((false, true), (Game.Ambience.Forest.isPlaying, Game.Ambience.Village.isPlaying));

            Run("input Shop", "wait 1", "click Työkaluohje", "wait 1", "click ShopBuyButton", "wait 2");
            Run("input Inventory", "wait 1", "click Työkaluohje", "wait 1", "click InventoryLearnButton", "wait 0.1");
            Assert.True(Game.SoundEffects.NewRecipe.isPlaying);
            Run("input Crafting", "wait 1", "click Työkaluresepti", "wait 1", "click CraftingCraftButton", "wait 0.1");
            Assert.True(Game.SoundEffects.Craft.isPlaying);
            for (int i = 0; i < 10; i++) Run("click SimulateCorrectButton");
            Assert.False(Game.SoundEffects.LevelGained.isPlaying);
            Run("wait 0.4");
            Assert.True(Game.SoundEffects.LevelGained.isPlaying);
        }

        [Fact]
        public void MusicChoice_EnergyLevelsAreChosenQuietlyAndSwitchedWhilePlaying_TheLowestBelowAQuarter_ASequencePlaysItsTrack()
        {
            StartGame();
            var energy = Game.PlayerActions.GetComponent<ActionEnergyManager>();
            Assert.Same(Music.REIOMusicLevels[3], Music.REIOMusic);
            Energy.CurrentEnergy = 30;
            energy.BroadcastChange();
            Assert.Same(Music.REIOMusicLevels[1], Music.REIOMusic);
            Assert.Equal((true, false), (Music.IslandMusic.isPlaying, Music.REIOMusic.isPlaying));

            Run("click PhoneButton", "wait 1");
            Assert.Equal((false, true), (Music.IslandMusic.isPlaying, Music.REIOMusicLevels[1].isPlaying));
            Energy.CurrentEnergy = 10;
            energy.BroadcastChange();
            Assert.Equal((false, true), (Music.REIOMusicLevels[1].isPlaying, Music.REIOMusicLevels[0].isPlaying));
            Energy.CurrentEnergy = 100;
            energy.BroadcastChange();
            Assert.Equal((false, true), (Music.REIOMusicLevels[0].isPlaying, Music.REIOMusicLevels[3].isPlaying));

            StartFromSelector("Vaaka");
            Assert.Equal((true, false), (Music.ScaleMusic.isPlaying, Music.REIOMusicLevels[3].isPlaying));
            Music.PlayMusic((int)MusicManager.Track.None);
            Assert.DoesNotContain(Music.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
        }

        [Fact]
        public void SoundsOfActionsNeedTheirEnergy_AnswersHaveTheirOwn_AContactWithoutAZoneKeepsTheAmbience()
        {
            StartGame();
            OpenApp("Tehtävät");
            Run("click 6");
            Assert.Equal((true, false), (Game.SoundEffects.CorrectAnswer.isPlaying, Game.SoundEffects.IncorrectAnswer.isPlaying));
            Run("wait 3", "click 4");
            Assert.True(Game.SoundEffects.IncorrectAnswer.isPlaying);

            Energy.CurrentEnergy = 0.5f;
            Run("click HomeButton", "wait 1", "click Kauppa", "wait 4", "click Metalli", "wait 1", "click PhoneBuyButton", "wait 0.1");
            Assert.Equal((false, true), (Game.SoundEffects.Buy.isPlaying, Game.SoundEffects.LowEnergy.isPlaying));

            Enter("ForestZone");
            Game.PlayerObject.GetComponent<PlayerTriggerManager>().OnTriggerEnter2D(Game.VilmaObject.AddComponent<BoxCollider2D>());
            Assert.True(Game.Ambience.Forest.isPlaying);
        }
    }
}

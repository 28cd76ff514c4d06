/*
 * Checks that a restart keeps the game-wide locale, the player's template values, trial
 * performances and adaptation node states. The test writes these through the menu and
 * PersistentDataManager, ends with the quit command, runs Game.Setup and reloads the menu. It then
 * reads everything back, including the runtime save held by PlayerGameDataManager.
 */
using UnityEngine.StandIn;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    public class SaveTests : ServerTest
    {
        [Fact]
        public void GamePlayerTrialAndAdaptationDataSurviveARestart()
        {
            Load(Game.MainMenu);
            // The language is switched before the player exists, so the locale index 1 is saved
            // game-wide.
            Run("wait 1", "click LogInBackButton", "click LanguageButton");
            CreatePlayer("Pekka", 1);
            var data = PersistentDataManager.Instance;
            // A performance and an adaptation node state are stored directly, bypassing any trial
            // screen.
            data.AddNewTrialPerformance(new TrialPerformance { SaveableTrialData = new TrialPerformance.TrialData("Kertolasku", "3*4", "12"), FirstAnswerCorrect = true });
            var state = new AdaptationNodeState(Build.Asset<AdaptationNode>("Solmu").Set("_id", "solmu"));
            state.UpdateProgressValue(0.5f);
            data.AdaptationUpdated(new AdaptationNodeStateDictionary { ["solmu"] = state });
            Run("quit");

            // Game.Setup after quit stands for a fresh start of the game.
            Game.Setup();
            Load(Game.MainMenu);
            Run("wait 1", "click LogInBackButton");
            Assert.Contains("PlayerName \"Pekka\"", Screen());
            data = PersistentDataManager.Instance;
            Assert.Equal(1, data.GameData.Locale);
            Assert.Equal("Pekka", data.CurrentPlayerGameData.PlayerName);
            // Template 1 starts the first experience level at 1, both in the stored save and in
            // the runtime save.
            Assert.Equal(1, data.CurrentPlayerGameData.GameSave.ExperienceLevelData._itemValues[0].Amount);
            Assert.Equal(1, PlayerSave().ExperienceLevels.ItemValues[0].Amount);
            var performance = Assert.Single(data.CurrentPlayerTrialData.TrialPerformances);
            Assert.Equal("3*4", performance.SaveableTrialData.Content);
            Assert.True(performance.FirstAnswerCorrect);
            // Node id and progress are compared together as one tuple.
            Assert.Equal(("solmu", 0.5f), (data.CurrentPlayerAdaptationData.NodeStates[0].NodeId, data.CurrentPlayerAdaptationData.NodeStates[0].ProgressValue));
        }

        static PlayerGameSave PlayerSave() => PersistentDataManager.Instance.GetComponent<PlayerGameDataManager>().CurrentPlayerSave;
    }
}

/*
 * Checks the game's traffic with the game server. Trial performances are posted as answers are
 * given, a save loop puts the current player about every thirty seconds, and failures show on
 * screen. Pointing Game.Settings.ApiUrl at FreeUrl() makes the next request fail; restoring it
 * lets RetryButton repeat the post.
 */
using System.Linq;
using WELVAZA.Host;
using WELVAZA.Stubs;
using Xunit;

namespace WELVAZA.Tests
{
    public class NetworkingTests : GameSceneTest
    {
        [Fact]
        public void TheSaveLoopPutsThePlayerTrialsArePostedAndAFailedPostIsRetried()
        {
            // StartGameLoggedIn returns the server, whose lists show what the game sent.
            var server = StartGameLoggedIn();
            string id = PersistentDataManager.Instance.CurrentPlayerGameData.Id;
            OpenApp("Tehtävät");
            Run("click 6", "wait 3");
            Assert.Equal("2 • 3", server.TrialPerformances.Single(p => p.Correct).Trial);
            // Thirty seconds gives the save loop time to put the player's data.
            Run("wait 30");
            GameServer.Player saved = server.Players.Single(p => p.Id == id);
            Assert.Contains("\"Amount\":10", saved.GameData);
            Assert.Contains("\"_node\":{\"instanceID\":", saved.AdaptationData);
            // The two saved payloads together stay under 20000 characters.
            Assert.True(saved.GameData.Length + saved.AdaptationData.Length < 20000);

            string url = Game.Settings.ApiUrl;
            Game.Settings.ApiUrl = FreeUrl();
            Run("click 4");
            Assert.Contains("ConnectionErrorText \"Yhteys palvelimeen katkesi.\"", Screen());
            // The failed post of the wrong answer did not reach the server.
            Assert.Single(server.TrialPerformances);
            Game.Settings.ApiUrl = url;
            Run("click RetryButton", "wait 0.1");
            Assert.DoesNotContain("ConnectionErrorText", Screen());
            // The retried post arrives as the last performance, the wrong answer.
            Assert.False(server.TrialPerformances.Last().Correct);
        }

        [Fact]
        public void AFailedSaveIsLoggedOnTheOnScreenConsole()
        {
            Game.Settings.ApiUrl = FreeUrl();
            StartGame();
            PersistentDataManager.Instance.GameData.SetCurrentUser("testi@koulu.fi", "session_token=x");
            Run("wait 30");
            Assert.Contains("\"Pelaajan tallentaminen ei onnistunut!\"", Screen());
            Run("wait 5");
            // The error line is gone from the console five seconds later.
            Assert.DoesNotContain("Pelaajan tallentaminen", Screen());
        }
    }
}

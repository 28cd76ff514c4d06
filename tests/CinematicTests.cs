/*
 * Creates a new player from the main menu, starts it and steps through the start cinematic frame
 * by frame. It checks that each continue button is hidden at first and that the last click loads
 * the game scene.
 */
using UnityEngine.SceneManagement;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    public class CinematicTests : ServerTest
    {
        [Fact]
        public void ANewPlayersStartCinematicPlaysItsFramesAndDialogueThenLoadsTheGame()
        {
            Load(Game.MainMenu);
            Run("wait 1", "click LogInBackButton");
            CreatePlayer("Uusi");
            Run("click PlayerListItem(Clone)", "wait 4");
            Assert.Equal(Game.StartCinematic.Path, SceneManager.GetActiveScene().path);
            Assert.Contains("FrameSaari(Clone) [image Saari]", Screen());
            // Four seconds into the first frame there is still no continue button, so the test
            // waits two more seconds before clicking it.
            Assert.DoesNotContain("CinematicContinueButton", Screen());
            Run("wait 2", "click CinematicContinueButton", "wait 2");
            Assert.DoesNotContain("Saari", Screen());
            Assert.Contains("FrameRobo(Clone) [image Robo]", Screen());
            Assert.Contains("DialogueText \"Robo: Hei! Minä olen Robo.\"", Screen());
            // While the dialogue runs on this frame, the cinematic button stays hidden. Two
            // dialogue clicks end the dialogue, and the next frame shows no dialogue text.
            Assert.DoesNotContain("CinematicContinueButton", Screen());
            Run("click DialogueContinueButton", "click DialogueContinueButton", "wait 2");
            Assert.Contains("FrameKone(Clone) [image Kone]", Screen());
            Assert.DoesNotContain("DialogueText", Screen());
            Run("click CinematicContinueButton", "wait 3");
            Assert.Equal(Game.GameScene.Path, SceneManager.GetActiveScene().path);
            Assert.Contains("PhoneButton", Screen());
        }
    }
}

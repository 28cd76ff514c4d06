/*
 * Plays the task app, the adaptation debug window and the developer app's task selection in the
 * game scene. A debug line reads "name (progress) right/answered", with nodes that have opened
 * appended after a br tag. After a wrong then a right answer it reads (0.5) 1/2, and two right
 * answers give (1) 2/2 and open Kertolasku3. Answers move the same adaptation state whether they
 * come from clicks or from the simulate buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    public class TaskAppTests : GameSceneTest
    {
        /// <summary>
        /// Trial feedback colour comes from the first Image under the TrialTextContentManager.
        /// </summary>
        static Color Feedback() => Object.FindObjectOfType<TrialTextContentManager>().GetComponentInChildren<UnityEngine.UI.Image>().color;

        /// <summary>
        /// Opens the debug window, takes its text line and closes the window again, so the screen
        /// is left as it was.
        /// </summary>
        static string DebugWindow()
        {
            Player.Execute("click AdaptationDebugButton");
            string text = Screen().Split('\n').First(l => l.Contains("AdaptationDebugText"));
            Player.Execute("click AdaptationDebugButton");
            return text;
        }

        [Fact]
        public void TheTaskAppShowsATrialGradesBothAnswersRecordsThemAndTheNextTrialComes()
        {
            StartGame();
            OpenApp("Tehtävät");
            Assert.Contains("TrialText \"2 • 3\"", Screen());
            Run("click 6");
            Assert.Equal(Color.green, Feedback());
            Assert.Contains("LabelText \"6\"", Screen());
            // The answer buttons are disabled while feedback shows.
            Assert.Contains("ItemButton(Clone) [button, disabled]", Screen());
            Run("wait 3");
            Assert.Contains("TrialText \"2 • 3\"", Screen());
            // The next trial arrives with every button enabled.
            Assert.DoesNotContain("disabled", Screen());
            Run("click 4");
            Assert.Equal(Color.red, Feedback());
            Assert.Contains("LabelText \"4\"", Screen());
            var recorded = PersistentDataManager.Instance.CurrentPlayerTrialData.TrialPerformances;
            Assert.Equal(new[] { true, false }, recorded.Select(p => p.FirstAnswerCorrect));
            Run("wait 3");
            Assert.Contains("TrialText \"2 • 3\"", Screen());
        }

        [Fact]
        public void NodeProgressUpdatesAClosedNodeOpensAndTheStatesSurviveARestart()
        {
            StartGame();
            OpenApp("Tehtävät");
            Assert.Contains("Kertolasku2 (0) 0/0 <br></size>", DebugWindow());
            Run("click 6", "wait 3", "click 6", "wait 3");
            // Two right answers bring Kertolasku2 to progress 1 and open Kertolasku3 with nothing
            // answered yet.
            Assert.Contains("Kertolasku2 (1) 2/2 <br>Kertolasku3 (0) 0/0", DebugWindow());
            Run("quit");
            Game.Setup();
            Load(Game.GameScene);
            Run("wait 0.1");
            // The node states read the same after Game.Setup and a reload of the game scene.
            Assert.Contains("Kertolasku2 (1) 2/2 <br>Kertolasku3 (0) 0/0", DebugWindow());
        }

        [Fact]
        public void ACorrectAnswerAddsCurrency()
        {
            StartGame();
            OpenApp("Tehtävät");
            Run("click 4", "wait 3");
            // A wrong answer leaves the coin amount at 0.
            Assert.Equal(0, Game.SaveManager.CurrentPlayerSave.Currencies.ItemValues.Single(v => v.Item == Game.Coin).Amount);
            Run("click 6", "wait 3");
            // A right answer adds 10 coins.
            Assert.Equal(10, Game.SaveManager.CurrentPlayerSave.Currencies.ItemValues.Single(v => v.Item == Game.Coin).Amount);
        }

        [Fact]
        public void ACommentStartsOnTheAnswerEvent()
        {
            StartGame();
            OpenApp("Tehtävät");
            Run("click 6");
            Assert.Contains("CommentText \"Robo: Hienoa, oikein!\"", Screen());
            // The continue button dismisses the comment before the next answer.
            Run("click CommentContinueButton", "wait 3", "click 8");
            Assert.Contains("CommentText \"Robo: Ei haittaa, yritetään uudelleen!\"", Screen());
        }

        [Fact]
        public void TheDebugWindowListsOpenLeavesTheVisualizerShowsTheCurrentStatesColoursNodesAndShowsDetails()
        {
            StartGame();
            Run("click SimulateWrongButton", "click SimulateCorrectButton");
            Assert.Contains("Kertolasku2 (0.5) 1/2 <br></size>", DebugWindow());
            Run("click Adaptaatiopuu", "wait 0.1");
            Assert.Contains("NodeName \"Kertolasku2\"\n  NodeProgress \"0.5, 1/2\"", Screen());
            var nodes = Object.FindObjectsOfType<AdaptationVisualizerNode>();
            // The still closed node, Game.NodeBy3, is drawn with a gray background.
            Assert.Equal(Color.gray, nodes.Single(n => n.Node == Game.NodeBy3).Background.color);
            Run("click SimulateWrongButton");
            // A second wrong answer drops the progress from 0.5 to 0, and the count becomes 1
            // right of 3.
            Assert.Contains("NodeProgress \"0, 1/3\"", Screen());
            Run("click Kertolasku3", "wait 0.1");
            Assert.Contains("NodeDetailName \"Kertolasku3\"", Screen());
            // The details of Kertolasku3 list its opening condition on Kertolasku2.
            Assert.Contains("ConditionText \"Kertolasku2: 0.75\"", Screen());
        }

        [Fact]
        public void TheSimulatorAnswersTheAdaptationsTrial()
        {
            StartGame();
            Run("click SimulateCorrectButton", "click SimulateCorrectButton");
            Assert.Contains("Kertolasku2 (1) 2/2 <br>Kertolasku3 (0) 0/0", DebugWindow());
            // Each simulated answer stores one trial performance.
            Assert.Equal(2, PersistentDataManager.Instance.CurrentPlayerTrialData.TrialPerformances.Count);
        }

        [Fact]
        public void TheDeveloperAppsTaskSelectionDecidesWhatThePracticeAppDraws()
        {
            StartGame();
            OpenApp("Kehittäjä");
            Run("click Kertolasku 2", "wait 0.1");
            // A click in the developer app disables that task, so its enabled indicator no longer
            // follows the label.
            Assert.DoesNotContain("Label \"Kertolasku 2\"\n  EnabledIndicator", Screen());
            Run("click HomeButton", "wait 1", "click Harjoittelu", "wait 4");
            // With Kertolasku 2 off, the practice app draws the 3 • 4 trial.
            Assert.Contains("TrialText \"3 • 4\"", Screen());
            Run("click 12", "wait 3");
            Assert.Contains("TrialText \"3 • 4\"", Screen());
            // With every task disabled the service gives a trial with no type: no trial page opens.
            Run("click HomeButton", "wait 1", "click Kehittäjä", "wait 4", "click Kertolasku 3", "click HomeButton", "wait 1", "click Harjoittelu", "wait 4");
            Assert.DoesNotContain("ItemButton", Screen());
            // The practice app stays open on its page even without a trial.
            Assert.Contains("PhoneTitle \"Harjoittelu\"", Screen());
        }
    }
}

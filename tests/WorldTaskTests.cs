/*
 * Drives the running game through scripted input, clicks and waits, then reads the rendered screen
 * text, the player save and the dialogue variables to check the world-task flow. One test follows
 * a full dialogue-started sequence from the giver to the score, rewards and closing dialogue.
 * Others cover trial grading and time-outs, blocking comments and bench flippers. The rest cover
 * reward thresholds on the performance window and when the adaptation check forces the bench
 * sequence.
 */
using System.Linq;
using UnityEngine;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    public class WorldTaskTests : GameSceneTest
    {
        /// <summary>
        /// Sums every stack of the item, so an item split over several entries still counts once in
        /// total.
        /// </summary>
        static int Amount(ResourceCollection collection, ResourceItem item) =>
            collection.ItemValues.Where(v => v.Item == item).Sum(v => v.Amount);

        [Fact]
        public void TheGiversSequenceRunsItsUnitsShowsTheScoreAndTheRewardsAndVariablesReachThePlayer()
        {
            StartGame();
            Assert.Contains("TaskIndicator \"!\"", Screen());
            // Walks up for 1.5 seconds to reach the giver before the talk button can be clicked.
            Run("input Move 0,1", "wait 1.5", "input Move 0,0", "click Juttele", "wait 0.1");
            Assert.Contains("DialogueText \"Robo: Vastaa ennen kuin aika loppuu!\"", Screen());
            // The phone button stays hidden while the dialogue runs and comes back once it ends.
            Assert.DoesNotContain("PhoneButton", Screen());
            Run("click DialogueContinueButton", "wait 1");
            Assert.Contains("FluencyEquation \"3 • 5\"", Screen());
            // One answer of 15 and one of 20, then a long enough wait for the last trial to run
            // out, give the 2/3 score checked below.
            Run("click 15", "wait 1", "click 20", "wait 5");
            string window = Screen();
            Assert.Contains("EpicMomentTitle \"Tehtävä suoritettu!\"", window);
            Assert.Contains("EpicMomentText \"2/3", window);
            Assert.Contains("RewardIcon [image Kolikko]", window);
            Assert.Contains("RewardAmount \"5\"", window);
            // The window lists only the coin reward, because the other reward's threshold is not
            // reached at 2/3.
            Assert.DoesNotContain("Ruuvi", window);

            Run("click PerformanceWindowButton", "wait 1");
            PlayerGameSave save = Game.SaveManager.CurrentPlayerSave;
            // The expectations count 10 coins and 10 experience per correct answer, plus the
            // 5-coin reward for the two correct answers here: 2 • 10 + 5 = 25 coins and 20
            // experience.
            Assert.Equal(2 * 10 + 5, Amount(save.Currencies, Game.Coin));
            Assert.Equal(2 * 10, Amount(save.ExperienceLevels, Game.Experience));
            Assert.Contains("DialogueText \"Robo: Sait 2/3 oikein.\"", Screen());
            Assert.True(Game.DialogueRunner.VariableStorage.TryGetValue("$task_correct_percentage", out float percentage));
            // Compared to three decimal places, since the stored percentage is a float.
            Assert.Equal(2 / 3f, percentage, 3);
            Run("click DialogueContinueButton", "wait 1");
            Assert.Contains("PhoneButton", Screen());
            Assert.DoesNotContain("DialogueText", Screen());
        }

        [Fact]
        public void AnOpenedNodeForcesTheBenchSequenceAfterATaskAppTrial()
        {
            StartGame();
            OpenApp("Tehtävät");
            // Two trial answers in the task app open the forcing check; the second one starts the
            // bench sequence in place of the next trial.
            Run("click 6", "wait 3", "click CommentContinueButton", "click 6", "wait 3");
            Assert.Contains("DialogueText \"Robo: Nyt tarvitaan apuasi!\"", Screen());
            Assert.DoesNotContain("TrialText", Screen());
            Run("click DialogueContinueButton", "wait 1");
            Assert.Contains("DialogueText \"Robo: Istutetaan robotit penkeille!\"", Screen());
        }

        [Fact]
        public void ABlockingCommentOnAWrongAnswerHoldsTheTrialUntilItEnds()
        {
            StartGame();
            StartFromSelector("Laatikot");
            // A wrong answer of 3 on the 12 : 3 box raises a blocking comment. The trial stays on
            // the completed box until the comment is continued.
            Run("click 3", "wait 2");
            Assert.Contains("BlockingCommentText \"Robo: 12 : 3 = 4, ei 3.\"", Screen());
            Assert.Contains("BoxLabel \"12 : 3 = 4\"", Screen());
            Run("click BlockingCommentContinueButton", "wait 1");
            Assert.Contains("BoxLabel \"10 : 2\"", Screen());
            Assert.DoesNotContain("BlockingCommentText", Screen());
        }

        [Fact]
        public void Bench_TheFlippersChooseRowsAndBenchSizeAndTheRobotsShowTheAnswer()
        {
            StartGame();
            StartFromSelector("Penkit");
            // With a single row the answer button stays disabled, so one plus click is not a valid
            // layout.
            Run("click RowsPlusButton");
            Assert.Contains("BenchAnswerButton [button, disabled]", Screen());
            Run("click RowsPlusButton", "click BenchSizePlusButton", "click BenchSizePlusButton");
            // Two rows of three seat 2 • 3 = 6 robots, which the six happy robots on screen
            // confirm.
            Assert.Contains("BenchAnswerText \"<color=#E15E0F>2</color> • <color=#3F94FA>3</color>\"", Screen());
            Run("click BenchAnswerButton");
            Assert.Equal(Color.green, RobotScreen());
            Run("wait 1");
            Assert.Equal(6, Screen().Split('\n').Count(l => l.StartsWith("Iloinen")));
            Run("click HideTrialButton", "wait 1");
            // Four robots stay on the benches after the first correct round.
            Assert.Contains("BenchRobotCount \"4\"", Screen());
            // One more row and seat make a wrong layout, which turns the robot screen red. The 1/2
            // score then ends the sequence.
            Run("click RowsPlusButton", "click BenchSizePlusButton", "click BenchAnswerButton");
            Assert.Equal(Color.red, RobotScreen());
            Run("wait 1");
            Assert.Contains("Surullinen", Screen());
            Run("click HideTrialButton", "wait 1");
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void Fluency_AClickedAnswerIsGradedAndTheTimeOutAnswersWrong()
        {
            StartGame();
            StartFromSelector("Sujuvuus");
            var content = Object.FindObjectOfType<FluencyWorldTaskContentManager>();
            Run("click 15");
            // The equation screen turns green or red right after each click, before the next trial
            // starts.
            Assert.Equal(Color.green, content.EquationScreenBackground.color);
            Run("wait 1", "click 16");
            Assert.Equal(Color.red, content.EquationScreenBackground.color);
            Run("wait 1");
            Assert.Contains("FluencyEquation \"5 • 5\"", Screen());
            // No answer is given to the third equation, so its time-out records a wrong first
            // answer with an empty input string.
            Run("wait 3.5");
            var recorded = PersistentDataManager.Instance.CurrentPlayerTrialData.TrialPerformances;
            // Two wrong answers out of three fail the task.
            Assert.Equal(new[] { true, false, false }, recorded.Select(p => p.FirstAnswerCorrect));
            Assert.Equal("", recorded.Last().LatestAnswer.InputString);
            Run("wait 1");
            Assert.Contains("EpicMomentTitle \"Tehtävä epäonnistui!\"", Screen());
        }

        [Fact]
        public void DivisionBoxIdentification_TheAnswerCompletesTheBoxsEquation()
        {
            StartGame();
            StartFromSelector("Laatikot");
            Assert.Contains("BoxLabel \"12 : 3\"", Screen());
            // A correct answer completes the box label and the robot screen text with the answer.
            Run("click 4");
            Assert.Equal(Color.green, RobotScreen());
            Assert.Contains("BoxLabel \"12 : 3 = 4\"", Screen());
            Assert.Contains("RobotScreenText \"12 : 3 = 4\"", Screen());
            Run("wait 1.5", "click 8");
            Assert.Equal(Color.red, RobotScreen());
            // A wrong answer still completes the label with the right result, here 5.
            Assert.Contains("BoxLabel \"10 : 2 = 5\"", Screen());
            Run("wait 2", "click BlockingCommentContinueButton", "wait 1");
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void Rewards_ThresholdsAreReachedAtOrBelowTheScoreAndACoinRewardAtZeroReachesTheCoins()
        {
            StartGame();
            // Uses the second unit of the bench node's sequence for its rewards and thresholds.
            var unit = Game.BenchNode.Content.WorldTaskSequence.Sequence[1];
            // Builds a performance from the given first-answer flags and opens the window on it
            // directly, without running any trials.
            string Window(params bool[] answers)
            {
                var performance = new WorldTaskPerformance(Game.BenchTask);
                foreach (bool a in answers) performance.AddPerformance(new TrialPerformance { FirstAnswerCorrect = a });
                Game.PerformanceWindow.gameObject.SetActive(true);
                Game.PerformanceWindow.Init(performance, unit);
                Run("wait 0.1");
                return Screen();
            }
            // No correct answers fail the task and show no reward. Half correct reaches only the
            // coin reward; all correct also reaches the other one.
            Assert.Contains("Tehtävä epäonnistui!", Window(false, false));
            Assert.DoesNotContain("RewardIcon", Screen());
            string half = Window(true, false);
            Assert.Contains("RewardIcon [image Kolikko]", half);
            Assert.DoesNotContain("Ruuvi", half);
            Assert.Contains("RewardIcon [image Ruuvi]", Window(true, true));

            PlayerGameSave save = Game.SaveManager.CurrentPlayerSave;
            // Granting the first reward directly adds its 5 coins to the currencies and none to
            // the inventory.
            Game.PlayerActions.DialogueWorldTaskSequenceRewardGained(unit.Rewards[0]);
            Assert.Equal((5, 0), (Amount(save.Currencies, Game.Coin), Amount(save.Inventory, Game.Coin)));
        }

        [Fact]
        public void Forcing_IsCheckedEverySecondTrialOnlyWithTheRequirementOpenAndNotDuringASequence()
        {
            StartGame();
            // Right after the start, repeated checks stay false.
            Assert.False(Game.Adaptation.CheckForcedSequence());
            Assert.False(Game.Adaptation.CheckForcedSequence());
            // Two simulated correct answers still leave the check false. It turns true only once a
            // sequence is started from the selector.
            Run("click SimulateCorrectButton", "click SimulateCorrectButton");
            Assert.False(Game.Adaptation.CheckForcedSequence());
            StartFromSelector("Laatikot");
            Assert.True(Game.Adaptation.CheckForcedSequence());
            Run("wait 1");
            // While that sequence runs, the forced bench dialogue does not appear and the box
            // trial carries on.
            Assert.DoesNotContain("Nyt tarvitaan apuasi!", Screen());
            Assert.Contains("BoxLabel \"12 : 3\"", Screen());
        }
    }
}

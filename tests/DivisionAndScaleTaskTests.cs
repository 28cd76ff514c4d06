/*
 * Plays each division and scale world task through the running game. A task is started by its
 * selector label, the flipper plus buttons set the answer values, and the answer button grades it.
 * Assertions read the text dump from Screen and the robot screen colour, while wait commands let
 * reactions and the next trial appear. Each scene test ends on the performance window showing the
 * score. The last test grades division answers directly, without the scene.
 */
using System.Linq;
using UnityEngine;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    /// <summary>
    /// The world task types DivisionBoxDistribution, DivisionFactoryRemainder, DivisionMaintenance,
    /// Maintenance, Scale and Surplus: each started from the selector, answered right and
    /// wrong with the flippers, to the performance window.
    /// </summary>
    public class DivisionAndScaleTaskTests : GameSceneTest
    {
        /// <summary>
        /// Clicks a flipper's plus button the given number of times in one Run, so values step on
        /// from wherever the flipper already stands.
        /// </summary>
        void Flip(string flipper, int times = 1) => Run(Enumerable.Repeat("click " + flipper + "PlusButton", times).ToArray());

        /// <summary>
        /// Counts the screen lines that begin with the text once indentation is trimmed, so a bare
        /// state name counts every robot in that state.
        /// </summary>
        static int Count(string line) => Screen().Split('\n').Count(l => l.TrimStart().StartsWith(line));

        /// <summary>
        /// Returns the number of filled cells in the surplus meter, which the surplus answers add
        /// to.
        /// </summary>
        static int SurplusMeter() => Object.FindObjectOfType<SurplusWorldTaskContentManager>().SurplusMeter.FilledCells.Count;

        [Fact]
        public void BoxDistribution_TheRobotsGoIntoTheChosenBoxesHappyOnlyIfTheyAllFit()
        {
            StartGame();
            StartFromSelector("Jakolaatikot");
            Assert.Equal(12, Count("Neutraali"));
            // The answer button stays disabled until both flippers have been moved.
            Assert.Contains("BoxDistributionAnswerButton [button, disabled]", Screen());
            Flip("Boxes");
            Assert.Contains("BoxDistributionAnswerButton [button, disabled]", Screen());
            Flip("PerBox", 2);
            // After these flips the answer reads 12 : 3 = 4, so the chosen boxes hold all twelve
            // robots.
            Assert.Contains("BoxAnswerText \"12 : <color=#E15E0F>3</color> = <color=#3F94FA>4</color>\"", Screen());
            Assert.Contains("PerBox \"4\"", Screen());
            Run("click BoxDistributionAnswerButton");
            Assert.Equal(Color.green, RobotScreen());
            // The robots change mood shortly after the answer, and a second later the next trial
            // with 8 robots is shown.
            Run("wait 0.2");
            Assert.Equal(12, Count("Iloinen"));
            Run("wait 1");
            Assert.Contains("BoxQuestionText \"8\"", Screen());
            Flip("PerBox");
            Run("click BoxDistributionAnswerButton");
            Assert.Equal(Color.red, RobotScreen());
            Run("wait 0.2");
            // A wrong split turns all eight robots sad.
            Assert.Equal(8, Count("Surullinen"));
            Run("wait 1");
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void Remainder_TheLeftoverRobotsStayOutsideTheRows()
        {
            StartGame();
            StartFromSelector("Jakojäännös");
            Assert.Contains("RemainderQuestionText \"14\"", Screen());
            Flip("GroupSize");
            Flip("Groups");
            Assert.Contains("RemainderAnswerButton [button, disabled]", Screen());
            Flip("Leftover", 3);
            // Three Leftover flips mark 2 robots as left outside the rows.
            Assert.Equal(2, Count("Jakamatta"));
            // Since 4 • 3 + 2 = 14, the answer is right.
            Assert.Contains("RemainderAnswerText \"14 : <color=#3F94FA>4</color> = <color=#E15E0F>3</color>, jää <color=#E0D700>2</color>\"", Screen());
            Run("click RemainderAnswerButton");
            Assert.Equal(Color.green, RobotScreen());
            Run("wait 1");
            // The 12 robots in the rows are neutral again after the right answer.
            Assert.Equal(12, Count("Neutraali"));
            Run("click HideTrialButton", "wait 1");
            Assert.Contains("RemainderQuestionText \"11\"", Screen());
            // A remainder written with a decimal part, as the manager reads it, marks as many robots.
            Game.RemainderTask.Trials[1].Items[2].Items[2].Content = "2.0";
            Flip("Leftover", 3);
            Assert.Equal(2, Count("Jakamatta"));
            Run("click RemainderAnswerButton");
            // The same three flips still mark 2 robots, yet this trial's answer is graded wrong.
            Assert.Equal(Color.red, RobotScreen());
            Run("wait 1", "click HideTrialButton", "wait 1");
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void Wallpaper_StripsAsLongAsTheWallIsHighAreRightAndTooShortOnesWrong()
        {
            StartGame();
            StartFromSelector("Tapetointi");
            Assert.Contains("WallpaperAmount \"Kankaan määrä: 9m\"", Screen());
            Assert.Contains("WallpaperMeters \"9\"", Screen());
            // The multiplication part of the robot input is hidden for this task.
            Assert.False(Object.FindObjectOfType<DivisionMaintenanceRobotInputManager>().MultiplicationRoot.activeSelf);
            Flip("StripLength", 2);
            Flip("StripCount", 2);
            Assert.Contains("WallpaperSelection \"3m\"", Screen());
            Run("click WallpaperAnswerButton");
            Assert.Equal(Color.green, RobotScreen());
            Run("wait 1");
            // The right answer lays out three strips of 3m, which uses the 9m of fabric.
            Assert.Equal(3, Count("StripLabel \"3m\""));
            Run("click HideTrialButton", "wait 1");
            Assert.Contains("Kankaan määrä: 8m", Screen());
            Flip("StripLength");
            Flip("StripCount", 3);
            Run("click WallpaperAnswerButton");
            // One length flip and three count flips give a wrong answer on the 8m trial.
            Assert.Equal(Color.red, RobotScreen());
            Run("wait 1", "click HideTrialButton", "wait 1");
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void Maintenance_TheRightPartMustFillTheRestOfTheWall()
        {
            StartGame();
            StartFromSelector("Laatoitus");
            Assert.Contains("WallTiles \"28\"", Screen());
            // The left side covers 3 • 4 = 12 of the 28 tiles.
            Assert.Contains("LeftEquation \"3 • 4\"", Screen());
            Flip("Width", 3);
            // Width alone leaves the answer disabled, because height is needed too.
            Assert.Contains("MaintenanceAnswerButton [button, disabled]", Screen());
            Flip("Height", 2);
            // The right side, 4 • 4 = 16, fills the rest of the wall: 12 + 16 = 28.
            Assert.Contains("RightEquation \"4 • 4\"", Screen());
            Run("click MaintenanceAnswerButton");
            Assert.Equal(Color.green, RobotScreen());
            Run("wait 1", "click HideTrialButton", "wait 1");
            Assert.Contains("WallTiles \"25\"", Screen());
            Flip("Width");
            Flip("Height");
            Run("click MaintenanceAnswerButton");
            Assert.Equal(Color.red, RobotScreen());
            Run("wait 1", "click HideTrialButton", "wait 1");
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void Scale_EqualProductsBalanceItAndALighterRightSideTiltsItLeft()
        {
            StartGame();
            StartFromSelector("Vaaka");
            // The left bowl holds three boxes of 4 kg, so 3 · 4 = 12.
            Assert.Equal(3, Count("BoxWeight \"4 kg\""));
            Assert.Contains("LeftBowlLightText \"3 · 4\"", Screen());
            Flip("Count", 2);
            Flip("Weight", 2);
            // Since 2 · 6 = 12 matches the left side, the scale balances and the answer is right.
            Assert.Contains("RightBowlLightText \"2 · 6\"", Screen());
            Run("click ScaleAnswerButton");
            Assert.Equal(Color.green, RobotScreen());
            Assert.Contains("RightBowlLightText \"2 · 6 = 12\"", Screen());
            // The right answer also brings up the LukkoAuki object.
            Assert.Contains("LukkoAuki", Screen());
            Run("wait 1", "click HideTrialButton", "wait 1");
            Flip("Count");
            Flip("Weight");
            Run("click ScaleAnswerButton", "wait 0.5");
            Assert.Contains("RightBowlLightText \"1 · 3 = 3\"", Screen());
            // The lighter 1 · 3 = 3 side leaves the rotator at 35 degrees on z, compared to one
            // decimal place.
            Assert.Equal(35f, Object.FindObjectOfType<ScaleWorldTaskContentManager>().ScaleRotator.transform.eulerAngles.z, 1);
            Run("wait 1", "click HideTrialButton", "wait 1");
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void Surplus_OrdersAreFilledWithPackagesAndApplesDividedWithTheLeftover()
        {
            StartGame();
            StartFromSelector("Ylijäämä");
            Assert.Contains("OrderAmount \"23\"", Screen());
            Flip("Packages", 3);
            Flip("PackageSize");
            Run("click SurplusAnswerButton");
            Assert.Equal(Color.green, RobotScreen());
            // 5 • 5 = 25 fills the order of 23 with 2 over, and those 2 go into the meter.
            Assert.Contains("SurplusInstruction \"5 • 5 = 25. Tilaus täyttyi, ylimääräisiä 2. Vähemmällä ei olisi onnistunut!\"", Screen());
            Assert.Equal(2, SurplusMeter());
            Run("wait 1", "click HideTrialButton", "wait 1");
            Flip("Packages");
            Flip("PackageSize");
            Run("click SurplusAnswerButton");
            Assert.Equal(Color.red, RobotScreen());
            // 2 • 5 = 10 falls short of 23, so the meter stays at 2.
            Assert.Contains("SurplusInstruction \"2 • 5 = 10. Tilaus ei täyttynyt.\"", Screen());
            Run("wait 1", "click HideTrialButton", "wait 1");
            Assert.Equal(2, SurplusMeter());
            // After the two package trials, the apple division trial follows.
            Assert.Contains("OrderTitle \"Jaettavat omenat\"", Screen());
            Flip("Divisor", 2);
            Flip("Quotient", 2);
            Flip("Leftover", 4);
            Run("click SurplusDivisionAnswerButton");
            // 4 • 5 + 3 = 23, with 3 below 4, so the division is right and the score counts 2 of
            // 3.
            Assert.Contains("SurplusInstruction \"<color=green>23 : 4 = 5, jää 3</color>. Jokaiseen pakettiin tuli sama määrä. Jakamatta jäi 3.\"", Screen());
            Run("wait 1", "click HideTrialButton", "wait 1");
            Assert.Contains("EpicMomentText \"2/3", Screen());
        }

        [Fact]
        public void SurplusEnergy_TooMuchIsStillBankedAndAFullMeterEndsTheTask()
        {
            StartGame();
            StartFromSelector("Ylijäämä");
            Flip("Packages", 3);
            Flip("PackageSize", 2);
            Run("click SurplusAnswerButton");
            Assert.Equal(Color.red, RobotScreen());
            // 5 • 10 = 50 overshoots 23 by 27. The answer is wrong, yet the surplus still fills
            // the meter to 10 cells.
            Assert.Contains("5 • 10 = 50. Ylimääräisiä tuli liikaa: 27.", Screen());
            Assert.Equal(10, SurplusMeter());
            Run("wait 1", "click HideTrialButton", "wait 1");
            // The full meter ends the task after this single trial, scoring 0 of 1.
            Assert.Contains("EpicMomentText \"0/1", Screen());
        }

        [Fact]
        public void DivisionAnswers_NeedTheLeftoverBelowTheDivisorAndWithoutALeftoverPartHaveNone()
        {
            // Builds one answer item whose child items hold the parts in order, then grades it
            // against a fresh performance without any scene input.
            static bool Graded(Trial trial, params string[] parts)
            {
                var item = ScriptableObject.CreateInstance<TrialItem>();
                item.Items = parts.Select(p => { var i = ScriptableObject.CreateInstance<TrialItem>(); i.Content = p; return i; }).ToArray();
                var answer = new TrialAnswer();
                answer.AddTrialAnswerInput(item);
                return TrialCorrectness.IsCorrect(new TrialPerformance(trial), answer);
            }
            Trial fourteen = Game.RemainderTask.Trials[0], twelve = Game.BoxDistributionTask.Trials[0];
            // 4 • 3 + 2 = 14, and 2 is below both factors. The two factors may be given in either
            // order.
            Assert.True(Graded(fourteen, "4", "3", "2"));
            Assert.True(Graded(fourteen, "3", "4", "2"));
            // 2 • 6 + 2 also makes 14, but a leftover of 2 is not below the divisor 2.
            Assert.False(Graded(fourteen, "2", "6", "2"));
            // 4 • 3 + 1 = 13, which misses 14.
            Assert.False(Graded(fourteen, "4", "3", "1"));
            // This trial has no leftover part: 3 • 4 = 12 is right, while 2 • 4 = 8 is not.
            Assert.True(Graded(twelve, "3", "4"));
            Assert.False(Graded(twelve, "2", "4"));
        }
    }
}

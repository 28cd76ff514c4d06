/*
 * Each multiplication world task is played from the selector by name. A right answer turns the
 * robot screen green, a wrong one turns it red, and after two trials the score text reads 1/2.
 * Recorded reads back the FirstAnswerCorrect flag of every stored trial performance in order, so {
 * true, false } means the first trial was right on the first try and the second was not.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace WELVAZA.Tests
{
    /// <summary>The multiplication concept world tasks, each from the selector: a right and a wrong answer, then the score.</summary>
    public class MultiplicationWorldTaskTests : GameSceneTest
    {
        /// <summary>
        /// The array follows the order in which TrialPerformances holds the performances.
        /// </summary>
        static bool[] Recorded() =>
            PersistentDataManager.Instance.CurrentPlayerTrialData.TrialPerformances.Select(p => p.FirstAnswerCorrect).ToArray();

        [Fact]
        public void BoxDerivation_TheKnownBoxIsGivenAndTheTypedProductIsGradedUpToTwoDigits()
        {
            StartGame();
            StartFromSelector("Johtaminen");
            // The known box 2 • 3 arrives already filled with 6, and the asked box 3 • 3 is empty.
            Assert.Contains("FormulaText(Clone) \"2 • 3 = \"\n  FormulaInputText \"6\"\n  FormulaText(Clone) \"3 • 3 = \"\n  FormulaInputText \"\"", Screen());
            // 9 is the right product for 3 • 3.
            Run("click 9");
            Assert.Contains("FormulaInputText \"9\"", Screen());
            Run("click Vastaa");
            Assert.Equal(Color.green, RobotScreen());
            // Pressing 1, 2 and 3 leaves "12" in the field, so input stops at two digits. 12 is
            // then a wrong answer for 3 • 3.
            Run("wait 1.5", "click 1", "click 2", "click 3");
            Assert.Contains("FormulaInputText \"12\"", Screen());
            Run("click Vastaa");
            Assert.Equal(Color.red, RobotScreen());
            Run("wait 2");
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void BoxInterchangeability_TheTrialGoesOnUntilEveryBoxOfTheProductIsOnThePod()
        {
            StartGame();
            StartFromSelector("Vaihdannaisuus");
            // The pod label shows the product that the chosen boxes must match, here 12.
            Assert.Contains("PodLabel \"12\"", Screen());
            Run("click 3 • 4");
            Assert.Equal(Color.green, RobotScreen());
            Run("wait 0.5", "click 4 • 3", "wait 0.5");
            // The trial ends only after both orders, 3 • 4 and 4 • 3, are on the pod.
            Assert.Contains("InterchangeabilityLabel1 \"3 • 4 = 12\"\n  InterchangeabilityLabel2 \"4 • 3 = 12\"", Screen());
            // 3 • 3 does not give the product and turns the screen red. The second trial's
            // product, 10, then needs both 2 • 5 and 5 • 2.
            Run("wait 3", "click 3 • 3");
            Assert.Equal(Color.red, RobotScreen());
            Run("click 2 • 5", "wait 3");
            Assert.Contains("PodLabel \"10\"", Screen());
            // After only 2 • 5, the second label still shows question marks.
            Assert.Contains("InterchangeabilityLabel2 \"? • ? = 10\"", Screen());
            Run("click 5 • 2", "wait 3");
            Assert.Equal(new[] { true, false }, Recorded());
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void BoxLabeling_ARightLabelShowsTheBoxsDiceAndAWrongOneCanBeTriedAgain()
        {
            StartGame();
            StartFromSelector("Tarrat");
            Assert.Contains("LabelingOption1 [button] [image]\n  Label \"3 • 4\"", Screen());
            // No dice appear until a label is answered right.
            Assert.DoesNotContain("Noppa", Screen());
            Run("click 3 • 4", "click Vastaa");
            Assert.Equal(Color.green, RobotScreen());
            Run("wait 1");
            // The right label 3 • 4 brings out three lines containing "Noppa", one for each unit
            // of the first factor.
            Assert.Equal(3, Screen().Split('\n').Count(l => l.Contains("Noppa")));
            Run("wait 2", "click 3 • 3", "click Vastaa");
            Assert.Equal(Color.red, RobotScreen());
            // After the wrong 3 • 3, the same trial takes 5 • 2 as a second try.
            Run("wait 1", "click 5 • 2", "click Vastaa", "wait 3");
            Assert.Equal(new[] { true, false }, Recorded());
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void BoxStacking_AWrongStackKeepsOneRightBoxAndTheRestArePickedAgain()
        {
            StartGame();
            StartFromSelector("Pinoaminen");
            Assert.Contains("StackingScreenLabel \"6 • 4\"", Screen());
            // The rows 1, 3 and 2 of four add up to the six rows of 6 • 4.
            Run("click 1 • 4", "click 3 • 4", "click 2 • 4");
            Assert.Equal(Color.green, RobotScreen());
            Run("wait 2", "click 2 • 4", "click 1 • 3", "click 2 • 3");
            Assert.Equal(Color.red, RobotScreen());
            Run("wait 2");
            string hint = Screen();
            // After a wrong stack, the one right box, 1 • 3, stays placed as a disabled button.
            Assert.Contains("[button, disabled] [image]\n  Label \"1 • 3\"", hint);
            // 2 • 3 becomes clickable again and, with 3 • 3, completes the stack.
            Assert.Contains("[button] [image]\n  Label \"2 • 3\"", hint);
            Run("click 2 • 3", "click 3 • 3");
            Assert.Equal(Color.green, RobotScreen());
            Run("wait 2");
            Assert.Equal(new[] { true, false }, Recorded());
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }

        [Fact]
        public void Sorting_AWronglySortedBoxStaysUntilItIsSortedRight()
        {
            StartGame();
            StartFromSelector("Lajittelu");
            Assert.Contains("SortingScreenLabel \"3 • 2\"", Screen());
            Run("click Oikein");
            Assert.Equal(Color.green, RobotScreen());
            Run("wait 1");
            // CorrectConveyor's _objects holds the boxes sorted as right; the one box there is the
            // trial's 3 • 2.
            var belt = Object.FindObjectOfType<MultiplicationConceptSortingContentManager>().CorrectConveyor._objects;
            Assert.Equal("3 • 2", belt.Single().GetComponent<FactoryBox>().Label.text);
            Run("click Oikein");
            Assert.Equal(Color.red, RobotScreen());
            Run("wait 1");
            // The wrongly sorted 2 • 4 stays on the screen until Väärin sorts it right.
            Assert.Contains("SortingScreenLabel \"2 • 4\"", Screen());
            Run("click Väärin", "wait 1");
            Assert.Equal(new[] { true, false }, Recorded());
            Assert.Contains("EpicMomentText \"1/2", Screen());
        }
    }
}

/*
 * Checks every phone trial type in the practice app, plus the parser, grading and number-line
 * rules underneath them. Serve turns off the two default tasks in the developer app, turns on the
 * one under test and opens the practice app. Place finds an answer button by what it shows: it
 * splits the dump at each button name, counts the element in each piece and returns the 1-based
 * place of the piece with the wanted count, or 0 if none has it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    /// <summary>Each phone trial type served by the practice app, and the rules the types rest on.</summary>
    public class TrialTypeTests : GameSceneTest
    {
        /// <summary>Starts the game with only that task enabled in the developer app and opens the practice app on it.</summary>
        void Serve(string task)
        {
            // The clicks below depend on StartGame having enabled Kertolasku 2 and 3, since each
            // click toggles a task.
            StartGame();
            OpenApp("Kehittäjä");
            Run("click Kertolasku 2", "click Kertolasku 3", "click " + task, "click HomeButton", "wait 1", "click Harjoittelu", "wait 4");
        }

        /// <summary>
        /// The feedback colour is read from the TrialBackground image.
        /// </summary>
        static Color Feedback() => GameObject.Find("TrialBackground").GetComponent<Image>().color;

        static bool[] Recorded() => PersistentDataManager.Instance.CurrentPlayerTrialData.TrialPerformances.Select(p => p.FirstAnswerCorrect).ToArray();

        /// <summary>
        /// Regex.Escape makes the part match literally, so brackets and dots in dump text count as
        /// themselves.
        /// </summary>
        static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        /// <summary>The place (from 1) of the answer button whose part of the screen shows that many of the element.</summary>
        static int Place(string button, string element, int count) =>
            Screen().Split(button + "(Clone)").Skip(1).Select(b => Count(b, element)).ToList().IndexOf(count) + 1;

        /// <summary>
        /// The theory takes the task, something its screen must show, the right and wrong choice
        /// labels, and the number-line text expected after the right answer. A null number line
        /// skips that check.
        /// </summary>
        [Theory]
        [InlineData("MSSi", "TrialText \"3 · 4\"", "12", "7", "<color=#FB923D>3</color> · <#588EBE>4")]
        [InlineData("MQSi", "Dot [image]", "2 • 3", "2 • 4", "<color=#FB923D>2</color> • <#588EBE>3")]
        [InlineData("DSSi", "TrialText \"6 : 2\"", "3", "4", "6 : <color=#588EBE>2</color> = <#FB923D>3")]
        [InlineData("DQS", "Dot [image]", "6 : 2", "6 : 3", "6 : <color=#588EBE>2</color> = <#FB923D>3")]
        [InlineData("MSSplus", "TrialText \"3 · 4\"", "4", "3", null)]
        [InlineData("MSplusS", "AddendText \"4\"", "3 · 4", "3 · 3", null)]
        [InlineData("SSiXYZ", "FormulaText(Clone) \"3 · 4 = \"", "12", "7", null)]
        [InlineData("WordedChoicePhoneTrialType", "Montako keksiä on yhteensä?", "12", "7", null)]
        public void AChoiceIsGradedAndAfterAWrongOneOnlyTheRightChoiceEndsTheTrial(string task, string content, string right, string wrong, string line)
        {
            Serve(task);
            Assert.Contains(content, Screen());
            Run("click " + right);
            Assert.Equal(Color.green, Feedback());
            Run("wait 0.3");
            if (line != null) Assert.Contains($"LabelText \"{line}\"", Screen());
            Run("wait 3", "click " + wrong, "wait 0.3");
            Assert.Equal(Color.red, Feedback());
            // After a wrong choice, only the right choice stays an enabled button.
            Assert.Equal(1, Count(Screen(), "ItemButton(Clone) [button]"));
            Run("click " + right, "wait 3");
            Assert.Equal(new[] { true, false }, Recorded());
            Assert.Contains(content, Screen());
            // In the next trial, every ItemButton is enabled again.
            Assert.Equal(Count(Screen(), "ItemButton(Clone)"), Count(Screen(), "ItemButton(Clone) [button]"));
        }

        /// <summary>
        /// MSQi's right button shows 6 dots for 2 • 3 and its wrong one 8. DSQ's right button shows
        /// 3 group lines for 6 : 2 and its wrong one 2.
        /// </summary>
        [Theory]
        [InlineData("MSQi", "Dot [image]", 6, 8, "TrialText \"2 • 3\"")]
        [InlineData("DSQ", "GroupLine", 3, 2, "TrialText \"6 : 2\"")]
        public void QuantityChoicesArePickedByTheirPlace(string task, string element, int right, int wrong, string content)
        {
            Serve(task);
            string button = task + "ItemButton";
            // Buttons are picked by place because the dump shows their quantities, not their
            // labels.
            Run($"click {button}(Clone)#{Place(button, element, right)}");
            Assert.Equal(Color.green, Feedback());
            Run("wait 3");
            Run($"click {button}(Clone)#{Place(button, element, wrong)}");
            Assert.Equal(Color.red, Feedback());
            Run($"click {button}(Clone)", "wait 3");
            Assert.Equal(new[] { true, false }, Recorded());
            Assert.Contains(content, Screen());
        }

        /// <summary>
        /// These types lack forced correction, so a wrong choice ends the trial and a new one
        /// follows.
        /// </summary>
        [Theory]
        [InlineData("FormulaSolutionChoice", "TrialText \"3 · 4 = ?\"", "12", "7")]
        [InlineData("TextChoice", "TrialText \"4 • 2\"", "8", "6")]
        public void WithoutForcedCorrectAWrongChoiceEndsTheTrial(string task, string content, string right, string wrong)
        {
            Serve(task);
            Run("click " + wrong, "wait 3");
            Assert.Contains(content, Screen());
            Run("click " + right, "wait 3");
            // The wrong answer came first, so the flags read { false, true }.
            Assert.Equal(new[] { false, true }, Recorded());
            Assert.Equal(2, Count(Screen(), "ItemButton(Clone) [button]"));
        }

        [Theory]
        [InlineData("FormulaCompletion", "FormulaText(Clone) \"3 · 4 = \"", "12")]
        [InlineData("DiceUnitFormulaCompletion", "Die(Clone) [image]\n  Pip [image]\n  Pip [image]\n  Pip [image]\nDie(Clone) [image]", "6")]
        public void TheNumberPadFillsTheFieldDeletesAndAnswers(string task, string content, string right)
        {
            Serve(task);
            Assert.Contains(content, Screen());
            // 9 is typed and deleted first, so the field must be empty again before the right
            // digits go in.
            Run("click 9", "click Poista");
            foreach (char digit in right) Run("click " + digit);
            Run("click Vastaa");
            Assert.Contains($"AnswerText \"{right}\"", Screen());
            Assert.Equal(Color.green, Feedback());
            Run("wait 3", "click 7", "click Vastaa");
            Assert.Equal(Color.red, Feedback());
            Run("wait 3");
            Assert.Equal(new[] { true, false }, Recorded());
            // The next trial starts with an empty answer field.
            Assert.Contains("AnswerText \"\"", Screen());
        }

        [Fact]
        public void SSpXYZ_AfterAWrongNumberOnlyTheRightOneCanBePressedAndTheNumberLineShowsBoth()
        {
            Serve("SSpXYZ");
            Assert.Contains("FormulaText(Clone) \"3 · \"", Screen());
            Run("click 4", "click Vastaa");
            Assert.Equal(Color.green, Feedback());
            Run("wait 0.3");
            // The number line shows the given 3 next to the answered 4.
            Assert.Contains("LabelText \"<color=#FB923D>3</color> · <#588EBE>4\"", Screen());
            Run("wait 3", "click 5", "click Vastaa", "wait 0.3");
            Assert.Equal(Color.red, Feedback());
            Assert.Contains("LabelText \"<color=#FB923D>3</color> · <#588EBE>5\"", Screen());
            // After a wrong number the answer button is gone, and pressing the right digit answers
            // at once.
            Assert.DoesNotContain("Vastaa", Screen());
            Run("click 4");
            Assert.Contains("AnswerText \"4\"", Screen());
            Run("wait 3");
            Assert.Equal(new[] { true, false }, Recorded());
        }

        [Fact]
        public void SSpXYZWithSubTrials_EndsOnceAndAWrongAnswerWaitsForTheRightOneAndTheNumberLineShowsTheSubTrialsAnswer()
        {
            Serve("SSpXYZ osatehtävin");
            Run("click 3", "click Vastaa", "wait 0.3");
            // With sub trials the trial still ends once: a single number line appears.
            Assert.Equal(1, Count(Screen(), "LabelText \"<color=#FB923D>3</color> · <#588EBE>4\""));
            Assert.Equal(1, Count(Screen(), "LabelText"));
            Run("wait 3", "click 5", "click Vastaa", "wait 2");
            Assert.Contains("LabelText \"<color=#FB923D>5</color> · <#588EBE>4\"", Screen());
            Assert.Contains("ForceCorrectButton [button]", Screen());
            Run("click 3");
            Assert.Contains("AnswerText \"3\"", Screen());
            Run("wait 3");
            Assert.Equal(new[] { true, false }, Recorded());
            // Log collects the run's output, and no exception may appear in it.
            Assert.DoesNotContain("[exception]", Log.ToString());
        }

        [Fact]
        public void WordedFormulaCompletion_TheAnswerButtonFocusesTheEmptyFieldThenGradesBoth()
        {
            Serve("WordedFormulaCompletion");
            Assert.Contains("StoryText \"Kolmessa laatikossa on kussakin neljä omenaa.", Screen());
            // After the first field is answered, the answer button moves focus to the empty second
            // field, where 5 is typed and deleted before 4.
            Run("click 3", "click Vastaa", "click 5", "click Poista", "click 4");
            // [^$]* matches any run of characters without a dollar sign, newlines included, so the
            // two answers may sit on different lines.
            Assert.Matches("AnswerText \"3\"[^$]*AnswerText \"4\"", Screen());
            Run("click Vastaa");
            Assert.Equal(Color.green, Feedback());
            Run("wait 3", "click 4", "click Vastaa", "click 3", "click Vastaa");
            Assert.Equal(Color.red, Feedback());
            Run("wait 3");
            Assert.Equal(new[] { true, false }, Recorded());
        }

        [Fact]
        public void UnitsFormulaRecognition_AFormulaIsChosenForTheDiceThenItsProductTyped()
        {
            Serve("UnitsFormulaRecognition");
            // The dice show 12 pips for 3 • 4.
            Assert.Equal(12, Count(Screen(), "Pip [image]"));
            Run("click 3 · 4", "wait 1");
            Assert.Equal(Color.green, Feedback());
            Assert.Contains("StimulusText \"3 · 4\"\n", Screen());
            Assert.Contains("EqualsText \"=\"", Screen());
            Run("click 1", "click 3", "click Vastaa");
            // 13 is the wrong product for 3 • 4, so the typed answer shows red.
            Assert.Contains("AnswerText \"13\"", Screen());
            Assert.Equal(Color.red, Feedback());
            Run("wait 3");
            Assert.Equal(new[] { true, false }, Recorded());
            Assert.Contains("Label \"2 · 4\"", Screen());
        }

        [Fact]
        public void TrialContentSplitsIntoTextAndFieldsBoundToSubTrialsByIndex()
        {
            var parts = TrialContentParser.Parse("$0 · $1 = 12");
            // Text parts get index -2, and a numbered field gets its sub-trial index.
            Assert.Equal(new[] { "$0", " · ", "$1", " = 12" }, parts.Select(p => p.Content));
            Assert.Equal(new[] { 0, -2, 1, -2 }, parts.Select(p => p.Index));
            Assert.Equal(new[] { "3 · ", "$", " = 12" }, TrialContentParser.Parse("3 · $ = 12").Select(p => p.Content));
            // A bare $ gets index -1, a field that belongs to no sub trial.
            Assert.Equal(-1, TrialContentParser.Parse("3 · $ = 12")[1].Index);
            // Null content parses to a single empty part.
            Assert.Equal("", TrialContentParser.Parse(null).Single().Content);
        }

        /// <summary>
        /// Feeds each digit as its own TrialItem and then answers, so the result shows how the
        /// digits are joined and graded. The check reads the performance of the given trial, or of
        /// the sub trial, inside the whole performance.
        /// </summary>
        static bool Answer(TrialPerformance performance, Trial trial, string digits)
        {
            foreach (char digit in digits)
                performance.OnTrialAnswerInput(trial, Asset<TrialItem>(i => i.Content = digit.ToString()));
            performance.OnTrialAnswer(trial);
            return performance.GetSubTrialPerformanceRecursive(trial).IsLatestAnswerCorrect();
        }

        /// <summary>
        /// Creates a ScriptableObject instance and sets it up with the given action, so tests can
        /// make assets without files.
        /// </summary>
        static T Asset<T>(System.Action<T> set) where T : ScriptableObject
        {
            var a = ScriptableObject.CreateInstance<T>();
            set(a);
            return a;
        }

        [Fact]
        public void TypedDigitsAreJoinedAndATrialWithSubTrialsIsRightWhenEachOfThemIs()
        {
            Trial formula = Game.TrialTypeTasks["FormulaCompletion"].Trials[0];
            Assert.True(Answer(new TrialPerformance(formula), formula, "12"));
            // "120" and an empty answer are both wrong for the product 12.
            Assert.False(Answer(new TrialPerformance(formula), formula, "120"));
            Assert.False(Answer(new TrialPerformance(formula), formula, ""));

            Trial worded = Game.TrialTypeTasks["WordedFormulaCompletion"].Trials[0];
            var performance = new TrialPerformance(worded);
            Assert.True(Answer(performance, worded.SubTrials[0], "3"));
            Assert.False(Answer(performance, worded.SubTrials[1], "5"));
            // The whole trial is wrong while any sub trial's latest answer is wrong.
            Assert.False(Answer(performance, worded, ""));
            Assert.True(Answer(performance, worded.SubTrials[1], "4"));
            // Once the second sub trial is answered right, the whole trial is right.
            Assert.True(Answer(performance, worded, ""));
        }

        [Fact]
        public void NumberLineRowsSplitAProductIntoEqualSectionsAndAQuotientIntoBoxesAndARemainder()
        {
            // "3 • 4 = 12" splits into three sections of 4.
            Assert.Equal(new[] { 4, 4, 4 }, TaskNumberLine.BasicMultiplicationRowSettings("3 • 4 = 12").Sections);
            // A bare number gives a single section of that size.
            Assert.Equal(new[] { 12 }, TaskNumberLine.BasicMultiplicationRowSettings("12").Sections);
            var division = TaskNumberLine.BasicDivisionRowSettings("14 : 4");
            // 14 : 4 gives three full boxes of 4 and a remainder section of 2.
            Assert.Equal(new[] { 4, 4, 4, 2 }, division.Sections);
            Assert.Equal((14, 4), (division.X, division.Y));
        }
    }
}

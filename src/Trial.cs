/*
 * Defines the trial asset, the record of a player's answer to it, and the rules that judge that
 * answer. A TrialAnswer collects TrialAnswerInput entries, each holding the chosen TrialItem and a
 * copied snapshot of its content tree, and is closed by TrialAnswered. TrialCorrectness.IsCorrect
 * reads the trial's CorrectnessType setting and dispatches to one of the checks, each of which
 * compares the supplied answer, or the performance's most recent answer, against the trial's
 * Correct item. The checks compare items by reference or by their Content text, and several parse
 * numbers from concatenated contents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/Trial", order = 0)]
    public class Trial : IdentifiableScriptableObject
    {
        public string Content;
        public BaseTrialType TrialType;
        public TrialItem Correct;

        public TrialItem[] Items;

        /// <summary>
        /// Returns the first setting whose Setting asset name equals the given string exactly, or
        /// null when none matches.
        /// </summary>
        public TrialSettingValue TrialSetting(string setting)
        {
            foreach (TrialSettingValue v in TrialSettings)
            {
                if (v.Setting.name == setting)
                {
                    return v;
                }
            }

            return null;
        }

        public Trial[] SubTrials;

        public TrialSettingValue[] TrialSettings;

        /// <summary>
        /// Depth-first search by reference through SubTrials and their own SubTrials; a trial
        /// counts as containing itself, and the sub-trial graph must not loop back or the recursion
        /// never ends.
        /// </summary>
        public bool IsOrContainsTrial(Trial trial)
        {
            if (trial == this) {
                return true;
            }

            if (SubTrials != null) {
                foreach (Trial subTrial in SubTrials) {
                    if (subTrial.IsOrContainsTrial(trial)) {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    [System.Serializable]
    public class TrialAnswer
    {
        /// <summary>
        /// _trialAnswerTime stays DateTime.MinValue until TrialAnswered sets it, and IsComplete
        /// tests for that value, so answering with the default time leaves the answer incomplete.
        /// </summary>
        private DateTime _trialAnswerTime;
        private List<TrialAnswerInput> _inputs = new List<TrialAnswerInput>();
        public bool Correct;

        public List<TrialAnswerInput> Inputs => _inputs;

        /// <summary>
        /// Joins the Content of every input in order with no separator, so inputs '1' and '2' give
        /// '12'.
        /// </summary>
        public string InputString => string.Join("", _inputs.Select(input => input.Item.Content));

        /// <summary>
        /// Null when no input has been added.
        /// </summary>
        public TrialAnswerInput LatestInput => _inputs != null && _inputs.Count > 0 ? _inputs[_inputs.Count - 1] : null;

        public DateTime TrialAnswerTime => _trialAnswerTime;

        public bool IsComplete => _trialAnswerTime != DateTime.MinValue;

        public void AddTrialAnswerInput(TrialItem item, DateTime answerInputTime = default)
        {
            // The input time defaults to DateTime.MinValue when it is omitted.
            _inputs.Add(new TrialAnswerInput(item, answerInputTime));
        }

        /// <summary>
        /// Removes inputs from the end: with 5 inputs, amount 2 leaves the first 3, amount 5 or
        /// more clears them all, and zero or a negative amount removes nothing.
        /// </summary>
        public void DeleteTrialAnswerInputs(int amount)
        {
            if (amount >= _inputs.Count)
            {
                _inputs.Clear();
            }
            else
            {
                for (int i = 0; i < amount; i++)
                {
                    if (_inputs.Count <= 0)
                    {
                        return;
                    }

                    _inputs.RemoveAt(_inputs.Count - 1);
                }
            }
        }

        /// <summary>
        /// Closes the answer with its correctness and time; the inputs are kept, and calling again
        /// overwrites both values.
        /// </summary>
        public void TrialAnswered(bool correct, DateTime answerTime = default)
        {
            _trialAnswerTime = answerTime;
            Correct = correct;
        }
    }

    [System.Serializable]
    public class TrialAnswerInput
    {
        public DateTime AnswerInputTime;
        public TrialItem Item;
        /// <summary>
        /// Copy of the item's Content and nested Items made when the input is created, so the
        /// record keeps the text of the tree as it was then.
        /// </summary>
        public TrialAnswerInputTrialItem AnswerItem;

        public TrialAnswerInput() { }

        public TrialAnswerInput(TrialItem item, DateTime answerInputTime = default)
        {
            Item = item;
            AnswerItem = new TrialAnswerInputTrialItem(item);
            AnswerInputTime = answerInputTime;
        }

        public override string ToString()
        {
            return Item.Content;
        }

        [System.Serializable]
        public class TrialAnswerInputTrialItem
        {
            public TrialAnswerInputTrialItem[] Items;
            public string Content = "";

            /// <summary>
            /// Copies the tree recursively; a null child leaves a null slot at the same index, so
            /// positions match item.Items, which later checks read as Items[0], Items[1] and so on.
            /// A child tree that loops back on itself would recurse without end.
            /// </summary>
            public TrialAnswerInputTrialItem(TrialItem item)
            {
                Content = item.Content;

                if (item.Items != null)
                {
                    Items = new TrialAnswerInputTrialItem[item.Items.Length];
                    for (int i = 0; i < item.Items.Length; i++)
                    {
                        if (item.Items[i] != null)
                        {
                            Items[i] = new TrialAnswerInputTrialItem(item.Items[i]);
                        }
                    }
                }
            }
        }
    }

    public static class TrialCorrectness
    {
        /// <summary>
        /// Uses the first setting named CorrectnessType and matches its Value exactly against the
        /// case names; with no such setting, or with an unknown value, the item-equivalence check
        /// is used. When answer is null, most checks fall back to the performance's last recorded
        /// answer.
        /// </summary>
        public static bool IsCorrect(TrialPerformance performance, TrialAnswer answer = null)
        {
            TrialSettingValue correctnessType = null;
            foreach (TrialSettingValue v in performance.Trial.TrialSettings)
            {
                if (v.Setting.name == "CorrectnessType")
                {
                    correctnessType = v;
                    break;
                }
            }

            if (correctnessType != null)
            {
                switch (correctnessType.Value)
                {
                    case "ItemEquivalence":
                    {
                        return ItemEquivalence(performance, answer);
                    }
                    case "SubItemEquivalence":
                    {
                        return SubItemEquivalence(performance, answer);
                    }
                    case "StringEquivalence":
                    {
                        return StringEquivalence(performance, answer);
                    }
                    case "StringConcatenation":
                    {
                        return StringConcatenationEquivalence(performance, answer);
                    }
                    case "SubTrialCorrectness":
                    {
                        return SubTrialCorrectness(performance, answer);
                    }
                    case "UnorderedSubItemEquivalence":
                    {
                        return UnorderedSubItemEquivalence(performance, answer);
                    }
                    case "BetweenMinAndMax":
                    {
                        return BetweenMinAndMax(performance, answer);
                    }
                    case "MultiplicationDistributiveLaw":
                    {
                        return MultiplicationDistributiveLaw(performance, answer);
                    }
                    case "TwoMultiplicationsAmountEquivalence":
                    {
                        return TwoMultiplicationsAmountEquivalence(performance, answer);
                    }
                    case "EquationCorrectness":
                    {
                        return EquationCorrectness(performance, answer);
                    }
                }
            }
            return ItemEquivalence(performance, answer);
        }

        /// <summary>
        /// Reads the operands from the first children of the latest input's AnswerItem snapshot and
        /// the target from Correct.Content; a missing setting counts as multiplication, and any
        /// operation name other than the two handled here is accepted as correct.
        /// </summary>
        private static bool EquationCorrectness(TrialPerformance performance, TrialAnswer answer = null)
        {
            if (performance?.Trial?.Correct == null)
            {
                return false;
            }

            if (answer == null)
            {
                if (performance.TrialAnswers?.Count == 0)
                {
                    return false;
                }
                else
                {
                    // TrialAnswers is indexed at its end, so the newest recorded answer is judged.
                    answer = performance.TrialAnswers[performance.TrialAnswers.Count - 1];
                }
            }

            TrialSettingValue operationType = Utils.GetTrialSettingValue(performance.Trial.TrialSettings, "TrialOperationType");

            if (operationType == null || operationType.Value == "multiplication")
            {
                int result = 0;
                // int.TryParse sets 0 when the text does not parse, and a target of 0 is never
                // accepted: Correct '12' with children '3' and '4', or '2' and '6', passes.
                int.TryParse(performance?.Trial?.Correct?.Content, out result);
                int firstOperand = 0;
                int.TryParse(answer?.LatestInput?.AnswerItem?.Items?[0]?.Content, out firstOperand);
                int.TryParse(answer?.LatestInput?.AnswerItem?.Items?[1]?.Content, out int secondOperand);

                return result != 0 && result == firstOperand * secondOperand;
            } else if (operationType.Value == "division")
            {
                int result = 0;
                int.TryParse(performance?.Trial?.Correct?.Content, out result);
                int.TryParse(answer?.LatestInput?.AnswerItem?.Items?[0]?.Content, out int dividend);
                int.TryParse(answer?.LatestInput?.AnswerItem?.Items?[1]?.Content, out int divisor);
                int remainder = -1;
                int.TryParse(answer?.LatestInput?.AnswerItem?.Items?.ElementAtOrDefault(2)?.Content, out remainder);

                // Example with three children '5', '3', '2' and Correct '17': 5 > 2 and 5 * 3 + 2
                // = 17, so it passes.
                if (remainder != -1)
                {
                    return result != 0 && dividend > remainder && dividend * divisor + remainder == result;
                }

                return result != 0 && dividend * divisor == result;
            }

            return true;
        }

        /// <summary>
        /// Every sub-performance must pass IsCorrect with its own latest answer; the answer
        /// argument is not consulted, and an empty list passes.
        /// </summary>
        private static bool SubTrialCorrectness(TrialPerformance performance, TrialAnswer answer)
        {
            foreach (TrialPerformance subTrial in performance?.SubTrialPerformances) {
                if (!IsCorrect(subTrial, subTrial?.LatestAnswer)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Positional match: input i must be the very same asset as child i of Correct. Extra
        /// inputs past the children are ignored, and a Correct with no children passes any answer.
        /// Children [A, B] accept inputs [A, B, C] but reject [B, A].
        /// </summary>
        private static bool SubItemEquivalence(TrialPerformance performance, TrialAnswer answer = null)
        {
            if (performance?.Trial?.Correct == null)
            {
                return false;
            }

            if (answer == null)
            {
                if (performance.TrialAnswers?.Count == 0)
                {
                    return false;
                }
                else
                {
                    answer = performance.TrialAnswers[performance.TrialAnswers.Count - 1];
                }
            }

            TrialItem[] subItems = performance.Trial.Correct.Items;
            for (int i = 0; i < subItems.Length; i++)
            {
                if (answer?.Inputs?[i].Item != subItems[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Counts each child of Correct once if any input holds the same asset, in any order.
        /// Children [A, B] accept [B, A] but reject [A, A], while duplicate children [A, A] are
        /// both satisfied by a single A input.
        /// </summary>
        private static bool UnorderedSubItemEquivalence(TrialPerformance performance, TrialAnswer answer = null)
        {
            if (performance?.Trial?.Correct == null)
            {
                return false;
            }

            if (answer == null)
            {
                if (performance.TrialAnswers?.Count == 0)
                {
                    return false;
                }
                else
                {
                    answer = performance.TrialAnswers[performance.TrialAnswers.Count - 1];
                }
            }
            
            int matches = 0;
            TrialItem[] subItems = performance.Trial.Correct.Items;
            for (int i = 0; i < subItems.Length; i++)
            {
                foreach (TrialAnswerInput input in answer?.Inputs)
                {
                    if (input?.Item == subItems[i])
                    {
                        matches++;
                        break;
                    }
                }
            }

            return matches == subItems.Length;
        }
        
        /// <summary>
        /// Only the last input of the answer is compared with Correct by reference, so inputs [X,
        /// Correct] pass and [Correct, X] fail.
        /// </summary>
        public static bool ItemEquivalence(TrialPerformance performance, TrialAnswer answer = null)
        {
            if (performance?.Trial?.Correct == null)
            {
                return false;
            }

            if (answer == null)
            {
                if (performance.TrialAnswers?.Count == 0)
                {
                    return false;
                }
                else
                {
                    answer = performance.TrialAnswers[performance.TrialAnswers.Count - 1];
                }
            }
            return performance.Trial.Correct == answer?.Inputs?[answer.Inputs.Count - 1]?.Item;
        }

        /// <summary>
        /// Unlike most checks it has no fallback to recorded answers, so a null answer gives false.
        /// The Content strings are compared ordinally, so case and whitespace count.
        /// </summary>
        public static bool StringEquivalence(TrialPerformance performance, TrialAnswer answer)
        {
            if (performance?.Trial?.Correct == null || answer == null)
            {
                return false;
            }
            return String.Equals(performance?.Trial?.Correct.Content, answer.LatestInput.Item.Content);
        }

        // Compares the given input sequence to the stated correct answer.
        public static bool StringConcatenationEquivalence(TrialPerformance performance, TrialAnswer answer)
        {
            if (performance?.Trial?.Correct == null)
            {
                return false;
            }

            if (answer == null)
            {
                if (performance.TrialAnswers?.Count == 0)
                {
                    return false;
                }
                else
                {
                    answer = performance.TrialAnswers[performance.TrialAnswers.Count - 1];
                }
            }

            string expectedAnswer = performance.Trial.Correct.Content;
            string actualAnswer = null;

            // If the string is of length 0 then no input should have been given
            if(expectedAnswer.Length >0 ){
                // Concatenate the given answer into a string
                StringBuilder sb = new StringBuilder();
                // Correct '42' is met by inputs '4' then '2', since their contents join to '42'.
                foreach (TrialAnswerInput input in answer.Inputs){
                    sb.Append(input.Item.Content);
                }
                actualAnswer = sb.ToString();
            }
            return String.Equals(expectedAnswer, actualAnswer);
        }

        // Compares a concatenated string made from the user input against two bounds in the correct answer.
        // It will determine whether the user input falls between the bounds or not.
        public static bool BetweenMinAndMax(TrialPerformance performance, TrialAnswer answer)
        {
            // Correct needs exactly two children, the minimum first and the maximum second;
            // otherwise the check fails.
            if (performance?.Trial?.Correct?.Items == null || performance.Trial.Correct.Items.Length != 2)
            {
                return false;
            }
            if (performance.Trial.Correct.Items[0] == null || performance.Trial.Correct.Items[1] == null)
            {
                Debug.LogError("BetweenMinMaxCorrectness failed as there is no Minimum set as the first sub item of" +
                               " the correct item and max as the second.");
                return false;
            }

            if (answer == null)
            {
                if (performance.TrialAnswers?.Count == 0)
                {
                    return false;
                }
                else
                {
                    answer = performance.TrialAnswers[performance.TrialAnswers.Count - 1];
                }
            }

            // Concatenate the given answer into a string
            StringBuilder sb = new StringBuilder();
            foreach (TrialAnswerInput input in answer.Inputs){
                sb.Append(input.Item.Content);
            }

            float userInput = float.MinValue;
            // Parsing uses the invariant culture, so decimals must use a dot whatever the device
            // locale.
            float.TryParse(
                sb.ToString(),
                NumberStyles.Float,
                CultureInfo.InvariantCulture,
                out userInput
            );
            
            float min = float.MaxValue;
            float.TryParse(
                performance.Trial.Correct.Items[0].Content,
                NumberStyles.Float,
                CultureInfo.InvariantCulture,
                out min
            );
            
            float max = float.MinValue;
            float.TryParse(
                performance.Trial.Correct.Items[1].Content,
                NumberStyles.Float,
                CultureInfo.InvariantCulture,
                out max
            );

            // Both bounds are inclusive: min '10' and max '20' accept inputs '1','5' (15) and
            // '2','0' (20) but not '2','5' (25).
            return userInput >= min && userInput <= max;
        }

        // Checks whether distributiveness of multiplication has been kept in the given input.
        public static bool MultiplicationDistributiveLaw(TrialPerformance performance, TrialAnswer answer)
        {
            if (performance?.Trial?.Correct == null)
            {
                return false;
            }

            if (answer == null)
            {
                if (performance.TrialAnswers?.Count == 0)
                {
                    return false;
                }
                else
                {
                    answer = performance.TrialAnswers[performance.TrialAnswers.Count - 1];
                }
            }
            
            // Concatenate the given answer into a string, and split the strings into parts to be parsed later
            string actualAnswer = "";
            StringBuilder sb = new StringBuilder();
            foreach (TrialAnswerInput input in answer.Inputs){
                sb.Append(input.Item.Content);
            }
            actualAnswer = sb.ToString();
            // Joins Correct.Content and the typed answer with an underscore, splits on underscores
            // into products and on hyphens into factors; exactly eight numbers must result, so '-'
            // cannot also serve as a minus sign.
            string[] splitStrings = (performance.Trial.Correct.Content + "_" + actualAnswer).Split("_");

            // Parse the strings into numbers
            List<int> numbers = new List<int>();
            for (int i = 0; i < splitStrings.Length; i++)
            {
                string[] innerSplit = splitStrings[i].Split("-");
                foreach (string unparsedNumber in innerSplit)
                {
                    int number = 0;
                    // A piece that does not parse, including an empty one between separators, is
                    // added as 0 and still counts toward the eight.
                    int.TryParse(unparsedNumber, out number);
                    numbers.Add(number);
                }
            }

            // Check correctness of multiplication and whether distributive law has been followed
            if (numbers.Count != 8)
            {
                return false;
            }

            // Example: Correct '3-4_2-4' and answer '1-4_4-4' give [3,4,2,4,1,4,4,4]; both sums
            // are 20 and every second factor is 4, so it passes.
            int equationOneResult = (numbers[0] * numbers[1]) + (numbers[2] * numbers[3]);
            int equationTwoResult = (numbers[4] * numbers[5]) + (numbers[6] * numbers[7]);
            bool distributiveLawFollowed = (numbers[1] == numbers[3] &&
                                            numbers[1] == numbers[5] &&
                                            numbers[1] == numbers[7]);
            return equationOneResult == equationTwoResult && distributiveLawFollowed;
        }

        // Checks whether both multiplications in the given input result in the same amount.
        public static bool TwoMultiplicationsAmountEquivalence(TrialPerformance performance, TrialAnswer answer)
        {
            if (performance?.Trial?.Correct == null)
            {
                return false;
            }

            if (answer == null)
            {
                if (performance.TrialAnswers?.Count == 0)
                {
                    return false;
                }
                else
                {
                    answer = performance.TrialAnswers[performance.TrialAnswers.Count - 1];
                }
            }
            
            // Concatenate the given answer into a string, and split the strings into parts to be parsed later
            StringBuilder sbi = new StringBuilder();
            foreach (TrialAnswerInput input in answer.Inputs){
                sbi.Append(input.Item.Content);
            }
            // Only the typed answer is parsed here; Correct is checked for null, but its content
            // is not used.
            string[] splitStrings = (sbi.ToString()).Split("_");

            // Parse the strings into numbers
            List<int> numbers = new List<int>();
            for (int i = 0; i < splitStrings.Length; i++)
            {
                string[] innerSplit = splitStrings[i].Split("-");
                foreach (string unparsedNumber in innerSplit)
                {
                    int number = 0;
                    int.TryParse(unparsedNumber, out number);
                    numbers.Add(number);
                }
            }

            // Check that both multiplications give the same amount
            if (numbers.Count != 4)
            {
                return false;
            }

            int numberOfRowsOne = numbers[0];
            int numberOfDotsInRowOne = numbers[1];
            int numberOfRowsTwo = numbers[2];
            int numberOfDotsInRowTwo = numbers[3];
            
            int equationOneResult = numberOfRowsOne * numberOfDotsInRowOne;
            int equationTwoResult = numberOfRowsTwo * numberOfDotsInRowTwo;
            // Expects 'rows-dots_rows-dots': '3-4_2-6' gives 12 and 12 and passes, while '3-4_2-5'
            // fails.
            return equationOneResult == equationTwoResult;
        }
    }
}

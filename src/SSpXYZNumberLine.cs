/*
 * Builds a number-line view after an answer to a multiplication ("a · b = c") or division ("a : b
 * = c") task and raises DisplayNumberLineForSecondsEvent with it. It joins the latest answer's
 * inputs into the typed number. It then splits the trial content into three parts and puts that
 * number in the part marked "$". Multiplication shows the correct row first and may add the user's
 * row below it. Division shows one row of equal groups plus any remainder. The view lasts
 * DisplayTime after a correct answer and IncorrectDisplayTime after a wrong one, or -1 when
 * useDisplayTime is false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/NumberLine/SSpXYZNumberLine")]
    public class SSpXYZNumberLine : TaskNumberLine
    {
        public float DisplayTime = 1.0f;
        public float IncorrectDisplayTime = 4.0f;

        public override void DisplayNumberLine(TrialPerformance perf, bool useDisplayTime = true)
        {
            string latestAnswer = null;
            StringBuilder sb = new();
            // Where the trial has a sub-trial, the child's inputs and their grading are the sub-trial's.
            TrialAnswer latest = (perf.SubTrialPerformances?.FirstOrDefault() ?? perf).LatestAnswer;
            // Joins input contents in order: inputs "1" and "2" give "12", so xyz is 12. Empty or
            // non-numeric text leaves xyz at 0 because TryParse fails.
            foreach (TrialAnswerInput input in latest.Inputs)
            {
                sb.Append(input.Item.Content);
            }
            latestAnswer = sb.ToString();
            int.TryParse(latestAnswer, out int xyz);

            // Splits on either dot character, ':' or '=': "3 · $ = 12" gives three parts. Any
            // other part count ends the method with nothing displayed.
            string[] splitTask = perf.Trial.Content.Split(new char[] { '•', '·', ':', '=' });

            if (splitTask.Length != 3)
            {
                return;
            }

            int[] nrs = new int[3];

            int missingPos = -1;

            // The part holding "$" takes the typed number, and its index becomes missingPos. Other
            // parts are trimmed and parsed, and unparsable text becomes 0.
            for (int i = 0; i < splitTask.Length; i++)
            {
                if (splitTask[i].Contains("$"))
                {
                    nrs[i] = xyz;
                    missingPos = i;
                }
                else
                {
                    int.TryParse(splitTask[i].Trim(), out nrs[i]);
                }
            }

            List<NumberLineSettings.NumberLineRow> rows = new List<NumberLineSettings.NumberLineRow>();

            var correct = latest.Correct;
            // Exactly one dot character makes this a multiplication task.
            if (perf.Trial.Content.Split(new char[] { '•', '·' }).Length == 2)
            {
                // Gap in a factor: a correct answer adds no extra row. A wrong one adds the user's
                // version: for "3 · $ = 12" answered 5, that is three values of 5.
                if (missingPos < 2)
                {
                    if (!correct)
                    {
                        List<int> values2 = new List<int>();
                        for (int i = 0; i < nrs[0]; i++)
                        {
                            values2.Add(nrs[1]);
                        }
                        // Rich-text label with the first factor in orange and the second in blue.
                        string txt2 = string.Format("<color=#FB923D>{0}</color> · <#588EBE>{1}", nrs[0], nrs[1]);
                        NumberLineSettings.NumberLineRow row2 = new NumberLineSettings.NumberLineRow(
                        values2, NumberLineSettings.ComputationType.Multiplication,
                        true,
                        txt2,
                        correct ? CorrectColor : IncorrectColor, 0, 0
                        );
                        rows.Add(row2);
                    }
                }
                else
                {
                    // Gap in the product: the typed number is shown as a single value, labelled
                    // with the raw typed text and coloured by correctness.
                    List<int> values = new List<int>();
                    values.Add(xyz);
                    NumberLineSettings.NumberLineRow row = new NumberLineSettings.NumberLineRow(
                    values, NumberLineSettings.ComputationType.Multiplication,
                    true,
                    latestAnswer,
                    correct ? CorrectColor : IncorrectColor, 0, 0
                    );
                    rows.Add(row);
                }

                // The correct content replaces the gap, so the row built next is the correct one.
                // In the example above it is three values of 4.
                int.TryParse(perf.Trial.Correct.Content, out int answer);
                nrs[missingPos] = answer;

                List<int> values1 = new List<int>();
                for (int i = 0; i < nrs[0]; i++)
                {
                    values1.Add(nrs[1]);
                }
                string txt = string.Format("<color=#FB923D>{0}</color> · <#588EBE>{1}", nrs[0], nrs[1]);
                NumberLineSettings.NumberLineRow row1 = new NumberLineSettings.NumberLineRow(
                values1, NumberLineSettings.ComputationType.Multiplication,
                true,
                txt,
                CorrectColor, 0, 0
                );
                // Inserted at index 0 so the correct row sits above any user row.
                rows.Insert(0, row1);

                NumberLineSettings settings = new NumberLineSettings(rows, NumberLineSettings.ComputationType.Multiplication);

                var dispTime = latest.Correct ? DisplayTime : IncorrectDisplayTime;
                if (DisplayNumberLineForSecondsEvent != null)
                {
                    DisplayNumberLineForSecondsEvent.Raise(settings, useDisplayTime ? dispTime : -1);
                }
            }
            else if (perf.Trial.Content.Contains(':'))
            {
                List<int> values = new List<int>();
                int rest = nrs[0];
                int divisor = nrs[1];

                // A zero divisor is treated as 1, so "7 : 0" is shown as 7 : 1 with seven groups
                // of 1.
                if (divisor == 0)
                {
                    divisor = 1;
                }

                // The row is computed from dividend and divisor, which include the typed number
                // only when the gap was in one of them. For example, "14 : 4" gives answer 3,
                // remainder 2 and values [4, 4, 4, 2].
                int answer = rest / divisor;
                int total = rest;
                int putIn = divisor;
                int remainder = rest % divisor;

                string txt = rest + " : " + string.Format("<color=#588EBE>{0}</color> = <#FB923D>{1}", divisor, answer);

                for (int i = 0; i < answer; i++)
                {
                    values.Add(putIn);
                }

                if (remainder > 0)
                {
                    values.Add(remainder);
                }

                // A null colour is passed, unlike the multiplication rows, and total and putIn
                // describe the grouping.
                NumberLineSettings.NumberLineRow row = new NumberLineSettings.NumberLineRow(
                values, NumberLineSettings.ComputationType.Division,
                true,
                txt,
                null, total, putIn
                );

                rows.Add(row);

                NumberLineSettings settings = new NumberLineSettings(rows, NumberLineSettings.ComputationType.Division);

                var dispTime = latest.Correct ? DisplayTime : IncorrectDisplayTime;
                if (DisplayNumberLineForSecondsEvent != null)
                {
                    DisplayNumberLineForSecondsEvent.Raise(settings, useDisplayTime ? dispTime : -1);
                }
            }
        }
    }
}

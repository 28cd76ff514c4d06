/*
 * Turns the latest answer and a two-factor trial into number-line rows and raises an event to show
 * them. The answer inputs' contents are joined and parsed into one value, the trial content "a ·
 * b" becomes a row of a copies of b, and that row is placed above the answer row, which is
 * coloured by correctness.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/NumberLine/MSSiNumberLine")]
    public class MSSiNumberLine: TaskNumberLine
    {
        public float DisplayTime = 1.0f;
        public float IncorrectDisplayTime = 4.0f;

        public override void DisplayNumberLine(TrialPerformance perf, bool useDisplayTime = true)
        {
            string val = null;
            StringBuilder sb = new StringBuilder();
            foreach (TrialAnswerInput input in perf.LatestAnswer.Inputs)
            {
                sb.Append(input.Item.Content);
            }
            val = sb.ToString();
            // If parsing fails, value stays 0 while the joined text is still used as the row
            // title; inputs "1" and "2" give "12" and 12.
            int.TryParse(val, out int value);

            List<int> row = new List<int>();
            row.Add(value);

            Color rowColor = perf.LatestAnswer.Correct ? CorrectColor : IncorrectColor;
            NumberLineSettings.NumberLineRow instructionRow = new NumberLineSettings.NumberLineRow(row, NumberLineSettings.ComputationType.Multiplication, true, val, rowColor);
            
            Trial trial = perf.Trial;
            
            List<int> rowOne = new List<int>();

            var trialValues = trial.Content.Split('·');
            // Trial content without exactly one '·' separator ends the method without raising
            // anything.
            if (trialValues.Length != 2) return;
            
            int.TryParse(trialValues[0].Trim(), out var a);
            int.TryParse(trialValues[1].Trim(), out var b);
            
            var rowOneTitle = $"<color=#FB923D>{a}</color> · <#588EBE>{b}";

            // For "3 · 4" this yields [4, 4, 4]; an unparsable first factor becomes 0 and gives an
            // empty row.
            for (int i = 0; i < a; i++)
            {
                rowOne.Add(b);
            }
            
            NumberLineSettings.NumberLineRow rowOneRow = new NumberLineSettings.NumberLineRow(rowOne, NumberLineSettings.ComputationType.Multiplication, true, rowOneTitle);

            var rows = new List<NumberLineSettings.NumberLineRow>() {rowOneRow, instructionRow};
            var settings = new NumberLineSettings(rows, NumberLineSettings.ComputationType.Multiplication);

            var displayTime = perf.LatestAnswer.Correct ? DisplayTime : IncorrectDisplayTime;
            if (DisplayNumberLineForSecondsEvent != null)
            {
                // Incorrect answers use the longer IncorrectDisplayTime, and without
                // useDisplayTime the duration sent is -1.
                DisplayNumberLineForSecondsEvent.Raise(settings, useDisplayTime ? displayTime : -1);
            }
        }
    }
}

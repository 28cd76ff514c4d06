/*
 * Scriptable asset that raises DisplayNumberLineForSecondsEvent with a multiplication number line.
 * The line has a row for the correct item in CorrectColor and, after a wrong answer, a row built
 * from the chosen item's sub-items in IncorrectColor, labelled with that item's content.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/NumberLine/MSQiNumberLine", order = 0)]
    public class MSQiNumberLine : TaskNumberLine
    {
        public float DisplayTime = 1; 
        public float IncorrectDisplayTime = 4;
        public bool UseText;
        
        /// <summary>
        /// Here useDisplayTime defaults to true, so the timed duration is sent unless a caller
        /// passes false.
        /// </summary>
        public override void DisplayNumberLine(TrialPerformance perf, bool useDisplayTime = true)
        {
            NumberLineSettings.NumberLineRow row = BasicMultiplicationRowSettings(perf.Trial.Correct);
            row.TextRepresentation = false;
            row.LabelColor = CorrectColor;
            row.TextRepresentation = UseText;
            
            var rows = new List<NumberLineSettings.NumberLineRow>();
            rows.Add(row);

            if (perf.LatestAnswer.Correct == false)
            {
                var trialItem = perf.LatestAnswer.LatestInput.Item;
                var splitContent = new List<int>();
                foreach (var content in trialItem.Items)
                {
                    // Each sub-item's content is parsed as an integer, and a failed parse leaves
                    // 0; sub-items reading "3" and "4" give [3, 4], while one reading "x" adds 0.
                    int.TryParse(content.Content, out int cont);
                    splitContent.Add(cont);
                }
                var missingRow = new NumberLineSettings.NumberLineRow(
                    splitContent, 
                    NumberLineSettings.ComputationType.Multiplication,
                    UseText,
                    trialItem.Content,
                    IncorrectColor);
                rows.Add(missingRow);
            }

            NumberLineSettings settings = new NumberLineSettings(rows, NumberLineSettings.ComputationType.Multiplication);
            // Sends DisplayTime after a correct answer and IncorrectDisplayTime after a wrong one;
            // -1 replaces that value when useDisplayTime is false, and nothing is raised if the
            // event is unassigned.
            float numberLineTime = perf.LatestAnswer.Correct ? DisplayTime : IncorrectDisplayTime;
            if (DisplayNumberLineForSecondsEvent != null)
            {
                DisplayNumberLineForSecondsEvent.Raise(settings, useDisplayTime ? numberLineTime : -1);
            }
        }
    }
}

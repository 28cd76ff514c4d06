/*
 * Scriptable asset that builds a multiplication number line from a trial result and raises
 * DisplayNumberLineForSecondsEvent with it. The line has one row for the correct item in
 * CorrectColor and, after a wrong answer, a second row for the chosen item in IncorrectColor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/NumberLine/MQSiNumberLine", order = 0)]
    public class MQSiNumberLine : TaskNumberLine
    {
        public float DisplayTime = 1; 
        public float IncorrectDisplayTime = 4;
        public bool UseText;
        
        public override void DisplayNumberLine(TrialPerformance perf, bool useDisplayTime = false)
        {
            NumberLineSettings.NumberLineRow row = BasicMultiplicationRowSettings(perf.Trial.Correct);
            row.TextRepresentation = UseText;
            row.LabelColor = CorrectColor;
            
            var rows = new List<NumberLineSettings.NumberLineRow>
            {
                row
            };

            if (perf.LatestAnswer.Correct == false)
            {
                NumberLineSettings.NumberLineRow rowIncorrect = BasicMultiplicationRowSettings(perf.LatestAnswer.LatestInput.Item);
                rowIncorrect.TextRepresentation = UseText;
                rowIncorrect.LabelColor = IncorrectColor;
                rows.Add(rowIncorrect);
            }

            NumberLineSettings settings = new NumberLineSettings(rows, NumberLineSettings.ComputationType.Multiplication);
            // By default this is 1 s after a correct answer and 4 s after a wrong one; when
            // useDisplayTime is false, which is the default here, -1 is sent instead.
            float numberLineTime = perf.LatestAnswer.Correct ? DisplayTime : IncorrectDisplayTime;
            // If no event is assigned, nothing is shown.
            if (DisplayNumberLineForSecondsEvent != null)
            {
                DisplayNumberLineForSecondsEvent.Raise(settings, useDisplayTime ? numberLineTime : -1);
            }
        }
    }
}

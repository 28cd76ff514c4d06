/*
 * Builds number-line settings for a division trial after an answer and raises an event to show
 * them. The correct row always comes first; a wrong answer adds a second row for the chosen item
 * in the incorrect color.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using WELVAZA;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/NumberLine/DQSNumberLine", order = 0)]
    public class DQSNumberLine : TaskNumberLine
    {
        public float DisplayTime = 1f;

        public float IncorrectDisplayTime = 4f;

        public bool UseText = false;

        public override void DisplayNumberLine(TrialPerformance perf, bool useDisplayTime = true)
        {
            var correctRow = BasicDivisionRowSettings(perf.Trial.Correct);
            correctRow.TextRepresentation = UseText;
            correctRow.LabelColor = CorrectColor;
            List<NumberLineSettings.NumberLineRow> rows = new List<NumberLineSettings.NumberLineRow>();

            rows.Add(correctRow);

            if (!perf.LatestAnswer.Correct)
            {
                var wrongRow = BasicDivisionRowSettings(perf.LatestAnswer.LatestInput.Item);
                wrongRow.TextRepresentation = UseText;
                wrongRow.LabelColor = IncorrectColor;
                rows.Add(wrongRow);
            }

            NumberLineSettings settings = new NumberLineSettings(rows, NumberLineSettings.ComputationType.Division);

            // Correct answers show for DisplayTime (1 s by default) and wrong ones for
            // IncorrectDisplayTime (4 s); with useDisplayTime false, -1 is sent instead of either.
            float seconds = perf.LatestAnswer.Correct ? DisplayTime : IncorrectDisplayTime;
            if (DisplayNumberLineForSecondsEvent != null)
                DisplayNumberLineForSecondsEvent.Raise(settings, useDisplayTime ? seconds : -1);
        }
    }
}

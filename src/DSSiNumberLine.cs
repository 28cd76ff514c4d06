/*
 * Asset that shows a number line after an answer. It has two rows: the basic division row for the
 * trial, and a multiplication row built from the chosen answer and the part of the content after
 * the colon, colored by correctness. It then raises an event to show the line for a time that
 * depends on whether the answer was correct.
 */
using System.Collections.Generic;
using UnityEngine;
namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/NumberLine/DSSiNumberLine", order = 0)]
    public class DSSiNumberLine : TaskNumberLine
    {
        public float DisplayTime = 2;
        public float IncorrectDisplayTime = 4;
        public bool UseText = true;

        public override void DisplayNumberLine(TrialPerformance perf, bool useDisplayTime = true)
        {
            var row = BasicDivisionRowSettings(perf.Trial);
            row.TextRepresentation = UseText;
            var rows = new List<NumberLineSettings.NumberLineRow> { row };

            // If the chosen item's content is not an integer, TryParse fails and prod stays 0.
            int.TryParse(perf.LatestAnswer.LatestInput.Item.Content, out int prod);
            var color = perf.LatestAnswer.Correct ? CorrectColor : IncorrectColor;

            // Takes the content text after the first colon. For example, content "12:3" with the
            // answer "4" gives the label "4 • 3".
            var multiplicationRow = BasicMultiplicationRowSettings(string.Format("{0} • {1}", prod, perf.Trial.Content.Split(':')[1]));
            multiplicationRow.LabelColor = color;
            rows.Add(multiplicationRow);
            var settings = new NumberLineSettings(rows, NumberLineSettings.ComputationType.Division);

            // A correct answer uses DisplayTime (2 by default); an incorrect one uses
            // IncorrectDisplayTime (4 by default).
            float showingTime = perf.LatestAnswer.Correct ? DisplayTime : IncorrectDisplayTime;

            if (DisplayNumberLineForSecondsEvent != null)
                DisplayNumberLineForSecondsEvent.Raise(settings, useDisplayTime ? showingTime : -1);
        }
    }
}

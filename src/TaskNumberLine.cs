/*
 * Abstract ScriptableObject for tasks that show a number line for a trial, holding the event and
 * result colors subclasses use. Its static helpers turn task text into a NumberLineRow:
 * multiplication splits on dot characters into x and y and makes x sections of y; division makes
 * full boxes of y plus one remainder section. Numbers that fail to parse become 0, since the
 * TryParse results are ignored.
 */
using UnityEngine;

namespace WELVAZA
{
    public abstract class TaskNumberLine : ScriptableObject
    {
        public GameEvent DisplayNumberLineForSecondsEvent;
        public Color CorrectColor = new Color(0.3568628f, 0.7450981f, 0.2156863f);
        public Color IncorrectColor = new Color(0.6981132f, 0.1877002f, 0.1877002f);

        public abstract void DisplayNumberLine(TrialPerformance perf, bool useDisplayTime);

        public static NumberLineSettings.NumberLineRow BasicMultiplicationRowSettings(TrialItem item)
        {
            var sections = new System.Collections.Generic.List<int>();
            
            var dotSeparatedNumbers = item.Content.Split(new [] {'•', '·'});
            // Only exactly two parts count as a product; otherwise the whole text becomes one
            // section with the raw content as label, "7" giving {7} and unparsable text {0}.
            if (dotSeparatedNumbers.Length != 2)
            {
                int.TryParse(item.Content.Trim(), out var amount);
                sections.Add(amount);
                return new NumberLineSettings.NumberLineRow(
                    sections, NumberLineSettings.ComputationType.Multiplication, true, item.Content);
            }
            
            int.TryParse(dotSeparatedNumbers[0].Trim(), out var x);
            int.TryParse(dotSeparatedNumbers[1].Trim(), out var y);

            var rowLabel =
                $"<color=#FB923D>{x}</color> • <#588EBE>{y}";

            // "3 • 4" gives x = 3, y = 4 and sections {4,4,4}, summing to 12 segments.
            for (int j = 0; j < x; j++)
            {
                sections.Add(y);
            }

            return new NumberLineSettings.NumberLineRow(
                sections, NumberLineSettings.ComputationType.Multiplication, true, rowLabel);
        }
        
        public static NumberLineSettings.NumberLineRow BasicMultiplicationRowSettings(string content)
        {
            var sections = new System.Collections.Generic.List<int>();
            
            // Also splits on '=' and accepts two or more parts, so "3 • 4 = 12" reads x = 3, y = 4
            // and ignores the result.
            var dotSeparatedNumbers = content.Split(new [] {'•', '·', '='});
            if (dotSeparatedNumbers.Length < 2)
            {
                int.TryParse(content.Trim(), out var amount);
                sections.Add(amount);
                return new NumberLineSettings.NumberLineRow(
                    sections, NumberLineSettings.ComputationType.Multiplication, true, content);
            }
            
            int.TryParse(dotSeparatedNumbers[0].Trim(), out var x);
            int.TryParse(dotSeparatedNumbers[1].Trim(), out var y);

            var rowLabel =
                $"<color=#FB923D>{x}</color> • <#588EBE>{y}";

            for (int j = 0; j < x; j++)
            {
                sections.Add(y);
            }

            return new NumberLineSettings.NumberLineRow(
                sections, NumberLineSettings.ComputationType.Multiplication, true, rowLabel);
        }

        public static NumberLineSettings.NumberLineRow BasicDivisionRowSettings(TrialItem item)
        {
            return BasicDivisionRowSettings(item.Content);
        }

        public static NumberLineSettings.NumberLineRow BasicDivisionRowSettings(Trial trial)
        {
            return BasicDivisionRowSettings(trial.Content);
        }

        public static NumberLineSettings.NumberLineRow BasicDivisionRowSettings(string content)
        {
            var sections = new System.Collections.Generic.List<int>();
            
            var colonSeparatedNumbers = content.Split(new [] {'•', '·', ':', '='});
            
            // The first two parts are dividend and divisor, so "14 : 4 = 3" gives x = 14 and y =
            // 4.
            int.TryParse(colonSeparatedNumbers[0].Trim(), out var x);
            int.TryParse(colonSeparatedNumbers[1].Trim(), out var y);
            
            // A divisor of 0, including one that failed to parse, becomes 1 so the division below
            // cannot throw.
            if (y == 0) {
                y = 1;
            }

            int amountOfBoxes = x / y;
            int equationSize = x;
            int boxSize = y;
            int remainder = x % y;

            var rowLabel =
                $"{x} : <color=#588EBE>{y}</color> = <#FB923D>{amountOfBoxes}";

            // 14 : 4 gives 3 boxes of 4 and a remainder section of 2, sections {4,4,4,2}; the
            // label shows only the quotient 3.
            for (int j = 0; j < amountOfBoxes; j++)
            {
                sections.Add(boxSize);
            }

            if (remainder > 0) {
                sections.Add(remainder);
            }

            // X and Y receive dividend and divisor; the division row compares each section with Y
            // to choose full box or remainder prefabs.
            return new NumberLineSettings.NumberLineRow(
                sections, NumberLineSettings.ComputationType.Division, true, rowLabel, null, equationSize, boxSize);
        }
    }
}

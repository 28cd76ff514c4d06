/*
 * Serializable data describing a number line: its computation type and one NumberLineRow per shown
 * row. Each row lists section sizes, which NumberLine sums to find the segment count, plus display
 * options; X and Y hold the equation operands, and division rows compare sections with Y to tell
 * full boxes from the remainder.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    [System.Serializable]
    public struct NumberLineSettings
    {
        public enum ComputationType
        {
            Multiplication,
            Division
        }

        public ComputationType Type;
        public List<NumberLineRow> Rows;

        public NumberLineSettings(List<NumberLineRow> rows, ComputationType type = ComputationType.Multiplication)
        {
            Rows = rows;
            Type = type;
        }

        public NumberLineSettings(ComputationType type = ComputationType.Multiplication)
        {
            Rows = new List<NumberLineRow>();
            Type = type;
        }

        public struct NumberLineRow
        {
            public ComputationType Type;
            public int X;
            public int Y;
            public List<int> Sections;
            public bool TextRepresentation;
            public string Label;
            /// <summary>
            /// Optional segment count; it only has an effect when larger than every row's section
            /// sum, and the default -1 never is.
            /// </summary>
            public int SegmentAmount;
            public Color LabelColor;

            public NumberLineRow(
                List<int> sections,
                ComputationType type = ComputationType.Multiplication,
                bool textRepresentation = true,
                string label = null,
                Color? labelColor = null,
                int x = 0,
                int y = 0,
                int segmentAmount = -1
            )
            {
                Sections = sections;
                Type = type;
                TextRepresentation = textRepresentation;
                Label = label;
                // A null labelColor falls back to a fixed default color.
                LabelColor = labelColor ?? new Color(0.1372549f, 0.3294118f, 0.4705882f);
                X = x;
                Y = y;
                SegmentAmount = segmentAmount;
            }
        }
    }
}

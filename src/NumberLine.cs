/*
 * Builds a UI number line whose width, tick marks and object rows follow a NumberLineSettings.
 * Init finds the largest segment count over all rows, sizes the line from the row prefab's height
 * capped at a fraction of the parent canvas, clears old children, then creates one tick per
 * segment and one row object per settings row. Ticks and rows are tracked in _segments and
 * _numberLineObjects so the next Init can destroy them. Rows are sized from the line's width
 * divided by SegmentAmount, so SetSegmentAmount must run before InitObjectRows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class NumberLine : MonoBehaviour
    {
        public GameObject SegmentLineRoot;
        public GameObject SegmentLinePrefab;
        private List<GameObject> _segments;

        public NumberLineLineComponent EndVerticalLine;
        [Range(0, 10)] public float LineWidth = 5;
        public RectTransform HorizontalLine;
        /// <summary>
        /// Width cap in canvas units set by SetMaxWidth; it keeps its previous value when no parent
        /// Canvas is found.
        /// </summary>
        private float _maxWidth;

        public GameObject MultiplicationObjectRowPrefab;
        public GameObject DivisionObjectRowPrefab;
        public int SegmentAmount = 10;
        public float MaxWidthPortionOfCanvas = 0.5f;

        public int SmallNumberInterval = 1;
        public int MediumNumberInterval = 5;

        public int SmallNumberFontSize = 16;
        public float MinimumWidthToShowSmallNumbers = 10;
        public int MediumNumberFontSize = 24;
        public int LargeNumberFontSize = 28;

        public float SmallNumberLineSize = 0.5f;
        public float MediumNumberLineSize = 0.75f;
        public int FocusedNumber = -1;
        public Color FocusedNumberColor = Color.green;
        public Color DefaultLineColor = Color.white;

        public GameObject NumberLineObjectRoot;
        public int NumberLineObjectAmount = 3;
        private List<GameObject> _numberLineObjects;

        public void Init(NumberLineSettings settings)
        {
            if (settings.Rows == null || settings.Rows.Count == 0)
            {
                Debug.LogError($"No rows set for number line! Aborting.");
                return;
            }

            // This prefab only feeds the segment width measurement below; InitObjectRows picks
            // each row's prefab from that row's own Type.
            GameObject rowPrefab = MultiplicationObjectRowPrefab;
            if (settings.Type == NumberLineSettings.ComputationType.Division)
            {
                rowPrefab = DivisionObjectRowPrefab;
            }

            // Segment count is the largest of 1, any row's section sum and any row's
            // SegmentAmount; rows with sections {4,4,4} and {3,3} give 12, and a row SegmentAmount
            // of 15 would raise it to 15.
            int maxSegments = 1;
            foreach (var row in settings.Rows)
            {
                int sum = 0;
                foreach (var section in row.Sections)
                {
                    sum += section;
                }

                if (sum > maxSegments)
                    maxSegments = sum;
                if (row.SegmentAmount > maxSegments)
                    maxSegments = row.SegmentAmount;
            }

            RectTransform rectTransform = this.GetComponent<RectTransform>();
            RectTransform prefabRect = rowPrefab.GetComponent<RectTransform>();
            // Segment width is the row prefab's height minus 4, or 46 when the prefab has no
            // RectTransform, so a 50-high row gives 46 per segment.
            float desiredSegmentWidth = prefabRect != null ? prefabRect.sizeDelta.y - 4 : 46;
            // 12 segments of 46 ask for 552; a 1920-wide canvas with MaxWidthPortionOfCanvas 0.5
            // caps at 960, so 552 is used, while 25 segments (1150) are clamped to 960.
            float width = GetWidth(desiredSegmentWidth, maxSegments);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            HorizontalLine.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                GetComponent<RectTransform>().sizeDelta.x);

            // Reset on every Init, so interval values set in the Inspector are overridden before
            // ticks are built.
            SmallNumberInterval = 1;
            MediumNumberInterval = 5;
            
            Reset();
            SetSegmentAmount(maxSegments);
            InitObjectRows(settings, rowPrefab);
        }

        private void SetMaxWidth()
        {
            Canvas canvas = GetComponentInParent<Canvas>();
            if (canvas)
            {
                RectTransform parentRect = canvas.GetComponent<RectTransform>();
                _maxWidth = parentRect.sizeDelta.x * MaxWidthPortionOfCanvas;
            }
        }

        private float GetWidth(float desiredSegmentWidth, int segmentAmount)
        {
            SetMaxWidth();
            float desiredWidth = desiredSegmentWidth * segmentAmount;
            return desiredWidth > _maxWidth ? _maxWidth : desiredWidth;
        }


        /// <summary>
        /// Destroys every tracked tick and row object and empties both lists, creating the lists if
        /// needed; Destroy takes effect at the end of the frame.
        /// </summary>
        public void Reset()
        {
            if (_segments == null)
            {
                _segments = new List<GameObject>();
            }

            foreach (var segment in _segments)
            {
                Destroy(segment);
            }

            _segments.Clear();

            if (_numberLineObjects == null)
            {
                _numberLineObjects = new List<GameObject>();
            }

            foreach (var segment in _numberLineObjects)
            {
                Destroy(segment);
            }

            _numberLineObjects.Clear();
        }

        /// <summary>
        /// Applies a width to every active NumberLineLineComponent below this object, then matches
        /// the horizontal line to this object's width again.
        /// </summary>
        private void SetLineWidth(float width)
        {
            foreach (var numberLineComponent in GetComponentsInChildren<NumberLineLineComponent>())
            {
                if (numberLineComponent != null)
                    numberLineComponent.SetLineWidth(width);
            }

            HorizontalLine.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                GetComponent<RectTransform>().sizeDelta.x);
        }

        private void UpdateNumberLine()
        {
            SetSegmentAmount(SegmentAmount);
        }

        /// <summary>
        /// Creates amount tick objects for 0 to amount - 1 under SegmentLineRoot; EndVerticalLine
        /// carries the label for amount itself.
        /// </summary>
        private void SetSegmentAmount(int amount)
        {
            SegmentAmount = amount;

            if (_segments == null)
            {
                _segments = new List<GameObject>();
            }

            foreach (var segment in _segments)
            {
                Destroy(segment);
            }

            _segments.Clear();

            GameObject zeroSegment = Instantiate(SegmentLinePrefab, SegmentLineRoot.transform);
            _segments.Add(zeroSegment);

            // Small labels appear only when each segment is at least
            // MinimumWidthToShowSmallNumbers wide: 552 / 12 = 46 shows them with the default 10,
            // while 80 / 12 ≈ 6.7 hides them.
            bool showSmallNumbers = ((RectTransform)transform).rect.width / SegmentAmount >=
                                    MinimumWidthToShowSmallNumbers;

            NumberLineLineComponent zeroSegmentLineComponent = zeroSegment.GetComponent<NumberLineLineComponent>();
            zeroSegmentLineComponent.SetLineWidth(LineWidth);
            zeroSegmentLineComponent.SetText("0", LargeNumberFontSize);

            for (int i = 1; i < amount; i++)
            {
                GameObject segment = Instantiate(SegmentLinePrefab, SegmentLineRoot.transform);
                _segments.Add(segment);
                NumberLineLineComponent segmentLineComponent = segment.GetComponent<NumberLineLineComponent>();
                // An index matching no branch keeps length 0 and font size 0, so it is not
                // visible; with SmallNumberInterval 1 every index reaches at least the small
                // branch.
                float lineLengthMultiplier = 0;
                float fontSize = 0;
                Color fontColor = DefaultLineColor;
                // Focus is tested first, so it wins over the interval rules: with intervals 1 and
                // 5, index 5 is medium, 7 is small, and FocusedNumber 7 makes 7 large.
                if (i == FocusedNumber)
                {
                    lineLengthMultiplier = 1;
                    fontSize = LargeNumberFontSize;
                    fontColor = FocusedNumberColor;
                }
                else if (i % MediumNumberInterval == 0)
                {
                    lineLengthMultiplier = MediumNumberLineSize;
                    fontSize = MediumNumberFontSize;
                }
                else if (i % SmallNumberInterval == 0)
                {
                    lineLengthMultiplier = SmallNumberLineSize;
                    if (showSmallNumbers)
                        fontSize = SmallNumberFontSize;
                    else
                        fontSize = 0;
                }

                segmentLineComponent.SetText($"{i}", fontSize);
                segmentLineComponent.SetColor(fontColor);
                // LengthMultiplier must be set before SetLineWidth, which reads it for the line
                // length; the thickness is scaled by the same multiplier.
                segmentLineComponent.LengthMultiplier = lineLengthMultiplier;
                segmentLineComponent.SetLineWidth(LineWidth * lineLengthMultiplier);
            }

            EndVerticalLine.SetText($"{amount}", LargeNumberFontSize);
        }

        private void InitObjectRows(NumberLineSettings settings, GameObject rowPrefab)
        {
            if (_numberLineObjects == null)
            {
                _numberLineObjects = new List<GameObject>();
            }

            foreach (var obj in _numberLineObjects)
            {
                Destroy(obj);
            }

            _numberLineObjects.Clear();

            // Per-segment width for row objects, e.g. 552 / 12 = 46; depends on SegmentAmount set
            // by SetSegmentAmount.
            float width = ((RectTransform)transform).rect.width / SegmentAmount;

            // Rows are instantiated last to first, so Rows[0] becomes the last child of
            // NumberLineObjectRoot.
            for (int i = settings.Rows.Count - 1; i > -1; i--)
            {
                var rowSettings = settings.Rows[i];
                GameObject rowObject = MultiplicationObjectRowPrefab;
                if (rowSettings.Type == NumberLineSettings.ComputationType.Division)
                {
                    rowObject = DivisionObjectRowPrefab;
                }

                GameObject row = Instantiate(rowObject, NumberLineObjectRoot.transform);
                _numberLineObjects.Add(row);
                row.GetComponent<BaseNumberLineObjectRow>().Init(rowSettings, width);
            }
        }
    }
}

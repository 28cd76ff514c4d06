/*
 * Sets a GridLayoutGroup's cell size, spacing and padding as fractions of its own RectTransform,
 * so the grid rescales whenever that rect changes size. Unity's OnRectTransformDimensionsChange
 * and outside callers both go through NullCheckAndSetValues, which caches the two components and
 * then runs SetValues to write pixel values into the grid. Init first turns cell counts into cell
 * fractions and then applies them at once. The padding and spacing fractions stay as set in the
 * inspector, and only the cell fractions are rewritten by Init.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace WELVAZA
{
    [RequireComponent(typeof(GridLayoutGroup))]
    public class GridPercentageScaler : UIBehaviour
    {
        [Range(0, 1)]
        public float PaddingLeft = 0.1f;
        [Range(0, 1)]
        public float PaddingRight = 0.1f;
        [Range(0, 1)]
        public float PaddingTop = 0.1f;
        [Range(0, 1)]
        public float PaddingBottom = 0.1f;

        /// <summary>
        /// When set, every cell takes one edge length: CellSize times a side picked by Squaring.
        /// Otherwise CellX and CellY apply, and Squaring picks the side they scale against, with
        /// None keeping width for X and height for Y.
        /// </summary>
        public bool SquareCells;
        public enum CellSizeSquaring {
                ByWidth,
                ByHeight,
                ByLess,
                None
        }
        public CellSizeSquaring Squaring;
        public float CellSize = 0.3f;
        [Range(0, 1)]
        public float CellX = 0.3f;
        [Range(0, 1)]
        public float CellY = 0.3f;
        [Range(0, 1)]
        public float SpacingX = 0.125f;
        [Range(0, 1)]
        public float SpacingY = 0.125f;

        public bool LimitCellSize;
        public Vector2 MaxCellSize;

        private RectTransform _rectTransform;
        private GridLayoutGroup _grid;

        protected override void OnRectTransformDimensionsChange()
        {
            NullCheckAndSetValues();
        }

        /// <summary>
        /// Both components are looked up once and cached. If either is missing, an error is logged
        /// and the grid is left unchanged.
        /// </summary>
        public void NullCheckAndSetValues()
        {
            if (_grid == null)
            {
                _grid = GetComponent<GridLayoutGroup>();
                if (_grid == null)
                {
                    Debug.LogError("No GridLayout on GameObject! Aborting.");
                    return;
                }
            }
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
                if (_rectTransform == null)
                {
                    Debug.LogError("No RectTransform on GameObject! Aborting.");
                    return;
                }
            }
            SetValues();
        }

        /// <summary>
        /// Each cell fraction is one over its count, so 5 by 4 gives CellX 0.2 and CellY 0.25. A
        /// count of zero yields an infinite fraction.
        /// </summary>
        public void Init(int amountCellsX, int amountCellsY)
        {
            CellX = 1 / (float)amountCellsX;
            CellY = 1 / (float)amountCellsY;
            if (SquareCells)
            {
                switch(Squaring)
                {
                    case CellSizeSquaring.ByWidth:
                        CellSize = 1 / (float)amountCellsX;
                        break;
                    case CellSizeSquaring.ByHeight:
                        CellSize = 1 / (float)amountCellsY;
                        break;
                    // ByLess takes the larger count, so 5 by 4 gives CellSize 1/5 = 0.2, which
                    // SetValues then applies to the shorter side of the rect.
                    case CellSizeSquaring.ByLess:
                        if (amountCellsX < amountCellsY)
                            CellSize = 1 / (float)amountCellsY;
                        else
                            CellSize = 1 / (float)amountCellsX;
                        break;
                    default:
                        break;
                }
                
            }
            NullCheckAndSetValues();
        }

        private void SetValues()
        {
            // Starts from independent fractions of width and height. The switches below may
            // replace this value, and Squaring None keeps it in both branches.
            Vector2 cellSize = new Vector2(CellX * _rectTransform.rect.width, CellY * _rectTransform.rect.height);

            if (SquareCells)
            {
                switch(Squaring)
                {
                    case CellSizeSquaring.ByWidth:
                        cellSize = Vector2.one * CellSize * _rectTransform.rect.width;
                        break;
                    case CellSizeSquaring.ByHeight:
                        cellSize = Vector2.one * CellSize * _rectTransform.rect.height;
                        break;
                    case CellSizeSquaring.ByLess:
                        // For example, CellSize 0.2 on a 500 by 400 rect gives 80 by 80 cells.
                        cellSize = Vector2.one * CellSize * (_rectTransform.rect.width < _rectTransform.rect.height ? _rectTransform.rect.width : _rectTransform.rect.height);
                        break;
                    default:
                        break;
                }
                
            }
            else
            {
                switch(Squaring)
                {
                    case CellSizeSquaring.ByWidth:
                        cellSize = new Vector2(CellX * _rectTransform.rect.width, CellY * _rectTransform.rect.width);
                        break;
                    case CellSizeSquaring.ByHeight:
                        cellSize = new Vector2(CellX * _rectTransform.rect.height, CellY * _rectTransform.rect.height);
                        break;
                    case CellSizeSquaring.ByLess:
                        // Both edges come from the smaller side, each scaled by its own
                        // fraction.
                        cellSize = _rectTransform.rect.width < _rectTransform.rect.height ? new Vector2(CellX * _rectTransform.rect.width, CellY * _rectTransform.rect.width) : new Vector2(CellX * _rectTransform.rect.height, CellY * _rectTransform.rect.height);
                        break;
                }
            }

            // Each axis is clamped on its own, so a MaxCellSize with unequal components can make
            // square cells non-square.
            if (LimitCellSize)
            {
                cellSize.x = Mathf.Min(cellSize.x, MaxCellSize.x);
                cellSize.y = Mathf.Min(cellSize.y, MaxCellSize.y);
            }

            _grid.cellSize = cellSize;
            _grid.spacing = new Vector2(SpacingX * _rectTransform.rect.width, SpacingY * _rectTransform.rect.height);
            // RectOffset takes integers, so padding is floored: 0.1 of a 375-wide rect gives 37
            // pixels. Horizontal padding and spacing scale with width, and vertical ones with
            // height.
            _grid.padding = new RectOffset(Mathf.FloorToInt(PaddingLeft * _rectTransform.rect.width), Mathf.FloorToInt(PaddingRight * _rectTransform.rect.width), Mathf.FloorToInt(PaddingTop * _rectTransform.rect.height), Mathf.FloorToInt(PaddingBottom * _rectTransform.rect.height));
        }
    }
}

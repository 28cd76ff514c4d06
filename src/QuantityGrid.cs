/*
 * Builds a grid of cells that shows a quantity by filling cells in a snake order, and can draw
 * connector lines through groups of filled cells. Init clears earlier content, sizes GridRoot,
 * hands the cell counts to GridRoot's GridPercentageScaler, spawns the cells and optionally fills
 * them. GetCell maps a count position onto a cell, alternating direction from line to line, and
 * Fill, ColorCell and ChangeCellSprite all index through it. DrawConnectionLines follows the same
 * alternation when placing segments under LineRoot. _cells and _lines hold the spawned objects
 * until Reset destroys them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class QuantityGrid : MonoBehaviour
    {
        public GridLayoutGroup.Axis StartAxis;
        /// <summary>
        /// True moves LineRoot to the end of its parent's children after Init, so it renders over
        /// earlier siblings. False moves it to the front.
        /// </summary>
        public bool LineRootLastSibling = true;
        /// <summary>
        /// When set, Init shrinks GridRoot along its roomier axis so the cells come out square.
        /// </summary>
        public bool SetGridSizeByCells = true;
        [Range(0, 1)]
        public float ConnectorLineWidthMultiplier = 0.2f;
        public GameObject CellPrefab;
        public GameObject ConnectionLinePrefab;
        public Color[] CellBackgroundColors;
        public Color CellContentColor;
        public Color ConnectorLineColor;
        public GameObject GridRoot;
        public GameObject LineRoot;
        public List<QuantityGridCell> Cells
        {
            get
            {
                return _cells;
            }
        }
        /// <summary>
        /// Reports the cells whose Fill is active in spawn order, not in the snake order used by
        /// Fill.
        /// </summary>
        public List<QuantityGridCell> FilledCells
        {
            get
            {
                List<QuantityGridCell> filled = new List<QuantityGridCell>();
                
                foreach(QuantityGridCell cell in _cells)
                {
                    if(cell.Fill.activeSelf)
                    {
                        filled.Add(cell);
                    }
                }
                return filled;
            }
        }
        private List<QuantityGridCell> _cells = new List<QuantityGridCell>();
        private List<GameObject> _lines = new List<GameObject>();
        private int _cellsX = -1;
        private int _cellsY = -1;

        public void Init(int cellsX, int cellsY, int filled = 0, int sectionSize = 0, int sectionAmount = -1)
        {
            Reset();

            _cellsX = cellsX;
            _cellsY = cellsY;
            RectTransform gridTransform = GridRoot.GetComponent<RectTransform>();
            RectTransform rect = GetComponent<RectTransform>();
            GridRoot.GetComponent<GridLayoutGroup>().startAxis = StartAxis;

            // Forces a layout pass so this rect's size is current before GridRoot is sized from
            // it.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);

            gridTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.rect.width);
            gridTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.rect.height);

            float cellMaxX = gridTransform.rect.width / cellsX;
            float cellMaxY = gridTransform.rect.height / cellsY;

            if(SetGridSizeByCells)
            {
                // For example, a 600 by 400 rect with 5 by 4 cells gives 120 and 100 per cell, so
                // the width shrinks to 500 and each cell can be 100 square.
                if(cellMaxX > cellMaxY)
                {
                    gridTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cellMaxY * cellsX);
                }
                else
                {
                    gridTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, cellMaxX * cellsY);
                }
            }

            GridRoot.GetComponent<GridPercentageScaler>().Init(cellsX, cellsY);

            // linesX counts lines along the start axis (rows when horizontal) and linesY counts
            // the cells in each. Their product always equals cellsX times cellsY.
            int linesX = StartAxis == GridLayoutGroup.Axis.Horizontal ? cellsY : cellsX;
            int linesY = StartAxis != GridLayoutGroup.Axis.Horizontal ? cellsY : cellsX;

            for (int i = 0; i < linesX; i++)
            {
                // Without background colors, cells get this transparent white.
                Color clear = Color.white;
                clear.a = 0;
                int background = -1;
                if(CellBackgroundColors != null && CellBackgroundColors.Length > 0)
                {
                    // Each line starts one color further on, and colors then advance per cell. So
                    // two colors on 4-wide rows give 0101 then 1010, a checkerboard.
                    background = i % CellBackgroundColors.Length;
                }
                for (int j = 0; j < linesY; j++)
                {
                    // Cells are spawned in order under GridRoot, so _cells follows the
                    // GridLayoutGroup's placement, not the snake order.
                    QuantityGridCell cell = Instantiate(CellPrefab, GridRoot.transform).GetComponent<QuantityGridCell>();
                    if (background > -1)
                    {
                        cell.Init(CellBackgroundColors[background], CellContentColor); 
                        background = (background + 1) % CellBackgroundColors.Length;
                    }
                    else
                        cell.Init(clear, CellContentColor); 
                    _cells.Add(cell);
                }
            }
            if(filled > 0)
            {
                Fill(filled, sectionSize, sectionAmount);
            }

            if (LineRoot != null)
            {
                if (LineRootLastSibling)
                {
                    LineRoot.transform.SetAsLastSibling();
                }
                else
                    LineRoot.transform.SetAsFirstSibling();
            }
                
        }

        /// <summary>
        /// Quantity is clamped to the cell count. Cells are filled in the snake order of GetCell, and only
        /// whole groups of sectionQuantity get lines.
        /// </summary>
        public void Fill(int quantity, int sectionQuantity = 0, int sectionAmount = -1)
        {
            if(quantity > _cells.Count)
            {
                quantity = _cells.Count;
            }
            int filled = quantity;
            // A sectionAmount of -1 means no limit on how many sections get lines, and 0 draws
            // none.
            int connectCount = sectionAmount > -1 ? sectionAmount : int.MaxValue;
            for (int c = 0; c < _cells.Count; c++)
            {
                // Through GetCell, the first quantity cells in snake order are filled and all
                // others cleared. A quantity of zero or less clears every cell.
                GetCell(c).SetFilled(filled > 0);
                filled -= 1;
            }

            if(sectionQuantity > 1 && LineRoot != null && connectCount > 0)
            {
                int i = 0;
                // Uses the same parity test as GetCell, so the lines follow the order the cells
                // were filled in.
                bool invertLineDirection = (StartAxis == GridLayoutGroup.Axis.Horizontal ? _cellsY % 2 == 0 : _cellsX % 2 == 0);
                // For example, quantity 7 with sections of 3 draws sections starting at 0 and 3,
                // and the seventh cell gets no line. Lines from earlier calls stay until Reset.
                while(i + sectionQuantity <= quantity && connectCount > 0)
                {
                    DrawConnectionLines(i, sectionQuantity, invertLineDirection);
                    i += sectionQuantity;
                    connectCount -= 1;
                }
            }        
        }

        public void DrawConnectionLines(int startIndex, int length, bool invertLineOrder = false)
        {
            float cellSize = GridRoot.GetComponent<GridLayoutGroup>().cellSize.x;
            // Every position is offset by half a cell right and down, so segments run between cell
            // centres. Only the x cell size is used, so square cells are assumed.
            Vector2 origin = cellSize * 0.5f * new Vector2(1, -1);
            int primaryAxisCells = StartAxis == GridLayoutGroup.Axis.Horizontal ? _cellsX : _cellsY;
            int connectorAxisCells = StartAxis == GridLayoutGroup.Axis.Horizontal ? _cellsY : _cellsX;
            Vector2 primaryAxis = StartAxis == GridLayoutGroup.Axis.Horizontal ? Vector2.right : Vector2.down;
            Vector2 connectorAxis = StartAxis == GridLayoutGroup.Axis.Horizontal ? Vector2.down : Vector2.right;
            int cellsLeft = length;
            int lineStartAxisCellCount = Mathf.FloorToInt((float)(startIndex/primaryAxisCells));
            int lineStartCellIndex = startIndex % primaryAxisCells;
            while(cellsLeft > 0)
            {
                // Here invert true marks a line that GetCell walks in layout order. False marks a
                // reversed line, whose segment is mirrored below.
                bool invert = (lineStartAxisCellCount % 2 == 0);
                if (invertLineOrder)
                    invert = (lineStartAxisCellCount % 2 == 1);
                bool exceedsRow = cellsLeft > (primaryAxisCells - lineStartCellIndex);
                // The length runs centre to centre, so it is one cell less than the number of
                // cells covered.
                float lineLength = cellSize * (cellsLeft - 1);
                int drawCells = cellsLeft;
                // For example, with 5 cells per line, start index 3 and length 4: two cells fit on
                // this line with a one-cell segment, a connector follows, and the remaining two
                // cells go on the next line.
                if(exceedsRow)
                {
                    lineLength = cellSize * (primaryAxisCells - lineStartCellIndex - 1);
                    drawCells = primaryAxisCells - lineStartCellIndex;
                }
                cellsLeft -= drawCells;
                Vector2 pos = origin + (primaryAxis * lineStartCellIndex * cellSize) + connectorAxis * lineStartAxisCellCount * cellSize;
                // On a reversed line the segment starts at the line's first cell. The shift after
                // sizing then moves it to its mirrored place.
                if(!invert)
                {
                    if(StartAxis == GridLayoutGroup.Axis.Horizontal)
                        pos.x = origin.x;
                    else
                        pos.y = origin.y;
                }

                GameObject line = Instantiate(ConnectionLinePrefab, LineRoot.transform);
                line.GetComponent<Image>().color = ConnectorLineColor;
                _lines.Add(line);
                RectTransform lineRect = line.GetComponent<RectTransform>();
                lineRect.anchoredPosition = pos;
                lineRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lineLength);
                if(StartAxis == GridLayoutGroup.Axis.Vertical) // Rotation se interfere com o sistema de anchoramento e muda o tamanho.
                    lineRect.transform.rotation = Quaternion.Euler(0, 0, -90);
                // Thickness is a fraction of a cell, so a 100-pixel cell with multiplier 0.2 gives
                // a 20-pixel line.
                lineRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, cellSize * ConnectorLineWidthMultiplier);

                if(!invert && drawCells != primaryAxisCells)
                {
                    // Mirrors the segment. With 5 cells per line, start 0 and 3 cells, logical
                    // cells 0 to 2 sit at physical 4 to 2, so the segment shifts by 5 - 3 - 0 = 2
                    // cells.
                    lineRect.anchoredPosition += primaryAxis * (cellSize*(primaryAxisCells - drawCells - lineStartCellIndex));
                }
                
                if(exceedsRow)
                {
                    // On the last line there is nowhere to turn, so drawing stops even if cells
                    // remain.
                    if(lineStartAxisCellCount + 1 == connectorAxisCells)
                        break;
                    // The connector sits at the line's physical end: the last cell for a forward
                    // line, or the first cell for a reversed one.
                    Vector2 inBetweenPos = (invert ? origin + (primaryAxisCells - 1) * cellSize * primaryAxis + connectorAxis * lineStartAxisCellCount * cellSize : origin + connectorAxis * lineStartAxisCellCount * cellSize);
                    GameObject inbetweenLine = Instantiate(ConnectionLinePrefab, LineRoot.transform);
                    inbetweenLine.GetComponent<Image>().color = ConnectorLineColor;
                    RectTransform inbetweenRect = inbetweenLine.GetComponent<RectTransform>();
                    inbetweenRect.anchoredPosition = inBetweenPos;
                    inbetweenRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cellSize);
                    inbetweenRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, cellSize * ConnectorLineWidthMultiplier);
                    _lines.Add(inbetweenLine);
                    // The prefab lies along x, so only horizontal mode, whose connector runs
                    // downward, needs the turn.
                    if(StartAxis == GridLayoutGroup.Axis.Horizontal)
                        inbetweenLine.transform.rotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    
                    lineStartAxisCellCount += 1;
                    lineStartCellIndex = 0;
                }
            }
        }

        public void ColorCells(Color cellBackgroudColor, Color cellContentColor)
        {
            for(int i = 0; i < _cells.Count; i++)
            {
                ColorCell(i, cellBackgroudColor, cellContentColor);
            }
        }

        public void ColorCell(int index, Color cellBackgroudColor, Color cellContentColor)
        {
            // Out-of-range indices are ignored. Valid ones go through GetCell, so they count in
            // snake order, as in Fill.
            if(_cells.Count == 0 || index < 0 || index >= _cells.Count)
                return;
            
            QuantityGridCell cell = GetCell(index);
            cell?.ColorCell(cellBackgroudColor, cellContentColor);
        }

        public void ChangeCellSprite(int index, Sprite sprite)
        {
            if(_cells.Count == 0 || index < 0 || index >= _cells.Count)
                return;
            
            QuantityGridCell cell = GetCell(index);
            cell?.ChangeContentSprite(sprite);
        }

        public void Test(int sectionSize, int x = 5, int y = 4)
        {
            StartCoroutine(TestRoutine(sectionSize, x, y));
        }

        /// <summary>
        /// Rebuilds a fully filled x by y grid, then recolors one cell every 0.2 seconds in snake
        /// order, showing the fill path.
        /// </summary>
        public IEnumerator TestRoutine(int sectionSize, int x, int y)
        {
            Init(x, y, x*y, sectionSize);

            for(int i = 0; i < x * y; i++)
            {
                QuantityGridCell cell = GetCell(i);
                cell?.ColorCell(Color.blue, Color.red);
                yield return new WaitForSeconds(0.2f);
            }
            yield return null;
        }

        public QuantityGridCell GetCell(int index)
        {
            if(_cells.Count == 0 || index < 0 || index >= _cells.Count)
                return null;
            
            int primaryAxisCells = StartAxis == GridLayoutGroup.Axis.Horizontal ? _cellsX : _cellsY;
            bool invert = (StartAxis == GridLayoutGroup.Axis.Horizontal ? _cellsY % 2 == 0 : _cellsX % 2 == 0);

            int axisStartCellCount = Mathf.FloorToInt((float)(index/primaryAxisCells));
            bool invertCell = axisStartCellCount % 2 == (invert ? 0 : 1);

            // Mirrors the position within its line. The Min covers a shorter final line, though
            // Init always makes full lines.
            int relativeInvertedIndex = Mathf.Min(_cells.Count - (primaryAxisCells * axisStartCellCount), primaryAxisCells) - 1 - (index % primaryAxisCells);

            // For example, in a 5 by 4 horizontal grid the four rows are even in number, so row 0
            // is reversed: index 0 maps to _cells[4], while index 5 on row 1 maps to _cells[5].
            QuantityGridCell cell = _cells[invertCell ? (axisStartCellCount * primaryAxisCells) + relativeInvertedIndex : index];
            return cell;
        }

        public void Reset()
        {
            RectTransform gridTransform = GridRoot.GetComponent<RectTransform>();
            RectTransform rect = GetComponent<RectTransform>();

            gridTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.rect.width);
            gridTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.rect.height);

            foreach(QuantityGridCell cell in _cells)
            {
                Destroy(cell.gameObject);
            }
            foreach(GameObject line in _lines)
            {
                Destroy(line);
            }
            // The lists are emptied at once, so GetCell and Fill see no stale cells even while
            // Unity is still destroying the objects.
            _lines.Clear();
            _cells.Clear();
        }
    }
}

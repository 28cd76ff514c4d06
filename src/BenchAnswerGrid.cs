/*
 * Shows an answer as a grid of objects: the first item gives the number of rows and the second
 * gives the number of objects per row. Init reads the trial's candidate values and fixes one
 * square cell size large enough for the biggest grid to still fit the layout bounds. SetAnswerGrid
 * returns old objects to a pool, adds or destroys rows to match, fills each row from the pool
 * before instantiating, and writes a coloured label. Reset hides the current objects and destroys
 * every row.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class BenchAnswerGrid : MonoBehaviour
    {
        private List<GameObject> _currentRows = new List<GameObject>();
        private List<GameObject> _currentObjects = new List<GameObject>();
        public List<GameObject> CurrentObjects => _currentObjects;
        /// <summary>
        /// Inactive objects parked under PoolRoot; SetAnswerGrid takes from here before
        /// instantiating new ones.
        /// </summary>
        private List<GameObject> _pool = new List<GameObject>();

        private string _operationType = "multiplication";

        private Vector2 _singleObjectSize;
        private Vector2 _bounds;
        private float _rowSpacing = 0;
        private RectOffset _rowPadding;
        private float _gridSpacing = 0;
        private RectOffset _gridPadding;

        /// <summary>
        /// Trial content shown as the left operand of the division label.
        /// </summary>
        private string _z = "";

        public TextMeshProUGUI Label;
        public VerticalLayoutGroup VerticalLayout;
        public Transform PoolRoot;

        private GameObject _singlePrefab;
        private GameObject _rowPrefab;

        public void Init(Trial trial, GameObject singlePrefab, GameObject rowPrefab)
        {
            // Falls back to "multiplication" when the trial has no operation type setting, so any
            // value other than "division" gives the product label.
            TrialSettingValue opType = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
            if (opType != null)
            {
                _operationType = opType.Value;
            }
            else
            {
                _operationType = "multiplication";
            }
            _z = trial.Content;

            _bounds = VerticalLayout.GetComponent<RectTransform>().rect.size;

            _rowPadding = VerticalLayout.padding;
            _gridPadding = rowPrefab.GetComponent<GridLayoutGroup>().padding;

            _rowSpacing = VerticalLayout.spacing;
            _gridSpacing = rowPrefab.GetComponent<GridLayoutGroup>().spacing.x;

            // maxRows is the largest number among the first item's sub-items and maxCols among the
            // second's. int.TryParse leaves 0 for text it cannot parse, so such entries count as
            // 0.
            int maxRows = -1, maxCols = -1;
            foreach (TrialItem item in trial.Items[0].Items)
            {
                int num = -1;
                int.TryParse(item.Content, out num);
                if (num > maxRows)
                {
                    maxRows = num;
                }
            }
            foreach (TrialItem item in trial.Items[1].Items)
            {
                int num = -1;
                int.TryParse(item.Content, out num);
                if (num > maxCols)
                {
                    maxCols = num;
                }
            }

            // bufferX is horizontal padding plus the maxCols-1 gaps between cells; bufferY adds
            // row padding and row spacing once per row plus the grid padding.
            float bufferX = _rowPadding.horizontal + _gridPadding.horizontal + _gridSpacing * (maxCols - 1);
            float bufferY = _rowPadding.vertical * maxRows + _gridPadding.vertical + _rowSpacing * maxRows;

            // Example: bounds 600x400, maxCols 5, maxRows 4, no padding, both spacings 10. Then
            // bufferX is 40 and xLen is 112, while bufferY is 40 and yLen is 90.
            float xLen = (_bounds.x - bufferX) / maxCols;
            float yLen = (_bounds.y - bufferY) / maxRows;

            // The smaller side wins so square cells fit both ways; in the example above every cell
            // becomes 90x90.
            _singleObjectSize = (xLen < yLen) ? Vector2.one * xLen : Vector2.one * yLen;

            _singlePrefab = singlePrefab;
            _rowPrefab = rowPrefab;
        }

        public void SetAnswerGrid(TrialItem itemX, TrialItem itemY)
        {
            if (itemX == null || itemY == null)
            {
                return;
            }
            int y = 0;
            int x = 0;
            int.TryParse(itemX.Content, out x);
            if (itemY != null)
            {
                int.TryParse(itemY.Content, out y);
            }

            // All current objects are deactivated and pooled before the grid is rebuilt, so the
            // per-row loop below can reuse them.
            while (_currentObjects.Count > 0)
            {
                GameObject obj = _currentObjects[0];
                _currentObjects.Remove(obj.gameObject);
                _pool.Add(obj.gameObject);
                obj.transform.SetParent(PoolRoot);
                obj.gameObject.SetActive(false);
            }

            // Rows are added or removed, oldest first, until there are exactly x rows.
            while (_currentRows.Count < x)
            {
                GameObject obj = Instantiate(_rowPrefab, VerticalLayout.transform);
                _currentRows.Add(obj);
            }

            while (_currentRows.Count > x)
            {
                GameObject obj = _currentRows[0];
                _currentRows.Remove(obj);
                Destroy(obj);
            }

            foreach (GameObject row in _currentRows)
            {
                row.GetComponent<GridLayoutGroup>().cellSize = _singleObjectSize;
                RectTransform childRect = row.GetComponent<RectTransform>();
                childRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _singleObjectSize.y + _rowPadding.vertical);
                // Row width is y cells plus padding plus y-1 gaps; for example y 3, cell 90,
                // spacing 10 and no padding gives 290.
                childRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (_singleObjectSize.x * y) + _rowPadding.horizontal + _gridSpacing * (y - 1));

                for (int i = 0; i < y; i++)
                {
                    GameObject obj;
                    if (_pool.Count == 0)
                    {
                        obj = Instantiate(_singlePrefab, row.transform);
                    }
                    else
                    {
                        obj = _pool[0];
                        obj.transform.SetParent(row.transform);
                        _pool.Remove(obj);
                    }

                    _currentObjects.Add(obj);
                    obj.SetActive(true);
                    // Objects are placed at zero scale, so they stay invisible until their scale
                    // is raised.
                    obj.transform.localScale = Vector3.zero;
                }
            }

            // Division reads as content : x = y, anything else as x • y. A null item content shows
            // "_".
            if (_operationType == "division")
            {
                Label.text = _z + " : <color=#E15E0F>" + (itemX?.Content != null ? itemX?.Content : "_") + "</color> = <color=#3F94FA>" + (itemY?.Content != null ? itemY?.Content : "_") + "</color>";
            }
            else
            {
                Label.text = "<color=#E15E0F>" + (itemX?.Content != null ? itemX?.Content : "_") + "</color> • <color=#3F94FA>" + (itemY?.Content != null ? itemY?.Content : "_") + "</color>";
            }
        }

        /// <summary>
        /// Objects are deactivated and parked under PoolRoot, and every row instance is destroyed.
        /// </summary>
        public void Reset()
        {
            foreach (GameObject obj in _currentObjects)
            {
                obj.SetActive(false);
                obj.transform.SetParent(PoolRoot);
            }
            _currentObjects.Clear();
            foreach(GameObject row in _currentRows)
            {
                Destroy(row);
            }
            _currentRows.Clear();
        }
    }
}

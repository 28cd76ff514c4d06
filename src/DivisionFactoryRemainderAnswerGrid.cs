/*
 * Builds the answer picture for a factory remainder trial as y rows of x objects. Each row is a
 * prefab with a grid layout, stacked inside a vertical layout. Init reads the operation type and
 * trial content, records paddings and spacings, and fixes one square object size that fits the
 * largest x and y options, capped at MaxSingleObjectSize. SetAnswerGrid pools the current objects,
 * matches the row count to y, fills each row with x objects at zero scale and writes a label that
 * depends on the operation type. Reset hides the objects under the pool root and destroys all
 * rows.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class DivisionFactoryRemainderAnswerGrid : MonoBehaviour
    {
        private Vector2 _singleObjectSize;
        public float MaxSingleObjectSize;
        private Vector2 _bounds;
        private List<GameObject> _currentRows = new List<GameObject>();
        private List<GameObject> _currentObjects = new List<GameObject>();
        public List<GameObject> CurrentObjects
        {
            get { return _currentObjects; }
        }
        private List<GameObject> _pool = new List<GameObject>();
        public TextMeshProUGUI Label;
        public VerticalLayoutGroup VerticalLayout;
        public Transform PoolRoot;
        private GameObject _singlePrefab;
        private GameObject _rowPrefab;
        private RectOffset _rowPadding;
        private float _rowSpacing;
        private RectOffset _gridPadding;
        private float _gridSpacing;
        private string _operationType = "multiplication";
        private string _z = "";
        /// <summary>
        /// Unlike the screen and input managers, this resets the type to "multiplication" whenever
        /// a trial lacks the setting.
        /// </summary>
        public void Init(Trial trial, GameObject singlePrefab, GameObject rowPrefab)
        {
            var operationType = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
            if (operationType != null)
            {
                _operationType = operationType.Value;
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
            // The largest y option sets the row count used for sizing. Non-numeric content parses
            // to 0 and never raises the maximum above a real value.
            var maxY = -1;
            foreach (var item in trial.Items[1].Items != null && trial.Items[1].Items.Length != 0 ? trial.Items[1].Items :new TrialItem[] {trial.Items[1]})
            {
                var val = -1;
                int.TryParse(item.Content, out val);
                if (val > maxY)
                {
                    maxY = val;
                }
            }

            var maxX = -1;
            foreach (var item in trial.Items[0].Items != null && trial.Items[0].Items.Length != 0 ? trial.Items[0].Items : new TrialItem[] { trial.Items[0] })
            {
                var val = -1;
                int.TryParse(item.Content, out val);
                if (val > maxX)
                {
                    maxX = val;
                }
            }

            
            // Example: bounds 800x600, maxX 5, maxY 4, row padding 20 wide and 10 high, grid
            // padding 10 both ways, grid spacing 5, row spacing 8. xBounds is 800 - (20 + 10 + 20)
            // = 750, giving xSize 150. yBounds is 600 - (40 + 10 + 32) = 518, giving ySize 129.5.
            var xBounds = _bounds.x - (_rowPadding.horizontal + _gridPadding.horizontal + _gridSpacing * (maxX - 1));
            var yBounds = _bounds.y - (_rowPadding.vertical * maxY + _gridPadding.vertical + _rowSpacing * maxY );

            var xSize = xBounds / maxX;
            var ySize = yBounds / maxY;
            
            _singleObjectSize = xSize < ySize ? Vector2.one * xSize : Vector2.one * ySize;
            // The smaller fitted size is then capped, so a MaxSingleObjectSize of 100 turns 129.5
            // into 100.
            _singleObjectSize = MaxSingleObjectSize < _singleObjectSize.x ? Vector2.one * MaxSingleObjectSize : _singleObjectSize;

            _singlePrefab = singlePrefab;
            _rowPrefab = rowPrefab;
        }

        /// <summary>
        /// q supplies the remainder for the division label; when it is null, "_" is shown.
        /// </summary>
        public void SetAnswerGrid(TrialItem x, TrialItem y, TrialItem q)
        {
            int xItem = 0;
            int yItem = 0;

            // Non-numeric content leaves 0, so a y of 0 removes every row and an x of 0 leaves the
            // rows empty.
            int.TryParse(y.Content, out yItem);
            

            int.TryParse(x.Content, out xItem);

            
            // Every object returns to the pool first, and the rows below draw from that shared
            // pool, so objects move freely between rows.
            while (_currentObjects.Count > 0)
            {
                var grab = _currentObjects[0];
                _currentObjects.Remove(grab.gameObject);
                _pool.Add(grab.gameObject);
                grab.transform.SetParent(PoolRoot);
                grab.gameObject.SetActive(false);
            }
            while (_currentRows.Count < yItem)
            {
                var row = Instantiate(_rowPrefab, VerticalLayout.transform);
                _currentRows.Add(row);
            }
            // Extra rows are destroyed from the front of the list.
            while(_currentRows.Count > yItem)
            {
                var row = _currentRows[0];
                _currentRows.Remove(row);
                Destroy(row);
            }
            
            foreach (var row in _currentRows)
            {
                row.GetComponent<GridLayoutGroup>().cellSize = _singleObjectSize;
                var rect = row.GetComponent<RectTransform>();
                // Height is one cell plus row padding. Width is x cells plus padding plus x - 1
                // spacings; for example, cell 100, x = 4, padding 20 and spacing 5 give 400 + 20 +
                // 15 = 435.
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _singleObjectSize.y + _rowPadding.vertical);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _singleObjectSize.x* xItem + _rowPadding.horizontal + _gridSpacing * (xItem - 1));

                for (var i = 0; i < xItem; i++)
                {
                    GameObject toInstantiate;
                    if (_pool.Count == 0)
                    {
                        toInstantiate = Instantiate(_singlePrefab, row.transform);
                    }
                    else
                    {
                        toInstantiate = _pool[0];
                        toInstantiate.transform.SetParent(row.transform);
                        _pool.Remove(toInstantiate);
                    }

                    _currentObjects.Add(toInstantiate);
                    toInstantiate.SetActive(true);
                    // Objects start at zero scale, so they stay invisible until something scales
                    // them up.
                    toInstantiate.transform.localScale = Vector3.zero;
                }
            }
            // Division shows the trial content, the x and y values and the remainder. Other types
            // show only x and y joined by a dot.
            if(_operationType == "division")
            {
                string remainder = q == null ? "_" : q.Content;
                Label.text = _z + " : <color=#3F94FA>" + x.Content + "</color> = <color=#E15E0F>" + y.Content + "</color>, jää <color=#E0D700>" + remainder + "</color>";
            }
            else
            {
                Label.text = "<color=#E15E0F>" + x.Content + "</color> • <color=#3F94FA>" + y.Content + "</color>";
            }
        }

        public void Reset()
        {
            // Objects are hidden and moved under the pool root, and every row is destroyed, so the
            // next SetAnswerGrid starts with no rows.
            foreach (var obj in _currentObjects)
            {
                obj.SetActive(false);
                obj.transform.SetParent(PoolRoot);
            }
            _currentObjects.Clear();

            foreach (var row in _currentRows)
            {
                Destroy(row);
            }
            _currentRows.Clear();
        }
    }
}

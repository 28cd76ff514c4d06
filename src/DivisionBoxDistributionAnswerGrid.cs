/*
 * Shows x columns of y pooled objects each and writes a colored equation label. Cells are sized
 * once from the largest x and y options, so the layout stays fixed while choices change. Init
 * reads the operation type, the trial content as z, the layout's padding and spacing, and the
 * option ranges. SetAnswerGrid returns all objects to the pool, adds or destroys columns to match
 * x, then sizes and labels each column and fills it with objects at zero scale. Reset hides the
 * objects and destroys the columns.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class DivisionBoxDistributionAnswerGrid : MonoBehaviour
    {
        private Vector2 _singleObjectSize;
        private Vector2 _bounds;
        private List<GameObject> _currentColumns = new List<GameObject>();
        private List<GameObject> _currentObjects = new List<GameObject>();
        private List<GameObject> _pool = new List<GameObject>();

        private float _columnSpacing;
        private RectOffset _columnPadding;
        private float _gridSpacing;
        private RectOffset _gridPadding;

        private string _operationType = "division";

        public List<GameObject> CurrentObjects => _currentObjects;

        public TextMeshProUGUI Label;
        public HorizontalLayoutGroup HorizontalLayout;
        public Transform PoolRoot;

        private GameObject _singlePrefab;
        private GameObject _columnPrefab;

        private string _z = "";

        public void Init(Trial trial, GameObject singlePrefab, GameObject columnPrefab)
        {
            TrialSettingValue operationTypeSetting = trial.TrialSettings.GetTrialSettingValue("TrialOperationType");
            if (operationTypeSetting != null)
            {
                _operationType = operationTypeSetting.Value;
            }
            else
            {
                // Without the setting, the type becomes multiplication, replacing the field's
                // division default.
                _operationType = "multiplication";
            }

            _z = trial.Content;

            _bounds = HorizontalLayout.GetComponent<RectTransform>().rect.size;
            _columnPadding = HorizontalLayout.padding;
            _gridPadding = columnPrefab.GetComponent<GridLayoutGroup>().padding;
            _columnSpacing = HorizontalLayout.spacing;
            _gridSpacing = columnPrefab.GetComponent<GridLayoutGroup>().spacing.y;

            int yLength = -1;
            int xLength = -1;

            // A group with sub-items offers those as its options; otherwise the group item itself
            // is the only option.
            TrialItem[] yCheck = trial.Items[1].Items != null && trial.Items[1].Items.Length > 0
                ? trial.Items[1].Items
                : new TrialItem[] { trial.Items[1] };

            TrialItem[] xCheck = trial.Items[0].Items != null && trial.Items[0].Items.Length > 0
                ? trial.Items[0].Items
                : new TrialItem[] { trial.Items[0] };

            foreach (TrialItem item in yCheck)
            {
                int amount = -1;
                // Unparsable content counts as 0, which still beats the -1 start.
                int.TryParse(item.Content, out amount);
                if (amount > yLength)
                {
                    yLength = amount;
                }
            }

            foreach (TrialItem item in xCheck)
            {
                int amount = -1;
                int.TryParse(item.Content, out amount);
                if (amount > xLength)
                {
                    xLength = amount;
                }
            }

            // Width and height left for cells after padding and the gaps between columns and
            // between rows.
            float horizontalSize = _bounds.x - (_columnPadding.horizontal + _gridPadding.horizontal + _columnSpacing * (xLength - 1));
            float verticalSize = _bounds.y - (_columnPadding.vertical + _gridPadding.vertical + _gridSpacing * (yLength - 1));

            float horizontalMaxSize = horizontalSize / xLength;
            float verticalMaxSize = verticalSize / yLength;

            // The smaller fit sets a square cell: a 600 by 400 area with no padding, 10 between
            // columns, 5 between rows, x up to 5 and y up to 8 gives 112 across and 45.6 down, so
            // cells are 45.6.
            _singleObjectSize = horizontalMaxSize < verticalMaxSize
                ? Vector2.one * horizontalMaxSize
                : Vector2.one * verticalMaxSize;

            _singlePrefab = singlePrefab;
            _columnPrefab = columnPrefab;
        }

        public void SetAnswerGrid(TrialItem x, TrialItem y)
        {
            int xLength = 0;
            int yLength = 0;
            // A null or unparsable choice counts as 0, giving no columns for x or no objects for
            // y.
            int.TryParse(x?.Content, out xLength);
            int.TryParse(y?.Content, out yLength);

            while (_currentObjects.Count > 0)
            {
                GameObject obj = _currentObjects[0];
                _currentObjects.Remove(obj.gameObject);
                _pool.Add(obj.gameObject);
                obj.transform.SetParent(PoolRoot);
                obj.gameObject.SetActive(false);
            }

            while (_currentColumns.Count < xLength)
            {
                GameObject newColumn = Instantiate(_columnPrefab, HorizontalLayout.transform);
                _currentColumns.Add(newColumn);
            }

            // Extra columns are destroyed from the front of the list.
            while (_currentColumns.Count > xLength)
            {
                GameObject obj = _currentColumns[0];
                _currentColumns.Remove(obj);
                Destroy(obj);
            }

            foreach (GameObject column in _currentColumns)
            {
                column.GetComponent<GridLayoutGroup>().cellSize = _singleObjectSize;

                RectTransform columnRect = column.GetComponent<RectTransform>();
                columnRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                    _singleObjectSize.x + _columnPadding.horizontal);
                // Height fits y cells plus padding and the gaps between them; with y at 0, the
                // column keeps a 12-unit stub.
                columnRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                    yLength != 0
                        ? (_singleObjectSize.y * yLength) + _columnPadding.vertical + (_gridSpacing * (yLength - 1))
                        : 12f);

                LabelSetter label = column.GetComponent<LabelSetter>();
                if (label != null)
                {
                    // The column label shows _ until a y is chosen.
                    string yString = y == null ? "_" : yLength.ToString();
                    label.SetLabel(yString);
                }
            }

            // Filling goes row by row across all columns, so the object list is row-major: with 3
            // columns, index 4 is the second object of the second column.
            for (int i = 0; i < yLength; i++)
            {
                foreach (GameObject column in _currentColumns)
                {
                    GameObject newObject;
                    if (_pool.Count == 0)
                    {
                        newObject = Instantiate(_singlePrefab, column.transform);
                    }
                    else
                    {
                        newObject = _pool[0];
                        newObject.transform.SetParent(column.transform);
                        _pool.Remove(newObject);
                    }

                    _currentObjects.Add(newObject);
                    newObject.SetActive(true);
                    // Objects start invisible at zero scale.
                    newObject.transform.localScale = Vector3.zero;
                }
            }

            // Division shows z divided by x equals y. Both branches read x's content directly, so x
            // must not be null.
            if (_operationType == "division")
            {
                string result = y == null ? "_" : y.Content;
                // With z 12, x 3 and y 4 the label reads 12 : 3 = 4, with x and the result each in
                // its own color.
                Label.text = _z + " : <color=#E15E0F>" + x.Content + "</color>" + " = <color=#3F94FA>" + result + "</color>";
            }
            else 
            {
                // Other types read x • y, with _ in place of a missing y.
                Label.text = "<color=#E15E0F>" + x.Content + "</color> • <color=#3F94FA>" + (y == null ? "_" : y.Content) + "</color>";
            }
        }

        public void Reset()
        {
            foreach (GameObject obj in _currentObjects)
            {
                obj.SetActive(false);
                obj.transform.SetParent(PoolRoot);
            }

            _currentObjects.Clear();

            foreach (GameObject column in _currentColumns)
            {
                Destroy(column);
            }

            _currentColumns.Clear();
        }
    }
}

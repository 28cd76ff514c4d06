/*
 * Lays out a given number of question objects in a grid. It takes deactivated objects from a pool
 * first and instantiates from the Init prefab only when the pool is empty. SetAmount sizes square
 * cells to fit before adding objects and shows the amount on the label. Reset moves every current
 * object back into the pool, hidden and at unit scale. Init must run first, because the layout
 * uses the grid bounds it captures.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class DivisionBoxDistributionQuestionGrid : MonoBehaviour
    {
        private Vector2 _singleObjectSize;
        private Vector2 _bounds;
        public TextMeshProUGUI Label;
        public GridLayoutGroup Grid;
        public Transform PoolRoot;
        private List<GameObject> _currentObjects = new List<GameObject>();
        public List<GameObject> CurrentObjects
        {
            get { return _currentObjects; }
        }
        private List<GameObject> _pool = new List<GameObject>();
        private GameObject _prefab;
        public void Init(GameObject prefab)
        {
            _bounds = Grid.GetComponent<RectTransform>().rect.size;

            _prefab = prefab;
        }
        /// <summary>
        /// Appends to the current objects without clearing them, so Reset must come before a new
        /// amount.
        /// </summary>
        public void SetAmount(int amount)
        {
            SetSingleObjectSize(amount);

            for (var i = 0; i < amount; i++)
            {

                GameObject toInstantiate;
                if (_pool.Count == 0)
                {
                    toInstantiate = Instantiate(_prefab, Grid.transform);
                }
                else
                {
                    toInstantiate = _pool[0];
                    toInstantiate.transform.SetParent(Grid.transform);
                    _pool.Remove(toInstantiate);
                }

                _currentObjects.Add(toInstantiate);
                toInstantiate.SetActive(true);
            }

            Label.text = amount.ToString();
        }

        private void SetSingleObjectSize(int objectAmount)
        {
            // Up to 50 objects use 10 columns; more than 50 use 20.
            var columns = objectAmount > 50 ? 20 : 10;
            // Rounded up so a partly filled last row still counts, with at least one row.
            var rows = Mathf.Max(1, (objectAmount + columns - 1) / columns);

            // For 23 objects: 10 columns and 3 rows. xSize is the width minus padding and 2
            // spacings, divided by 3. ySize is the height minus padding and 9 spacings, divided by
            // 10.
            var xBounds = _bounds.x - (Grid.padding.horizontal + Grid.spacing.x * (rows - 1));
            var yBounds = _bounds.y - (Grid.padding.vertical + Grid.spacing.y * (columns - 1));

            var xSize = xBounds / rows;
            var ySize = yBounds / columns;

            // The smaller size is taken, so the square cells fit both computed limits.
            _singleObjectSize = xSize < ySize ? Vector2.one * xSize : Vector2.one * ySize;
            Grid.cellSize = _singleObjectSize;
            Grid.constraintCount = columns;
        }

        public void Reset()
        {
            foreach (var obj in _currentObjects)
            {
                _pool.Add(obj);
                obj.SetActive(false);
                obj.transform.SetParent(PoolRoot);
                // Scale goes back to one because AnswerRoutine scales question objects down to
                // zero.
                obj.transform.localScale = Vector3.one;
            }
            _currentObjects.Clear();
        }
    }
}

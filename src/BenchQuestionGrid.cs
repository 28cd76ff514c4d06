/*
 * Fills a grid with pooled copies of a prefab to show a counted amount, labels it with that amount
 * and sizes square cells so every copy fits the grid's rectangle. Init must run first, because it
 * records the grid bounds and prefab that SetAmount uses. SetAmount appends to the current objects
 * without clearing them. Reset, which returns every object to the pool with its scale restored,
 * therefore has to run between amounts.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class BenchQuestionGrid : MonoBehaviour
    {
        private Vector2 _singleObjectSize;
        private Vector2 _bounds;
        private List<GameObject> _currentObjects = new List<GameObject>();
        private List<GameObject> _pool = new List<GameObject>();

        public List<GameObject> CurrentObjects => _currentObjects;

        public TextMeshProUGUI Label;
        public GridLayoutGroup Grid;
        public Transform PoolRoot;

        private GameObject _prefab;

        public void Init(GameObject prefab)
        {
            _bounds = Grid.GetComponent<RectTransform>().rect.size;
            _prefab = prefab;
        }

        public void SetAmount(int amount)
        {
            SetSingleObjectSize(amount);

            for (int i = 0; i < amount; i++)
            {
                GameObject newObject;
                if (_pool.Count == 0)
                {
                    newObject = Instantiate(_prefab, Grid.transform);
                }
                else
                {
                    newObject = _pool[0];
                    newObject.transform.SetParent(Grid.transform);
                    _pool.Remove(newObject);
                }

                _currentObjects.Add(newObject);
                newObject.SetActive(true);
            }

            Label.text = amount.ToString();
        }

        /// <summary>
        /// Picks a cell size that fits both axes: rows of 10, or 20 above 50 objects. For 30
        /// objects that gives 3 divisions along x and 10 along y. A partly filled division counts,
        /// so 17 objects give 2.
        /// </summary>
        void SetSingleObjectSize(int objectAmount)
        {
            int constrainedPerRow = objectAmount > 50 ? 20 : 10;
            int divisibleRows = Mathf.Max(1, (objectAmount + constrainedPerRow - 1) / constrainedPerRow);
            // Width and height left after padding and the gaps between divisions; 30 objects leave
            // 2 horizontal gaps and 9 vertical ones.
            float horizontalSize = _bounds.x - (Grid.padding.horizontal + Grid.spacing.x * (divisibleRows - 1));
            float verticalSize = _bounds.y - (Grid.padding.vertical + Grid.spacing.y * (constrainedPerRow - 1));

            float horizontalMaxSize = horizontalSize / divisibleRows;
            float verticalMaxSize = verticalSize / constrainedPerRow;

            // The smaller fit wins, so square cells stay inside both axes: a 400 by 500 area with
            // no padding or spacing and 30 objects gives 133.3 across and 50 down, so cells are
            // 50.
            _singleObjectSize = horizontalMaxSize < verticalMaxSize
                ? Vector2.one * horizontalMaxSize
                : Vector2.one * verticalMaxSize;

            Grid.cellSize = _singleObjectSize;
            Grid.constraintCount = constrainedPerRow;
        }

        public void Reset()
        {
            foreach (GameObject obj in _currentObjects)
            {
                _pool.Add(obj);
                obj.SetActive(false);
                obj.transform.SetParent(PoolRoot);
                // Scale goes back to one because callers may have tweened the object to zero
                // before it was pooled.
                obj.transform.localScale = Vector3.one;
            }

            _currentObjects.Clear();
        }
    }
}

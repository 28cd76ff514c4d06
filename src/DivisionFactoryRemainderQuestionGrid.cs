/*
 * Lays out the question robots. SetAmount sizes square cells so the count fits the grid's rect,
 * then fills the grid with pooled robots, makes new ones from the prefab only when the pool is
 * empty, and shows the count on the label. Init must come first for the bounds and prefab. Reset
 * moves every shown robot back to the pool, hidden and at scale one, and empties CurrentObjects,
 * which SetAmount only appends to.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA {
    public class DivisionFactoryRemainderQuestionGrid : MonoBehaviour {
        private Vector2 _singleObjectSize;
        private Vector2 _bounds;

        public TextMeshProUGUI Label;
         
        public GridLayoutGroup Grid;

        private List<GameObject> _currentObjects = new List<GameObject>();
        public List<GameObject> CurrentObjects => _currentObjects;

        public Transform PoolRoot;
        private List<GameObject> _pool = new List<GameObject>();

        private GameObject _prefab;

        public void Init(GameObject prefab) {
            _bounds = Grid.GetComponent<RectTransform>().rect.size;
            _prefab = prefab;
        }

        public void SetAmount(int amount) {
            SetSingleObjectSize(amount);
            for (int i = 0; i < amount; i++) {
                GameObject obj;
                if (_pool.Count == 0) {
                    obj = Instantiate(_prefab, Grid.transform);
                } else {
                    obj = _pool[0];
                    obj.transform.SetParent(Grid.transform);
                    _pool.Remove(obj);
                }
                _currentObjects.Add(obj);
                obj.SetActive(true);
            }
            Label.text = amount.ToString();
        }

        private void SetSingleObjectSize(int objectAmount) {
            // 10 robots per constrained line, or 20 above 50 robots; Y is the count of lines, a
            // partly filled one included. 23 robots give X = 10, Y = 3.
            int X = objectAmount > 50 ? 20 : 10;
            int Y = Mathf.Max(1, (objectAmount + X - 1) / X);
            
            // Width is split among Y lines and height among X cells, less padding and the gaps
            // between them, and the smaller share becomes the square cell size. With a 400 by 300
            // rect and no padding or spacing, 23 robots give 400 / 3 = 133.3 and 300 / 10 = 30, so
            // cells are 30 by 30.
            var gridWidth = _bounds.x - (Grid.padding.horizontal + (Grid.spacing.x * (Y - 1)));
            var gridHeight = _bounds.y - (Grid.padding.vertical + (Grid.spacing.y * (X - 1)));

            var maxSizeWidth = gridWidth / Y;
            var maxSizeHeight = gridHeight / X;

            _singleObjectSize = maxSizeWidth < maxSizeHeight ? Vector2.one * maxSizeWidth : Vector2.one * maxSizeHeight;

            Grid.cellSize = _singleObjectSize;
            Grid.constraintCount = X;
            
        }

        public void Reset() {
            foreach (var o in _currentObjects) {
                _pool.Add(o);
                o.SetActive(false);
                o.transform.SetParent(PoolRoot);
                o.transform.localScale = Vector3.one;
            }
            _currentObjects.Clear();
        }
        
    }
}

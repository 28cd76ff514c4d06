/*
 * Builds one QuantityGrid per trial item. Each grid is instantiated from the prefab under this
 * object, sized to the GridLayoutGroup's cell size, and given the count parsed from the item's
 * content with arguments 2 and 5. The two Init overloads do the same work, except the Trial
 * overload picks between the trial's items and its correct items. Reset destroys the grids created
 * by the latest Init.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MultiplicationQuantityGridLayout : MonoBehaviour
    {
        public bool UseCorrectItem = false;

        public GameObject QuantityGridPrefab;
        /// <summary>
        /// Each Init replaces this with a new list, so Reset only reaches the grids made by the
        /// most recent Init.
        /// </summary>
        private List<GameObject> _quantities;

        public void Init(Trial trial)
        {
            _quantities = new List<GameObject>();

            // The scaler is refreshed before the layout group's cell size is read for the new
            // grids.
            GetComponent<GridPercentageScaler>().NullCheckAndSetValues();
            GridLayoutGroup layoutGroup = GetComponent<GridLayoutGroup>();

            TrialItem[] items = UseCorrectItem ? trial.Correct.Items : trial.Items;
            
            for (int i = 0; i < items.Length;  i++)
            {
                GameObject go = Instantiate(QuantityGridPrefab, transform);
                _quantities.Add(go);
                
                QuantityGrid quantityGrid = go.GetComponent<QuantityGrid>();

                if (quantityGrid)
                {
                    RectTransform rt = go.GetComponent<RectTransform>();
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, layoutGroup.cellSize.x);
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, layoutGroup.cellSize.y);
                    // Each grid is first initialised with a count of 0, then with the parsed
                    // content; for example, content "7" gives 7. int.Parse throws on non-integer
                    // content.
                    quantityGrid.Init(2, 5, 0);
                    quantityGrid.Init(2, 5, int.Parse(items[i].Content));
                }
            }
        }

        public void Init(TrialItem[] items)
        {
            // Same steps as the Trial overload, using the given items directly.
            _quantities = new List<GameObject>();

            GetComponent<GridPercentageScaler>().NullCheckAndSetValues();
            GridLayoutGroup layoutGroup = GetComponent<GridLayoutGroup>();

            for (int i = 0; i < items.Length;  i++)
            {
                GameObject go = Instantiate(QuantityGridPrefab, transform);
                _quantities.Add(go);
                
                QuantityGrid quantityGrid = go.GetComponent<QuantityGrid>();

                if (quantityGrid)
                {
                    RectTransform rt = go.GetComponent<RectTransform>();
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, layoutGroup.cellSize.x);
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, layoutGroup.cellSize.y);
                    quantityGrid.Init(2, 5, 0);
                    quantityGrid.Init(2, 5, int.Parse(items[i].Content));
                }
            }
        }

        /// <summary>
        /// _quantities is null until Init has run, which makes Reset a no-op.
        /// </summary>
        public void Reset()
        {
            if (_quantities == null) return;
            
            foreach (var go in _quantities)
            {
                Destroy(go);
            }
            
            _quantities.Clear();
        }
    }
}

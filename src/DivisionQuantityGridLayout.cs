/*
 * Lays out a division problem as one QuantityGrid. The number of items gives the number of groups,
 * and the first item's content, parsed as an integer, gives the size of each group. The grid is
 * sized to the GridLayoutGroup's cell size. An optional background is then fitted to the grid root
 * with room for a shadow, and the GridPercentageScaler is refreshed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class DivisionQuantityGridLayout : MonoBehaviour
    {
        /// <summary>
        /// When set, the Trial overload lays out the trial's correct answer items instead of its
        /// presented items.
        /// </summary>
        public bool UseCorrectItem = false;

        public QuantityGrid QuantityGrid;
        public RectTransform BackgroundRect;

        public float ShadowSize = 3f;

        public void Test(TrialItem item)
        {
            Reset();
            Init(item.Items);
        }

        public void Init(Trial trial)
        {
            TrialItem[] items = UseCorrectItem ? trial.Correct.Items : trial.Items;
            Init(items);
        }
        
        public void Init(TrialItem[] items)
        {
            GridPercentageScaler gridPercentageScaler = GetComponent<GridPercentageScaler>();
            GridLayoutGroup layoutGroup = GetComponent<GridLayoutGroup>();

            // For example, three items whose first content is "4" give 3 groups of 4 and 12
            // objects, with bigger 4 and smaller 3. The start axis is Horizontal because 4 >= 3,
            // and ties also go to Horizontal.
            int numberOfGroups = items.Length;
            // An empty array fails on items[0], and int.Parse throws on content that is not an
            // integer.
            int numberOfObjectsInGroup = int.Parse(items[0].Content);
            int totalObjects = numberOfGroups * numberOfObjectsInGroup;

            int bigger = numberOfObjectsInGroup >= numberOfGroups ? numberOfObjectsInGroup : numberOfGroups;
            int smaller = numberOfObjectsInGroup < numberOfGroups ? numberOfObjectsInGroup : numberOfGroups;
            QuantityGrid.StartAxis = numberOfObjectsInGroup < numberOfGroups ? GridLayoutGroup.Axis.Vertical : GridLayoutGroup.Axis.Horizontal;
            
            if (QuantityGrid)
            {
                RectTransform rtA = QuantityGrid.GetComponent<RectTransform>();
                rtA.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, layoutGroup.cellSize.x);
                rtA.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, layoutGroup.cellSize.y);
                QuantityGrid.Init(bigger, smaller, totalObjects, numberOfObjectsInGroup, numberOfGroups);
                
                if (BackgroundRect)
                {
                    // The background matches the grid root's width, is one ShadowSize taller, and
                    // is moved down by that same amount.
                    RectTransform rtB = QuantityGrid.GridRoot.GetComponent<RectTransform>();
                    BackgroundRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rtB.rect.width);
                    BackgroundRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rtB.rect.height + ShadowSize);
                    BackgroundRect.anchoredPosition = Vector2.down * ShadowSize;
                }
            }

            gridPercentageScaler.NullCheckAndSetValues();
        }

        public void Reset()
        {
            QuantityGrid.Reset();
        }
    }
}

/*
 * Sizes one bar of a bar-style answer option: its width is its amount's share of the largest
 * amount across the bench width, it takes the given color and shows the amount as text, and an
 * optional number-line row beneath it is laid out with one unit per bench width divided by max.
 */
using System.Collections.Generic;
using static WELVAZA.NumberLineSettings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class BenchOption : MonoBehaviour
    {
        public TrialItem Item;
        public Image BenchImage;
        public TextMeshProUGUI Text;
        public NumberLineMultiplicationObjectRow NumberLineRow;

        public void Init(TrialItem item, int amount, int max, Color color)
        {
            Item = item;
            Text.color = color;
            BenchImage.color = color;
            Text.text = amount.ToString();

            Rect benchRect = BenchImage.transform.parent.GetComponent<RectTransform>().rect;
            float width = benchRect.width;

            // Multiplying by 1f forces float division, so amount 3 with max 6 gives 0.5 rather
            // than 0.
            float percent = amount / (max * 1f);
            
            float belowWidth = width / max;

            NumberLineRow?.Init(new NumberLineRow(new List<int> { amount }, ComputationType.Multiplication, false, amount.ToString(),
                Color.clear, 1, amount, -1), belowWidth);

            // set width of the bench itself
            BenchImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, percent * width);
            
            BenchImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Min(belowWidth, benchRect.height));
        }
    }
}

/*
 * One grid cell: a background image plus a Fill object whose active state marks the cell as
 * filled. Init and ColorCell set the same two colors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class QuantityGridCell : MonoBehaviour
    {
        public Image Background;
        public GameObject Fill;

        public void Init(Color backgroundColor, Color fillColor)
        {
            Background.color = backgroundColor;
            Fill.GetComponent<Image>().color = fillColor;
        }

        public void ColorCell(Color backgroundColor, Color fillColor)
        {
            Background.color = backgroundColor;
            Fill.GetComponent<Image>().color = fillColor;
        }

        public void SetFilled(bool filled)
        {
            // The cell's own GridPercentageScaler is refreshed first, so the cell prefab must
            // carry one.
            GetComponent<GridPercentageScaler>().NullCheckAndSetValues();
            Fill.SetActive(filled);
        }

        public void ChangeContentSprite(Sprite sprite)
        {
            Fill.GetComponent<Image>().sprite = sprite;
        }
    }
}

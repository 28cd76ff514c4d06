/*
 * Sizes and colors one tick or axis line of the number line. SetLineWidth sets thickness to width
 * × LineWidthMultiplier and length to the parent's height (vertical) or width (horizontal) ×
 * LengthMultiplier, so width 3.75 in a 100-high parent with LengthMultiplier 0.75 gives 3.75 × 75.
 * SetColor colors the label and the Image required on this object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class NumberLineLineComponent : MonoBehaviour
    {
        public bool Vertical = true;
        public TextMeshProUGUI Text;
        [Range(0, 1)] public float LineWidthMultiplier = 1;
        [Range(0, 1)] public float LengthMultiplier = 1;


        public void SetLineWidth(float width)
        {
            RectTransform rect = GetComponent<RectTransform>();

            RectTransform rootRect = transform.parent.GetComponent<RectTransform>();

            float length = Vertical ? rootRect.rect.height * LengthMultiplier : rootRect.rect.width * LengthMultiplier;

            rect.sizeDelta = Vertical
                ? new Vector2(width * LineWidthMultiplier, length)
                : new Vector2(length, width * LineWidthMultiplier);
        }

        public void SetText(string text, float fontSize)
        {
            Text.text = text;
            Text.fontSize = fontSize;
        }

        public void SetColor(Color color)
        {
            Text.color = color;
            GetComponent<Image>().color = color;
        }
    }
}

/*
 * Shows a weight box whose label gets a kg suffix, so 5 becomes "5 kg", and whose background swaps
 * colour when it is selected.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ScaleWorldTaskBox : MonoBehaviour
    {
        public TextMeshProUGUI Label;
        public Image Background;
        public Color NormalColor;
        public Color SelectedColor;

        public void UpdateLabel(string text)
        {
            Label.text = $"{text} kg";
        }

        public void SetSelected(bool selected)
        {
            Background.color = selected ? SelectedColor : NormalColor;
        }
    }
}

/*
 * Writes text into a TextMeshPro label, doing nothing when no label is assigned.
 */
using UnityEngine;
using TMPro;

namespace WELVAZA
{
    public class LabelSetter : MonoBehaviour
    {
        public TextMeshProUGUI Label;

        public void SetLabel(string text)
        {
            if(Label != null)
                Label.text = text;
        }
    }
}

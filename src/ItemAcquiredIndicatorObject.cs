/*
 * Holds the text and image an indicator instance fills.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ItemAcquiredIndicatorObject : MonoBehaviour
    {
        public TextMeshProUGUI ItemAmountText;
        public Image ItemImage;
    }
}

/*
 * Sets an optional text and an optional icon; a null item hides the icon object, otherwise it
 * shows the item's sprite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class SimpleItemDisplay : MonoBehaviour
    {
        public TextMeshProUGUI Text;
        public Image Icon;

        public void Init(string text, ResourceItem item)
        {
            if (Text != null)
                Text.text = text;

            // Either reference may be unassigned; each is then skipped.
            if (Icon != null)
            {
                if (item != null)
                {
                    Icon.gameObject.SetActive(true);
                    Icon.sprite = item.Icon;
                    return;
                }
                Icon.gameObject.SetActive(false);
            }
        }
    }
}

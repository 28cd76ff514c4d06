/*
 * Shows one page object at a time, starting with the first. Out-of-range indices change no page.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ManagementUIInstructions : MonoBehaviour
    {
        public GameObject[] Pages;

        private void Start()
        {
            SetPage(0);
        }

        public void SetPage(int index)
        {
            if (index > -1 && index < Pages.Length)
            {
                foreach (var page in Pages)
                {
                    if (page != null)
                    {
                        page.SetActive(false);
                    }
                }

                if (Pages[index] != null)
                {
                    Pages[index].SetActive(true);
                }
            }

            // Runs even for an out-of-range index; it forces an immediate layout pass so sizes
            // match the active page.
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }
    }
}

/*
 * Lays out bench option displays for a list of trial items, scaling every bar against the largest
 * parsed amount. It dims every option except the one chosen as y. Init fills displays in order and
 * hides unused ones. It hides all of them when there are more items than displays or an amount is
 * negative.
 */
using UnityEngine;

namespace WELVAZA
{
    public class BenchOptions : MonoBehaviour
    {
        public BenchOption[] OptionDisplays;

        public void Init(TrialItem[] items, Color color)
        {
            if (items.Length > OptionDisplays.Length)
            {
                DisableDisplays();
                return;
            }
            
            int maxValue = 0;
            int[] amounts = new int[items.Length];

            for (int i = 0; i < items.Length; i++)
            {
                int amount = -1;
                // TryParse writes 0 when the content is not an integer, so only a negative number
                // reaches the error branch.
                int.TryParse(items[i].Content, out amount);
                if (amount < 0)
                {
                    Debug.LogError("Parse Error in bench options. Disabling option displays.");
                    DisableDisplays();
                    return;
                }

                amounts[i] = amount;
                
                if (amount > maxValue)
                {
                    maxValue = amount;
                }
            }
            
            // Items 5 and 10 with three displays give max 10 and hide the third display.
            for (int i = 0; i < OptionDisplays.Length; i++)
            {
                if (items.Length <= i)
                {
                    OptionDisplays[i].gameObject.SetActive(false);
                    continue;
                }
                
                OptionDisplays[i].gameObject.SetActive(true);
                OptionDisplays[i].Init(items[i], amounts[i], maxValue, color);
            }
        }

        public void OnAnswerUpdate(TrialItem x, TrialItem y)
        {
            foreach(BenchOption displayOption in OptionDisplays)
            {
                // With y null, every option is drawn at half alpha.
                displayOption.GetComponent<CanvasGroup>().alpha = displayOption.Item == y ? 1f : 0.5f;
            }
        }

        public void DisableDisplays()
        {
            if (OptionDisplays != null)
            {
                foreach (BenchOption option in OptionDisplays)
                {
                    option.gameObject.SetActive(false);
                }
            }
        }
    }
}

/*
 * Shows one selectable choice, a trial item's content as text and as a quantity grid. SetFocused
 * shows it at full opacity with its grid lines when it holds the focused item, and at half opacity
 * without them otherwise. The CanvasGroup is fetched by OnEnable, Init or SetFocused, whichever
 * runs first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class SurplusContentChoice : MonoBehaviour
    {
        public TrialItem Item;
        public TextMeshProUGUI Label;
        public QuantityGrid QuantityGrid;

        private CanvasGroup _canvasGroup;

        private void OnEnable()
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }
        }

        public void Init(TrialItem item)
        {
            Item = item;

            var label = item.Content;
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }

            Label.text = label;

            int labelInt = 0;
            // Content that is not a number leaves labelInt at 0, and the grid is started with that
            // value.
            int.TryParse(label, out labelInt);
            QuantityGrid.Init(10, 1, labelInt, labelInt, -1);


        }

        public void SetFocused(TrialItem focusedItem)
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }

            if (_canvasGroup != null)
            {
                if (focusedItem == Item)
                {
                    _canvasGroup.alpha = 1;
                    QuantityGrid.LineRoot.SetActive(true);
                }
                else
                {
                    QuantityGrid.LineRoot.SetActive(false);
                    _canvasGroup.alpha = 0.5f;
                }
            }
        }
    }
}

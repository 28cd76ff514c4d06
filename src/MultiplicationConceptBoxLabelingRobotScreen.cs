/*
 * Shows the trial content as the screen label and draws the quantity grid for one trial item. The
 * labeling input manager swaps that item while blinking.
 */
using UnityEngine;
using TMPro;

namespace WELVAZA
{
    public class MultiplicationConceptBoxLabelingRobotScreen : MonoBehaviour, ITrialInitialized
    {
        private Trial _currentTrial;
        public TextMeshProUGUI Label;
        public MultiplicationQuantityGridLayout GridLayout;
        public void DeInit()
        {
        }

        public void Init(Trial trial)
        {
            _currentTrial = trial;
            SetScreen(trial, _currentTrial.Items[0]);
        }

        public void SetScreenGrid(TrialItem item)
        {
            GridLayout.Reset();
            foreach (var trialItem in _currentTrial.Items)
            {
                // The match is by Content, so the grid is rebuilt from the trial's own item with
                // that content. With no match, the grid is only reset.
                if (trialItem.Content == item.Content)
                {
                    GridLayout.Init(trialItem.Items);
                }
            }
        }

        public void SetScreen(Trial trial, TrialItem item)
        {
            Label.text = trial.Content ?? "";
            SetScreenGrid(item);
        }
    }
}

/*
 * Fills the robot screen for a trial with its content text and a quantity grid of its items.
 * DeInit does nothing.
 */
using WELVAZA;
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class MultiplicationConceptSortingRobotScreenManager : MonoBehaviour, ITrialInitialized
    {
        public TextMeshProUGUI Label;
        public MultiplicationQuantityGridLayout QuantityGridLayout;

        public void DeInit()
        {
            
        }

        public void Init(Trial trial)
        {
            Label.text = trial.Content;
            QuantityGridLayout.Init(trial.Items);
        }
    }
}

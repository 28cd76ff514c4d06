/*
 * Binds each robot item button to the trial item at the same index, but only when the counts
 * match. Otherwise no button is initialized.
 */
using UnityEngine;

namespace WELVAZA
{
    public class MultiplicationConceptBoxLabelingRobotInput : MonoBehaviour, ITrialInitialized
    {
        public ItemButton[] ItemButtons;

        public void DeInit()
        {
        }

        public void Init(Trial trial)
        {
            if (trial.Items.Length == ItemButtons.Length)
            {
                for (int i=0; i< trial.Items.Length; i++)
                {
                    ItemButtons[i].Init(trial.Items[i], trial);
                }
            }
        }   
    }
}

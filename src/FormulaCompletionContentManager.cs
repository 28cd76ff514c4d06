/*
 * Passes Init, registered answer inputs and DeInit straight to a positional input content
 * component, which builds and updates what is shown for the trial.
 */
using UnityEngine;

namespace WELVAZA
{
    public class FormulaCompletionContentManager : MonoBehaviour, ITrialInitialized
    {
        public PositionalTrialInputContent PositionalInput;

        public void Init(Trial trial)
        {
            PositionalInput.Init(trial);
        }

        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            PositionalInput.OnTrialAnswerInputRegistered(trial, answer);
        }

        public void DeInit()
        {
            PositionalInput.DeInit();
        }
    }
}

using TMPro;
using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Passes trial events to the positional input content.
    /// </summary>
    public class SSpXYZContentManager : MonoBehaviour, ITrialInitialized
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

        /// <summary>
        /// Builds a one-input answer holding the correct item and shows it as if the child had
        /// entered it, in the sub-trial's field where the trial has one. The timestamp is
        /// default(DateTime).
        /// </summary>
        public void OnForceCorrect(Trial trial)
        {
            if (trial.SubTrials?.Length > 0) trial = trial.SubTrials[0];
            var answer = new TrialAnswer();
            answer.AddTrialAnswerInput(trial.Correct, new System.DateTime());
            PositionalInput.OnTrialAnswerInputRegistered(trial, answer);
        }

        /// <summary>
        /// Hands teardown to the positional input content.
        /// </summary>
        public void DeInit()
        {
            PositionalInput.DeInit();
        }
    }
}

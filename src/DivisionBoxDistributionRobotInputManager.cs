/*
 * Shows the input panel for the trial's operation type. It activates the root for
 * "multiplication", "division" or "fraction", hides the other two, and locks the answer button
 * until OnButtonPress unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class DivisionBoxDistributionRobotInputManager : MonoBehaviour
    {
        /// <summary>
        /// When a trial lacks the setting, the last value read is kept; before any value is read it
        /// is "multiplication".
        /// </summary>
        private string _operationType = "multiplication";
        public GameObject MultiplicationRoot;
        public GameObject DivisionRoot;
        public GameObject FractionRoot;
        public Button AnswerButton;

        public void Init(Trial trial)
        {
            var operationType = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
            if (operationType != null)
            {
                _operationType = operationType.Value;
            }

            // An unrecognised type leaves all three roots hidden.
            var multiplication = _operationType == "multiplication";
            var division = _operationType == "division";
            var fraction = _operationType == "fraction";
            MultiplicationRoot.SetActive(multiplication);
            DivisionRoot.SetActive(division);
            FractionRoot.SetActive(fraction);
            AnswerButton.interactable = false;
        }

        public void OnButtonPress()
        {
            // Nothing here locks the button again; only the next Init does.
            AnswerButton.interactable = true;
        }
    }
}

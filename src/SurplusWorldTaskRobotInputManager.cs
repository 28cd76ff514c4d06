/*
 * Switches the robot input panel between its multiplication and division layouts based on the
 * trial's TrialOperationType setting. It also resets the division answer button to
 * non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class SurplusWorldTaskRobotInputManager : MonoBehaviour
    {
        public GameObject MultiplicationRoot;
        public GameObject DivisionRoot;
        public Button DivisionAnswerButton;
        public void Init(Trial trial)
        {
            // Fallback to Multiplication if no setting is inputted
            TrialSettingValue trialOperationType = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
            // A missing setting counts as multiplication. A value that is neither name leaves both
            // roots in their current state.
            if (trialOperationType == null || trialOperationType.Value == "multiplication")
            {
                MultiplicationRoot.SetActive(true);
                DivisionRoot.SetActive(false);
            }
            else if (trialOperationType.Value == "division")
            {
                MultiplicationRoot.SetActive(false);
                DivisionRoot.SetActive(true);
            }
            DivisionAnswerButton.interactable = false;
        }
        public void OnButtonPress()
        {

        }
    }
}

/*
 * Shows the input layout for the trial's operation type, read from the TrialOperationType setting,
 * and keeps the answer button off until OnButtonPress is called. Only the layout whose type
 * matches is active, and an unknown type hides all three. Without the setting, the type from an
 * earlier Init, or multiplication at first, stays in use.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA {
    public class DivisionFactoryRemainderRobotInputManager : MonoBehaviour {
        private string _operationType = "multiplication";
        public GameObject MultiplicationRoot;
        public GameObject DivisionRoot;
        public GameObject FractionRoot;
        
        public Button AnswerButton;

        public void Init(Trial trial) {
            var operationSetting = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
            if (operationSetting != null) {
                _operationType = operationSetting.Value;
            }
            
            var isMultiplication = _operationType == "multiplication";
            var isDivision = _operationType == "division";
            var isFraction = _operationType == "fraction";
            MultiplicationRoot.SetActive(isMultiplication);
            DivisionRoot.SetActive(isDivision);
            FractionRoot.SetActive(isFraction);

            AnswerButton.interactable = false;
        }

        public void OnButtonPress() {
            AnswerButton.interactable = true;
        }
    }
}

/*
 * Configures the robot's input panel for a trial. It reads the TrialOperationType setting,
 * defaulting to multiplication, shows the matching root and hides the other two. The listed answer
 * buttons start disabled, and any flipper press, whatever its tag, re-enables them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class BenchWorldTaskRobotInputManager : MonoBehaviour, ITrialInitialized
    {
        public Button[] AnswerButtonsDisabledAtStart;
        public GameObject MultiplicationRoot;
        public GameObject DivisionRoot;
        public GameObject FractionRoot;

        private string _operationType = "multiplication";

        public void Init(Trial trial)
        {
            TrialSettingValue operationTypeSetting = trial.TrialSettings.GetTrialSettingValue("TrialOperationType");
            if (operationTypeSetting != null)
            {
                _operationType = operationTypeSetting.Value;
            }
            else
            {
                _operationType = "multiplication";
            }

            // An unrecognized operation type hides all three roots.
            bool isMultiplication = _operationType == "multiplication";
            bool isDivision = _operationType == "division";
            bool isFraction = _operationType == "fraction";

            MultiplicationRoot.SetActive(isMultiplication);
            DivisionRoot.SetActive(isDivision);
            FractionRoot.SetActive(isFraction);

            if (AnswerButtonsDisabledAtStart != null)
            {
                foreach (Button button in AnswerButtonsDisabledAtStart)
                {
                    button.interactable = false;
                }
            }
        }

        /// <summary>
        /// Tag and direction are ignored, so a single press on either flipper enables every listed
        /// button.
        /// </summary>
        public void OnSimpleFlipperButtonPressed(string tag, bool isAddition)
        {
            if (AnswerButtonsDisabledAtStart != null)
            {
                foreach (Button button in AnswerButtonsDisabledAtStart)
                {
                    button.interactable = true;
                }
            }
        }

        public void DeInit()
        {

        }
    }
}

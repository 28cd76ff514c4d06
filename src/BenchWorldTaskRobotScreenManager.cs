/*
 * Shows the robot screen for the trial's operation type and drives the roller equation display
 * that belongs to it. Init must run before InitScreen, because it sets the type that InitScreen
 * and GetRollerDisplay switch on. InitScreen toggles the three roots and initializes the matching
 * roller with the x options, the y options and the z content. Later selections go to that same
 * roller through SetRollerDisplayItems.
 */
using UnityEngine;

namespace WELVAZA
{
    public class BenchWorldTaskRobotScreenManager : MonoBehaviour
    {
        private string _operationType = "multiplication";

        public GameObject MultiplicationRoot;
        public RollerEquationDisplay MultiplicationScreenRollerDisplay;
        public GameObject DivisionRoot;
        public RollerEquationDisplay DivisionScreenRollerDisplay;
        public GameObject FractionRoot;
        public RollerEquationDisplay FractionScreenRollerDisplay;

        public void Init(Trial trial)
        {
            TrialSettingValue operationTypeSetting = trial.TrialSettings.GetTrialSettingValue("TrialOperationType");
            // Without the setting, the previous type is kept, which on a fresh component is
            // multiplication.
            if (operationTypeSetting != null)
            {
                _operationType = operationTypeSetting.Value;
            }
        }

        public void InitScreen(TrialItem[] xOptions, TrialItem[] yOptions, string z = null)
        {
            bool isMultiplication = _operationType == "multiplication";
            bool isDivision = _operationType == "division";
            bool isFraction = _operationType == "fraction";

            MultiplicationRoot.SetActive(isMultiplication);
            DivisionRoot.SetActive(isDivision);
            FractionRoot.SetActive(isFraction);

            if (xOptions != null && yOptions != null)
            {
                // GetRollerDisplay returns null for an unknown type, so initialization is skipped
                // in that case.
                GetRollerDisplay()?.Init(xOptions, yOptions, z);
            }
        }

        public void SetRollerDisplayItems(TrialItem x, TrialItem y)
        {
            GetRollerDisplay().SetItems(x, y);
        }

        public RollerEquationDisplay GetRollerDisplay()
        {
            RollerEquationDisplay rollerDisplay = null;

            if (_operationType == "multiplication")
            {
                rollerDisplay = MultiplicationScreenRollerDisplay;
            }
            else if (_operationType == "division")
            {
                rollerDisplay = DivisionScreenRollerDisplay;
            }
            else if (_operationType == "fraction")
            {
                rollerDisplay = FractionScreenRollerDisplay;
            }

            return rollerDisplay;
        }
    }
}

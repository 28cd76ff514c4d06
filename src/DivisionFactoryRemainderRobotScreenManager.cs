/*
 * Picks the screen equation display for the operation type read in Init; multiplication is the
 * default, and the previous value is kept when a trial lacks the setting. InitScreen activates the
 * matching root and hands the x, y and remainder option lists and the z text to that display.
 * SetRollerDisplayItems later shows the chosen items on it.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA {
    public class DivisionFactoryRemainderRobotScreenManager : MonoBehaviour {
        private string _operationType = "multiplication";
        
        public GameObject MultiplicationRoot;
        public RollerEquationDisplay MultiplicationScreenRollerDisplay;
        
        public GameObject DivisionRoot;
        public RollerEquationDisplay DivisionScreenRollerDisplay;
        
        public GameObject FractionRoot;
        public RollerEquationDisplay FractionScreenRollerDisplay;

        public void Init(Trial trial) {
            var operationSetting = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
            if (operationSetting != null) {
                _operationType = operationSetting.Value;
            }
        }

        public void InitScreen(TrialItem[] xOptions, TrialItem[] yOptions, string z = null, TrialItem[] qOptions = null) {
            var isMultiplication = _operationType == "multiplication";
            var isDivision = _operationType == "division";
            var isFraction = _operationType == "fraction";
            MultiplicationRoot.SetActive(isMultiplication);
            DivisionRoot.SetActive(isDivision);
            FractionRoot.SetActive(isFraction);

            // The roots are toggled before this check, so missing x or y options leave the right
            // layout visible with its display not initialised.
            if (xOptions == null || yOptions == null) {
                return;
            }

            GetRollerDisplay()?.Init(xOptions, yOptions, z, qOptions);
  
        }
        
        /// <summary>
        /// Needs both x and y; q may be null, meaning no remainder chosen, and is passed on as is.
        /// </summary>
        public void SetRollerDisplayItems(TrialItem x, TrialItem y, TrialItem q) {
            if (x == null || y == null) {
                return;
            }
            GetRollerDisplay().SetItems(x,y, q);
        }

        /// <summary>
        /// Returns null for any operation type other than the three known ones.
        /// </summary>
        public RollerEquationDisplay GetRollerDisplay() {
            RollerEquationDisplay display = null;
            if (_operationType == "multiplication") {
                display = MultiplicationScreenRollerDisplay;
            } else if (_operationType == "division") {
                display = DivisionScreenRollerDisplay;
            } else if (_operationType == "fraction") {
                display = FractionScreenRollerDisplay;
            }

            return display;
        }
    }
}

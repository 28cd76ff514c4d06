/*
 * Picks the screen variant from the trial's operation type and drives that variant's roller
 * display. Init must run first to read the type. InitScreen then shows only the matching root and
 * initialises its roller with the option arrays and the z text. SetRollerDisplayItems later pushes
 * the currently chosen factors to the same display.
 */
using UnityEngine;
using TMPro;
namespace WELVAZA
{
    public class DivisionBoxDistributionRobotScreenManager : MonoBehaviour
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
            // When the setting is missing, the previous type is kept; before any value is read it
            // is "multiplication".
            var operationType = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
            if (operationType != null)
            {
                _operationType = operationType.Value;
            }
        }
        public void InitScreen(TrialItem[] xOptions, TrialItem[] yOptions, string z = null)
        {
            var multiplication = _operationType == "multiplication";
            var division = _operationType == "division";
            var fraction = _operationType == "fraction";
            MultiplicationRoot.SetActive(multiplication);
            DivisionRoot.SetActive(division);
            FractionRoot.SetActive(fraction);

            if(xOptions != null && yOptions != null)
            {
                // Both option arrays are required; an unknown type yields no roller, so
                // initialisation is skipped.
                GetRollerDisplay()?.Init(xOptions,yOptions,z);
            }
        }


        public void SetRollerDisplayItems(TrialItem x, TrialItem y)
        {
            GetRollerDisplay().SetItems(x,y);
        }
        /// <summary>
        /// Returns null for any type other than the three known ones.
        /// </summary>
        public RollerEquationDisplay GetRollerDisplay()
        {
            RollerEquationDisplay rollerDisplay = null;
            if(_operationType == "multiplication")
            {
                rollerDisplay = MultiplicationScreenRollerDisplay;
            }
            else if(_operationType == "division")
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

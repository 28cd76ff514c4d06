/*
 * Picks the robot screen and roller equation display for the trial's operation type. Init must run
 * before the other methods: it stores the type from the "TrialOperationType" setting, which
 * InitScreen, SetRollerDisplayItems and GetRollerDisplay all read. InitScreen shows the matching
 * root and starts its roller with the option lists, and SetRollerDisplayItems then sends the
 * chosen pair to that same roller.
 */
using WELVAZA;
using UnityEngine;

namespace WELVAZA
{
	public class DivisionMaintenanceRobotScreenManager : MonoBehaviour
	{
		/// <summary>
		/// Stays "division" when the trial has no operation type setting.
		/// </summary>
		private string _operationType = "division";

		private Trial _trial;

		public GameObject MultiplicationRoot;
		public RollerEquationDisplay MultiplicationScreenRollerDisplay;
		public GameObject DivisionRoot;
		public RollerEquationDisplay DivisionScreenRollerDisplay;
		public GameObject FractionRoot;
		public RollerEquationDisplay FractionScreenRollerDisplay;

		public void Init(Trial trial)
		{
			var operationTypeValue = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
			if (operationTypeValue != null)
			{
				_operationType = operationTypeValue.Value;
			}

			_trial = trial;
		}

		/// <summary>
		/// z defaults to "00". The roller is started only when both option arrays are given, and
		/// the null-conditional skips it when the type matches none of the three.
		/// </summary>
		public void InitScreen(TrialItem[] xOptions, TrialItem[] yOptions, string z = "00")
		{
			bool _operationTypeMultiplication = _operationType == "multiplication";
			bool _operationTypeDivision = _operationType == "division";
			bool _operationTypeFraction = _operationType == "fraction";

			MultiplicationRoot.SetActive(_operationTypeMultiplication);
			DivisionRoot.SetActive(_operationTypeDivision);
			FractionRoot.SetActive(_operationTypeFraction);

			if (xOptions != null && yOptions != null)
                GetRollerDisplay()?.Init(xOptions, yOptions, z);
        }

		public void SetRollerDisplayItems(TrialItem x, TrialItem y)
        {
			GetRollerDisplay().SetItems(x, y);
        }

        /// <summary>
        /// Maps the stored type to its roller display and gives null for any other string.
        /// </summary>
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

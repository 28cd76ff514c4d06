/*
 * Shows only the input panel that matches the trial's "TrialOperationType" setting and hides the
 * other two.
 */
using DG.Tweening;
using WELVAZA;
using UnityEngine;
using UnityEngine.Serialization;

namespace WELVAZA
{
    public class DivisionMaintenanceRobotInputManager : MonoBehaviour
    {
        /// <summary>
        /// Starts as "multiplication" and keeps the last value it was given when a later trial has
        /// no setting.
        /// </summary>
        private string _operationType = "multiplication";

        public GameObject MultiplicationRoot;
        public GameObject DivisionRoot;
        public GameObject FractionRoot;

        public void Init(Trial trial)
        {
            var operationTypeValue = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
            if (operationTypeValue != null)
            {
                _operationType = operationTypeValue.Value;
            }

            // Any value other than these three hides all roots.
            bool _operationTypeMultiplication = _operationType == "multiplication";
            bool _operationTypeDivision = _operationType == "division";
            bool _operationTypeFraction = _operationType == "fraction";

            MultiplicationRoot.SetActive(_operationTypeMultiplication);
            DivisionRoot.SetActive(_operationTypeDivision);
            FractionRoot.SetActive(_operationTypeFraction);
        }
    }
}

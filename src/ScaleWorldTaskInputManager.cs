/*
 * Sets up the robot-side controls for a scale trial: it creates input and screen panels from
 * prefabs, finds the scale screen and input managers on them, and starts both in multiplication or
 * fraction mode from the trial's operation-type setting. After that the class only forwards the
 * current answer items, the pan side and the switch state to those two managers. Init must have
 * found both managers before UpdateInput, SetScaleSide, SetTrialItemOnSide or SetSideSwitchActive
 * are used. DeInit drops the references and tears down the robot UI.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class ScaleWorldTaskInputManager : BaseWorldTaskInputManager
    {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;
        private ScaleWorldTaskRobotScreenManager _screenManager;
        private ScaleWorldTaskRobotInputManager _inputManager;
        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;
        public TrialSetting OperationTypeTrialSetting;
        public TrialSettingValue MultiplicationTrialSettingValue;
        public TrialSettingValue FractionTrialSettingValue;
        public GameEvent TrialAnswerButtonPressedEvent;

        public override void Init(Trial trial)
        {
            base.Init(trial);

            _robotUI.Init(trial, false);
            _robotUI.InitInput(InputPrefab);
            _robotUI.InitScreen(ScreenPrefab);

            _screenManager = _robotUI.Screen.Content.GetComponent<ScaleWorldTaskRobotScreenManager>();
            _inputManager = _robotUI.Input.Content.GetComponent<ScaleWorldTaskRobotInputManager>();

            // On a missing component Init returns before choosing an operation type; the
            // forwarding methods below depend on both references being set.
            if (_screenManager == null || _inputManager == null)
            {
                Debug.LogError("No correct managers set in screen and input! Aborting.");
                return;
            }


            // The setting is looked up by the asset's name, and the returned value is compared by
            // reference with the two configured values.
            var opTypeTrialSets = trial.TrialSetting(OperationTypeTrialSetting.name);
            if (opTypeTrialSets == null)
            {
                Debug.LogError("Trial " + trial.name + " has no TrialSettingValue for operation type! Aborting.");
                return;
            }

            if (opTypeTrialSets == MultiplicationTrialSettingValue)
            {
                _screenManager.MultiplicationInit(trial);
                _inputManager.MultiplicationInit(trial);
            }
            else if (opTypeTrialSets == FractionTrialSettingValue)
            {
                _screenManager.FractionInit(trial);
                _inputManager.FractionInit(trial);
            }
            else
            {
                // An unknown operation type is only logged, and neither manager is started in a
                // mode.
                Debug.Log("Incorrect operation type on Trial " + trial.name);
            }
        }

        public override void DeInit()
        {

            _currentTrial = null;
            _screenManager = null;
            _inputManager = null;

            _robotUI.DeInit();
        }

        /// <summary>
        /// Only the count is checked, not the slot contents; the screen receives the array in left
        /// x, left y, right x, right y order.
        /// </summary>
        public void UpdateInput(TrialItem[] currentItems)
        {
            if (currentItems.Length != 4)
            {
                Debug.LogError("Tried to update scale input with incorrect items! Aborting.");
                return;
            }
            _screenManager.SetDisplay(currentItems);
        }

        public void SetTrialItemOnSide(bool isRightSide, Trial trial, TrialItem item)
        {
            _screenManager.SetTrialItemOnSide(isRightSide, trial, item);
        }

        public void SetScaleSide(bool isRightSide)
        {
            _screenManager.SetScaleSide(isRightSide);
            _inputManager.SetScaleSide(isRightSide);
        }

        public void SetSideSwitchActive(bool active)
        {
            _inputManager.SetSideSwitchActive(active);
        }
    }
}

/*
 * Sets up the robot UI for a surplus task and forwards screen updates to its screen manager. Init
 * follows a fixed order: base setup, robot UI setup, creation of the input and screen prefabs, and
 * lookup of the two managers inside them. It then prepares the screen for the trial's operation
 * and finally initialises the input manager.
 */
using UnityEngine;

namespace WELVAZA {
    public class SurplusWorldTaskInputManager : BaseWorldTaskInputManager
    {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;

        private SurplusWorldTaskRobotScreenManager _screenManager;
        private SurplusWorldTaskRobotInputManager _inputManager;

        public override void Init(Trial trial)
        {
            base.Init(trial);
            _robotUI.Init(trial, false);
            _robotUI.InitInput(InputPrefab);
            _robotUI.InitScreen(ScreenPrefab);

            // These lookups must follow InitInput and InitScreen, because they search the content
            // those calls create.
            _screenManager = _robotUI.Screen.Content.GetComponentInChildren<SurplusWorldTaskRobotScreenManager>();
            _inputManager = _robotUI.Input.Content.GetComponentInChildren<SurplusWorldTaskRobotInputManager>();

            TrialSettingValue operationValue = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");
            // A missing setting or "multiplication" selects multiplication. "division" passes the
            // trial content on as well, and any other value prepares neither screen, though input
            // is still initialised.
            if (operationValue == null || (operationValue != null && operationValue.Value == "multiplication"))
            {
                InitMultiplicationScreen(trial.Items[0].Items, trial.Items[1].Items);
            }
            else if (operationValue.Value == "division")
            {
                _screenManager.InitDivisionScreen(trial.Items[0].Items, trial.Items[1].Items, trial.Content);
            }
            
            _inputManager.Init(trial);
        }

        public void InitMultiplicationScreen(TrialItem[] xOptions, TrialItem[] yOptions)
        {
            _screenManager.InitMultiplicationScreen(xOptions, yOptions);
        }

        public void InitQItems(TrialItem[] qItems, int qIndex)
        {
            _screenManager.InitDivisionQItems(qItems, qIndex);
        }

        public void SetRollerDisplayItems(TrialItem x, TrialItem y, TrialItem q = null)
        {
            _screenManager.SetRollerDisplayItems(x, y, q);
        }
    }
}

/*
 * Sets up the robot panel for the wallpaper division task: base setup runs first, then the robot
 * UI gets its input and screen prefabs, and the input and screen managers are found inside its
 * content. Input is initialised for every trial, the screen only when the trial has exactly two
 * items, whose sub-item arrays become the x and y option lists. OnAnswerUpdate forwards the chosen
 * x and y to the screen.
 */
using UnityEngine;

namespace WELVAZA {
    public class DivisionMaintenanceInputManager : BaseWorldTaskInputManager {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;
        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;

        private DivisionMaintenanceRobotScreenManager _screenManager;
        private DivisionMaintenanceRobotInputManager _inputManager;

        

        public override void Init(Trial trial) {
            
            base.Init(trial);

            _robotUI.Init(trial, false);
            _robotUI.InitInput(InputPrefab);
            _robotUI.InitScreen(ScreenPrefab);
            _robotUI.GetComponentsInChildren<ItemButton>();

            _screenManager = _robotUI.Screen.Content.GetComponentInChildren<DivisionMaintenanceRobotScreenManager>();
            _inputManager = _robotUI.Input.Content.GetComponentInChildren<DivisionMaintenanceRobotInputManager>();
            _inputManager.Init(trial);
            if (trial.Items?.Length == 2) {
                _screenManager.Init(trial);
                _screenManager.InitScreen(trial.Items?[0]?.Items, trial.Items?[1]?.Items, trial.Content);
            }
        }


        public void OnAnswerUpdate(TrialItem x, TrialItem y) {
            _screenManager.SetRollerDisplayItems(x,y);
        }
    }
}

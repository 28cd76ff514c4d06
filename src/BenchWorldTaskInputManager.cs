/*
 * Sets up the robot UI for the bench task with its input and screen prefabs and finds the screen
 * and input managers inside them. When the trial has exactly two item groups, it initializes the
 * screen's roller display with the x options, the y options and the trial content. Selection
 * changes are passed on to that roller display.
 */
using UnityEngine;

namespace WELVAZA
{
    public class BenchWorldTaskInputManager : BaseWorldTaskInputManager
    {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;

        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;

        private BenchWorldTaskRobotScreenManager _screenManager;
        private BenchWorldTaskRobotInputManager _inputManager;

        public override void Init(Trial trial)
        {
            base.Init(trial);
            
            _robotUI.Init(trial, false);
            _robotUI.InitInput(InputPrefab);
            _robotUI.InitScreen(ScreenPrefab);
            
            _robotUI.GetComponentsInChildren<ItemButton>();

            _screenManager = _robotUI.Screen.Content.GetComponentInChildren<BenchWorldTaskRobotScreenManager>();
            _inputManager = _robotUI.Input.Content.GetComponentInChildren<BenchWorldTaskRobotInputManager>();

            if (trial.Items?.Length == 2)
            {
                _screenManager.Init(trial);
                _screenManager.InitScreen(trial.Items?[0]?.Items, trial.Items?[1]?.Items, trial.Content);
            }
        }

        public void OnAnswerUpdate(TrialItem x, TrialItem y)
        {
            _screenManager.SetRollerDisplayItems(x, y);
        }
    }
}

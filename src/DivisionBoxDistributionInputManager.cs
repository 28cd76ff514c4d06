/*
 * Builds the robot UI for a box-distribution trial. After the base init, the robot UI receives the
 * input and screen prefabs, and the matching managers are looked up inside the spawned content.
 * The input manager is always initialised. The screen is set up only when the trial has exactly
 * two items, and OnAnswerUpdate forwards the chosen factors to its roller display.
 */
using Sirenix.Utilities;
using UnityEngine;

namespace WELVAZA
{
    public class DivisionBoxDistributionInputManager : BaseWorldTaskInputManager
    {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;
        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;

        private DivisionBoxDistributionRobotScreenManager _screenManager;
        private DivisionBoxDistributionRobotInputManager _inputManager;

        public override void Init(Trial trial)
        {
            
            base.Init(trial);
            _robotUI.Init(trial, false);
            _robotUI.InitInput(InputPrefab);
            _robotUI.InitScreen(ScreenPrefab);

            var buttons = _robotUI.GetComponentsInChildren<ItemButton>();
            // These lookups must follow InitInput and InitScreen, because they search the content
            // those calls create.
            _screenManager = _robotUI.Screen.Content.GetComponentInChildren<DivisionBoxDistributionRobotScreenManager>();
            _inputManager = _robotUI.Input.Content.GetComponentInChildren<DivisionBoxDistributionRobotInputManager>();
            _inputManager.Init(trial);
            
            if (trial.Items?.Length == 2)
            {
                _screenManager.Init(trial);
                
                // An item with sub-items, say 3, 4 and 5, offers those as options. With null or
                // empty sub-items, the item itself becomes the only option.
                TrialItem[] xOptions = trial.Items?[0]?.Items != null && trial.Items?[0]?.Items?.Length != 0 ? trial.Items?[0]?.Items : new TrialItem[] { trial.Items?[0]} ;

                TrialItem[] yOptions = trial.Items?[1]?.Items != null && trial.Items?[1]?.Items?.Length != 0 ? trial.Items?[1]?.Items : new TrialItem[] { trial.Items?[1] };
                
                _screenManager.InitScreen(xOptions, yOptions, trial.Content);
            }
            
        }
        public void OnAnswerUpdate(TrialItem x, TrialItem y)
        {
            _screenManager.SetRollerDisplayItems(x, y);
        }
    }
}

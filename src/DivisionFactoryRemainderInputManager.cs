/*
 * Sets up the robot panel for the division-with-remainder task: base setup runs first, then the
 * robot UI gets its input and screen prefabs, and the input and screen managers are found inside
 * the created content. The input side is initialised for every trial, the screen only when the
 * trial has at least three items, for x, y and the remainder. OnAnswerUpdate forwards roller
 * choices to the screen.
 */
using UnityEngine;

namespace WELVAZA {
    public class DivisionFactoryRemainderInputManager : BaseWorldTaskInputManager {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;
        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;

        private DivisionFactoryRemainderRobotScreenManager _screenManager;
        private DivisionFactoryRemainderRobotInputManager _inputManager;

        

        public override void Init(Trial trial) {
            
            base.Init(trial);

            _robotUI.Init(trial, false);
            _robotUI.InitInput(InputPrefab);
            _robotUI.InitScreen(ScreenPrefab);
            _robotUI.GetComponentsInChildren<ItemButton>();

            _screenManager = _robotUI.Screen.Content.GetComponentInChildren<DivisionFactoryRemainderRobotScreenManager>();
            _inputManager = _robotUI.Input.Content.GetComponentInChildren<DivisionFactoryRemainderRobotInputManager>();
            _inputManager.Init(trial);
            if (trial.Items != null && trial.Items.Length >= 3) {

                _screenManager.Init(trial);
                // Each roller's options are the item's sub-items, or the item by itself when it
                // has none.
                var xItems = _currentTrial.Items[0].Items != null && _currentTrial.Items[0].Items.Length > 0 ? _currentTrial.Items[0].Items : new TrialItem[]{_currentTrial.Items[0]}; 
                var yItems =_currentTrial.Items[1].Items != null && _currentTrial.Items[1].Items.Length > 0 ? _currentTrial.Items[1].Items : new TrialItem[]{_currentTrial.Items[1]};
                var qItems = _currentTrial.Items[2]?.Items != null && _currentTrial.Items[2].Items.Length > 0 ? _currentTrial.Items[2].Items : new TrialItem[]{_currentTrial.Items[2]}; 
                
                _screenManager.InitScreen(xItems, yItems, trial.Content, qItems);
            }
        }


        public void OnAnswerUpdate(TrialItem x, TrialItem y, TrialItem q) {
            _screenManager.SetRollerDisplayItems(x, y, q);
        }
    }
}

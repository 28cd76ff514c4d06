/*
 * Drives the robot's answer panel for the interchangeability trial. Init prepares the robot UI and
 * screen, while the buttons are built later through InitInput from the manager's shuffled items.
 * Each registered answer disables its button and, if correct, fills the next equation label on the
 * robot screen. Reset re-enables the buttons for correct items.
 */
using System.Linq;
using UnityEngine;

namespace WELVAZA
{
    public class MultiplicationConceptBoxInterchangeabilityInputManager : BaseWorldTaskInputManager
    {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;
        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;
        public override void Init(Trial trial)
        {
            base.Init(trial);
            _robotUI.Init(trial, false);
            _robotUI.InitScreen(ScreenPrefab);
        }

        public void InitInput(TrialItem[] items)
        {
            // Builds one column of buttons, in the shuffled order shared with the content boxes.
            _robotUI.Input.Init(_currentTrial, items, columns: 1, false);
        }

        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            TrialItem matchingTrialItem = trial.Correct.Items.FirstOrDefault(item => item == answer.LatestInput.Item);
            if (matchingTrialItem != null)
            {
                MultiplicationConceptBoxInterChangeabilityRobotScreen screen = 
                    _robotUI.Screen.GetComponentInChildren<MultiplicationConceptBoxInterChangeabilityRobotScreen>();

                if (screen != null)
                {
                    screen.SetNextLabel(trial, matchingTrialItem);
                }
            }
            // The button is disabled whether the answer was right or wrong, so no item can be
            // chosen twice. The break stops at the first matching button.
            foreach (var input in _robotUI.GetComponent<RobotWorldTaskUI>().Input.InputObjects)
            {
                ItemButton button = input.GetComponent<ItemButton>();
                if (button.Item == answer.LatestInput.Item)
                {
                    button.Disable();
                    break;
                }
            }
        }

        public void Reset(int incorrects)
        {
            var inputs = _robotUI.Input.InputObjects;
            // Starts at index incorrects within the correct items. With three correct items,
            // Reset(1) re-enables the buttons for items 1 and 2 and leaves item 0's button as it
            // is.
            for (int i = incorrects; i < _currentTrial.Correct.Items.Length; i++)
            {
                foreach (var input in inputs)
                {
                    ItemButton button = input.GetComponent<ItemButton>();
                    if (button.Item == _currentTrial.Correct.Items[i])
                    {
                        button.Enable();
                    }
                }
            }
        }
    }
}

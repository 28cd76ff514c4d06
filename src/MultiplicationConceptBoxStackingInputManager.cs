/*
 * Drives the robot's item buttons for box stacking. The button of each picked item is disabled.
 * After a wrong answer, the buttons of the correct items that were sent back are enabled again,
 * matching the content manager's reset.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
namespace WELVAZA
{
    public class MultiplicationConceptBoxStackingInputManager : BaseWorldTaskInputManager
    {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;
        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;

        public override void Init(Trial trial)
        {
            base.Init(trial);
            _robotUI.Init(trial);
            _robotUI.InitScreen(ScreenPrefab);
        }
        
        public void InitInput(TrialItem[] items)
        {
            _robotUI.Input.Init(_currentTrial, items, 1, false);
        }
        
        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            // The loop stops at the first button holding the picked item, so only one button is
            // disabled.
            foreach (GameObject obj in _robotUI.GetComponent<RobotWorldTaskUI>().Input.InputObjects)
            {
                ItemButton button = obj.GetComponent<ItemButton>();
                if (button.Item == answer.LatestInput.Item)
                {
                    button.Disable();
                    return;
                }
            }
        }

        public void Reset(int incorrects)
        {
            List<GameObject> buttons = _robotUI.Input.InputObjects;
            // This uses the same range as the content reset: correct items from index incorrects
            // to the end become selectable again.
            for (int i = incorrects; i < _currentTrial.Correct.Items.Length; i++)
            {
                foreach (GameObject obj in buttons)
                {
                    ItemButton button = obj.GetComponent<ItemButton>();
                    if (button.Item == _currentTrial.Correct.Items[i])
                    {
                        button.Enable();
                    }
                }
            }
        }
    }
}

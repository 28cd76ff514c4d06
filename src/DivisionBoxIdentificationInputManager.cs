/*
 * Sets up the robot UI with the trial's items as answer buttons and binds every button to the
 * trial. On feedback it writes the trial content and correct answer as an equation on the screen
 * text and shows the answer's correctness.
 */
using UnityEngine;

namespace WELVAZA
{
    public class DivisionBoxIdentificationInputManager : BaseWorldTaskInputManager
    {
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;
        public TrialItem CorrectItem;
        public TrialItem IncorrectItem;

        public override void Init(Trial trial)
        {
            
            base.Init(trial);
            _robotUI.Init(trial, false);
            _robotUI.InitInput(trial.Items,-1);
            _robotUI.InitScreen(ScreenPrefab);

            var buttons = _robotUI.GetComponentsInChildren<ItemButton>();
            
            foreach (var button in buttons)
            {
                button.SetTrial(trial);
            }
        }

        public override void TrialFeedback(bool correct, float duration)
        {

            // Writes to the first text component found under the screen, for example "X = 4".
            _robotUI.Screen.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = _currentTrial.Content + " = " + _currentTrial.Correct.Content;
            _robotUI.AnswerCorrectnessDisplay(correct, duration);
        }
    }
}

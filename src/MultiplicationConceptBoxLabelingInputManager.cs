/*
 * Sets up the robot panel for the box labeling trial. It keeps the screen cycling through each
 * trial item's quantity grid while flashing the background colors. The first answer press stops
 * the cycle and restores the screen's light color.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{ 
    public class MultiplicationConceptBoxLabelingInputManager : BaseWorldTaskInputManager
    {
        Coroutine BlinkingRoutine;
        public Color[] BlinkingColors;
        public GameObject InputPrefab;
        public GameObject ScreenPrefab;
        public override void Init(Trial trial)
        {
            base.Init(trial);
            _robotUI.Init(trial, false);
            _robotUI.InitInput(InputPrefab);
            _robotUI.InitScreen(ScreenPrefab);
            // Only the input content object is checked; its labeling input component, if present,
            // binds the buttons to the trial items.
            foreach (var input in new[] { _robotUI.Input.Content })
            {
                var factoryItemInput = input.GetComponent<MultiplicationConceptBoxLabelingRobotInput>();
                if (factoryItemInput != null)
                {
                    factoryItemInput.Init(trial);
                }
            }
            BlinkingRoutine = StartCoroutine(Blinking());
        }

        public IEnumerator Blinking()
        {
            if (BlinkingColors == null || BlinkingColors.Length == 0)
            {
                yield break;
            }
            var screen = _robotUI.Screen.Content.GetComponent<MultiplicationConceptBoxLabelingRobotScreen>();
            foreach (var item in _currentTrial.Items)
            {
                // One pass shows each item for BlinkingColors.Length × 0.75 s, so three items and
                // two colors give 4.5 s. The coroutine then yields itself to start over and ends
                // only when stopped.
                screen?.SetScreenGrid(item);
                foreach(var color in BlinkingColors)
                {
                    _robotUI.Screen.ScreenBackground.color = color;
                    yield return new WaitForSeconds(0.75f);
                }
            }
            yield return Blinking();
        }

        public void OnTrialAnswerInputButtonPressed()
        {
            if (BlinkingRoutine != null)
            {
                StopCoroutine(BlinkingRoutine);
                BlinkingRoutine = null;
                _robotUI.Screen.ScreenBackground.color = _robotUI.Screen.ScreenLightColor;
            }
        }
    }
}

/*
 * Drives the robot task panel as a whole. It sizes the screen and input areas from
 * RobotUISettings, slides the panel in and out from the right, and forwards trial items or prefabs
 * to its RobotWorldTaskInput and screen prefabs to its RobotWorldTaskScreen. The Init overloads
 * store the current trial, which is later passed to any input or screen content that gets created,
 * so Init with a trial should run before InitInput or InitScreen. A hide-trial button can take the
 * input area's place, and ResetInput switches back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    public class RobotWorldTaskUI : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        private Trial _currentTrial;

        public RectTransform ScreenRoot;
        public RobotWorldTaskScreen Screen;

        public RectTransform InputRoot;
        public RectTransform InputBackground;
        public RobotWorldTaskInput Input;

        public GameObject HideTrialButton;
        public Vector2 ScreenPositionPadding = new Vector2(20, 20);
        public Ease DisplayEaseType = Ease.InOutCubic;
        public Ease HideEaseType = Ease.InOutCubic;

        /// <summary>
        /// The defaults apply until Init(settings) is called; the off-screen position is derived
        /// from Width.
        /// </summary>
        private RobotUISettings _currentSettings = new RobotUISettings();
        private Vector2 _screenPosition;

        public void Init(RobotUISettings settings)
        {
            _currentSettings = settings;
            ScreenRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, settings.ScreenHeight);
            InputRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, settings.InputHeight);
            InputBackground.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, settings.InputHeight);
            var thisRect = GetComponent<RectTransform>();

            // Resting position: x is pulled in by the padding and y sits above the input area, so
            // padding (20, 20) with input height 240 gives (-20, 260).
            _screenPosition = new Vector2(-ScreenPositionPadding.x, _currentSettings.InputHeight + ScreenPositionPadding.y);

            thisRect.anchoredPosition = _screenPosition;
            thisRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, settings.Width);
        }

        // Implement ITrialInitialized contract
        public void DeInit()
        {
            _currentTrial = null;
            ResetInput();
        }

        public void ResetInput()
        {
            // With no hide-trial button assigned this does nothing, and the input's active state
            // stays as it is.
            if (HideTrialButton != null)
            {
                Input.gameObject.SetActive(true);
                HideTrialButton.SetActive(false);
            }
        }

        public void Init(Trial trial)
        {
            _currentTrial = trial;

            // List items will be self spawned
            ResetInput();
            // ITrialInitialized entry point: builds the input from all of the trial's items.
            InitInput(trial.Items);
        }

        /// <summary>
        /// When initInput is false the trial is only stored, and the items or a prefab are expected
        /// to arrive later through InitInput.
        /// </summary>
        public void Init(Trial trial, bool initInput = true)
        {
            // List items will be spawned by other objects
            ResetInput();
            _currentTrial = trial;
            
            if (initInput)
            {
                InitInput(trial.Items);
            }
        }

        public void InitInput(TrialItem[] items, int columns = -1)
        {
            ResetInput();
            
            if (columns < 0)
            {
                // Default layout: more than three items use two columns, otherwise one, so 4 items
                // give two columns of two.
                columns = (items.Length > 3 ? 2 : 1);
            }
            
            Input.Init(_currentTrial, items, columns);
        }

        public void InitInput(GameObject inputPrefab)
        {
            ResetInput();
            // Uses the trial stored by an earlier Init; before any Init, it passes null.
            Input.InitPrefab(_currentTrial,  inputPrefab);
        }

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            Vector2 off_screen_pos = GetRobotOffScreenPosition();

            var robotRectTransform = this.GetComponent<RectTransform>();
            // The panel is placed off-screen and activated before it tweens to its resting
            // position.
            robotRectTransform.anchoredPosition = off_screen_pos;
            robotRectTransform.DOAnchorPos(_screenPosition, transitionDuration).SetEase(DisplayEaseType);
            robotRectTransform.gameObject.SetActive(true);
            yield return new WaitForSeconds(transitionDuration);
        }


        private Vector2 GetRobotOffScreenPosition()
        {
            var robotWidth = _currentSettings.Width;
            // The resting x cancels out, so the off-screen x is exactly Width: with Width 200 the
            // panel sits at x 200, while y keeps its resting value.
            Vector2 off_screen_pos = _screenPosition + new Vector2(-_screenPosition.x + robotWidth, 0);
            return off_screen_pos;
        }

        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            Vector2 off_screen_pos = GetRobotOffScreenPosition();
            // The panel slides out but its object stays active.
            this.GetComponent<RectTransform>().DOAnchorPos(off_screen_pos, transitionDuration).SetEase(HideEaseType);

            yield return new WaitForSeconds(transitionDuration);
        }

        public void DisplayHideTrialButton()
        {
            if (HideTrialButton != null)
            {
                Input.gameObject.SetActive(false);
                HideTrialButton.SetActive(true);
            }
        }


        // Control the background of the Task Screen behind the face to indicate correctness status
        public void AnswerCorrectnessDisplay(bool correct, float duration)
        {
            StartCoroutine(Screen.AnswerCorrectnessDisplayRoutine(correct, duration));
        }
        
        public void InitScreen(GameObject screenPrefab)
        {
            // Old content is cleared even when screenPrefab is null, so passing null just empties
            // the screen.
            Screen.Clear();

            if (screenPrefab != null)
            {
                Screen.InitPrefab(_currentTrial, screenPrefab);
            }
        }

        public void KillTweens()
        {
            // Stops the slide tween and every tween owned by the input and the screen.
            this.GetComponent<RectTransform>().DOKill();
            Input.KillTweens();
            Screen.KillTweens();
        }
    }
}

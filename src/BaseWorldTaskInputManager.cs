/*
 * Input part of a world task that drives a RobotWorldTaskUI found on its parent object. Showing
 * and hiding open and close the robot's screen and input together, feedback goes to the robot's
 * correctness display, and all buttons under this object can be switched on or off at once. The
 * robot UI reference is looked up in Start, in Init and, if still missing, in Display. Each lookup
 * logs an error when the parent has none.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace WELVAZA
{
    public class BaseWorldTaskInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        public RobotWorldTaskUI RobotUI
        {
            get { return _robotUI; }
        }
        protected Trial _currentTrial;
        protected RobotWorldTaskUI _robotUI;

        public virtual void DeInit()
        {
            _currentTrial = null;
        }

        public void SetButtonsInteractable(bool interactable)
        {
            // Collects the buttons at call time, including any on this object, so buttons added
            // later are covered on the next call. The default overload skips inactive objects.
            Button[] buttons = GetComponentsInChildren<Button>();
            if (buttons != null)
            {
                foreach (var btn in buttons)
                {
                    if (btn != null)
                    {
                        btn.interactable = interactable;
                    }
                }
            }
        }

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            if (_robotUI == null)
            {
                _robotUI = transform.parent.gameObject.GetComponent<RobotWorldTaskUI>();
                if (_robotUI == null)
                {
                    Debug.LogError("No RobotUI found on WorldTaskInputManager parent!");
                }

            }

            // open lid of robot
            StartCoroutine(_robotUI.Screen.Display(transitionDuration));
            // The screen and the input open in parallel, and this routine ends when the input's
            // transition finishes.
            yield return StartCoroutine(_robotUI.Input.Display(transitionDuration));
        }

        public virtual IEnumerator Hide(float transitionDuration = 0.25f)
        {
            StartCoroutine(_robotUI.Screen.Hide(transitionDuration));
            yield return StartCoroutine(_robotUI.Input.Hide(transitionDuration));
        }

        public virtual void Init(Trial trial)
        {
            // Looked up here as well because Init runs right after Instantiate, before Unity has
            // called Start on the new object.
            _robotUI = transform.parent.gameObject.GetComponent<RobotWorldTaskUI>();
            if (_robotUI == null)
            {
                Debug.LogError("No RobotUI found on WorldTaskInputManager parent!");
            }
            _currentTrial = trial;
        }

        private void Start()
        {
            _robotUI = transform.parent.gameObject.GetComponent<RobotWorldTaskUI>();
            if (_robotUI == null)
            {
                Debug.LogError("No RobotUI found on WorldTaskInputManager parent!");
            }
        }

        public virtual void TrialFeedback(bool correct, float duration)
        {
            _robotUI.AnswerCorrectnessDisplay(correct, duration);
        }

        public void KillTweens()
        {
            if (_robotUI == null)
            {
                Debug.LogError("No RobotUI found on WorldTaskInputManager parent!");
                return;
            }
            _robotUI.KillTweens();
        }
    }
}

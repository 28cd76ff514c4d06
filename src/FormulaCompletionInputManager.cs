/*
 * Passes initialisation, enabling, disabling, teardown, tween stopping and show/hide transitions
 * to a numeric keypad input manager. OnAnswerInput and OnTrialAnswerRegistered do nothing here, so
 * keypad input is handled elsewhere.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using WELVAZA;
using UnityEngine;

namespace WELVAZA
{
    public class FormulaCompletionInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        private Trial _trial;
        public GameObject ItemButtonPrefab;
        public PhoneTrialNumPadInputManager numPadInputManager;

        private List<IItemButton> itemButtons = new List<IItemButton>();

        [Range(0f, 1f)]
        public float MaxDelayProportion = 0.5f;

        private Vector3 _minScale = Vector3.one * 0.001f;
        private Vector3 _maxScale = Vector3.one;
        public Ease EaseTypeDisplay = Ease.OutBack;
        public Ease EaseTypeHide = Ease.InBack;

        public void Init(Trial trial)
        {
            _trial = trial;
            // The keypad is set up with the same trial, so EnableButtons, Display and the other
            // calls act on buttons built for it.
            numPadInputManager.Init(trial);
        }

        public void EnableButtons(Trial trial)
        {
           numPadInputManager.EnableButtons(trial);
        }

        public void DisableButtons(Trial trial)
        {
          numPadInputManager.DisableButtons(trial);
        }

        public void DeInit()
        {
           numPadInputManager.DeInit();
        }

        public void OnAnswerInput(TrialItem item)
        {
        }

        // interface for PhoneTransition
        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // The keypad's transition runs as a coroutine on this component and is awaited, so the
            // caller's wait includes the keypad's whole transition.
            yield return StartCoroutine(numPadInputManager.Display(transitionDuration));
        }

        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            yield return StartCoroutine(numPadInputManager.Hide(transitionDuration));
        }

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
        }

        /// <summary>
        /// Stops the keypad's tweens; this class has no tweens of its own.
        /// </summary>
        public void KillTweens()
        {
            numPadInputManager.KillTweens();
        }
    }
}

/*
 * Forwards every phone-transition and enable/disable call to the numeric pad manager, so the pad
 * alone handles input for this task; answer notifications are accepted and ignored.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WELVAZA;

namespace WELVAZA
{
    public class DiceUnitFormulaCompletionInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        private Trial _trial;
        private List<IItemButton> itemButtons = new List<IItemButton>();

        public GameObject ItemButtonPrefab;
        public PhoneTrialNumPadInputManager numPadInputManager;

        #region TransitionVariables
        [Range(0, 1)]
        public float MaxDelayProportion = 0.5f;

        public Ease EaseTypeDisplay;
        public Ease EaseTypeHide;

        private Vector3 _minScale = 0.001f * Vector3.one;
        private Vector3 _maxScale = Vector3.one;
        #endregion

        public void Init(Trial trial)
        {
            _trial = trial;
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

        /// <summary>
        /// Does nothing; unlike the quantity task's input manager, no buttons are disabled per
        /// answer here.
        /// </summary>
        public void OnAnswerInput(TrialItem item) { }

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // Running the pad's coroutine on this component and yielding on it makes the caller
            // wait until the pad's transition finishes.
            yield return StartCoroutine(numPadInputManager.Display(transitionDuration));
        }

        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            yield return StartCoroutine(numPadInputManager.Hide(transitionDuration));
        }

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct) { }

        /// <summary>
        /// The tweens belong to the pad, so killing them is passed on too.
        /// </summary>
        public void KillTweens()
        {
            numPadInputManager.KillTweens();
        }
    }
}

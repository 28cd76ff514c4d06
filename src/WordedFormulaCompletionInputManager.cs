/*
 * Wraps a numeric keypad input manager. Init, enabling and disabling buttons, teardown, killing
 * tweens, and the Display and Hide transitions are all passed straight through to it. Init also
 * stores the trial, and the two answer callbacks do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace WELVAZA
{
    public class WordedFormulaCompletionInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        private Trial _trial;

        private List<IItemButton> itemButtons = new List<IItemButton>();

        [Range(0, 1)] public float MaxDelayProportion = .5f;

        private Vector3 _minScale = Vector3.one * 0.001f;
        private Vector3 _maxScale = Vector3.one;

        public GameObject ItemButtonPrefab;

        public PhoneTrialNumPadInputManager numPadInputManager;

        public Ease EaseTypeDisplay = Ease.InBack;
        public Ease EaseTypeHide = Ease.OutBack;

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

        public void OnAnswerInput(TrialItem item)
        {
        }

        /// <summary>
        /// The keypad's coroutine runs through this object's StartCoroutine and is waited on. It is
        /// owned by this MonoBehaviour, so disabling this object stops it.
        /// </summary>
        public IEnumerator Display(float transitionDuration = .25f)
        {
            yield return StartCoroutine(numPadInputManager.Display(transitionDuration));
        }

        /// <summary>
        /// Waits for the keypad's hide transition in the same way Display does.
        /// </summary>
        public IEnumerator Hide(float transitionDuration = .25f)
        {
            yield return StartCoroutine(numPadInputManager.Hide(transitionDuration));
        }

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
        }
        
        public void KillTweens()
        {
            numPadInputManager.KillTweens();
        }
    }
}

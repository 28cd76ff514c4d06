/*
 * Wraps a number-pad input manager, passing set-up, enabling, transitions and teardown through to
 * it, and adds a force-correct mode. ForceCorrect hides the number pad and shows a single
 * ItemButton set to the correct item, and OnForcedCorrectAnswerInput then colours that button as
 * correct and disables it. Answer input and answer registration callbacks do nothing here.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ease = DG.Tweening.Ease;

namespace WELVAZA
{
    public class SSpXYZInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition, ITrialInputForceCorrect
    {
        private List<IItemButton> itemButtons = new List<IItemButton>();
        private Trial _trial;

        public GameObject ItemButtonPrefab;
        [Range(0, 1)] public float MaxDelayProportion = 0.5f;

        private Vector3 _minScale = Vector3.one * 0.001f;
        private Vector3 _maxScale = Vector3.one;
        public PhoneTrialNumPadInputManager numPadInputManager;
        public ItemButton ForceCorrectItemButton;
        public Ease EaseTypeDisplay;
        public Ease EaseTypeHide;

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
        
        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // Waits until the number pad's own display coroutine has finished.
            yield return StartCoroutine(numPadInputManager.Display(transitionDuration));
        }
        
        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            // The force-correct button's hide runs alongside the number pad's and is not waited
            // on; only the number pad's hide decides when this coroutine ends.
            var forceCorrectPhoneTransition = ForceCorrectItemButton != null ? ForceCorrectItemButton.GetComponent<IPhoneTransition>() : null;
            if (forceCorrectPhoneTransition != null)
            {
                StartCoroutine(forceCorrectPhoneTransition.Hide(transitionDuration));
            }
            
            yield return StartCoroutine(numPadInputManager.Hide(transitionDuration));
        }
        
        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            
        }

        public bool ForceCorrect(Trial trial, TrialAnswer answer)
        {
            // Without a force-correct button nothing changes and false is returned.
            if (ForceCorrectItemButton == null)
            {
                return false;
            }

            ForceCorrectItemButton.gameObject.SetActive(true);
            ForceCorrectItemButton.Init(trial.Correct, trial);
            numPadInputManager.gameObject.SetActive(false);
            
            return true;
        }

        public void OnForcedCorrectAnswerInput(Trial trial)
        {
            // Requires ForceCorrectItemButton to be assigned; the colouring is skipped if the
            // button has no TrialFeedbackColoring.
            ForceCorrectItemButton.GetComponent<TrialFeedbackColoring>()?.ColorObjects(true);
            ForceCorrectItemButton.Disable();
        }

        public void KillTweens()
        {
            numPadInputManager.KillTweens();
        }
    }
}

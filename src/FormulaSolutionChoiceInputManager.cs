/*
 * Creates one text answer button per trial item, in shuffled order, and keeps them in a list that
 * all methods share. Init must run before Display and leaves the buttons disabled at near-zero
 * scale. Display grows them with staggered random delays, Hide shrinks them, and DeInit stops
 * tweens and destroys them. After an answer, only the chosen button is colored for feedback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using WELVAZA;
using UnityEngine;



namespace WELVAZA
{
    public class FormulaSolutionChoiceInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        private Trial _trial;
        public GameObject ItemButtonPrefab;

        /// <summary>
        /// Init fills this list and DeInit clears it; a second Init without DeInit adds more
        /// buttons.
        /// </summary>
        private List<IItemButton> itemButtons = new List<IItemButton>();

        /// <summary>
        /// Share of each transition used as the random delay window; the remainder is the tween
        /// length, so every tween ends within the transition.
        /// </summary>
        [Range(0f, 1f)]
        public float MaxDelayProportion = 0.5f;

        public Ease EaseTypeDisplay = Ease.OutBack;
        public Ease EaseTypeHide = Ease.InBack;

        /// <summary>
        /// Scale for hidden buttons, used after Init and by Hide.
        /// </summary>
        private Vector3 _minScale = Vector3.one * 0.001f;
        private Vector3 _maxScale = Vector3.one;

        public void Init(Trial trial)
        {
            _trial = trial;

            // Random sort keys shuffle the items, so the button order varies per trial.
            System.Random random = new System.Random();
            foreach (TrialItem item in trial.Items.OrderBy(x => random.Next()).ToArray())
            {
                GameObject itemButtonObject = Instantiate(ItemButtonPrefab, this.transform);
                IItemButton itemButton = itemButtonObject.GetComponent<IItemButton>();

                // A prefab without an IItemButton stops creating buttons; those already made stay
                // in the list.
                if (itemButton == null)
                {
                    Debug.LogError("ItemButton component missing on ItemButtonObject.");
                    return;
                }

                itemButton.Init(item, trial);
                // Buttons start disabled and shrunk until EnableButtons and Display run.
                itemButton.Disable();
                itemButtons.Add(itemButton);
                itemButtonObject.transform.localScale = _minScale;

            }
        }

        public void EnableButtons(Trial trial)
        {
            foreach (IItemButton itemButton in itemButtons)
            {
                itemButton.Enable();
            }
        }

        public void DisableButtons(Trial trial)
        {
            foreach (IItemButton itemButton in itemButtons)
            {
                itemButton.Disable();
            }
        }

        public void DeInit()
        {
            // Tweens are stopped before destroying so none keeps running on a destroyed transform.
            KillTweens();

            foreach (IItemButton itemButton in itemButtons)
            {
                Destroy(itemButton.gameObject);
            }
            itemButtons.Clear();
        }


        /// <summary>
        /// Any answer input disables every button, so only the first pick counts.
        /// </summary>
        public void OnAnswerInput(TrialItem item)
        {
            foreach (IItemButton itemButton in itemButtons)
            {
                itemButton.Disable();
            }
        }

        // interface for PhoneTransition
        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // Example: 0.25 s with proportion 0.5 gives delays up to 0.125 s and 0.125 s tweens.
            float tweenDuration = transitionDuration * MaxDelayProportion;
            float transitionDurationRest = transitionDuration - tweenDuration;

            foreach (IItemButton itemButton in itemButtons)
            {
                // Each button's random delay staggers the pop-in; the coroutine waits the full
                // transition.
                itemButton.transform.DOScale(_maxScale, transitionDurationRest).SetEase(EaseTypeDisplay).SetDelay(UnityEngine.Random.Range(0f, tweenDuration));

            }
            yield return new WaitForSeconds(transitionDuration);
        }

        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            float tweenDuration = transitionDuration * MaxDelayProportion;
            float transitionDurationRest = transitionDuration - tweenDuration;

            foreach (IItemButton itemButton in itemButtons)
            {
                itemButton.transform.DOScale(_minScale, transitionDurationRest).SetEase(EaseTypeHide).SetDelay(UnityEngine.Random.Range(0f, tweenDuration));

            }
            yield return new WaitForSeconds(transitionDuration);
        }

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            foreach (IItemButton itemButton in itemButtons)
            {
                // A null answer or input compares as null. The first button holding the latest
                // input is colored and the method returns; a button without TrialFeedbackColoring
                // is left uncolored.
                if (answer?.LatestInput?.Item == itemButton.Item)
                {
                    var trialFeedbackColoring = itemButton.gameObject.GetComponent<TrialFeedbackColoring>();
                    if (trialFeedbackColoring == null)
                        return;

                    trialFeedbackColoring.ColorObjects(correct);
                    return;
                }
            }
        }



        /// <summary>
        /// Stops running scale tweens on every button; DeInit calls this first.
        /// </summary>
        public void KillTweens()
        {
            foreach (IItemButton itemButton in itemButtons)
            {
                itemButton.transform.DOKill();
            }
        }
    }

}

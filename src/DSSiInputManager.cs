/*
 * Creates one text answer button per trial item, in shuffled order, and keeps them in a list that
 * every method works on. Init must come first and leaves each button disabled at near-zero scale.
 * Display grows the buttons with staggered random delays, Hide shrinks them, and DeInit stops
 * tweens and destroys the buttons. After an answer, the chosen button is colored; ForceCorrect
 * marks the correct button, colors a wrong pick as incorrect, disables the other buttons, and can
 * switch the correct DSSiItemButton's click to another event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using WELVAZA;
using TMPro;
using UnityEngine;



namespace WELVAZA
{
    public class DSSiInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition, ITrialInputForceCorrect
    {
        private Trial _trial;
        public GameObject ItemButtonPrefab;

        /// <summary>
        /// Filled by Init and emptied by DeInit; every other method works on its current contents.
        /// </summary>
        private List<IItemButton> itemButtons = new List<IItemButton>();

        /// <summary>
        /// Part of each transition used as the random delay window. The remainder is the tween
        /// length, so delay plus tween never goes past the transition.
        /// </summary>
        [Range(0f, 1f)]
        public float MaxDelayProportion = 0.5f;

        public Ease EaseTypeDisplay = Ease.OutBack;
        public Ease EaseTypeHide = Ease.InBack;

        /// <summary>
        /// Scale buttons start at after Init and go back to on Hide.
        /// </summary>
        private Vector3 _minScale = Vector3.one * 0.001f;
        private Vector3 _maxScale = Vector3.one;
        /// <summary>
        /// If set, ForceCorrect puts this event on the correct button, so its next click raises it.
        /// </summary>
        public GameEvent ForcedCorrectAnswerInputEvent;

        public void Init(Trial trial)
        {
            _trial = trial;

            System.Random random = new System.Random();
            // Sorting by random keys shuffles the items, so the button order changes from trial to
            // trial.
            foreach (TrialItem item in trial.Items.OrderBy(x => random.Next()).ToArray())
            {
                GameObject itemButtonObject = Instantiate(ItemButtonPrefab, this.transform);
                IItemButton itemButton = itemButtonObject.GetComponent<IItemButton>();

                // If the prefab lacks an IItemButton, an error is logged and no more buttons are
                // created; earlier ones stay in the list.
                if (itemButton == null)
                {
                    Debug.LogError("ItemButton component missing on ItemButtonObject.");
                    return;
                }

                itemButton.Init(item, trial);
                // Buttons start disabled and tiny; EnableButtons and Display make them usable and
                // visible.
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
            // Stopping tweens first keeps a running tween from touching a destroyed transform.
            KillTweens();

            foreach (IItemButton itemButton in itemButtons)
            {
                Destroy(itemButton.gameObject);
            }
            itemButtons.Clear();
        }


        /// <summary>
        /// Disables every button after any answer input, so only one pick counts.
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
            // Example: 0.25 s with proportion 0.5 gives delays of up to 0.125 s and tweens of
            // 0.125 s.
            float tweenDuration = transitionDuration * MaxDelayProportion;
            float transitionDurationRest = transitionDuration - tweenDuration;

            foreach (IItemButton itemButton in itemButtons)
            {
                // A separate random delay for each button staggers the scale-up; the coroutine
                // then waits the full transition.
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
                // Finds the button that holds the latest input; a null answer or input compares as
                // null. Only the first match is colored, and the method returns even when that
                // button has no TrialFeedbackColoring.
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
        /// The correct button is colored as correct and may get ForcedCorrectAnswerInputEvent. Each
        /// other button is disabled, and the latest pick is first colored as incorrect if it was
        /// one of them. The result is true in every case.
        /// </summary>
        public bool ForceCorrect(Trial trial, TrialAnswer answer)
        {
            foreach (IItemButton itemButton in itemButtons)
            {
                if (trial.Correct == itemButton.Item)
                    {
                        var trialFeedbackColoring = itemButton.gameObject.GetComponent<TrialFeedbackColoring>();
                        trialFeedbackColoring?.ColorObjects(true);
                        if (ForcedCorrectAnswerInputEvent != null)
                        {
                            var dssiItemButton = itemButton.gameObject.GetComponent<DSSiItemButton>();
                            if (dssiItemButton != null)
                            {
                                dssiItemButton.AnswerInputEvent = ForcedCorrectAnswerInputEvent;
                            }
                        }
                    }
                else
                    {
                        // Reads answer.LatestInput.Item without null checks.
                        if (answer.LatestInput.Item == itemButton.Item)
                            itemButton.gameObject.GetComponent<TrialFeedbackColoring>()?.ColorObjects(false);
                        itemButton.Disable();
                    }
                    
                
            }
            return true;
        }

        /// <summary>
        /// Stops scale tweens on every button in the list.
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

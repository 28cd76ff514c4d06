/*
 * Creates one button per trial item in random order, starts each disabled and shrunk almost to
 * nothing, and tweens them in and out by scale for phone transitions. After an answer it disables
 * every button and tints the picked one by correctness. ForceCorrect marks the right button,
 * reroutes its click to a separate event and disables the rest. DeInit kills tweens before
 * destroying the buttons it owns.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELVAZA;

namespace WELVAZA
{
    public class DQSInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition, ITrialInputForceCorrect
    {
        private Trial _trial;
        /// <summary>
        /// This list owns the buttons Init creates; DeInit destroys their objects and empties it,
        /// so a later Init starts from an empty set.
        /// </summary>
        private List<IItemButton> itemButtons = new List<IItemButton>();

        public GameObject ItemButtonPrefab;

        public GameEvent ForcedCorrectAnswerInputEvent;

        #region TransitionVariables
        /// <summary>
        /// Share of the transition used as a random start-delay window; the rest is the tween
        /// length. With 0.5 and 0.25 s, delays fall between 0 and 0.125 s and each tween runs 0.125
        /// s, so every button finishes by 0.25 s.
        /// </summary>
        [Range(0, 1)]
        public float MaxDelayProportion = 0.5f;

        public Ease EaseTypeDisplay;
        public Ease EaseTypeHide;

        /// <summary>
        /// Buttons start at this near-zero scale and Hide shrinks them back to it.
        /// </summary>
        private Vector3 _minScale = 0.001f * Vector3.one;
        private Vector3 _maxScale = Vector3.one;
        #endregion

        public void Init(Trial trial)
        {
            _trial = trial;

            System.Random random = new System.Random();

            // Shuffle input buttons randomly so place order is random
            List<TrialItem> orderedTrialItems = trial.Items.OrderBy(x => random.Next()).ToArray().ToList();

            foreach (var item in orderedTrialItems)
            {
                var itemButtonObject = Instantiate(ItemButtonPrefab, this.transform);
                var itemButton = itemButtonObject.GetComponent<IItemButton>();
                // A prefab without an IItemButton logs an error and ends Init, leaving the buttons
                // made so far in the list.
                if (itemButton == null)
                {
                    Debug.LogError("ItemButton component missing on ItemButtonObject.");
                    return;
                }
                itemButton.Init(item, trial);

                itemButton.Disable();


                itemButtons.Add(itemButton);

                itemButtonObject.transform.localScale = _minScale;
            }
        }

        public void EnableButtons(Trial trial)
        {
            foreach (var itemButtonObject in itemButtons)
            {
                itemButtonObject.Enable();
            }
        }

        public void DisableButtons(Trial trial)
        {
            foreach (var itemButtonObject in itemButtons)
            {
                itemButtonObject.Disable();
            }
        }

        public void DeInit()
        {
            KillTweens();

            foreach (var itemButtonObject in itemButtons)
            {
                Destroy(itemButtonObject.gameObject);
            }
            itemButtons.Clear();
        }

        /// <summary>
        /// Any answer disables all buttons, so a trial takes a single click; the item argument is
        /// not used.
        /// </summary>
        public void OnAnswerInput(TrialItem item)
        {
            foreach (var itemButtonObject in itemButtons)
            {
                itemButtonObject.Disable();
            }
        }

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            float scaleDuration = transitionDuration * MaxDelayProportion;
            float moveDuration = transitionDuration - scaleDuration;

            foreach (var itemButton in itemButtons)
            {
                // Each button gets its own random delay, so they appear staggered rather than
                // together.
                itemButton.transform.DOScale(_maxScale, moveDuration).SetEase(EaseTypeDisplay).SetDelay(Random.Range(0, scaleDuration));
            }
            // Waits the full duration so a caller yielding on this resumes only after the latest
            // possible tween has ended.
            yield return new WaitForSeconds(transitionDuration);
        }

        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            float scaleDuration = transitionDuration * MaxDelayProportion;
            float moveDuration = transitionDuration - scaleDuration;

            foreach (var itemButton in itemButtons)
            {
                itemButton.transform.DOScale(_minScale, moveDuration).SetEase(EaseTypeHide).SetDelay(Random.Range(0, scaleDuration));
            }
            yield return new WaitForSeconds(transitionDuration);
        }

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            foreach (var itemButtonObject in itemButtons)
            {
                // Only the button whose item matches the latest input is tinted; the method
                // returns after the first match, and a button without TrialFeedbackColoring stays
                // uncolored.
                if (answer?.LatestInput?.Item == itemButtonObject.Item)
                {
                    var colors = itemButtonObject.gameObject.GetComponent<TrialFeedbackColoring>();
                    if(colors == null)
                    {
                        return;
                    }
                    colors.ColorObjects(correct);
                    return;
                }
            }

            
        }

        /// <summary>
        /// Always returns true. The correct button is tinted as correct and, when
        /// ForcedCorrectAnswerInputEvent is set, its click now raises that event; its enabled state
        /// is untouched. Every other button is disabled, and the one matching the latest input is
        /// tinted as wrong.
        /// </summary>
        public bool ForceCorrect(Trial trial, TrialAnswer answer)
        {
            foreach (var itemButtonObject in itemButtons)
            {
                if (trial.Correct == itemButtonObject.Item)
                {
                    itemButtonObject.gameObject.GetComponent<TrialFeedbackColoring>()?.ColorObjects(true);
                    
                    if (ForcedCorrectAnswerInputEvent != null)
                    {
                        DQSItemButton dqsItemButton = itemButtonObject.gameObject.GetComponent<DQSItemButton>();
                        if (dqsItemButton != null)
                        {
                            dqsItemButton.AnswerInputEvent = ForcedCorrectAnswerInputEvent;
                        }
                    }
                }
                else
                {
                    if (answer.LatestInput.Item == itemButtonObject.Item)
                    {
                        itemButtonObject.gameObject.GetComponent<TrialFeedbackColoring>()?.ColorObjects(false);
                    }

                    itemButtonObject.Disable();
                }
            }
            return true;
        }

        /// <summary>
        /// Stops scale tweens on every button; DeInit calls it first so no tween keeps running on a
        /// destroyed transform.
        /// </summary>
        public void KillTweens()
        {
            foreach (var itemButtonObject in itemButtons)
            {
                itemButtonObject.transform.DOKill();
            }
        }
    }
}

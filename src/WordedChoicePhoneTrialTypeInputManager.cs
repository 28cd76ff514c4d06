/*
 * Manages shuffled answer buttons for a worded choice trial. Init spawns one disabled,
 * near-zero-scale button per item in random order. Display and Hide tween the buttons with random
 * delays, and any answer input disables them all. A registered answer colours the chosen button by
 * correctness. ForceCorrect marks the correct button as correct and can redirect its click to
 * ForcedCorrectAnswerInputEvent. It disables every other button and colours the user's wrong
 * choice as incorrect. DeInit kills tweens, destroys the buttons and clears the list.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace WELVAZA
{ 
    public class WordedChoicePhoneTrialTypeInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition, ITrialInputForceCorrect
    {
        private Trial _trial;

        public GameObject ItemButtonPrefab;

        /// <summary>
        /// Filled by Init and emptied by DeInit; every other method iterates it.
        /// </summary>
        private List<IItemButton> itemButtons = new List<IItemButton>();

        private Vector3 _minScale = Vector3.one * 0.001f;
        private Vector3 _maxScale = Vector3.one;

        [Range(0, 1f)]
        public float MaxDelayProportion = 0.5f;

        public Ease EaseTypeDisplay;

        public Ease EaseTypeHide;

        /// <summary>
        /// Optional; when set, ForceCorrect puts it on the correct button in place of its normal
        /// answer event.
        /// </summary>
        public GameEvent ForcedCorrectAnswerInputEvent;

        public void Init(Trial trial)
        {
            _trial = trial;
            System.Random random = new System.Random();
            // A random key per item shuffles the buttons on every Init.
            foreach (var item in trial.Items.OrderBy(x => random.Next()).ToArray())
            {
                GameObject gameObjItem = Instantiate(ItemButtonPrefab, transform);

                var itemButton = gameObjItem.GetComponent<IItemButton>();
                // A prefab without IItemButton logs and stops; buttons added before stay in the
                // list.
                if (itemButton == null)
                {
                    Debug.LogError("ItemButton component missing on ItemButtonObject.");
                    return;
                }
                itemButton.Init(item, trial);
                itemButton.Disable();

                itemButtons.Add(itemButton);

                gameObjItem.transform.localScale = _minScale;
            }
        }

        public void EnableButtons(Trial trial)
        {
            foreach (var but in itemButtons)
            {
                but.Enable();
            }
        }

        public void DisableButtons(Trial trial)
        {
            foreach (var but in itemButtons)
            {
                but.Disable();
            }
        }

        public void DeInit()
        {
            KillTweens();
            foreach (var but in itemButtons)
            {
                Destroy(but.gameObject);
            }
            itemButtons.Clear();
        }

        public void OnAnswerInput(TrialItem item)
        {
            foreach (var but in itemButtons)
            {
                but.Disable();
            }
        }

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // With duration 0.25 and proportion 0.5, delays reach 0.125 and tweens last 0.125, so
            // all buttons finish by the wait's end.
            float maxDelay = transitionDuration * MaxDelayProportion;
            float tweenDuration = transitionDuration - maxDelay;

            foreach (var but in itemButtons)
            {
                but.transform.DOScale(_maxScale, tweenDuration).SetEase(EaseTypeDisplay).SetDelay(UnityEngine.Random.Range(0f, maxDelay));
            }
            yield return new WaitForSeconds(transitionDuration);
        }


        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            float maxDelay = transitionDuration * MaxDelayProportion;
            float tweenDuration = transitionDuration - maxDelay;

            foreach (var but in itemButtons)
            {
                but.transform.DOScale(_minScale, tweenDuration).SetEase(EaseTypeHide).SetDelay(UnityEngine.Random.Range(0f, maxDelay));
            }
            yield return new WaitForSeconds(transitionDuration);
        }

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            foreach (var but in itemButtons)
            {
                // Matched by reference; only the first match is coloured, and nothing happens
                // without a TrialFeedbackColoring.
                if (answer?.LatestInput?.Item == but.Item)
                {
                    var trialFeedbackColoring = but.gameObject.GetComponent<TrialFeedbackColoring>();
                    if (trialFeedbackColoring == null)
                    {
                        break;
                    }
                    trialFeedbackColoring.ColorObjects(correct);
                    break;
                }
            }
        }

        /// <summary>
        /// Always returns true; callers get no signal about whether a correct button was found.
        /// </summary>
        public bool ForceCorrect(Trial trial, TrialAnswer answer)
        {
            foreach (var button in itemButtons)
            {
                // The correct button's enabled state is left unchanged, so if enabled it stays
                // clickable for the forced answer.
                if (trial.Correct == button.Item)
                {
                    var trailFeedbackColoring = button.gameObject.GetComponent<TrialFeedbackColoring>();
                    trailFeedbackColoring?.ColorObjects(true);

                    if (ForcedCorrectAnswerInputEvent != null)
                    {
                        // Only this button type exposes AnswerInputEvent for reassignment; other
                        // IItemButton types keep their event.
                        var userItem = button.gameObject.GetComponent<WordedChoicePhoneTrialTypeItemButton>();
                        if (userItem != null)
                        {
                            userItem.AnswerInputEvent = ForcedCorrectAnswerInputEvent;
                        }
                    }
                }
                else
                {
                    // Only the user's latest pick is coloured incorrect; every non-correct button
                    // is disabled either way.
                    if (answer.LatestInput.Item == button.Item)
                    {
                        var trailFeedbackColoring = button.gameObject.GetComponent<TrialFeedbackColoring>();
                        trailFeedbackColoring?.ColorObjects(false);
                    }
                    button.Disable();
                }
            }
            return true;
        }

        /// <summary>
        /// Stops running scale tweens; DeInit calls this before destroying the buttons.
        /// </summary>
        public void KillTweens()
        {
            foreach (var but in itemButtons)
            {
                but.transform.DOKill();
            }
        }
    }
}

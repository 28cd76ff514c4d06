/*
 * Input panel for a choice step. Init spawns one disabled, near-invisible button per trial item in
 * random order, and every other method works on that list. Buttons are enabled and disabled
 * together, and any answer input disables all of them. Display and Hide scale the buttons with a
 * random delay each, then wait out the full duration. A registered answer colours the chosen
 * button by correctness. DeInit kills tweens, destroys the buttons and clears the list, so Init
 * can run again.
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
    public class UnitsFormulaRecognitionInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        private Trial _trial;

        public GameObject ItemButtonPrefab;

        /// <summary>
        /// Filled by Init, emptied only by DeInit.
        /// </summary>
        private List<IItemButton> itemButtons = new List<IItemButton>();

        /// <summary>
        /// A tiny non-zero scale keeps buttons hidden before Display.
        /// </summary>
        private Vector3 _minScale = Vector3.one * 0.001f;
        private Vector3 _maxScale = Vector3.one;

        /// <summary>
        /// Share of each transition used for random start delays.
        /// </summary>
        [Range(0, 1f)]
        public float MaxDelayProportion = 0.5f;

        public Ease EaseTypeDisplay;

        public Ease EaseTypeHide;

        public void Init(Trial trial)
        {
            _trial = trial;
            System.Random random = new System.Random();
            // A fresh random key per item shuffles the order each time Init runs.
            foreach (var item in trial.Items.OrderBy(x => random.Next()).ToArray())
            {
                GameObject gameObjItem = Instantiate(ItemButtonPrefab, transform);

                var itemButton = gameObjItem.GetComponent<IItemButton>();
                // A prefab without IItemButton logs and stops; earlier buttons stay in the list.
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
            // every button finishes by 0.25, matching the wait.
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
                // Items are matched by reference; only the first match is coloured, and nothing
                // happens if it has no TrialFeedbackColoring.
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

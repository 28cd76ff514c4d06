/*
 * Creates one answer button per trial item under this transform, in shuffled order, and manages
 * their input, their scale transitions and their feedback colors through one shared list. Init
 * works in two passes: it first creates, disables and shrinks every button, then rebuilds the
 * layout, and only then gives each button its item, pairing itemButtons[i] with items[i]. DeInit
 * kills the tweens and destroys the buttons. Init only appends, so DeInit has to come before the
 * next Init.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine.UI;

namespace WELVAZA
{
    /*
     * This Class is used to render the multiple choice answer Buttons and to
     * assign the correct GameObject/MonoBehaviour to each MCAnswer
     */
    public class MSQiInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition, ITrialInputForceCorrect
    {
        private Trial _trial;
        private System.Collections.Generic.List<IItemButton> itemButtons = new System.Collections.Generic.List<IItemButton>();
        public GameObject ItemButtonPrefab;
        [Range(0.0f, 1.0f)]
        public float MaxDelayProportion = 0.5f;

        public Ease EaseTypeDisplay = Ease.OutCirc;
        public Ease EaseTypeHide = Ease.InCirc;
        public GameEvent ForcedCorrectAnswerInputEvent; 

        private Vector3 _minScale = Vector3.one * .001f;
        private Vector3 _maxScale = Vector3.one;
        
        public void Init(Trial trial)
        {
            _trial = trial;
            System.Random random = new System.Random();
            // The shuffled order is kept in a local array because the second loop pairs items with
            // buttons by index.
            var items = trial.Items.OrderBy(x => random.Next()).ToArray();
            
            foreach (var item in items)
            {
                GameObject itemButtonObject = Instantiate(ItemButtonPrefab, transform);
                var itemButton = itemButtonObject.GetComponent<IItemButton>();
                if (itemButton == null)
                {
                    Debug.LogError("ItemButton component missing on ItemButtonObject.");
                    // Returning here also skips the layout rebuild and the second loop, so none of
                    // the buttons created so far receive an item.
                    return;
                }

                // Buttons start disabled and tiny until EnableButtons and Display run.
                itemButton.Disable();
                itemButtons.Add(itemButton);
                itemButtonObject.transform.localScale = _minScale;
            }
            
            // Here we need to update the layout, else we will get a texture allocation error
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            // Index pairing works because buttons were added in the same order as the items; with
            // three items, the button at index 1 gets items[1].
            for (var i = 0; i < itemButtons.Count; i++)
            {
                itemButtons[i].Init(items[i], trial);
            }
        }

        public void EnableButtons(Trial trial)
        {
            foreach (var button in itemButtons)
            {
                button.Enable();
            }
        }

        public void DisableButtons(Trial trial)
        {
            foreach (var button in itemButtons)
            {
                button.Disable();
            }
        }

        /***
         * This function will remove all specific GameObjects required by the MCAnswers and finally will reset
         * the complete answer container.
         */
        public void DeInit()
        {
            KillTweens();
            foreach (var itemButton in itemButtons)
            {
               Destroy(itemButton.gameObject);
            }
            itemButtons.Clear();
        }

        /// <summary>
        /// Any single input disables all buttons until EnableButtons runs again.
        /// </summary>
        public void OnAnswerInput(TrialItem item)
        {
            foreach (var itemButton in itemButtons)
            {
                itemButton.Disable();
            }
        }

        /***
         * This function is animating the internal MCAnswers (Buttons)
         */
        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // With 0.25 s and a proportion of 0.5, random delays of up to 0.125 s plus tweens of
            // 0.125 s all end by 0.25 s, when the wait ends.
            var maxTransitionTime = transitionDuration * MaxDelayProportion;
            var scaleWaitTime = transitionDuration - maxTransitionTime;
            foreach (var itemButton in itemButtons)
            {
                itemButton.transform.DOScale(_maxScale, scaleWaitTime).SetEase(EaseTypeDisplay).SetDelay(Random.Range(0f, maxTransitionTime));
            }
            yield return new WaitForSeconds(transitionDuration);
        }

        /***
         * This function is animating the internal MCAnswers (Buttons)
         */
        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            // Same split as Display, shrinking to _minScale with the hide ease.
            var maxTransitionTime = transitionDuration * MaxDelayProportion;
            var scaleWaitTime = transitionDuration - maxTransitionTime;
            foreach (var itemButton in itemButtons)
            {
                itemButton.transform.DOScale(_minScale, scaleWaitTime).SetEase(EaseTypeHide).SetDelay(Random.Range(0f, maxTransitionTime));
            }
            yield return new WaitForSeconds(transitionDuration);
        }

        /// <summary>
        /// Colors the first button whose item equals the latest input's item and then returns, even
        /// if that button has no TrialFeedbackColoring.
        /// </summary>
        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            foreach (var itemButton in itemButtons)
            {
                if (answer?.LatestInput?.Item == itemButton.Item)
                {
                    var trialFeedbackColoring = itemButton.gameObject.GetComponent<TrialFeedbackColoring>();
                    if (trialFeedbackColoring == null)
                    {
                        return;
                    }
                    trialFeedbackColoring.ColorObjects(correct);
                    return;
                }
            }
        }
        
        /// <summary>
        /// The correct button is colored, stays enabled, and has its clicks sent to
        /// ForcedCorrectAnswerInputEvent when that event is set and the button is an
        /// MSQiItemButton. All other buttons are disabled, and the one the user chose is colored as
        /// wrong. answer.LatestInput must be non-null here, and the method returns true in every
        /// case.
        /// </summary>
        public bool ForceCorrect(Trial trial, TrialAnswer answer)
        {
            // Correct answer: color it and route its input to the forced-correct event
            foreach (var itemButton in itemButtons)
            {
                if (trial.Correct == itemButton.Item) 
                {
                    itemButton.gameObject.GetComponent<TrialFeedbackColoring>()?.ColorObjects(correct: true);
                    if (ForcedCorrectAnswerInputEvent != null)
                    {
                        var itemBtn = itemButton.gameObject.GetComponent<MSQiItemButton>();
                        if (itemBtn != null)
                        {
                            itemBtn.AnswerInputEvent = ForcedCorrectAnswerInputEvent;
                        }
                    }
                }
                else // Incorrect answer: color the given answer and disable the button
                {
                    if (answer.LatestInput.Item == itemButton.Item)
                    {
                        itemButton.gameObject.GetComponent<TrialFeedbackColoring>()?.ColorObjects(correct: false);
                    }

                    itemButton.Disable();
                }
            }
            return true; 
        }
        
        /// <summary>
        /// Stops every tween on the button transforms; DeInit calls it before destroying them.
        /// </summary>
        public void KillTweens()
        {
            foreach (var itemButton in itemButtons)
            {
                itemButton.transform.DOKill();
            }
        }
    }
}

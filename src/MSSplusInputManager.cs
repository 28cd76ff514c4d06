/*
 * Creates an answer button for each trial item in random order, tweens the buttons' scale for show
 * and hide transitions with staggered starts, and colours buttons to give answer feedback. Init
 * leaves them disabled at near-zero scale, Display grows them, EnableButtons makes them clickable,
 * and any answer input disables them all. Feedback and force-correct match buttons against the
 * answer's latest input or the trial's correct item. DeInit kills tweens and destroys the buttons;
 * it has to run before the next Init, since Init only adds to the shared list.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Ease = DG.Tweening.Ease;

namespace WELVAZA
{
    public class MSSplusInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition, ITrialInputForceCorrect
    {
        /// <summary>
        /// Init adds to this list and DeInit empties it; every other method acts on its current
        /// contents.
        /// </summary>
        private readonly List<IItemButton> itemButtons = new List<IItemButton>();
        private Trial _trial;

        public GameObject ItemButtonPrefab;
        [Range(0, 1)] public float MaxDelayProportion = 0.5f;
        public Ease EaseTypeDisplay;
        public Ease EaseTypeHide;

        /// <summary>
        /// Buttons start at this scale after creation and shrink back to it on Hide.
        /// </summary>
        private Vector3 _minScale = Vector3.one * 0.001f;
        private Vector3 _maxScale = Vector3.one;

        /// <summary>
        /// GameEvent to be raised when the correct answer is force-input. This should change the targetEvent of the button that force correct input is made on 
        /// </summary>
        public GameEvent ForcedCorrectAnswerInputEvent;

        public void Init(Trial trial)
        {
            _trial = trial;

            var random = new System.Random ();
            // Ordering by a random key per item shuffles the buttons, so their layout differs from
            // trial to trial.
            var items = trial.Items.OrderBy(x => random.Next()).ToArray();

            foreach (var item in items)
            {
                var itemButtonGameObject = Instantiate(ItemButtonPrefab, transform);
                var itemButton = itemButtonGameObject.GetComponent<IItemButton>();

                // When the prefab has no IItemButton, an error is logged and the loop stops,
                // keeping the earlier buttons and leaving this item's instantiated object in
                // place.
                if (itemButton == null)
                {
                    Debug.LogError($"ItemButton component missing on ItemButtonObject.");
                    return;
                }

                itemButton.Init(item, trial);
                // Disabled at creation so hidden buttons cannot be clicked before EnableButtons.
                itemButton.Disable();
                itemButtons.Add(itemButton);

                itemButtonGameObject.transform.localScale = _minScale;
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
            // Stopping tweens first means no scale tween keeps running on a transform that is
            // about to be destroyed.
            KillTweens();
            foreach (var itemButton in itemButtons)
            {
                Destroy(itemButton.gameObject);
            }

            itemButtons.Clear();
        }

        public void OnAnswerInput(TrialItem item)
        {
            foreach (var inputItem in itemButtons)
            {
                inputItem.Disable();
            }
        }

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // Default case: 0.25 s with proportion 0.5 gives a random delay of up to 0.125 s plus
            // a 0.125 s tween, so every button has finished scaling when the 0.25 s wait ends.
            var maxDelay = transitionDuration * MaxDelayProportion;
            var animDuration = transitionDuration - maxDelay;

            foreach (IItemButton itemButton in itemButtons)
            {
                itemButton.transform.DOScale(_maxScale, animDuration).SetEase(EaseTypeDisplay).SetDelay(Random.Range(0, maxDelay));
            }

            yield return new WaitForSeconds(transitionDuration);
        }

        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            var maxDelay = transitionDuration * MaxDelayProportion;
            var animDuration = transitionDuration - maxDelay;

            foreach (IItemButton itemButton in itemButtons)
            {
                itemButton.transform.DOScale(_minScale, animDuration).SetEase(EaseTypeHide).SetDelay(Random.Range(0, maxDelay));
            }

            yield return new WaitForSeconds(transitionDuration);
        }

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            foreach (IItemButton itemButton in itemButtons)
            {
                // Colours only the first button matching the latest input, then returns whether or
                // not it has a TrialFeedbackColoring.
                if (answer?.LatestInput?.Item == itemButton.Item)
                {
                    TrialFeedbackColoring trialFeedbackColoring = itemButton.gameObject.GetComponent<TrialFeedbackColoring>();

                    if (trialFeedbackColoring == null)
                    {
                        return;
                    }

                    trialFeedbackColoring.ColorObjects(correct);
                    return;
                }
            }
        }

        public bool ForceCorrect(Trial trial, TrialAnswer answer)
        {
            foreach (IItemButton itemButton in itemButtons)
            {

                // The force correct is implemented by recolouring the button so that it's obvious to the subject what the correct answer is.
                // This is left as the best option as the task phone problems and infrequent use of this method combine to make any
                // alternatives less useful.

                if (trial.Correct == itemButton.Item)
                {
                    // Color the Button answer as correct
                    itemButton.gameObject.GetComponent<TrialFeedbackColoring>()?.ColorObjects(true);

                    //Set the Button event to ForceCorrectAnswerInput if one is set
                    if (ForcedCorrectAnswerInputEvent != null)
                    {
                        // The event is replaced only on an MSSplusItemButton, so the correct
                        // button's next click raises ForcedCorrectAnswerInputEvent. That button is
                        // neither enabled nor disabled here.
                        var MSSplusItemButton = itemButton.gameObject.GetComponent<MSSplusItemButton>();
                        if (MSSplusItemButton != null)
                        {
                            MSSplusItemButton.AnswerInputEvent = ForcedCorrectAnswerInputEvent;
                        }
                    }
                }

                // Disable the other buttons and color the registered, incorrect card as incorrect
                else
                {
                    if (answer?.LatestInput?.Item == itemButton.Item)
                    {
                        itemButton.gameObject.GetComponent<TrialFeedbackColoring>()?.ColorObjects(false);
                    }

                    itemButton.Disable();
                }
            }

            return true;
        }

        public void KillTweens()
        {
            foreach (IItemButton itemButton in itemButtons)
            {
                // Kills the tweens on each button's transform, delayed ones included.
                itemButton.transform.DOKill();
            }
        }
    }
}

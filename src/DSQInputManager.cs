/*
 * Creates one answer button per trial item from a prefab, in shuffled order, and keeps them in a
 * list that every other method works on. Init has to run first: it leaves each button disabled and
 * scaled almost to nothing. Display then scales the buttons up with staggered random delays, Hide
 * scales them back down, and DeInit stops their tweens and destroys them. Once an answer is
 * registered, only the chosen button is colored. ForceCorrect marks the correct button, colors a
 * wrongly chosen one as incorrect, disables the rest, and can redirect the correct button's click
 * to another event.
 */
using System.Collections;

using System.Collections.Generic;

using System.Linq;

using DG.Tweening;

using WELVAZA;

using UnityEngine;



namespace WELVAZA

{

    public class DSQInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition, ITrialInputForceCorrect

    {

        private Trial _trial;

        public GameObject ItemButtonPrefab;



        /// <summary>
        /// Init fills this list and DeInit empties it, so calling Init twice without DeInit adds a
        /// second set of buttons.
        /// </summary>
        private List<IItemButton> itemButtons = new List<IItemButton>();



        /// <summary>
        /// Sets how much of a transition is used for random start delays; the rest is the tween
        /// length. With 0.5 and a 0.25 s transition, delays fall in 0–0.125 s and each tween lasts
        /// 0.125 s, so every button finishes by the end of the transition.
        /// </summary>
        [Range(0f, 1f)]

        public float MaxDelayProportion = 0.5f;



        public Ease EaseTypeDisplay = Ease.OutBack;

        public Ease EaseTypeHide = Ease.InBack;

        /// <summary>
        /// When this is set, ForceCorrect assigns it to the correct button, so that button's next
        /// click raises this event instead of its own.
        /// </summary>
        public GameEvent ForcedCorrectAnswerInputEvent;

        /// <summary>
        /// Hidden scale: buttons start here after Init and return here on Hide.
        /// </summary>
        private Vector3 _minScale = Vector3.one * 0.001f;

        private Vector3 _maxScale = Vector3.one;



        public void Init(Trial trial)

        {

            _trial = trial;



            // Sorting by a random key for each item shuffles the button order on every trial.
            System.Random random = new System.Random();

            foreach (TrialItem item in trial.Items.OrderBy(x => random.Next()).ToArray())

            {

                GameObject itemButtonObject = Instantiate(ItemButtonPrefab, this.transform);

                IItemButton itemButton = itemButtonObject.GetComponent<IItemButton>();



                // A prefab without an IItemButton stops the loop, so no further buttons are
                // created; buttons made earlier stay in the list.
                if (itemButton == null)

                {

                    Debug.LogError("ItemButton component missing on ItemButtonObject.");

                    return;

                }



                itemButton.Init(item, trial);

                // New buttons are disabled and shrunk, so they stay unusable and invisible until
                // EnableButtons and Display run.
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

            // Tweens are stopped before destroying so that no scale tween is left running on a
            // destroyed transform.
            KillTweens();



            foreach (IItemButton itemButton in itemButtons)

            {

                Destroy(itemButton.gameObject);

            }

            itemButtons.Clear();

        }





        /// <summary>
        /// Any answer input disables all buttons, so no more clicks are accepted until
        /// EnableButtons is called again.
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

            // Example: a 0.25 s transition with proportion 0.5 gives a 0.125 s delay window and a
            // 0.125 s tween.
            float tweenDuration = transitionDuration * MaxDelayProportion;

            float transitionDurationRest = transitionDuration - tweenDuration;



            foreach (IItemButton itemButton in itemButtons)

            {

                // Each button gets its own random delay, which makes the buttons pop in one after
                // another; the wait below covers the whole transition.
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

                // The `?.` chain compares null when there is no answer or input. The first
                // matching button is colored and the method returns; if that button has no
                // TrialFeedbackColoring, nothing is colored.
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
        /// Walks every button. The correct one is colored as correct and, if
        /// ForcedCorrectAnswerInputEvent is set, has its event replaced. Every other button is
        /// disabled, and the one holding the latest input is first colored as incorrect. The
        /// correct button's enabled state is left unchanged.
        /// </summary>
        public bool ForceCorrect(Trial trial, TrialAnswer answer)

        {

            foreach (IItemButton itemButton in itemButtons)

            {

                // Compared with ==, so the button whose item is trial.Correct takes this branch.
                if (trial.Correct == itemButton.Item)

                {

                    var trialFeedbackColoring = itemButton.gameObject.GetComponent<TrialFeedbackColoring>();

                    trialFeedbackColoring?.ColorObjects(true);

                    if (ForcedCorrectAnswerInputEvent != null)

                    {

                        var dsqItemButton = itemButton.gameObject.GetComponent<DSQItemButton>();

                        if (dsqItemButton != null)

                        {

                            dsqItemButton.AnswerInputEvent = ForcedCorrectAnswerInputEvent;

                        }

                    }

                }

                else

                {

                    if (answer.LatestInput.Item == itemButton.Item)

                        itemButton.gameObject.GetComponent<TrialFeedbackColoring>()?.ColorObjects(false);

                    itemButton.Disable();

                }



            }

            // Returns true in every case.
            return true;

        }



        /// <summary>
        /// Stops any running scale tweens on all buttons; DeInit calls this before destroying them.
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

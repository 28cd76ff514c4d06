/*
 * Drives a fixed, preassigned set of keypad buttons for a trial. Init binds the answer, delete and
 * item buttons to the trial, disables the item buttons and shrinks them to near zero, while
 * InitExisting only rebinds them. Display and Hide scale every button up or down with DOTween,
 * each with its own random delay, then wait the full transition duration. DeInit kills the tweens
 * and destroys the item buttons, leaving the list empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace WELVAZA
{
    public class PhoneTrialNumPadInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        public List<ItemButton> ItemButtons = new List<ItemButton>();

        private Trial _trial;
        public TrialAnswerButton AnswerButton;
        public DeleteTrialAnswerInputButton DeleteButton;
        [Range(0, 1)] public float MaxDelayProportion = 0.5f;
        /// <summary>
        /// This is the hidden scale; Init puts the item buttons here so that Display can grow them
        /// from nearly invisible.
        /// </summary>
        private Vector3 _minScale = Vector3.one*0.001f;
        private Vector3 _maxScale = Vector3.one;

        public Ease EaseTypeDisplay;
        public Ease EaseTypeHide;

        public void Init(Trial trial)
        {
            _trial = trial;
            AnswerButton?.Init(_trial);
            DeleteButton?.Init(_trial);

            foreach (var btn in ItemButtons)
            {
                // Each button keeps its own assigned Item and is only bound to the new trial.
                btn.Init(btn.Item, trial);
                btn.Disable();
                btn.gameObject.transform.localScale = _minScale;
            }
        }
        public void InitExisting(Trial trial)
        {
            _trial = trial;
            AnswerButton?.Init(_trial);
            DeleteButton?.Init(_trial);

            foreach (var btn in ItemButtons)
            {
                btn.Init(btn.Item, trial);
            }
        }
        /// <summary>
        /// The trial argument is not used, and the buttons jump to full scale with no tween.
        /// </summary>
        public void EnableButtons(Trial trial = null)
        {
            foreach (var b in ItemButtons)
            {
                b.Enable();
                b.gameObject.transform.localScale = _maxScale;
            }
        }

        public void DisableButtons(Trial trial = null)
        {
            foreach (var b in ItemButtons)
            {
                b.Disable();
            }
        }

        public void DeInit()
        {
            // Tweens are stopped before the objects are destroyed, so nothing keeps animating a
            // transform that is being removed.
            KillTweens();
            foreach (var b in ItemButtons)
            {
                Destroy(b.gameObject);
            }
            // Destroy takes effect at the end of the frame, but Clear empties the list at once, so
            // later loops see no buttons.
            ItemButtons.Clear();
        }

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // The duration is split into a random-delay window and a tween length. With 0.25 s and
            // proportion 0.5, maxDelay is 0.125 and mainDuration is 0.125, so every tween ends by
            // 0.25 s, which matches the wait below.
            var maxDelay = transitionDuration*MaxDelayProportion;
            var mainDuration = transitionDuration - maxDelay;
            // Each button draws its own delay between 0 and maxDelay, so the buttons appear
            // staggered rather than all at once.
            AnswerButton?.transform.DOScale(_maxScale, mainDuration).SetEase(EaseTypeDisplay).SetDelay(Random.Range(0, maxDelay));
            DeleteButton?.transform.DOScale(_maxScale, mainDuration).SetEase(EaseTypeDisplay).SetDelay(Random.Range(0, maxDelay));
            foreach (var itemButton in ItemButtons)
            {
                itemButton.transform.DOScale(_maxScale, mainDuration).SetEase(EaseTypeDisplay).SetDelay(Random.Range(0, maxDelay));
            }
            yield return new WaitForSeconds(transitionDuration);
        }

        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            var maxDelay = transitionDuration*MaxDelayProportion;
            var mainDuration = transitionDuration - maxDelay;
            AnswerButton.transform.DOScale(_minScale, mainDuration).SetEase(EaseTypeHide).SetDelay(Random.Range(0, maxDelay));
            DeleteButton.transform.DOScale(_minScale, mainDuration).SetEase(EaseTypeHide).SetDelay(Random.Range(0, maxDelay));
            foreach (var itemButton in ItemButtons)
            {
                itemButton.transform.DOScale(_minScale, mainDuration).SetEase(EaseTypeHide)
                    .SetDelay(Random.Range(0, maxDelay));
            }
            yield return new WaitForSeconds(transitionDuration);
        }

        public void KillTweens()
        {
            AnswerButton.transform.DOKill();
            DeleteButton.transform.DOKill();
            foreach (var itemButton in ItemButtons)
            {
                itemButton.transform.DOKill();
            }
        }
    }
}

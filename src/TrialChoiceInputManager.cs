/*
 * Creates one button per trial item from a prefab, in shuffled order. The buttons start disabled
 * and near zero scale, and they are animated in and out with staggered DOTween scale tweens.
 * Buttons exist from Init until DeInit destroys them, and OnAnswerInput disables all of them once
 * any answer is given.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

namespace WELVAZA
{
    public class TrialChoiceInputManager : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        /// <summary>
        /// Holds the created buttons in shuffled order; only Init adds to it and only DeInit
        /// empties it.
        /// </summary>
        private List<IItemButton> itemButtons = new List<IItemButton>();
        private Trial trial;

        public GameObject ItemButtonPrefab;

        [Range(0, 1)] public float MaxDelayProportion = 0.5f;
        private Vector3 _minScale = Vector3.one * 0.001f;
        private Vector3 _maxScale = Vector3.one;

        public Ease EaseTypeDisplay;
        public Ease EaseTypeHide;

        public void Init(Trial trial)
        {
            this.trial = trial;

            var random = new System.Random();

            // Ordering by a random key computed once per item shuffles the items, so each Init can
            // lay them out in a different order.
            foreach (var item in trial.Items.OrderBy(x => random.Next()).ToArray()) {
                var itemInstance = Instantiate(ItemButtonPrefab, transform);
                var itemButton = itemInstance.GetComponent<IItemButton>();
                if (itemButton == null)
                {
                    Debug.LogError("ItemButton component missing on ItemButtonObject.");
                    // Returning here stops the loop, so the remaining items get no button, while
                    // the buttons already created stay in place.
                    return;
                }
                itemButton.Init(item, trial);
                itemButton.Disable();
                itemButtons.Add(itemButton);
                // The button starts at near-zero scale so that Display can grow it into view.
                itemInstance.transform.localScale = _minScale;
            }
        }

        public void EnableButtons(Trial trial)
        {
            foreach (var itemButton in itemButtons)
            {
                itemButton.Enable();
            }
        }

        public void DisableButtons(Trial trial)
        {
            foreach (var itemButton in itemButtons)
            {
                itemButton.Disable();
            }
        }

        public void DeInit()
        {
            foreach (var itemButton in itemButtons)
            {
                Destroy(itemButton.gameObject);
            }
            itemButtons.Clear();
        }

        /// <summary>
        /// The item argument is not used; every button is disabled no matter which one was chosen.
        /// </summary>
        public void OnAnswerInput(TrialItem item)
        {
            foreach (var itemButton in itemButtons)
            {
                itemButton.Disable();
            }
        }
        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // Uses the same timing split as the keypad: with 0.25 s and proportion 0.5, each tween
            // waits up to 0.125 s and then runs for 0.125 s.
            var maxDelay = transitionDuration*MaxDelayProportion;
            var mainDuration = transitionDuration - maxDelay;
            foreach (var itemButton in itemButtons) {
                itemButton.transform.DOScale(_maxScale, mainDuration).SetEase(EaseTypeDisplay).SetDelay(Random.Range(0, maxDelay));
            }
            yield return new WaitForSeconds(transitionDuration);
        }

        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            var maxDelay = transitionDuration*MaxDelayProportion;
            var mainDuration = transitionDuration - maxDelay;
            foreach (var itemButton in itemButtons) {
                itemButton.transform.DOScale(_minScale, mainDuration).SetEase(EaseTypeHide).SetDelay(Random.Range(0, maxDelay));
            }
            yield return new WaitForSeconds(transitionDuration);
        }

        /// <summary>
        /// This only stops the scale tweens; DeInit in this class destroys the buttons without
        /// calling it.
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

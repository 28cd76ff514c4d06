/*
 * Pops a fixed set of button objects in and out by scaling them between zero and one, giving each
 * its own random start delay so they don't move in step. Display and Hide are coroutines that
 * finish only after the whole transition duration, and KillTweens stops any scale tweens still
 * running on the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    public class DelayButtonPopTransition : MonoBehaviour, IPhoneTransition
    {
        public GameObject[] Buttons;
        
        public Ease EaseTypeDisplay = Ease.OutBack;
        public Ease EaseTypeHide = Ease.InBack;

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            foreach (GameObject obj in Buttons)
            {
                // Half the duration is kept for the random delay and half for the tween, so with
                // 0.25 s a button starts within 0.125 s and finishes by 0.25 s, when the coroutine
                // resumes.
                float maxRandomDelay = transitionDuration * 0.5f;
                float remainderTransitionDuration = transitionDuration - maxRandomDelay;

                obj.transform.localScale = Vector3.zero;
                obj.transform.DOScale(Vector3.one, remainderTransitionDuration).SetEase(EaseTypeDisplay).SetDelay(Random.Range(0, maxRandomDelay));
            }
            yield return new WaitForSeconds(transitionDuration);
        }


        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            foreach (GameObject obj in Buttons)
            {
                float maxRandomDelay = transitionDuration * 0.5f;
                float remainderTransitionDuration = transitionDuration - maxRandomDelay;

                obj.transform.DOScale(Vector3.zero, remainderTransitionDuration).SetEase(EaseTypeHide).SetDelay(Random.Range(0, maxRandomDelay));

            }
            yield return new WaitForSeconds(transitionDuration);
        }
        
        public void KillTweens()
        {
            foreach (var button in Buttons)
            {
                button.transform.DOKill();
            }
        }
    }
}

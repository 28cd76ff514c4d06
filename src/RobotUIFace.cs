/*
 * Fades the face's CanvasGroup in or out over the given duration as a coroutine, then sets alpha
 * to the final value once the wait ends. KillTweens stops a fade in progress.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    public class RobotUIFace : MonoBehaviour, IPhoneTransition
    {

        public CanvasGroup CanvasGroup;

        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            // transition
            if (CanvasGroup != null)
            {
                CanvasGroup.DOFade(1, transitionDuration);
            }
            yield return new WaitForSeconds(transitionDuration);
            // Forcing the end value after the wait gives the right alpha even if the tween was
            // killed before it finished.
            CanvasGroup.alpha = 1;
        }


        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            // transition
            if (CanvasGroup != null)
            {
                CanvasGroup.DOFade(0, transitionDuration);
            }
            yield return new WaitForSeconds(transitionDuration);
            CanvasGroup.alpha = 0;
        }

        public void KillTweens()
        {
            if (CanvasGroup != null)
            {
                CanvasGroup.DOKill();
            }
        }
    }
}

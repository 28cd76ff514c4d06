/*
 * Fades a CanvasGroup's alpha to 1 or 0 with DOTween. Callers can yield the coroutine versions to
 * wait out the fade, while the button methods start them without waiting.
 */
using DG.Tweening;
using UnityEngine;

namespace WELVAZA {
    public class FadeTransition : MonoBehaviour, IPhoneTransition
    {
        public CanvasGroup CanvasGroup;

        public void DisplayButton()
        {
            StartCoroutine(Display());
        }

        public void HideButton()
        {
            StartCoroutine(Hide());
        }

        public System.Collections.IEnumerator Display(float transitionDuration = 0.25f)
        {
            // Any fade still running on the group is stopped first, so a Hide started during a
            // Display doesn't leave two tweens fighting over alpha.
            DOTween.Kill(CanvasGroup);
            CanvasGroup.DOFade(1f, transitionDuration);
            yield return new WaitForSeconds(transitionDuration);
        }

        public System.Collections.IEnumerator Hide(float transitionDuration = 0.25f)
        {
            DOTween.Kill(CanvasGroup);
            CanvasGroup.DOFade(0f, transitionDuration);
            yield return new WaitForSeconds(transitionDuration);
        }

        public void KillTweens()
        {
            CanvasGroup.DOKill();
        }

    }
}

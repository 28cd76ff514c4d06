/*
 * Fades a CanvasGroup in or out with a DOTween tween over TransitionDuration, first snapping alpha
 * to the start value so each fade covers the full range.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    public class CanvasFade : MonoBehaviour
    {

        public CanvasGroup canvasGroup;

        public float TransitionDuration = 0.25f;

        public void Display()
        {
            canvasGroup.alpha = 0;

            canvasGroup.DOFade(1, TransitionDuration);
        }

        public void Hide()
        {
            canvasGroup.alpha = 1;

            canvasGroup.DOFade(0, TransitionDuration);
        }
    }
}

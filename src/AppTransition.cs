/*
 * Slides a masking panel over the phone content and off it again with a DOTween anchored-position
 * tween. Start measures the panel's height and parks the panel one height up from its rest
 * position. HideContent slides it down to cover the content and DisplayContent slides it back up.
 * Each coroutine waits for the tween's duration, so callers can yield on it.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
namespace WELVAZA
{
    public class AppTransition : MonoBehaviour
    {
        public RectTransform MaskingElement;
        private Vector2 _startPosition = Vector2.zero;
        private Vector2 _offPosition;

        public float TransitionTime = 1;
        public Ease EaseType = Ease.InOutCubic;

        private float _startHeight;

        void Start()
        {
            _startHeight = MaskingElement.rect.size.y;
            // Example: a mask 600 units tall gets an off position of (0, 600), 600 units up from
            // the zero rest position.
            _offPosition = _startPosition + Vector2.up * _startHeight;
            MaskingElement.anchoredPosition = _offPosition;
        }

        public void ResetTransition()
        {
            MaskingElement.anchoredPosition = _offPosition;
            // Also deactivates the mask; the two coroutines reactivate it before tweening.
            MaskingElement.gameObject.SetActive(false);
        }

        public void SetScale(PhoneScale scale)
        {
            if (scale != null)
            {
                transform.localScale = Vector3.one * scale.Scale;
            }
        }

        public IEnumerator HideContent(Color color, PhoneScale scale = null)
        {
            MaskingElement.gameObject.SetActive(true);
            MaskingElement.anchoredPosition = _offPosition;
            MaskingElement.DOAnchorPos(_startPosition, TransitionTime).SetEase(EaseType);
            yield return new WaitForSeconds(TransitionTime);
        }

        public IEnumerator DisplayContent(PhoneScale scale = null)
        {
            MaskingElement.gameObject.SetActive(true);
            MaskingElement.anchoredPosition = _startPosition;
            MaskingElement.DOAnchorPos(_offPosition, TransitionTime).SetEase(EaseType);
            yield return new WaitForSeconds(TransitionTime);
        }
    }
}

/*
 * Sets a bar's fill width as a fraction of the background's width. The change can be tweened with
 * DOTween, the root's scale can be punched for a pulse, and a caption is written.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class ProgressBar : MonoBehaviour
    {
        public RectTransform Root;
        public RectTransform Fill;
        public RectTransform FillImage;
        public RectTransform Background;
        public RectTransform BackgroundImage;

        public TextMeshProUGUI Text;
        public float DefaultAnimationSpeed = .1f;

        public bool AnimateRootSize = true;
        public bool AnimateFill = true;
        public bool AnimatePulse = true;
        public float PulseSizeMultiplier = 1.1f;
        
        /// <summary>
        /// The fill is clamped to [0, 1] and multiplied by the background's width; the height is
        /// kept. With a 400-wide background, 0.25 gives 100 and 1.3 gives 400.
        /// </summary>
        public void SetFill(float fill, string text)
        {
            if (Root == null || Fill == null) return;

            float targetFill = Mathf.Clamp(fill, 0, 1f);
            float baseWidth = Background.rect.width;

            if (AnimateFill)
            {
                // Both branches kill the running size tween, so an older tween cannot keep
                // changing the width after a newer value is set.
                Fill.DOKill();
                Fill.DOSizeDelta(
                    new Vector2(
                        targetFill * baseWidth,
                        Fill.sizeDelta.y),
                    DefaultAnimationSpeed);
            }
            else
            {
                Fill.DOKill();
                Fill.sizeDelta = new Vector2(targetFill * baseWidth,Fill.sizeDelta.y);
            }

            if (AnimatePulse)
            {
                Root.DOKill();
                // Scale is reset before the punch, so rapid repeated calls start from 1 and not
                // from the middle of an earlier punch.
                Root.transform.localScale = Vector3.one; 
                Root.DOPunchScale(Vector3.one * PulseSizeMultiplier, DefaultAnimationSpeed, 10, 1.0f);
            }
            SetText(text);
        }

        /// <summary>
        /// Does nothing when no text component is assigned.
        /// </summary>
        public void SetText(string text)
        {
            if (Text == null) return;

            Text.text = text;
        }
    }
}

/*
 * Shrinks a bar linearly to zero scale along its chosen axis over a given time using DOTween.
 * Reset restores full size, and the color methods set the bar's Image color.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    public class TimeBar : MonoBehaviour
    {
        public Color DefaultColor;
        public RectTransform Bar;
        public RectTransform.Axis Axis;

        /// <summary>
        /// Kills the tween and resets scale first, so a restart mid-run begins at full length. For
        /// example, with time 5 the scale goes from 1 to 0 at a constant rate over five seconds.
        /// </summary>
        public void StartTimeBar(float time)
        {
            Bar.DOKill();
            Bar.transform.localScale = Vector3.one;
            if (Axis == RectTransform.Axis.Horizontal)
            {
                Bar.DOScaleX(0, time).SetEase(Ease.Linear);
            }
            else
            {
                Bar.DOScaleY(0, time).SetEase(Ease.Linear);
            }
        }

        public void Reset()
        {
            Bar.DOKill();
            Bar.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Both color methods require an Image on the Bar object.
        /// </summary>
        public void ResetColor()
        {
            Bar.GetComponent<Image>().color = DefaultColor;
        }

        public void SetColor(Color color)
        {
            Bar.GetComponent<Image>().color = color;
        }
    }
}

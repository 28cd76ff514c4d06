/*
 * Sets the phone root rect's width from PhoneScale assets. ResetScale snaps to the default width,
 * and the instant and tweened paths apply a new scale. ScalePhoneRoutine waits for its tween, so
 * the phone manager can yield on it. The rect is looked up lazily on this object.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


namespace WELVAZA
{
    /// <summary>
    /// Handles doting scaling (width) of the phone UI. Adjust scale with FloatMargin so that tweening of sizes
    /// with a scale is okay and doesn't result in janky animations.
    /// </summary>
    public class PhoneScaleManager : MonoBehaviour
    {
        private RectTransform PhoneRect;
        /// <summary>
        /// Added to every width except the reset one. Example: a 500-wide scale gives a rect width
        /// of 499.9 with the default margin.
        /// </summary>
        public float FloatMargin = -0.1f;
        public float TransitionDuration = 0.25f;
        public PhoneScale DefaultScale;
        public PhoneScale CurrentScale;
        public GameEvent PhoneScaleSetEvent;

        public void ResetScale()
        {
            if (PhoneRect == null)
            {
                PhoneRect = gameObject.GetComponent<RectTransform>();
            }
            if (PhoneRect == null)
            {
                Debug.LogError("PhoneScaleManager could not find a RectTransform on the GameObject. PhoneScaleManager should be in the root Phone object.");
            }
            if (DefaultScale == null)
            {
                Debug.LogError($"No default scale set on PhoneScaleManager.");
                return;
            }
            if (PhoneRect != null)
            {
                // The reset width has no margin added, and CurrentScale is not changed.
                PhoneRect.sizeDelta = new Vector2(DefaultScale.Width, PhoneRect.sizeDelta.y);
            }
        }

        public void SetScaleToCurrent()
        {
            if (PhoneRect != null && CurrentScale != null)
            {
                // Nothing happens until ResetScale or ScalePhoneRoutine has found PhoneRect.
                PhoneRect.sizeDelta = new Vector2(CurrentScale.Width + FloatMargin, PhoneRect.sizeDelta.y);
            }
        }

        public void ScalePhoneInstant(PhoneScale scale)
        {
            // Passing the current scale again does nothing.
            if (scale != null && CurrentScale != scale)
            {
                CurrentScale = scale;
                SetScaleToCurrent();
            }
        }
        public void ScalePhone(PhoneScale scale)
        {
            if (scale != null && CurrentScale != scale)
            {
                CurrentScale = scale;
                StartCoroutine(ScalePhoneRoutine(scale));
            }
        }

        /// <summary>
        /// Unlike ScalePhone, this does not update CurrentScale. A null scale ends at once without
        /// waiting.
        /// </summary>
        public IEnumerator ScalePhoneRoutine(PhoneScale scale)
        {
            if (PhoneRect == null)
            {
                PhoneRect = gameObject.GetComponent<RectTransform>();
            }
            if (PhoneRect == null)
            {
                Debug.LogError("PhoneScaleManager could not find a RectTransform on the GameObject. PhoneScaleManager should be in the root Phone object.");
            }
            if (scale)
            {
                // Only the width is tweened; the height keeps the value it has when the tween
                // starts.
                PhoneRect.DOSizeDelta(new Vector2(scale.Width + FloatMargin, PhoneRect.sizeDelta.y), TransitionDuration);
                yield return new WaitForSeconds(TransitionDuration);
            }
        }



    }
}

// Stand-in for DOTween's shortcut extensions (DOScale, DOMove, DOAnchorPos, DOFade, DOKill...):
// each makes a tween of one value of its target; shake and punch end where they started.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To(object target, Func<float> get, Action<float> set, float end, float duration) =>
            DOTween.Add(new TweenerCore<float>(target, get, set, end, duration, Mathf.LerpUnclamped, (a, b) => a + b));

        static Tweener To(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration) =>
            DOTween.Add(new TweenerCore<Vector2>(target, get, set, end, duration, Vector2.Lerp, (a, b) => a + b));

        static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Add(new TweenerCore<Vector3>(target, get, set, end, duration, Vector3.LerpUnclamped, (a, b) => a + b));

        /// <summary>A tween that adds an offset to the start value and comes back to it at the end.</summary>
        static Tweener Around(Transform target, Func<Vector3> get, Action<Vector3> set, float duration, Func<float, Vector3> offset)
        {
            var t = new TweenerCore<Vector3>(target, get, set, Vector3.zero, duration, (a, b, p) => a + offset(p), (a, b) => a + b);
            t.isRelative = true;
            return DOTween.Add(t);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            To(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            To(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), endValue, duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            To(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            To(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            To(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        /// <summary>Turns through the Euler angles from the start to the end (RotateMode makes no difference here).</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            To(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);

        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration) =>
            DOTween.Add(new TweenerCore<Quaternion>(t, () => t.rotation, v => t.rotation = v, endValue, duration, Nlerp, (a, b) => a * b));

        static Quaternion Nlerp(Quaternion a, Quaternion b, float p)
        {
            if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            var q = new Quaternion(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p, a.w + (b.w - a.w) * p);
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m > 1e-6f ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : b;
        }

        /// <summary>The scale swings around its start by the punch, dying out, and ends at the start.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            Around(t, () => t.localScale, v => t.localScale = v, duration,
                p => punch * ((float)Math.Sin(p * Math.PI * Math.Max(1, vibrato)) * (1 - p)));

        /// <summary>The local position wobbles in x and y within the strength and ends at the start.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            Around(t, () => t.localPosition, v => t.localPosition = v, duration, p =>
            {
                double a = p * Math.PI * 2 * Math.Max(1, vibrato);
                float s = strength * (fadeOut ? 1 - p : 1);
                return new Vector3((float)Math.Sin(a) * s, (float)Math.Cos(a * 1.3) * s, 0);
            });

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            To(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
            To(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), endValue, duration);

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration) =>
            To(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration);

        /// <summary>Fades an Image or a text: tweens its color's alpha.</summary>
        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            To(g, () => g.color.a, v => { Color c = g.color; c.a = v; g.color = c; }, endValue, duration);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            To(g, () => g.alpha, v => g.alpha = v, endValue, duration);

        /// <summary>Kills the tweens of this target (completing them first if asked); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}

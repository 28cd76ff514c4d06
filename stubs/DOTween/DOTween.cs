// Stand-in for DOTween (DG.Tweening): a small tween engine run on the player's loop in game time.
// Tweens capture their start value when they start (after the delay), set the real end value,
// loop (Restart, Yoyo; -1 forever) and call onComplete; easing is linear for every Ease.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InOutSine, InOutQuad, InOutCubic, InExpo, InOutExpo, InCirc, OutCirc, InBack, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        const float Epsilon = 1e-5f;   // game time is summed in float steps
        public TweenCallback onComplete;
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isRelative, started, active = true;

        /// <summary>Captures the start value (and the end value of a relative tween).</summary>
        internal abstract void Begin();
        /// <summary>Sets the value at position t (0..1) between start and end: 0 and 1 set them exactly.</summary>
        internal abstract void Apply(float t);

        float Position(float t) => loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1 - t : t;

        internal void Step(float dt)
        {
            if (target is UnityEngine.Object o && !o) { active = false; return; }
            if (!started)
            {
                delay -= dt;
                if (delay > Epsilon) return;
                dt = -delay;
                started = true;
                Begin();
            }
            elapsed += dt;
            if (duration <= 0 && loops < 0) { Apply(1); return; }
            while (elapsed >= duration - Epsilon)
            {
                if (loops >= 0 && loopsDone + 1 >= loops) { Complete(); return; }
                loopsDone++;
                elapsed -= duration;
            }
            Apply(Position(elapsed / duration));
        }

        /// <summary>Jumps to the end value of the last loop (of the current one when looping forever).</summary>
        internal void Complete()
        {
            if (!started) { started = true; Begin(); }
            if (loops > 0) loopsDone = loops - 1;
            Apply(Position(1));
            active = false;
            if (onComplete != null) Player.Guard(() => onComplete());
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && !(target is UnityEngine.Object o && !o)) Complete();
            active = false;
        }
    }

    public abstract class Tweener : Tween { }

    sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly T end;
        T from, to;

        internal TweenerCore(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration; this.lerp = lerp; this.add = add;
        }

        internal override void Begin()
        {
            from = get();
            to = isRelative ? add(from, end) : end;
        }

        internal override void Apply(float t) => set(t >= 1 ? to : t <= 0 ? from : lerp(from, to, t));
    }

    /// <summary>The tween manager: steps every live tween once a frame, after the coroutines.</summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Player.Updating += Update;
            Player.ResetHooks += () => tweens.Clear();
        }

        internal static Tweener Add(Tweener t)
        {
            tweens.Add(t);
            return t;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToList())
                if (t.active) t.Step(dt);
            tweens.RemoveAll(t => !t.active);
        }

        /// <summary>Kills the tweens of that target (completing them first if asked); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var hit = tweens.Where(t => t.active && ReferenceEquals(t.target, targetOrId)).ToList();
            foreach (Tween t in hit) t.Kill(complete);
            return hit.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }
}

// SurplusWorldTaskContentManager has `using DG.Tweening.Plugins.Core.PathCore;` and uses nothing from it:
// the namespace only has to exist.
namespace DG.Tweening.Plugins.Core.PathCore
{
    static class Namespace { }
}

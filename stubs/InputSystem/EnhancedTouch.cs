// Stand-in for the Input System's enhanced touch API (UnityEngine.InputSystem.EnhancedTouch): one
// finger, moved by the player's `input Touch x,y` and lifted by `input TouchEnd` (see InputStandIn).
using System;
using UnityEngine.StandIn;

namespace UnityEngine.InputSystem.EnhancedTouch
{
    public static class EnhancedTouchSupport
    {
        internal static int enableCount;

        static EnhancedTouchSupport()
        {
            Player.ResetHooks += () => enableCount = 0;
        }

        public static void Enable() => enableCount++;
        public static void Disable() { if (enableCount > 0) enableCount--; }
    }

    public class Finger
    {
        public Vector2 screenPosition { get; internal set; }
        public Touch currentTouch => new Touch(screenPosition);
    }

    public struct Touch
    {
        static Finger down;

        public Vector2 screenPosition { get; }

        internal Touch(Vector2 screenPosition) { this.screenPosition = screenPosition; }

        public static event Action<Finger> onFingerDown;
        public static event Action<Finger> onFingerUp;
        public static event Action<Finger> onFingerMove;

        static Touch()
        {
            Player.ResetHooks += () =>
            {
                onFingerDown = null; onFingerUp = null; onFingerMove = null;
                down = null;
            };
        }

        /// <summary>The finger lands at that screen position, or moves there if it is already down.</summary>
        internal static void Place(Vector2 position)
        {
            if (EnhancedTouchSupport.enableCount == 0) return;
            bool landing = down == null;
            if (landing) down = new Finger();
            down.screenPosition = position;
            Player.Guard(() => (landing ? onFingerDown : onFingerMove)?.Invoke(down));
        }

        /// <summary>The finger that is down lifts.</summary>
        internal static void Lift()
        {
            Finger finger = down;
            down = null;
            if (finger == null || EnhancedTouchSupport.enableCount == 0) return;
            Player.Guard(() => onFingerUp?.Invoke(finger));
        }
    }
}

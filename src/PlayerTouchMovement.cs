/*
 * Turns a single touch into a floating joystick and a movement vector. Touch callbacks are
 * registered on enable and removed on disable. A finger going down inside a screen rectangle
 * claims the joystick, moves the knob while it drags, and on lifting releases the joystick and
 * zeroes the input. Other fingers are ignored while one is claimed.
 */
using UnityEngine;
using UnityEngine.InputSystem.EnhancedTouch;
using Touch = UnityEngine.InputSystem.EnhancedTouch.Touch;

namespace WELVAZA
{
    public class PlayerTouchMovement : MonoBehaviour
    {
        public float paddingLeft = 50;
        public float paddingBottom = 50;
        public float width = 200;
        public float height = 200;
        public OnScreenJoystick Joystick;
        public RectTransform TouchArea;
        private Finger _movementFinger;
        public PlayerMovement playerMovement;

        private Vector2 _movementAmount;
        
        private void OnEnable()
        {
            EnhancedTouchSupport.Enable();
            Touch.onFingerDown += OnFingerDown;
            Touch.onFingerUp += OnFingerUp;
            Touch.onFingerMove += OnFingerMove;
        }

        private void OnDisable()
        {
            Touch.onFingerDown -= OnFingerDown;
            Touch.onFingerUp -= OnFingerUp;
            Touch.onFingerMove -= OnFingerMove;
            EnhancedTouchSupport.Disable();
        }

        private void OnFingerDown(Finger finger)
        {
            if (_movementFinger == null && IsInsideTouchArea(finger))
            {
                _movementFinger = finger;
                _movementAmount = Vector2.zero;
                Joystick.gameObject.SetActive(true);
                // The joystick is centred where the finger landed, with its anchored position
                // taken as screen pixels.
                Joystick.RectTransform.anchoredPosition = finger.screenPosition;
            }
        }

        private void OnFingerUp(Finger finger)
        {
            if (finger == _movementFinger)
            {
                _movementFinger = null;
                Joystick.Knob.anchoredPosition = Vector2.zero;
                Joystick.gameObject.SetActive(false);
                playerMovement?.SetCurrentInput(Vector2.zero);
            }
        }

        private void OnFingerMove(Finger finger)
        {
            if (finger == _movementFinger)
            {
                Vector2 knobPos;
                // The knob may travel half the joystick's width from its centre.
                float maxMovement = Joystick.Size.x / 2f;
                Touch currentTouch = finger.currentTouch;

                // Offsets beyond that radius are scaled down to it. With a 200-wide joystick, a
                // finger 300 pixels to the right puts the knob at 100 and sends input (1, 0),
                // while a 50-pixel offset sends (0.5, 0).
                if (Vector2.Distance(currentTouch.screenPosition, Joystick.RectTransform.anchoredPosition) > maxMovement)
                {
                    knobPos = (currentTouch.screenPosition - Joystick.RectTransform.anchoredPosition).normalized * maxMovement;
                }
                else
                {
                    knobPos = currentTouch.screenPosition - Joystick.RectTransform.anchoredPosition;
                }
                
                Joystick.Knob.anchoredPosition = knobPos;
                playerMovement?.SetCurrentInput(knobPos / maxMovement);
            }
        }

        private bool IsInsideTouchArea(Finger finger)
        {
            Vector2 screenPos = finger.screenPosition;
            // Bounds are exclusive and in screen pixels. With the defaults, a touch counts only if
            // both x and y lie strictly between 50 and 250.
            return screenPos.x > paddingLeft && screenPos.x < paddingLeft + width && screenPos.y > paddingBottom && screenPos.y < paddingBottom + height;
        }
    }
}

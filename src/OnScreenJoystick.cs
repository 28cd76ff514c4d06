/*
 * Holds the joystick's RectTransform and knob for the touch-movement code. Size queries the
 * component on each read, while RectTransform caches the component on first access.
 */
using UnityEngine;

namespace WELVAZA
{
    public class OnScreenJoystick : MonoBehaviour
    {
        private RectTransform _rectTransform;
        public RectTransform Knob;

        public Vector2 Size
        {
            get
            {
                return GetComponent<RectTransform>().rect.size;
            }
        }

        public RectTransform RectTransform
        {
            get 
            {
                if(_rectTransform == null)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }
                return _rectTransform;
            }
        }
    }
}

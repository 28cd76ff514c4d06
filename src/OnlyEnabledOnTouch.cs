/*
 * Shows Target only on non-desktop devices: Awake classifies the device before OnEnable activates
 * Target. On desktop, SetActive always hides Target, whatever is requested.
 */
using UnityEngine;

namespace WELVAZA
{
    public class OnlyEnabledOnTouch : MonoBehaviour
    {
        public GameObject Target;
        private bool _isTouch = true;

        private void Awake() {
            // Any device type other than Desktop, including handheld and unknown, counts as touch.
            if(SystemInfo.deviceType != DeviceType.Desktop)
            {
                _isTouch = true;
            }
            else
            {
                _isTouch = false;
            }
        }

        private void OnEnable() {
            SetActive(true);  
        }

        public void SetActive(bool active)
        {
            if(_isTouch)
            {
                Target.SetActive(active);
            }
            else
            {
                Target.SetActive(false);
            }
        }
    }
}

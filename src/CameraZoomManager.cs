/*
 * Changes the orthographic size of a Cinemachine virtual camera by a signed step and keeps the
 * result within MinValue and MaxValue.
 */
using Cinemachine;
using UnityEngine;

namespace WELVAZA {
    public class CameraZoomManager: MonoBehaviour {
        public CinemachineVirtualCamera virtualCamera;

        public float DefaultValue = 3.0f;

        public float MinValue = 1.0f;
        public float MaxValue = 8.0f;

        public void OnZoomButtonpressed(float change) {
            // Example: size 7.5 with a change of 1 gives 8.5, which is clamped to MaxValue 8.
            var value = virtualCamera.m_Lens.OrthographicSize + change;
            if (value < MinValue) value = MinValue;
            if (value > MaxValue) value = MaxValue;
            virtualCamera.m_Lens.OrthographicSize = value;
        }
    }
}

/*
 * Raises the camera zoom event with 1 to zoom in or -1 to zoom out, and does nothing while the
 * event is unassigned.
 */
using UnityEngine;

namespace WELVAZA
{
    public class ZoomButtons : MonoBehaviour
    {
        public GameEvent CameraZoomChangedEvent;
        public void IncreaseZoom()
        {
            if (CameraZoomChangedEvent != null)
                CameraZoomChangedEvent.Raise(1f);
        }
        public void DecreaseZoom()
        {
            if (CameraZoomChangedEvent != null)
                CameraZoomChangedEvent.Raise(-1f);
        }
    }
}

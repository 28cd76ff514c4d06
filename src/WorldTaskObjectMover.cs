/*
 * Bobs an object up and down with an endless yoyo DOTween tween, and snaps it back to its recorded
 * rest position when stopped.
 */
using DG.Tweening;
using UnityEngine;

namespace WELVAZA
{
    public class WorldTaskObjectMover : MonoBehaviour
    {
        public float Amplitude = 1f;
        public float Duration = 1f;

        private Vector3 _defaultPosition;
        
        private void Start()
        {
            _defaultPosition = transform.position;
        }

        public void StartFloating()
        {
            // The rest position is recorded again at each start, so stopping returns the object to
            // where floating began. For example, at y 2 with Amplitude 1 it moves between 2 and 3,
            // each leg taking Duration.
            _defaultPosition = transform.position;
            transform.DOMoveY(transform.position.y + Amplitude, Duration)
                .SetEase(Ease.InOutSine)
                .SetLoops(-1, LoopType.Yoyo); // Ping-pong the animation
        }
        
        public void StopFloating()
        {
            // Kills every tween on this transform, not just the floating one, before restoring the
            // position.
            transform.DOKill();
            transform.position = _defaultPosition;
        }

    }
}

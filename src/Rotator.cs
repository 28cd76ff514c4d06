/*
 * Spins its transform endlessly about Axis while enabled, and stops the tween when disabled.
 */
using DG.Tweening;
using UnityEngine;

namespace WELVAZA {
    public class Rotator : MonoBehaviour
    {
        /// <summary>
        /// Seconds per full turn, so larger values spin slower.
        /// </summary>
        public float RotateSpeed = 1f;
        public Vector3 Axis = Vector3.up;
    
        void OnEnable()
        {
            transform.DORotate(Axis * 360, RotateSpeed, RotateMode.FastBeyond360).SetRelative(true).SetLoops(-1).SetEase(Ease.Linear);
        }

        private void OnDisable()
        {
            transform.DOKill();
        }
    }
}

/*
 * Drives the player's Animator from movement. Start uses an Animator found in the children when
 * none is assigned, finds the PlayerMovement on this object, and logs an error when either is
 * missing. Each frame, Update feeds the length of the movement vector into the RigidbodySpeed
 * float parameter. PlayAnimation plays a named state directly.
 */
using UnityEngine;

namespace WELVAZA
{
    public class PlayerAnimations : MonoBehaviour
    {
        public Animator PlayerAnimator;

        private PlayerMovement _playerMovement;

        // Start is called before the first frame update
        void Start()
        {
            if (PlayerAnimator == null)
            {
                PlayerAnimator = GetComponentInChildren<Animator>();

                if (PlayerAnimator == null)
                {
                    Debug.LogError("Animator not found on player!");
                }
            }

            _playerMovement = GetComponent<PlayerMovement>();

            if (_playerMovement == null)
            {
                Debug.LogError($"PlayerMovement not found on player!");
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Without an animator Update does nothing, so a missing one only produces the single
            // error from Start.
            if (PlayerAnimator == null)
            {
                return;
            }

            if (_playerMovement != null)
            {
                PlayerAnimator.SetFloat("RigidbodySpeed", _playerMovement.MovementVector.magnitude);
            }
        }

        public void PlayAnimation(string name)
        {
            PlayerAnimator.Play(name);
        }
    }
}

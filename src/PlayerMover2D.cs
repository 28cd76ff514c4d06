/*
 * Moves this object's Rigidbody2D each physics step from the legacy Horizontal and Vertical axes,
 * clamped to length 1 and scaled by movementSpeed units per second.
 */
using UnityEngine;

namespace WELVAZA
{
    public class PlayerMover2D : MonoBehaviour
    {
        public float movementSpeed = 1.0f;

        private Rigidbody2D rbody;

        /// <summary>
        /// Requires a Rigidbody2D on the same GameObject; FixedUpdate uses the cached body.
        /// </summary>
        void Awake()
        {
            rbody = GetComponent<Rigidbody2D>();
        }

        void FixedUpdate()
        {
            Vector2 position = rbody.position;

            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");

            Vector2 clampedMovemenet = Vector2.ClampMagnitude(new Vector2(horizontal, vertical), 1.0f) * movementSpeed;

            Vector2 movement = position + clampedMovemenet * Time.fixedDeltaTime;

            rbody.MovePosition(movement);
        }
    }
}

/*
 * Moves a 2D rigidbody each physics step from a stored input vector. OnMove and SetCurrentInput
 * only store the input; FixedUpdate calls SetMovement, which eases an acceleration factor and a
 * speed toward their targets, and then moves the body by the result times the fixed step. Movement
 * drops to 15% while the saved energy is below 0.1, and SetEnabled(false) halts it until it is
 * enabled again.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace WELVAZA
{
    public class PlayerMovement : MonoBehaviour
    {
        public bool NormalizedInput;
        private bool _enabled = true;
        public float MovementSpeed = 2f;
        public float Acceleration = 10f;
        public float Deceleration = 10f;
        public float IdleThreshold = .05f;
        private float _acceleration;

        private Vector2 _currentInput = Vector2.zero;
        private Vector2 _normalizedInput = Vector2.zero;
        private Vector2 _lerpedInput = Vector2.zero;
        private Vector2 _movementVector = Vector2.zero;
        public Vector2 MovementVector => _movementVector;
        private float _movementSpeed;
        private ActionEnergy _actionEnergy;

        private Rigidbody2D _rigidBody;

        private void Start()
        {
            _rigidBody = GetComponent<Rigidbody2D>();

            PlayerSaveManager playerSaveManager = Utils.GetPlayerSaveManager();
            // Energy stays null when there is no save manager or save, and then the low-energy
            // slow-down in FixedUpdate is skipped.
            _actionEnergy = playerSaveManager?.CurrentPlayerSave?.Energy;
        }

        public void SetEnabled(bool enabled) {
            _movementVector = enabled ? _movementVector : Vector2.zero;
            _enabled = enabled;
        }

        private void FixedUpdate()
        {
            if (!_enabled) return;

            SetMovement();
            Vector2 currentPosition = _rigidBody.position;
            Vector2 movementVector = _movementVector;
            // Example: a full-speed vector of length 2 with a 0.02 s fixed step moves 0.04 units
            // per step, or 0.006 below the energy threshold.
            if (_actionEnergy != null && _actionEnergy.CurrentEnergy < .1f)
            {
                movementVector *= .15f;
            }
            
            Vector2 newPosition = currentPosition + movementVector * Time.fixedDeltaTime;

            _rigidBody.MovePosition(newPosition);
        }

        public void SetMovement() {
            _movementVector = Vector3.zero;

            // Normalize so movement is the same on diagonals.
            _normalizedInput = _currentInput.normalized;

            float inputLerpSpeed = 1;
            // If acceleration is 0, we skip the lerping to have instant movement.
            if (Acceleration == 0 || Deceleration == 0) {
                // Normalized input can be disabled to be able to control how close to the max speed you can accelerate
                _lerpedInput = NormalizedInput ? _currentInput : _normalizedInput;
            }
            else if (_normalizedInput.magnitude == 0) {
                // With no input the idle check at the end zeroes the vector anyway, so this branch
                // only winds _acceleration and _lerpedInput down for the next time input arrives.
                _acceleration = Mathf.Lerp(_acceleration, 0, Deceleration * Time.deltaTime);
                _lerpedInput = Vector2.Lerp(_lerpedInput, _lerpedInput * _acceleration,
                    Time.deltaTime * Deceleration);
                inputLerpSpeed = Deceleration;
            }
            else {
                // When called from FixedUpdate, Time.deltaTime is the fixed step, so with
                // Acceleration 10 and a 0.02 s step the factor climbs 0, 0.2, 0.36, 0.488 toward
                // 1, capping the input length each step.
                _acceleration = Mathf.Lerp(_acceleration, 1, Acceleration * Time.deltaTime);
                _lerpedInput = NormalizedInput
                    ? Vector2.ClampMagnitude(_currentInput, _acceleration)
                    : Vector2.ClampMagnitude(_normalizedInput, _acceleration);
                inputLerpSpeed = Acceleration;
            }

            _movementVector = _lerpedInput;

            // In the instant branch inputLerpSpeed stays 1, so speed eases slowly: from 0 toward 2
            // at a 0.02 s step it reaches 0.04 and then about 0.079.
            _movementSpeed = Mathf.Lerp(_movementSpeed, MovementSpeed, inputLerpSpeed * Time.deltaTime);
            _movementVector *= _movementSpeed;

            // Lazy way of clamping speed when decelerating. Is equal to just using Vector2.ClampMagnitude.
            if (_movementVector.magnitude > MovementSpeed) {
                _movementVector = Vector2.ClampMagnitude(_movementVector, MovementSpeed);
            }

            // Inputs of length at or below IdleThreshold give no movement, whatever the eased
            // values are.
            if (_currentInput.magnitude <= IdleThreshold) {
                _movementVector = Vector3.zero;
            }
        }

        public void SetCurrentInput(Vector2 input)
        {
            _currentInput = input;
        }

        public void OnMove(InputValue inputValue)
        {
            _currentInput = inputValue.Get<Vector2>();
        }
    }
}

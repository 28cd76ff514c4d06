/*
 * Turns player input callbacks into game actions: movement goes to PlayerMovement, interaction to
 * InteractionManager, and phone, zoom and management-tab requests become GameEvents. Each On
 * handler returns early while the manager is disabled. The HUD and movement references are looked
 * up again when missing in the phone toggle and in the move handler.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace WELVAZA
{
    public class PlayerInputActionManager : MonoBehaviour
    {
        private InteractionManager _interactionManager;
        private PlayerMovement _playerMovement;

        private bool _enabled = true;
        
        public GameEvent DisplayPhoneEvent;
        public GameEvent HidePhoneEvent;

        public GameEvent CameraZoomChanged;

        public GameEvent DisplayManagementUITab;

        private HUDManager _hudManager;

        // Start is called before the first frame update
        void Start()
        {
            _hudManager = Utils.GetHUD()?.GetComponent<HUDManager>();
            _playerMovement = Utils.GetPlayer()?.GetComponent<PlayerMovement>();
            _interactionManager = GetComponent<InteractionManager>();
            _enabled = true;
        }

        /// <summary>
        /// Zeroes the current movement input on every call, enabling included, so the player does
        /// not keep the last direction while input is ignored.
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            _enabled = enabled;
            _playerMovement.SetCurrentInput(Vector2.zero);
        }

        public void OnInteract()
        {
            if (!_enabled) { return; }
            
            _interactionManager.Interact();
        }

        /// <summary>
        /// Logs the name of each GameObject carrying a PlayerInput component.
        /// </summary>
        public void LogPlayerInputComponents()
        {
            var playerInputList  = FindObjectsOfType<PlayerInput>();
            foreach (var playerInput in playerInputList)
            {
                Debug.Log("PlayerInput component on game object " + playerInput.gameObject.name);
            }
        }

        /// <summary>
        /// Raises the display or hide event based on HUDManager's phone state; presses during
        /// Transition are ignored.
        /// </summary>
        public void OnREIOToggle()
        {
            if (!_enabled) { return; }
            if (_hudManager == null)
            {
                _hudManager = Utils.GetHUD()?.GetComponent<HUDManager>();
            }
            if (_hudManager == null)
            {
                Debug.LogError("Can't find HUD object! Aborting.");
                return;
            }

            var displayState = _hudManager.CurrentPhoneDisplayState;
            if (displayState == HUDManager.PhoneDisplayState.Transition) { return; }
            if (displayState == HUDManager.PhoneDisplayState.Hidden)
            {
                DisplayPhoneEvent?.Raise();
            }
            else if(displayState == HUDManager.PhoneDisplayState.Displayed)
            {
                HidePhoneEvent?.Raise();
            }
        }

        /// <summary>
        /// The input value is read as a Vector2 and passed on unchanged.
        /// </summary>
        public void OnMove(InputValue inputValue)
        {
            if (!_enabled) { return; }
            if (_playerMovement == null)
            {
                _playerMovement = Utils.GetPlayer()?.GetComponent<PlayerMovement>();
            }
            _playerMovement?.SetCurrentInput(inputValue.Get<Vector2>());
            
        }

        /// <summary>
        /// Zoom direction is inverted: positive input raises -1, negative input raises +1, and zero
        /// raises nothing.
        /// </summary>
        public void OnZoom(InputValue inputValue)
        {
            if (!_enabled) { return; }

            var zoomInput = inputValue.Get<float>();
            
            if (zoomInput > 0.0f)
            {
                CameraZoomChanged?.Raise(-1f);
            }
            
            if (zoomInput < 0.0f)
            {
                CameraZoomChanged?.Raise(1f);
            }
        }

        /// <summary>
        /// The tab enum value is passed to the event as an int; the other tab handlers below do the
        /// same.
        /// </summary>
        public void OnInventory()
        {
            if (!_enabled) { return; }
            DisplayManagementUITab?.Raise((int)ManagementTabs.Tab.Inventory);
        }
        
        public void OnCrafting()
        {
            if (!_enabled) { return; }
            DisplayManagementUITab?.Raise((int)ManagementTabs.Tab.Crafting);
        }
        
        public void OnShop()
        {
            if (!_enabled) { return; }
            DisplayManagementUITab?.Raise((int)ManagementTabs.Tab.Shop);
        }
        
        public void OnQuests()
        {
            if (!_enabled) { return; }
            DisplayManagementUITab?.Raise((int)ManagementTabs.Tab.Quests);
        }
    }
}

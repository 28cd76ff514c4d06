using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Contract for a UI button that shows one TrialItem during a trial.
    /// </summary>
    public interface IItemButton
    {
        /// <summary>
        /// Initialize the button representing a specific trial item.
        /// </summary>
        /// <param name="item">The item represented by the button.</param>
        /// <param name="trial">The trial in the context of which the button will be used.</param>
        public void Init(TrialItem item, Trial trial);
        /// <summary>
        /// Called when the button is clicked.
        /// </summary>
        public void OnClick();
        /// <summary>
        /// Call this method to make the button non-interactable. For example, when the item the button represents is no longer selectable.
        /// </summary>
        public void Disable();
        /// <summary>
        /// Call this method to make the button interactable. For example, when the item the button represents becomes selectable.
        /// </summary>
        public void Enable();
        /// <summary>
        /// The item represented by the button.
        /// </summary>
        public TrialItem Item { get; }
        /// <summary>
        /// Lower-case names match the MonoBehaviour members, so a Unity component can satisfy these
        /// without writing extra code.
        /// </summary>
        public GameObject gameObject { get; }
        public Transform transform { get; }
    }
}

using UnityEngine;
using DG.Tweening;
using Cinemachine;
using UnityEngine.Events;

namespace WELVAZA
{
    /// <summary>
    /// Manages the visibility of various UI components related to the player's state using activate/deactivate.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public GameObject controlPanel;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Toggle control panel visibility
        public void ToggleControlPanel()
        {
            // An unassigned panel makes the toggle a no-op instead of throwing.
            if (controlPanel)
            {
                // Flips activeSelf, so a panel inactive only through a parent still turns off
                // here.
                controlPanel.SetActive(!controlPanel.activeSelf);
            }
        }

    }
}

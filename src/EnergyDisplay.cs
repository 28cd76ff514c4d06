/*
 * Draws the current player's action energy as a progress bar whose fill is current divided by max,
 * labelled "current/max". Start reads the energy from the player save, and OnEnable or a change
 * notification redraws the bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    /// <summary>
    /// Displays player-ativity energy as a progress bar.
    /// </summary>
    public class EnergyDisplay : MonoBehaviour
    {
        public ProgressBar ProgressBar;
        public ActionEnergy PlayerActionEnergy;

        void Start()
        {
            PlayerSaveManager psm = Utils.GetPlayerSaveManager();
            PlayerActionEnergy = psm?.CurrentPlayerSave?.Energy;

            if (PlayerActionEnergy == null)
                Debug.LogError("Could not assign PlayerActionEnergy in EnergyDisplay");
        }

        /// <summary>
        /// On the first enable this runs before Start, so it returns early unless
        /// PlayerActionEnergy was set in the inspector.
        /// </summary>
        private void OnEnable()
        {
            OnPlayerActionEnergyChanged();
        }

        public void OnPlayerActionEnergyChanged()
        {
            if (ProgressBar == null || PlayerActionEnergy == null)
                return;

            float current = PlayerActionEnergy.CurrentEnergy;
            float max = PlayerActionEnergy.MaxEnergy;
            // For example, 30 of 120 gives a fill of 0.25.
            float value = current / max;

            ProgressBar.SetFill(value, $"{current}/{max}");
        }
    }
}

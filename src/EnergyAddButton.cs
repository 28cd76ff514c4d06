using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// This is used as a temporary solution to add energy to the player while energy is not tied to the availability of game features.
    /// </summary>
    public class EnergyAddButton : MonoBehaviour
    {
        public int ChangeAmount = 100;
        public GameEvent PlayerActionEnergyChangeAmountEvent;

        public void OnClick()
        {
            // With no event assigned the click does nothing.
            if (PlayerActionEnergyChangeAmountEvent == null)
                return;

            // The positive amount is sent as an energy change; listeners apply it.
            PlayerActionEnergyChangeAmountEvent.Raise(ChangeAmount);
        }
    }
}

/*
 * Holds a player's energy pool as an asset. Init copies the current and maximum values from saved
 * data; after that, actions spend energy, rewards add to it, and direct changes move it either
 * way. Spending is all-or-nothing, gains stop at MaxEnergy, and only ChangeEnergy also stops at
 * zero.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/ActionEnergy/ActionEnergy")]
    public class ActionEnergy : ScriptableObject
    {
        public float CurrentEnergy;
        public float MaxEnergy;
        
        /// <summary>
        /// Share of the maximum that is filled: 3 of 5 gives 0.6.
        /// </summary>
        public float FractionOfMax => CurrentEnergy / MaxEnergy;

        public void Init(ActionEnergyData energyData)
        {
            CurrentEnergy = energyData.CurrentEnergy;
            MaxEnergy = energyData.MaxEnergy;
        }

        public bool CanUseEnergy(float amount)
        {
            if (amount < 0f)
            {
                return false;
            }
            
            return CurrentEnergy >= amount;
        }
        
        /// <summary>
        /// Returns false and leaves energy untouched when amount is negative or more than what is
        /// left, so a cost of 2 with 1.5 left spends nothing.
        /// </summary>
        public bool UseEnergy(float amount)
        {
            if (amount < 0f)
            {
                return false;
            }
            
            // Not enough anergy so can't perform action
            if (CurrentEnergy < amount)
            {
                return false;
            }
            
            CurrentEnergy -= amount;
            return true;
        }
        
        public void GainEnergy(float amount)
        {
            if (amount < 0f)
            {
                return;
            }
            
            CurrentEnergy += amount;
            if (CurrentEnergy > MaxEnergy)
            {
                CurrentEnergy = MaxEnergy;
            }
        }
        
        /// <summary>
        /// Unlike GainEnergy and UseEnergy, this accepts either sign and clamps the result to
        /// 0..MaxEnergy: with 3 of 5, +4 gives 5 and -10 gives 0.
        /// </summary>
        public void ChangeEnergy(float change)
        {
            CurrentEnergy += change;
            if (CurrentEnergy > MaxEnergy)
            {
                CurrentEnergy = MaxEnergy;
            }
            if (CurrentEnergy < 0)
            {
                CurrentEnergy = 0;
            }
        }
    }
}

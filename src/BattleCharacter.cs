/*
 * Asset describing a battle combatant: its name and image, its starting energy (also used as the
 * cap when recharging), a recharge interval and amount, and its abilities.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/BattleSystem/Character", order = 0)]
    public class BattleCharacter : ScriptableObject
    {
        public string Name = "";
        public Sprite CharacterImage;
        public int Energy = 100;
        public float EnergyRechargeInterval = 1;
        public int EnergyRechargeAmount = 10;
        public BattleAbility[] Abilities;
    }
}

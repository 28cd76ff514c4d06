/*
 * Serializable data for one battle ability: a display name and icon, a damage range, an energy
 * cost and a cooldown counted in seconds.
 */
using UnityEngine;

namespace WELVAZA {
    [System.Serializable]
    public class BattleAbility
    {
        public string Name;
        public Sprite Icon;
        public int MinDamage;
        public int MaxDamage;
        public int EnergyCost;
        public float Cooldown;
    }
}

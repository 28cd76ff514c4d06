/*
 * Item asset for a harvestable node: its loot tables, its icon, how many spawns it has and how
 * many seconds each spawn takes to respawn.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/WorldNode/WorldNodeItem", order = 0)]
    public class WorldNodeItem : BaseCollectionItem, IItem
    {
        public LootTable[] LootTables;
        public Sprite Icon;
        public int amountOfSpawns = 3;
        public float RespawnTime = 30;
    }
}

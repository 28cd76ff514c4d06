/*
 * Scene resource node holding its loot tables, spawn points and harvest requirements; Interact
 * raises HarvestNodeEvent with this node as sender when the event is assigned, and Init(string)
 * sets the ID exposed by IdentifiableMonoBehaviour.
 */
using UnityEngine;

namespace WELVAZA
{
    public class WorldResourceNode : IdentifiableMonoBehaviour
    {
        public GameEvent HarvestNodeEvent;
        public WorldNodeItem Item;
        public LootTable[] LootTables;
        public Transform[] SpawnPoints;
        public ResourceItem[] RequiredItemsInInventory;
        public int RequiredRobotLevel;

        void Start()
        {
        }

        public void Interact()
        {
            if (HarvestNodeEvent == null)
                return;
            HarvestNodeEvent.Raise(this, null, null, null);
        }

        public void Init(string id)
        {
            _id = id;
        }

        public void Init(WorldNodeItemValue itemValue)
        {
        }


    }
}

/*
 * Serializable save entry for one drop: which drop item it is and where it lies, with its id held
 * by IdentifiableObject.
 */
using System;
using UnityEngine;

namespace WELVAZA
{
    [Serializable]
    public class WorldDropItemValue : IdentifiableObject, IItemValue
    {
        public bool FixedItem;
        
        [SerializeField]
        private WorldDropItem _item;        
        public WorldDropItem Item
        {
            get => _item;
            set => _item = value;
        }
        
        IItem IItemValue.Item => _item;

        private int _amountDummy = 1;
        /// <summary>
        /// Drops have no stack size: the interface amount always reads as 1, whatever value is
        /// assigned.
        /// </summary>
        int IItemValue.Amount
        {
            get => 1;
            set => _amountDummy = value;
        }
        
        public Vector3 Position;

        /// <summary>
        /// Restores a saved drop, keeping its id and position and resolving the item through the
        /// database by item id.
        /// </summary>
        public WorldDropItemValue(WorldDropItemValueData itemValueData, ItemDatabase itemDatabase)
        {
            _id = itemValueData.Id;
            _item = itemDatabase.GetWorldDropItem(itemValueData.ItemId);
            Position = itemValueData.Position;
        }

        /// <summary>
        /// Does not assign an id, and places the drop at the world origin.
        /// </summary>
        public WorldDropItemValue(WorldDropItem item)
        {
            _item = item;
            Position = Vector3.zero;
        }
        
        public WorldDropItemValue(WorldDropItem item, Vector3 position)
        {
            _item = item;
            Position = position;
        }
    }
}

/*
 * Saved list of item drops lying in a scene, exposed both as typed WorldDropItemValue entries and
 * through IItemCollection. Drops are created one per entry of a transformation's target amounts
 * and removed one at a time by value. For that reason the amount-based check, capacity and delete
 * methods always report success. The create and delete methods call BroadcastChange after changing
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/WorldDrop/WorldDropCollection", order = 0)]
    public class WorldDropCollection : BaseItemCollection, IItemCollection
    {
        public List<WorldDropItemValue> _itemValues;
        /// <summary>
        /// The list is created lazily so callers never see null. The public backing field is also
        /// serialized by Unity directly.
        /// </summary>
        public List<WorldDropItemValue> ItemValues
        {
            get
            {
                if (_itemValues == null)
                {
                    _itemValues = new List<WorldDropItemValue>();
                }

                return _itemValues;
            }

            set => _itemValues = value;
        }

        /// <summary>
        /// A new list is built on each access, so adding to this interface view does not change the
        /// collection.
        /// </summary>
        List<IItemValue> IItemCollection.ItemValues =>
            ItemValues.ConvertAll<IItemValue>(x => (IItemValue) x);

        /// <summary>
        /// Discards any existing entries and rebuilds them from saved data. Each value keeps its
        /// saved id, so drops keep their identity across loads.
        /// </summary>
        public void Init(WorldDropCollectionData collectionData, ItemDatabase itemDatabase)
        {
            _id = collectionData.Id;
            _itemValues = new List<WorldDropItemValue>();
            foreach (var itemValueData in collectionData._itemValues)
            {
                _itemValues.Add(new WorldDropItemValue(itemValueData, itemDatabase));
            }
        }

        public bool CanCreateItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            // Drop will always fall to the ground
            return true;
        }

        /// <summary>
        /// Creates one drop per array entry without reading the entry's amount; for example, an
        /// entry for 5 stones yields a single drop. The new values use the constructor without a
        /// position, so they sit at the world origin.
        /// </summary>
        public bool CreateItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            foreach (var itemAmount in itemAmounts)
            {
                // The drop item is resolved by the target item's Id through ItemDatabase.
                var worldDropItem = ItemDatabase.GetWorldDropItem(itemAmount.Item.Id);
                var worldDropItemValue = new WorldDropItemValue(worldDropItem);
                ItemValues.Add(worldDropItemValue);
            }
            
            BroadcastChange();
            return true;
        }
        
        // Same as CreateItemAmounts, but allows to set a position for the WorldDrop item
        public bool CreateItemAmountsWithPosition(TransformationItemAmount[] itemAmounts, Vector3 position)
        {
            foreach (var itemAmount in itemAmounts)
            {
                var worldDropItem = ItemDatabase.GetWorldDropItem(itemAmount.Item.Id);
                var worldDropItemValue = new WorldDropItemValue(worldDropItem);
                // Every drop created by one call gets the same position.
                worldDropItemValue.Position = position;
                ItemValues.Add(worldDropItemValue);
            }
            
            BroadcastChange();
            return true;
        }
        
        /// <summary>
        /// Adds a single drop of an already resolved item, with no database lookup, and broadcasts
        /// the change.
        /// </summary>
        public void CreateWorldDropWithPosition(WorldDropItem item, Vector3 position)
        {
            var worldDropItemValue = new WorldDropItemValue(item);
            worldDropItemValue.Position = position;
            ItemValues.Add(worldDropItemValue);
            
            BroadcastChange();
        }

        public bool DeleteItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            // No amounts are defined for the drops, the itemValue must be used to delete specific individual drops
            return true;
        }
        
        public bool HasItemValue(string id)
        {
            // Matches by the Id string, not by reference.
            return ItemValues.Exists(iv => iv.Id == id);
        }
        
        public bool DeleteItemValue(WorldDropItemValue itemValue)
        {
            // The result of Remove is ignored, so the method broadcasts and returns true even when
            // the value was not in the list.
            ItemValues.Remove(itemValue);
            BroadcastChange();
            return true;
        }
        
        public bool HasRequiredItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            // Always return true to enable walking to the drops and collecting them
            return true;
        }
    }
}

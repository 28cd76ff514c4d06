/*
 * Collection asset of permanent collectables whose CreateItemAmounts refuses any item that is
 * already held. It hides the base ItemValues and item amount methods with its own versions.
 * Because the class lists IItemCollection again, calls through that interface reach these
 * versions, while calls through a BaseItemCollection reference reach the base ones.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/PermanentCollectable/PermanentCollectableCollection", order = 0)]
    public class PermanentCollectableCollection : BaseItemCollection, IItemCollection
    {
        /// <summary>
        /// Backing list; the property below creates it on first read, so callers of ItemValues
        /// never get null.
        /// </summary>
        public List<PermanentCollectableItemValue> _itemValues;
        public new List<PermanentCollectableItemValue> ItemValues {
            get {
                if (_itemValues == null) {
                    _itemValues = new List<PermanentCollectableItemValue>();
                }

                return _itemValues;
            }
            set {
                _itemValues = value;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so adding to or removing from the result does not change
        /// the collection.
        /// </summary>
        List<IItemValue> IItemCollection.ItemValues => ItemValues.ConvertAll<IItemValue>(x => x);

        /// <summary>
        /// Replaces the id and every item value with those from the saved data, building each value
        /// from its data and the given database.
        /// </summary>
        public void Init(PermanentCollectableCollectionData collectionData, ItemDatabase itemDatabase) {
            _id = collectionData.Id;

            _itemValues = new List<PermanentCollectableItemValue>();
            foreach (var itemValueData in collectionData._itemValues) {
                _itemValues.Add(new PermanentCollectableItemValue(itemValueData, itemDatabase));
            }
        }


        /// <summary>
        /// Returns false if any requested item is already held, matched by Id; the requested
        /// amounts are not considered.
        /// </summary>
        public bool CanCreateItemAmounts(TransformationItemAmount[] itemAmounts) {
            foreach (var itemAmount in itemAmounts) {
                var existingItem = ItemValues.Find(iv => iv.Item != null && iv.Item.Id == itemAmount.Item.Id);
                if (existingItem != null) return false;
            }

            return true;
        }

        public bool CreateItemAmounts(TransformationItemAmount[] itemAmounts) {

            if (!CanCreateItemAmounts(itemAmounts)) return false;

            foreach (var itemAmount in itemAmounts) {
                var item = ItemDatabase.GetPermanentCollectableItem(itemAmount.Item.Id);
                if (item == null) return false;

                // Each entry is built from the database item and 1; the amount in itemAmount is
                // not read.
                var itemValue = new PermanentCollectableItemValue(item, 1);
                ItemValues.Add(itemValue);
            }

            BroadcastChange();

            return true;
        }

        public bool DeleteItemAmounts(TransformationItemAmount[] itemAmounts) {
            return false;
        }

        public bool HasRequiredItemAmounts(TransformationItemAmount[] itemAmounts) {
            return false;
        }
    }
}

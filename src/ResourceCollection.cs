/*
 * Stores stackable resources such as inventory items and currencies, each value pairing an item
 * with an amount. A collection is either unbounded (FixedSize below 0), where values are appended
 * and removed, or slot-based, where empty slots are values with no item that get filled and
 * cleared in place. Transformations use HasRequiredItemAmounts and CanCreateItemAmounts to check
 * first, then DeleteItemAmounts and CreateItemAmounts to apply. Each apply step ends with
 * BroadcastChange. Values are found by item id through one helper that skips empty slots.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{

    [CreateAssetMenu(menuName = "WELVAZA/Collection/Resource/ResourceItem")]
    public class ResourceItem : BaseCollectionItem, IItem
    {
        public Sprite Icon;
        public ItemRarity Rarity;
        public string FlavorText = "";
    }

    [Serializable]
    public class ResourceItemValue : IdentifiableObject, IItemValue
    {
        /// <summary>
        /// Marks a value whose slot is never removed or emptied when its amount is used up, and
        /// whose slot is not counted as freed by CanCreateItemAmounts.
        /// </summary>
        public bool FixedItem;

        [SerializeField]
        private ResourceItem _item;
        public int Amount = 1;

        public ResourceItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
            }
        }

        IItem IItemValue.Item
        {
            get
            {
                return _item;
            }
        }
        int IItemValue.Amount
        {
            get
            {
                return Amount;
            }
            set
            {
                Amount = value;
            }
        }

        /// <summary>
        /// Null data is replaced by the data of an empty value (no item, amount 0), so a null saved
        /// entry comes back as an empty slot.
        /// </summary>
        public ResourceItemValue(ResourceItemValueData itemValueData, ItemDatabase itemDatabase)
        {
            if (itemValueData == null)
            {
                itemValueData = new ResourceItemValueData(new ResourceItemValue(null, 0, false));
            }

            _id = itemValueData.Id;
            FixedItem = itemValueData.FixedItem;
            _item = itemDatabase.GetResourceItem(itemValueData.ItemId);
            Amount = itemValueData.Amount;
        }

        public ResourceItemValue(ResourceItem item, int amount = 1, bool fixedItem = false)
        {
            _item = item;
            FixedItem = fixedItem;
            Amount = amount;
        }
    }

    [CreateAssetMenu(menuName = "WELVAZA/Collection/Resource/ResourceCollection")]
    public class ResourceCollection : BaseItemCollection, IItemCollection
    {
        /// <summary>
        /// Negative means unbounded. At 0 or more, Init keeps every saved entry, empty ones
        /// included, and CanCreateItemAmounts counts slots.
        /// </summary>
        public int FixedSize = -1;

        public List<ResourceItemValue> _itemValues;

        public List<ResourceItemValue> ItemValues
        {
            get
            {
                if (_itemValues == null)
                {
                    _itemValues = new List<ResourceItemValue>();
                }
                return _itemValues;
            }
            set
            {
                _itemValues = value;
            }
        }
        /// <summary>
        /// Builds a new list on each access, so changes to it do not reach the collection.
        /// </summary>
        List<IItemValue> IItemCollection.ItemValues => ItemValues.ConvertAll(x => (IItemValue)x);

        /// <summary>
        /// A slot-based collection keeps every saved entry, including null ones that become empty
        /// slots. An unbounded one drops entries that are null or whose item is not in the
        /// database.
        /// </summary>
        public void Init(ResourceCollectionData collectionData, ItemDatabase itemDatabase)
        {
            _id = collectionData.Id;
            _itemValues = new List<ResourceItemValue>();
            FixedSize = collectionData.FixedSize;

            foreach (var itemValueData in collectionData._itemValues)
            {
                if (FixedSize >= 0 || (itemValueData != null && itemDatabase.GetResourceItem(itemValueData.ItemId) != null))
                {
                    _itemValues.Add(new ResourceItemValue(itemValueData, itemDatabase));
                }
            }
        }

        /// <summary>
        /// Free capacity is the number of empty slots. One slot is needed per new entry, minus one
        /// for each held value whose item, compared by reference, matches an entry. E.g. two empty
        /// slots and rewards of wood and stone with wood already held: need 2−1=1, have 2, so true.
        /// </summary>
        public bool CanCreateItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            if (FixedSize < 0)
            {
                return true;
            }

            int additionalCapacityRequired = itemAmounts.Length;
            int currentCapacity = 0;
            foreach (var itemValue in _itemValues)
            {
                foreach (var newItemAmount in itemAmounts)
                {
                    if (itemValue.Item == newItemAmount.Item)
                    {
                        additionalCapacityRequired--;
                    }
                }

                // A null or item-less value is an empty slot and adds one to free capacity.
                currentCapacity += (itemValue != null && itemValue.Item != null) ? 0 : 1;
            }

            return currentCapacity >= additionalCapacityRequired;
        }

        /// <summary>
        /// Works like the one-argument overload, but also credits slots that deleting the given
        /// amounts would free.
        /// </summary>
        public bool CanCreateItemAmounts(TransformationItemAmount[] createdItemAmounts, TransformationItemAmount[] deletedItemAmounts)
        {
            if (FixedSize < 0)
            {
                return true;
            }

            int additionalCapacityRequired = createdItemAmounts.Length;
            int currentCapacity = 0;
            foreach (var itemValue in _itemValues)
            {
                foreach (var newItemAmount in createdItemAmounts)
                {
                    if (itemValue.Item == newItemAmount.Item)
                    {
                        additionalCapacityRequired--;
                    }
                }

                currentCapacity += (itemValue != null && itemValue.Item != null) ? 0 : 1;
            }

            // additionally check the items being deleted to see if they would make space
            foreach (var deletedItemAmount in deletedItemAmounts)
            {
                var itemId = deletedItemAmount.Item.Id;
                var itemValues = ItemValuesInCollection(itemId);

                var amountToDelete = deletedItemAmount.Amount;
                for (int i = 0; i < itemValues.Count; i++)
                {
                    var amountDeleted = itemValues[i].Amount - amountToDelete;
                    if (amountDeleted >= 1)
                    {
                        break;
                    }

                    amountToDelete = -amountDeleted;

                    if (!itemValues[i].FixedItem)
                    {
                        additionalCapacityRequired--;
                    }
                }
            }

            return currentCapacity >= additionalCapacityRequired;
        }

        /// <summary>
        /// Each entry goes through AddItemValue without its own broadcast, then one broadcast
        /// follows at the end. It returns false if any entry could not be added, but keeps those
        /// that were.
        /// </summary>
        public bool CreateItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            bool success = true;
            foreach (var itemAmount in itemAmounts)
            {
                var newItemValue = new ResourceItemValue(ItemDatabase.GetResourceItem(itemAmount.Item.Id), itemAmount.Amount, false);
                if (!AddItemValue(newItemValue, true)) {
                    success = false;
                }
            }

            BroadcastChange();
            return success;
        }

        /// <summary>
        /// Appends an empty slot only while the list is shorter than FixedSize, so with a negative
        /// size it always returns false.
        /// </summary>
        public bool AddNullValue() {
          if (ItemValues.Count < FixedSize) {
            ItemValues.Add(new ResourceItemValue(null, 0, false));
            return true;
          } else 
          {
            return false;
          }
        }

        /// <summary>
        /// Stacks onto the first value already holding the item. Otherwise a collection with
        /// FixedSize above 0 fills the first empty slot and fails when none is left, and any other
        /// collection appends. What is stored is a new value with FixedItem false, not the passed
        /// one. E.g. adding 3 wood to a held stack of 2 gives 5.
        /// </summary>
        public bool AddItemValue(ResourceItemValue addedItemValue, bool broadcast = true) {
          // A value without an item is rejected before the lookup.
          if (addedItemValue.Item == null) {
            return false;
          }
          List<ResourceItemValue> itemValues = ItemValuesInCollection(addedItemValue.Item.Id);

          var existingItemValue = itemValues.Count > 0 ? itemValues[0] : null;

          if (existingItemValue == null) {
            var item = addedItemValue.Item;

            if (item == null) {
              return false;
            }

            var itemToAdd = new ResourceItemValue(item, addedItemValue.Amount, false);

            if (FixedSize > 0) { // size > 0, we need to replace the "empty item"
              var added = false;
              for (int i = 0; i < ItemValues.Count; i++) {
                if (ItemValues[i] == null || ItemValues[i].Item == null) {
                  ItemValues[i] = itemToAdd;
                  added = true;
                  break;
                }
              }
              if (!added) {
                return false;
              }
            }
            else {
              ItemValues.Add(itemToAdd);
            }
          } else {
            // Only the first matching value grows, even when the item is spread over several.
            existingItemValue.Amount += addedItemValue.Amount;
          }

          if (broadcast) {
            BroadcastChange();
          }

          return true;
        }

        /// <summary>
        /// Totals are checked first and nothing is deleted if any entry is short, so either the
        /// whole delete happens or none of it.
        /// </summary>
        public bool DeleteItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            if (!HasRequiredItemAmounts(itemAmounts))
            {
                Debug.LogError("Collection does not have the required amount of Items for the whole delete.");
                return false;
            }

            foreach (var itemAmount in itemAmounts)
            {
        var itemId = itemAmount.Item.Id;
        var itemValues = ItemValuesInCollection(itemId);

        var amountToDelete = itemAmount.Amount;
        // Subtracts from each matching value in order, carrying any shortfall into the next. A
        // value left at 1 or more ends the loop. One at 0 or below is removed when unbounded, or
        // has its item cleared when FixedSize is above 0, unless it is a fixed item. With
        // FixedSize exactly 0 neither happens.
        for (int i = 0; i < itemValues.Count; i++)
        {
                 var amountDeleted = itemValues[i].Amount - amountToDelete;
                 itemValues[i].Amount -= amountToDelete;
                 if (amountDeleted >= 1) 
                  {
                    break;
                  } 

                  amountToDelete = -amountDeleted;

                  if (!itemValues[i].FixedItem && FixedSize < 0)
                  {
                    // Removing from ItemValues does not shift the indices used here, because the
                    // loop walks the separate list from ItemValuesInCollection.
                    ItemValues.Remove(itemValues[i]);
                  }

                  if (FixedSize > 0 && !itemValues[i].FixedItem)
                  {
                      // we need to destroy the item here because the empty item must stay where it is.
                      itemValues[i].Item = null;
                  }
            }
            }

            BroadcastChange();
            return true;
        }

        /// <summary>
        /// Sums the amount over every value holding each item, so an item split across stacks
        /// counts in full: e.g. needing 5 with stacks of 3 and 4 passes with 7. An empty array
        /// returns true.
        /// </summary>
        public bool HasRequiredItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            foreach (var ta in itemAmounts)
            {
                var itemId = ta.Item.Id;
                var itemValues = ItemValuesInCollection(itemId);

                var itemAmount = 0;
                foreach (var itemValue in itemValues)
                {
                    itemAmount += itemValue.Amount;
                }

                if (itemAmount < ta.Amount)
                {
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Returns a new list of the values whose item id matches, skipping null values and empty
        /// slots. Changing the list does not affect the collection, but the values in it are the
        /// collection's own objects.
        /// </summary>
        private List<ResourceItemValue> ItemValuesInCollection(string itemId) {
          List<ResourceItemValue> itemValues = new List<ResourceItemValue>();
          if (ItemValues != null)
            {
                foreach (var itemValue in ItemValues)
                {
                    if (itemValue != null && itemValue.Item != null && itemValue.Item.Id == itemId)
                    {
                        itemValues.Add(itemValue);
                    }
                }
            }

          return itemValues;
        }
    }

    /// <summary>
    /// Display data for a kind of resource: an internal name, a display name, and a dark and a
    /// light colour.
    /// </summary>
    [Serializable]
    public class ResourceItemType
    {
        public Color DarkColor;
        public Color LightColor;
        public string Name = "";
        public string DisplayName = "";
    }
}

/*
 * Wraps a permanent collectable item with an id and an amount so it can be handled through
 * IItemValue. It is built either directly from an item or from saved data whose item id is
 * resolved against an item database.
 */
using System;
using UnityEngine;

namespace WELVAZA
{
  [Serializable]
  public class PermanentCollectableItemValue : IdentifiableObject, IItemValue
  {
    [SerializeField]
    private PermanentCollectableItem _item;
    public PermanentCollectableItem Item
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
        private int _amount = 1;
    int IItemValue.Amount
    {
      get
      {
        return _amount;
      }
      set
      {
        _amount = value;
      }
    }

    public PermanentCollectableItemValue(PermanentCollectableItem item, int amount = 1)
    {
      _item = item;
      _amount = amount;
    }

    /// <summary>
    /// The amount is not read from the data and keeps its initializer value of 1. Null data gives a
    /// null id and a null item, and a null database gives a null item.
    /// </summary>
    public PermanentCollectableItemValue(PermanentCollectableItemValueData itemValueData, ItemDatabase itemDatabase)
    {
      _id = (itemValueData != null ? itemValueData.Id : null);
      _item = itemValueData != null ? itemDatabase?.GetPermanentCollectableItem(itemValueData.ItemId) : null;
    }
  }
}

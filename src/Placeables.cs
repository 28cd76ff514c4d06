/*
 * Holds a scene's placeable values as a collection asset, plus the component that links a spawned
 * object back to its value. Creation methods append new values and then call BroadcastChange so
 * listeners can bring scene objects in line. Deletion removes one value by reference.
 * CanCreateItemAmounts, DeleteItemAmounts and HasRequiredItemAmounts return true without looking
 * at their arguments.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
  public class Placeable : MonoBehaviour {
           public PlaceableItemValue ItemValue;
  }

  [CreateAssetMenu(menuName = "WELVAZA/Collection/Placeable/PlaceableCollection")]
  public class PlaceableCollection : BaseItemCollection, IItemCollection
  {
    public List<PlaceableItemValue> _itemValues;

    /// <summary>
    /// Creates the list on first access, so callers never see null even when the serialized field
    /// was never filled.
    /// </summary>
    public List<PlaceableItemValue> ItemValues
    {
      get
      {
        if (_itemValues == null)
        {
          _itemValues = new List<PlaceableItemValue>();
        }
        return _itemValues;
      }
      set
      {
        _itemValues = value;
      }
    }
    /// <summary>
    /// Builds a new list on each access, so adding to or removing from it does not change the
    /// collection.
    /// </summary>
    List<IItemValue> IItemCollection.ItemValues => ItemValues.ConvertAll(x => (IItemValue)x);

    /// <summary>
    /// Replaces any existing values with new ones built from saved data, each resolving its item
    /// through the given database.
    /// </summary>
    public void Init(PlaceableCollectionData collectionData, ItemDatabase itemDatabase)
    {
      _id = collectionData.Id;
      _itemValues = new List<PlaceableItemValue>();
      foreach (var itemValueData in collectionData._itemValues)
      {
        _itemValues.Add(new PlaceableItemValue(itemValueData, itemDatabase));
      }
    }

    public bool CanCreateItemAmounts(TransformationItemAmount[] itemAmounts)
    {
      return true;
    }

    /// <summary>
    /// Adds one value per entry whatever its Amount, each at the origin. It broadcasts once after
    /// all are added.
    /// </summary>
    public bool CreateItemAmounts(TransformationItemAmount[] itemAmounts)
    {
      foreach (var itemAmount in itemAmounts)
      {
        var newItemValue = new PlaceableItemValue(ItemDatabase.GetPlaceableItem(itemAmount.Item.Id));

        ItemValues.Add(newItemValue);
      }

      BroadcastChange();
      return true;
    }

    /// <summary>
    /// Works like CreateItemAmounts, but every new value gets the same given position.
    /// </summary>
    public bool CreateItemAmountsWithPosition(TransformationItemAmount[] itemAmounts, Vector3 position)
    {
      foreach (var itemAmount in itemAmounts)
      {
        var newItemValue = new PlaceableItemValue(ItemDatabase.GetPlaceableItem(itemAmount.Item.Id));
        newItemValue.Position = position;
        ItemValues.Add(newItemValue);
      }

      BroadcastChange();
      return true;
    }

    public void CreatePlaceableWithPosition(PlaceableItem item, Vector3 position) 
    {
      var newItemValue = new PlaceableItemValue(item);
      newItemValue.Position = position;
      ItemValues.Add(newItemValue);
      BroadcastChange();      
    }

    public bool DeleteItemAmounts(TransformationItemAmount[] itemAmounts)
    {
      return true;
    }

    /// <summary>
    /// Matches by the value's own id, not by the item id, so two placeables of the same item are
    /// told apart.
    /// </summary>
    public bool HasItemValue(string id)
    {
      return ItemValues.Exists((PlaceableItemValue iv) => iv.Id == id);
    }

    /// <summary>
    /// Broadcasts and returns true even when the value was not in the list.
    /// </summary>
    public bool DeleteItemValue(PlaceableItemValue itemValue) {
      ItemValues.Remove(itemValue);
      BroadcastChange();
      return true;
    }

    public bool HasRequiredItemAmounts(TransformationItemAmount[] itemAmounts)
    {
      return true;
    }
  }
}

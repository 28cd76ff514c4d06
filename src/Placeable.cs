/*
 * Defines a placeable asset type that carries a prefab. Alongside it is the per-instance value
 * that records which placeable item sits at which world position, built from saved data or
 * directly from an item.
 */
using System;
using UnityEngine;

namespace WELVAZA {
  [CreateAssetMenu(menuName = "WELVAZA/Collection/Placeable/PlaceableItem")]
    public class PlaceableItem : BaseCollectionItem, IItem
    {
        public GameObject Prefab;
    }

    [Serializable]
    public class PlaceableItemValue : IdentifiableObject, IItemValue
    {
        public bool FixedItem;
        public Vector3 Position;
        [SerializeField]
        private PlaceableItem _item;

        public PlaceableItem Item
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
        private int _amountDummy = 1;
        /// <summary>
        /// Each placeable value counts as a single item: the getter returns 1 whatever is assigned
        /// through the setter.
        /// </summary>
        int IItemValue.Amount
        {
            get
            {
                return 1;
            }
            set
            {
                _amountDummy = value;
            }
        }

        /// <summary>
        /// Resolves the item by id through the database and copies the saved position. FixedItem is
        /// not read from the data and stays false.
        /// </summary>
        public PlaceableItemValue(PlaceableItemValueData itemValueData, ItemDatabase itemDatabase)
        {
            _id = itemValueData.Id;
            _item = itemDatabase.GetPlaceableItem(itemValueData.ItemId);
            Position = itemValueData.Position;
        }

        /// <summary>
        /// Used for placeables created at runtime: the value starts at the world origin, and
        /// callers that need another spot set Position afterwards.
        /// </summary>
        public PlaceableItemValue(PlaceableItem item)
        {
          _item = item;
          Position = Vector3.zero;
        }
    }
}

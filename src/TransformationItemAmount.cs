/*
 * Serializable pairing of a collection item, an item value and an integer amount, passed in arrays
 * to the IItemCollection batch operations.
 */
using UnityEngine;

namespace WELVAZA
{
    [System.Serializable]
    public struct TransformationItemAmount
    {
        [SerializeField]
        public BaseCollectionItem Item;
        [SerializeField]
        public BaseCollectionItemValue ItemValue;
        public int Amount;
    }
}

/*
 * Asset for a permanent collectable item, adding an icon, flavor text and a type asset to the
 * shared collection item data.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/PermanentCollectable/PermanentCollectableItem", order = 0)]
    public class PermanentCollectableItem : BaseCollectionItem, IItem
    {
        public Sprite Icon;
        public string FlavorText = "";
        public PermanentCollectableItemType Type;
    }
}

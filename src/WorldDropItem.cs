/*
 * Item asset for a drop, carrying the prefab that is spawned in the scene.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/WorldDrop/WorldDropItem", order = 0)]
    public class WorldDropItem : BaseCollectionItem, IItem
    {
        public GameObject Prefab;
    }
}

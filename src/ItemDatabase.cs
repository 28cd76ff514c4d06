/*
 * Asset holding the game's item, node, drop and quest definitions in separate arrays, with one
 * lookup per kind that finds an entry by Id. Each lookup scans its array in order, skips null
 * slots and returns the first entry whose Id matches. If nothing matches it logs a warning and
 * returns null, and with duplicate Ids the earlier entry wins.
 */
using UnityEngine;

namespace WELVAZA {
    [CreateAssetMenu(menuName = "WELVAZA/Collection/ItemDatabase", order = 0)]
    public class ItemDatabase : ScriptableObject
    {
        public ResourceItem[] ResourceItems;
        public PlaceableItem[] PlaceableItems;
        public PermanentCollectableItem[] PermanentCollectableItems;
        public WorldNodeItem[] WorldNodeItems;
        public Quest[] Quests;
        public WorldDropItem[] WorldDropItems;

        public ResourceItem GetResourceItem(string id) {
            // A null or empty id returns null at once, without logging a warning.
            if (string.IsNullOrEmpty(id)) return null;
            foreach (var item in ResourceItems) {
                if (item != null && item.Id == id) {
                    return item;
                }
            }

            Debug.LogWarning("ResourceItem with Id " + id + " not found in ItemDatabase!");
            return null;
        }

        /// <summary>
        /// Here the id is compared as given, so a null id reaches the warning and returns null
        /// unless an entry also has a null Id.
        /// </summary>
        public WorldDropItem GetWorldDropItem(string id) {
            foreach (var item in WorldDropItems) {
                if (item != null && item.Id == id) {
                    return item;
                }
            }

            Debug.LogWarning("WorldDropItem with Id " + id + " not found in ItemDatabase!");
            return null;
        }

        public PlaceableItem GetPlaceableItem(string id) {
            foreach (var item in PlaceableItems) {
                if (item != null && item.Id == id) {
                    return item;
                }
            }

            Debug.LogWarning("PlaceableItem with Id " + id + " not found in ItemDatabase!");
            return null;
        }

        public PermanentCollectableItem GetPermanentCollectableItem(string id) {
            foreach (var item in PermanentCollectableItems) {
                if (item != null && item.Id == id) {
                    return item;
                }
            }

            Debug.LogWarning("PermanentCollectableItem with Id " + id + " not found in ItemDatabase!");
            return null;
        }

        public Quest GetQuest(string id) {
            foreach (var item in Quests) {
                if (item != null && item.Id == id) {
                    return item;
                }
            }

            Debug.LogWarning("Quest with Id " + id + " not found in ItemDatabase!");
            return null;
        }

        public WorldNodeItem GetWorldNodeItem(string id) {
            foreach (var item in WorldNodeItems) {
                if (item != null && item.Id == id) {
                    return item;
                }
            }

            Debug.LogWarning("WorldNodeItem with Id " + id + " not found in ItemDatabase!");
            return null;
        }
    }
}

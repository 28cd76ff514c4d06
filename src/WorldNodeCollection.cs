/*
 * Saved list of the resource nodes in a scene, each tracking when its spawns were last used. Nodes
 * are added by the node manager or by AddWorldNode, and they are looked up by id to check and
 * record interactions. The amount-based IItemCollection methods all return false, so
 * transformations can never take items from this collection or create items in it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/WorldNode/WorldNodeCollection", order = 0)]
    public class WorldNodeCollection : BaseItemCollection, IItemCollection
    {
        public List<WorldNodeItemValue> _itemValues;
        public List<WorldNodeItemValue> ItemValues
        {
            get
            {
                if (_itemValues == null)
                {
                    _itemValues = new List<WorldNodeItemValue>();
                }

                return _itemValues;
            }
            
            set => _itemValues = value;
        }

        List<IItemValue> IItemCollection.ItemValues => 
            ItemValues.ConvertAll<IItemValue>(x => (IItemValue) x);

        public void Init(WorldNodeCollectionData collectionData, ItemDatabase itemDatabase)
        {
            _id = collectionData.Id;
            _itemValues = new List<WorldNodeItemValue>();
            foreach (var itemValueData in collectionData._itemValues)
            {
                _itemValues.Add(new WorldNodeItemValue(itemValueData, itemDatabase));
            }
        }

        /// <summary>
        /// Unknown ids count as interactable. For a known node, the result depends on whether any
        /// of its spawns is available.
        /// </summary>
        public bool CanInteractWithNode(string id)
        {
            foreach (var worldNodeItem in ItemValues)
            {
                if (worldNodeItem.Id == id)
                {
                    return worldNodeItem.CanInteract();
                }
            }
            return true;
        }
        
        /// <summary>
        /// Records an interaction on the first node with the id. Unknown ids do nothing, and no
        /// change is broadcast.
        /// </summary>
        public void OnInteractWithNode(string id)
        {
            foreach (var worldNodeItem in ItemValues)
            {
                if (worldNodeItem.Id == id)
                {
                    worldNodeItem.OnInteract();
                    break;
                }
            }
        }

        /// <summary>
        /// This reads the raw field rather than ItemValues, so _itemValues must already be
        /// non-null. A node whose id is already present is not added again.
        /// </summary>
        public void AddWorldNode(WorldResourceNode sceneNode)
        {
            foreach (var worldNode in _itemValues)
            {
                if (worldNode.Id == sceneNode.Id)
                {
                    return;
                }
            }
            Debug.Log("Adding " + sceneNode.Item.name + " to NodeCollection.");
            var newWorldNode = new WorldNodeItemValue(sceneNode);
            
            ItemValues.Add(newWorldNode);
        }

        /// <summary>
        /// Removes at most the first node with a matching id. Returning right after Remove stops
        /// the enumeration over the list it has just modified.
        /// </summary>
        public void RemoveWorldNode(WorldResourceNode sceneNode)
        {
            foreach (var worldNode in _itemValues)
            {
                if (worldNode.Id == sceneNode.Id)
                {
                    Debug.Log("Removing " + worldNode.Item.name + " from NodeCollection.");
                    _itemValues.Remove(worldNode);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Nodes cannot be created or consumed through transformations: every amount check and
        /// every amount operation fails.
        /// </summary>
        public bool CanCreateItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            return false;
        }

        public bool CreateItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            return false;
        }
        
        public bool DeleteItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            return false;
        }

        public bool HasRequiredItemAmounts(TransformationItemAmount[] itemAmounts)
        {
            return false;
        }
    }
}

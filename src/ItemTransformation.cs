/*
 * Asset describing a recipe that removes source item amounts from one collection and creates
 * target item amounts in another, with overloads for resource, world-drop and placeable
 * collections. Each transform checks the source, then the target, and returns false before any
 * deletion or creation when a check fails. After the checks it deletes and then creates, and
 * returns true without inspecting what those calls return. The Conditions array is evaluated
 * separately through TransformationConditionsSatisfied and the error-message method; the transform
 * methods do not call them.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/ItemTransformation", order = 0)]
    public class ItemTransformation : ScriptableObject
    {
        public GameEvent CollectionChangedEvent;
        public TransformationItemAmount[] SourceItems;
        public TransformationItemAmount[] TargetItems;
        public int RequiredRobotLevel;
        public BaseItemTransformationCondition[] Conditions;

        /// <summary>
        /// Both checks run before DeleteItemAmounts, so a target that cannot take the new items
        /// never costs the source its items.
        /// </summary>
        public bool Transform(IItemCollection sourceCollection, IItemCollection targetCollection)
        {
            if (sourceCollection == null || targetCollection == null) return false;

            if (!sourceCollection.HasRequiredItemAmounts(SourceItems)) return false;

            if (!targetCollection.CanCreateItemAmounts(TargetItems)) return false;

            sourceCollection.DeleteItemAmounts(SourceItems);
            targetCollection.CreateItemAmounts(TargetItems);
            return true;
        }

        // Same as Transform, but the source items are kept
        public bool TransformNoDelete(IItemCollection sourceCollection, IItemCollection targetCollection)
        {
            if (sourceCollection == null || targetCollection == null) return false;

            if (!sourceCollection.HasRequiredItemAmounts(SourceItems)) return false;

            if (!targetCollection.CanCreateItemAmounts(TargetItems)) return false;

            // Nothing is deleted, so the same source amounts can satisfy repeated calls.
            targetCollection.CreateItemAmounts(TargetItems);
            return true;
        }

        /// <summary>
        /// This overload is chosen when both arguments are statically ResourceCollection. It
        /// differs from the interface version only when source and target are the same collection.
        /// </summary>
        public bool Transform(ResourceCollection sourceCollection, ResourceCollection targetCollection)
        {
            if (sourceCollection == null || targetCollection == null) return false;

            if (!sourceCollection.HasRequiredItemAmounts(SourceItems)) return false;

            // The comparison is by reference, so two distinct collection assets take the else
            // branch even if their contents match.
            if (sourceCollection == targetCollection)
            {
                // The source items are freed before the target items are created
                if (!targetCollection.CanCreateItemAmounts(TargetItems, SourceItems)) return false;
            }
            else if (!targetCollection.CanCreateItemAmounts(TargetItems))
            {
                return false;
            }

            sourceCollection.DeleteItemAmounts(SourceItems);
            targetCollection.CreateItemAmounts(TargetItems);
            return true;
        }

        /// <summary>
        /// Removes one specific drop found by Id instead of SourceItems amounts. sourceItemValue
        /// must be non-null because its Id is read before any other use.
        /// </summary>
        public bool TransformWorldDropToResourceItemValue(WorldDropCollection sourceCollection, ResourceCollection targetCollection, WorldDropItemValue sourceItemValue)
        {
            if (sourceCollection == null || targetCollection == null) return false;

            if (!sourceCollection.HasItemValue(sourceItemValue.Id)) return false;

            if (!targetCollection.CanCreateItemAmounts(TargetItems)) return false;

            sourceCollection.DeleteItemValue(sourceItemValue);
            targetCollection.CreateItemAmounts(TargetItems);
            return true;
        }

        /// <summary>
        /// Same flow as the world-drop version, with a placeable as the source.
        /// </summary>
        public bool TransformPlaceableToResourceItemValue(PlaceableCollection sourceCollection, ResourceCollection targetCollection, PlaceableItemValue sourceItemValue)
        {
            if (sourceCollection == null || targetCollection == null) return false;

            if (!sourceCollection.HasItemValue(sourceItemValue.Id)) return false;

            if (!targetCollection.CanCreateItemAmounts(TargetItems)) return false;

            sourceCollection.DeleteItemValue(sourceItemValue);
            targetCollection.CreateItemAmounts(TargetItems);
            return true;
        }

        /// <summary>
        /// Removes amounts from any collection and spawns the targets as drops at one position.
        /// WorldDropCollection.CanCreateItemAmounts always returns true, so only the source check
        /// can fail here.
        /// </summary>
        public bool TransformToWorldDropCollection(IItemCollection sourceCollection, WorldDropCollection targetWorldDropCollection, Vector3 position)
        {
            if (sourceCollection == null || targetWorldDropCollection == null) return false;

            if (!sourceCollection.HasRequiredItemAmounts(SourceItems)) return false;

            if (!targetWorldDropCollection.CanCreateItemAmounts(TargetItems)) return false;

            sourceCollection.DeleteItemAmounts(SourceItems);
            targetWorldDropCollection.CreateItemAmountsWithPosition(TargetItems, position);
            return true;
        }

        /// <summary>
        /// Placeable counterpart of the world-drop version: the target items are created through
        /// the placeable collection at the given position.
        /// </summary>
        public bool TransformToPlaceableCollection(IItemCollection sourceCollection, PlaceableCollection targetPlaceableCollection, Vector3 position)
        {
            if (sourceCollection == null || targetPlaceableCollection == null) return false;

            if (!sourceCollection.HasRequiredItemAmounts(SourceItems)) return false;

            if (!targetPlaceableCollection.CanCreateItemAmounts(TargetItems)) return false;

            sourceCollection.DeleteItemAmounts(SourceItems);
            targetPlaceableCollection.CreateItemAmountsWithPosition(TargetItems, position);
            return true;
        }

        /// <summary>
        /// Every condition must pass, and evaluation stops at the first failure. A null or empty
        /// array passes.
        /// </summary>
        public bool TransformationConditionsSatisfied()
        {
            if (Conditions == null || Conditions.Length == 0) return true;

            foreach (var condition in Conditions)
            {
                if (!condition.IsSatisfied()) return false;
            }

            return true;
        }

        // Returns the message of the first condition that is not satisfied, or null if all are satisfied
        public string GetTransformationConditionNotSatisfiedErrorMessage()
        {
            // This mirrors TransformationConditionsSatisfied, so null here corresponds to that
            // method returning true.
            if (Conditions == null || Conditions.Length == 0) return null;

            foreach (var condition in Conditions)
            {
                if (!condition.IsSatisfied()) return condition.GetNotSatisfiedMessage();
            }

            return null;
        }

        /// <summary>
        /// Unity calls Awake on a ScriptableObject when it is created or loaded. A missing event
        /// reference is filled from a Resources asset named CollectionChanged; if that load fails,
        /// the field stays null after the error is logged.
        /// </summary>
        private void Awake()
        {
            if (CollectionChangedEvent == null)
            {
                var collectionChangedEvent = Resources.Load<GameEvent>("CollectionChanged");

                if (collectionChangedEvent == null)
                {
                    Debug.LogError("CollectionChangedEvent not in Resources. Can't load!");
                    return;
                }

                CollectionChangedEvent = collectionChangedEvent;
            }
        }
    }
}

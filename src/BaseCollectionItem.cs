/*
 * Base for collectable item assets that can list transformations. Each lookup scans every
 * transformation's source or target item amounts. It returns the first transformation that
 * mentions the given item or item type, or null.
 */
namespace WELVAZA
{
    public abstract class BaseCollectionItem : IdentifiableScriptableObject {
        public string DisplayName = "";
        public ItemTransformation[] Transformations;

        /// <summary>
        /// Matches by Id rather than by reference, so two asset instances that share an Id count as
        /// the same item; the order of the outer loop decides which transformation is returned.
        /// </summary>
        public ItemTransformation HasTransformationTarget(BaseCollectionItem targetItem) {
            if (Transformations == null) return null;

            foreach (var trans in Transformations) {
                foreach (var targetAmount in trans.TargetItems) {
                    if (targetAmount.Item.Id == targetItem.Id) return trans;
                }
            }

            return null;
        }

        public ItemTransformation HasTransformationSource(BaseCollectionItem sourceItem) {
            if (Transformations == null || sourceItem == null) return null;

            foreach (var trans in Transformations) {
                foreach (var sourceAmount in trans.SourceItems) {
                    if (sourceAmount.Item.Id == sourceItem.Id) return trans;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares the exact runtime type, so an item whose class derives from the given type does
        /// not match.
        /// </summary>
        public ItemTransformation HasTransformationTargetType(System.Type transformationTargetType) {
            foreach (var trans in Transformations) {
                foreach (var targetAmount in trans.TargetItems) {
                    if (targetAmount.Item.GetType() == transformationTargetType) return trans;
                }
            }

            return null;
        }
    } 
}

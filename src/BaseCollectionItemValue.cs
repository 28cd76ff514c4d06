/*
 * Abstract base for item value entries that adds nothing to IdentifiableObject.
 */
namespace WELVAZA {
    public abstract class BaseCollectionItemValue : IdentifiableObject
    {
    }
}

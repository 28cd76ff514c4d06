/*
 * Contract for an item, identified only by a read-only string Id.
 */
namespace WELVAZA
{
    public interface IItem
    {
        public string Id { get; }
    }
}

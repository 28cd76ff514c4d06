/*
 * Contract for objects that expose a read-only string identifier.
 */
namespace WELVAZA
{
    public interface IIdentifiable
    {
        public string Id { get; }
    }
}

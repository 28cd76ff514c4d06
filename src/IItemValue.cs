/*
 * Contract pairing an item with a settable amount under its own Id.
 */
namespace WELVAZA
{
    public interface IItemValue
    {
        public string Id { get; }
        public IItem Item { get; }
        public int Amount { get; set; }
    }
}

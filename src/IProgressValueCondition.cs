/*
 * Contract exposing a read-only float progress value for a condition.
 */
namespace WELVAZA
{
    public interface IProgressValueCondition
    {
        public float ProgressValue { get; }
    }
}

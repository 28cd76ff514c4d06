/*
 * Enumeration of trial forms with a single value, PhoneTrial.
 */
namespace WELVAZA
{
    public enum TrialForm
    {
        PhoneTrial
    }
}

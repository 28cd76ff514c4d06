/*
 * Adds no members to BaseTrialPageManager; all behaviour is inherited.
 */
namespace WELVAZA
{
    public class MSSplusTrialPageManager : BaseTrialPageManager
    {
        
    }
}

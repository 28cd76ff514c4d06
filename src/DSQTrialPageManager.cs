/*
 * Division quantity trial page that adds no behaviour to BaseTrialPageManager.
 */
namespace
WELVAZA
{
    public class DSQTrialPageManager : BaseTrialPageManager
    {
    }

}

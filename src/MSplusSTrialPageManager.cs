/*
 * Trial page manager for this task that adds nothing to BaseTrialPageManager.
 */
using UnityEngine;

namespace WELVAZA
{
    public class MSplusSTrialPageManager : BaseTrialPageManager
    {
    }
}

/*
 * Page manager that adds nothing to BaseTrialPageManager's behaviour.
 */
using WELVAZA;
using UnityEngine;

namespace WELVAZA
{
    public class WordedChoicePhoneTrialTypeTrialPageManager : BaseTrialPageManager
    {
    }
}

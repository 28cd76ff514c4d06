using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Base condition that never matches. Subclasses override the overload their event supplies.
    /// </summary>
    public class BaseCommentCondition : ScriptableObject
    {
        public virtual bool ConditionSatisfied(object parameter1, object parameter2, object parameter3, object parameter4)
        {
            return false;
        }
        
        public virtual bool ConditionSatisfied(TrialPerformance perf)
        {
            return false;
        }
    }
}

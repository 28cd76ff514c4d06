using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Base condition that never matches. The event's form hands its trial performance on to the
    /// TrialPerformance form, which subclasses override.
    /// </summary>
    public class BaseCommentCondition : ScriptableObject
    {
        public virtual bool ConditionSatisfied(object parameter1, object parameter2, object parameter3, object parameter4)
        {
            return ConditionSatisfied(parameter1 as TrialPerformance ?? parameter2 as TrialPerformance ?? parameter3 as TrialPerformance ?? parameter4 as TrialPerformance);
        }
        
        public virtual bool ConditionSatisfied(TrialPerformance perf)
        {
            return false;
        }
    }
}

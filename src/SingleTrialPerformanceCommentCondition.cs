/*
 * Comment condition matching a performance of one specific trial whose first answer's correctness
 * equals CorrectAnswer.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Comments/CommentCondition/SingleTrialPerformaceCondition", order = 0)]
    public class SingleTrialPerformanceCommentCondition : BaseCommentCondition
    {
        public Trial Trial;
        public bool CorrectAnswer;
        
        public override bool ConditionSatisfied(TrialPerformance perf)
        {
            // An unset Trial never matches, even for a non-null performance.
            if (Trial == null || perf == null)
            {
                return false;
            }

            // Trials are compared by reference, so the asset must be the same object.
            return Trial == perf.Trial &&
                   perf.FirstAnswerCorrect == CorrectAnswer;
        }
    }
}

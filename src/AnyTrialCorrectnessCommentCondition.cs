/*
 * Comment condition that matches any trial performance whose first answer's correctness equals
 * CorrectAnswer, whatever the trial.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Comments/CommentCondition/AnyTrialCorrectnessCondition", order = 0)]
    public class AnyTrialCorrectnessCommentCondition : BaseCommentCondition
    {
        public bool CorrectAnswer;
        
        public override bool ConditionSatisfied(TrialPerformance perf)
        {
            // A null performance never matches. The base class passes null when none of the
            // event's parameters is a TrialPerformance.
            return perf != null &&
                   perf.FirstAnswerCorrect == CorrectAnswer;
        }
    }
}

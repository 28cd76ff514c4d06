/*
 * Asset base for conditions: the node whose state is tested, and the test on a state.
 */
using UnityEngine;

namespace WELVAZA
{
    public abstract class BaseAdaptationNodeCondition : ScriptableObject
    {
        public abstract AdaptationNode GetConditionNode();
        public abstract bool ConditionMet(AdaptationNodeState nodeState);
    }
}

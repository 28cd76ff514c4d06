/*
 * Condition asset that passes when a node state's progress value reaches a threshold (0.75 by
 * default). It exposes that threshold through IProgressValueCondition so it can be displayed.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/AdaptationNodeConditions/AdaptationNodeProgressValueCondition", order = 0)]
    public class AdaptationNodeProgressValueCondition : BaseAdaptationNodeCondition, IProgressValueCondition
    {
        public AdaptationNode ConditionNode; // AdaptationNode to check for
        public float ProgressValueRequirement = 0.75f;

        public float ProgressValue => ProgressValueRequirement;

        /// <summary>
        /// Compares only the state passed in; ConditionNode is not read here. With the default
        /// threshold, 0.75 passes and 0.74 fails.
        /// </summary>
        public override bool ConditionMet(AdaptationNodeState nodeState)
        {
            // If the ProgressValue of this node doesn't meet the ProgressValueRequirement
            if (nodeState.ProgressValue < ProgressValueRequirement)
            {
                return false;
            }

            return true;
        }
        
        public override AdaptationNode GetConditionNode()
        {
            if (ConditionNode == null)
            {
                // Logs the error but still returns null, so callers must handle a null node.
                Debug.LogError("Condition " + name + " has no ConditionNode set!");
            }

            return ConditionNode;
        }
    }
}

/*
 * Progress calculator that averages a node's children's progress values, but only once every child
 * has a positive value.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/ProgressValueCalculators/ChildAverageAllAnsweredProgressValueCalculator", order = 0)]
    public class ChildAverageAllAnsweredProgressValue : BaseAdaptationNodeProgressValueCalculator
    {
        public override float CalculateProgressValue(AdaptationNodeState nodeState)
        {
            AdaptationManager adaptationManager = Utils.GetAdaptationManager();

            if (adaptationManager == null)
            {
                Debug.LogError("Can't access adaptation manager! Aborting with 0.");
                return 0;
            }

            AdaptationNodeStateList childStates = adaptationManager.GetChildAdaptationNodeStates(nodeState.Node);

            float accumulatedProgressValue = 0;
            foreach (AdaptationNodeState childState in childStates)
            {
                // One non-positive child zeroes the result. Children at 0.8, 0.6 and 0.0 give 0,
                // while 0.8, 0.6 and 0.4 give 0.6.
                if (childState.ProgressValue > 0)
                {
                    accumulatedProgressValue += childState.ProgressValue;
                }
                else
                {
                    // If ANY progressValue is 0 or below, we aren't calculating anything.
                    return 0;
                }
                
            }
            // With no children, the float division is 0/0 and gives NaN.
            return accumulatedProgressValue / childStates.Count;
        }
    }
}

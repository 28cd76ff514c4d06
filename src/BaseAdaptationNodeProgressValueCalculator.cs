/*
 * Asset base for strategies that derive a node's progress value from its state.
 */
using UnityEngine;

namespace WELVAZA
{
    public abstract class BaseAdaptationNodeProgressValueCalculator : ScriptableObject
    {
        public abstract float CalculateProgressValue(AdaptationNodeState nodeState);
    }
}

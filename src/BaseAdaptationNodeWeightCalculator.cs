/*
 * Asset base for strategies that turn child node states into selection weights.
 */
using UnityEngine;

namespace WELVAZA
{
    public abstract class BaseAdaptationNodeWeightCalculator : ScriptableObject
    {
        public abstract AdaptationNodeWeight[] CalculateChildWeights(AdaptationNodeState[] childNodeStates);
    }
}

/*
 * Pairs a node state with a selection weight, 1 by default, which weight calculators overwrite.
 */
namespace WELVAZA
{
    // For calculating adaptation node weights.
    public class AdaptationNodeWeight
    {
        public AdaptationNodeState NodeState;
        public float Weight;

        public AdaptationNodeWeight(AdaptationNodeState nodeState, float weight = 1.0f)
        {
            NodeState = nodeState;
            Weight = weight;
        }
    }
}

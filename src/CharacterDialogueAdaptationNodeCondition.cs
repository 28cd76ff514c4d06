/*
 * Dialogue condition that holds when an adaptation node's open state, as reported by the
 * adaptation manager, equals the NodeOpen flag.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Dialogue/CharacterDialogueAdaptationNodeCondition", order = 0)]
    public class CharacterDialogueAdaptationNodeCondition : CharacterDialogueCondition
    {
        public AdaptationNode AdaptationNode;
        public bool NodeOpen;
        
        public override bool IsSatisfied()
        {
            var adaptationManager = Utils.GetAdaptationManager();

            // A missing node or manager logs an error and fails the condition instead of throwing.
            if (AdaptationNode == null || adaptationManager == null)
            {
                Debug.LogError($"{name} does not have an AdaptationNode ({AdaptationNode}) or can't find the AdaptationManager. Aborting.");
                return false;
            }

            var nodeIsOpen = adaptationManager.IsOpen(AdaptationNode);

            // With NodeOpen false the check is inverted, so the dialogue is allowed only while the
            // node is closed.
            return NodeOpen == nodeIsOpen;
        }
    }
}

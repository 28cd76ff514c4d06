/*
 * Defines one node of an adaptation tree as a ScriptableObject asset: a node either carries
 * content (a task or a world task sequence) or groups child nodes. Openness is decided by open and
 * close conditions evaluated against the per-node states in AdaptationManager.NodeStates.
 * GetContent descends from a node through its open children, choosing each step at weighted
 * random, until it reaches a node with content. FindNode returns the root-to-node path that
 * AdaptationManager uses to update every ancestor of an answered trial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/AdaptationNode", order = 0)]
    public class AdaptationNode : IdentifiableScriptableObject
    {
        [SerializeField]
        public AdaptationNodeContent Content;

        public AdaptationNode[] ChildNodes;

        public BaseAdaptationNodeCondition[] OpenConditions;
        public BaseAdaptationNodeCondition[] CloseConditions;

        public BaseAdaptationNodeWeightCalculator ChildNodeWeightCalculator;

        /// <summary>
        /// How many of the latest trial performances the node's state keeps, newest first; 0 or
        /// less keeps none.
        /// </summary>
        public int StoreAmountOfLatestTrialPerformance = 0;

        /// <summary>
        /// When this is null, AdaptationManager falls back to its DefaultProgressValueCalculator.
        /// </summary>
        public BaseAdaptationNodeProgressValueCalculator ProgressValueCalculator;

        /// <summary>
        /// Open conditions come first, then close conditions, in a new list on each read.
        /// </summary>
        public List<BaseAdaptationNodeCondition> AllConditions
        {
            get
            {
                List<BaseAdaptationNodeCondition> conditions = new List<BaseAdaptationNodeCondition>();
                if (OpenConditions!=null)
                {
                    conditions.AddRange(OpenConditions);
                }
                if (CloseConditions != null)
                {
                    conditions.AddRange(CloseConditions);
                }
                return conditions;
            }
        }

        /// <summary>
        /// Holds the node that each non-null condition refers to, in order. A node referenced by
        /// several conditions appears several times.
        /// </summary>
        public List<AdaptationNode> AllRelatedConditionNodes
        {
            get
            {
                List<AdaptationNode> nodes = new List<AdaptationNode>();
                if (OpenConditions!=null)
                {
                    foreach (var condition in OpenConditions)
                    {
                        // Null condition entries are skipped, as in IsOpen.
                        if (condition == null) continue;
                        nodes.Add(condition.GetConditionNode());
                    }    
                }
                if (CloseConditions != null)
                {
                    foreach (var condition in CloseConditions)
                    {
                        if (condition == null) continue;
                        nodes.Add(condition.GetConditionNode());
                    }
                }
                
                return nodes;
            }
        }

        /// <summary>
        /// Side effect: any open node without a state gets a new one added to the manager's
        /// dictionary. Without a weight calculator each node gets an equal share, so four open
        /// nodes get 0.25 each. The default array follows openNodes order.
        /// </summary>
        public AdaptationNodeWeight[] GetChildNodeWeights(AdaptationManager adaptationManager, List<AdaptationNode> openNodes)
        {
            List<AdaptationNodeState> nodeStates = new List<AdaptationNodeState>();
            for (int i =0; i<openNodes.Count; i++)
            {
                if (adaptationManager.NodeStates.ContainsKey(openNodes[i].Id))
                {
                    nodeStates.Add(adaptationManager.NodeStates[openNodes[i].Id]);
                }
                else
                {
                    AdaptationNodeState newNodeState = new AdaptationNodeState(openNodes[i]);
                    adaptationManager.NodeStates.Add(newNodeState.NodeId, newNodeState);
                    nodeStates.Add(newNodeState);
                }
            }

            AdaptationNodeWeight[] weights = new AdaptationNodeWeight[nodeStates.Count];

            if (ChildNodeWeightCalculator!=null)
            {
                // The calculator's result replaces the preallocated array.
                weights = ChildNodeWeightCalculator.CalculateChildWeights(nodeStates.ToArray());
            }
            else
            {
                for (int i =0; i<nodeStates.Count; i++)
                {
                    weights[i] = new AdaptationNodeWeight(nodeStates[i], 1.0f / nodeStates.Count);
                }
            }
            return weights;
        }

        public AdaptationNodeContent GetNextContent()
        {
            return Content;
        }

        /// <summary>
        /// A node is open unless an open condition fails or the close conditions together hold. An
        /// open condition whose node has no state yet is skipped, so it does not block opening.
        /// </summary>
        public bool IsOpen(AdaptationManager adaptationManager)
        {
            bool isOpen = true;
            if (OpenConditions != null && OpenConditions.Length > 0)
            {
                foreach (BaseAdaptationNodeCondition openCondition in OpenConditions)
                {
                    if (openCondition == null)
                    {
                        Debug.LogWarning(name + " has a null OpenCondition! Remove it!");
                        continue;
                    }

                    AdaptationNode conditionNode = openCondition.GetConditionNode();
                    if (adaptationManager.NodeStates.ContainsKey(conditionNode.Id))
                    {
                        AdaptationNodeState nodeState = adaptationManager.NodeStates[conditionNode.Id];
                        if (!openCondition.ConditionMet(nodeState))
                        {
                            isOpen = false;
                        }
                    }
                }
            }

            bool closedByCondition = false;
            if (CloseConditions != null && CloseConditions.Length > 0)
            {
                // Closes only when every close condition holds; one unmet condition, or one whose
                // node has no state yet, keeps it open. Null entries are skipped, so with only null
                // entries the node stays open.
                closedByCondition = Array.Exists(CloseConditions, condition => condition != null);
                foreach (var closeCondition in CloseConditions)
                {

                    if (closeCondition == null)
                    {
                        Debug.LogWarning(name + " has a null CloseCondition! Remove it!");
                        continue;
                    }

                    AdaptationNode conditionNode = closeCondition.GetConditionNode();
                    if (adaptationManager.NodeStates.ContainsKey(conditionNode.Id))
                    {
                        AdaptationNodeState nodeState = adaptationManager.NodeStates[conditionNode.Id];
                        if (!closeCondition.ConditionMet(nodeState))
                        {
                            closedByCondition = false;
                        }
                    }
                    else
                    {
                        closedByCondition = false;
                    }
                }
            }

            return isOpen && !closedByCondition;
        }

        /// <summary>
        /// A node with its own Task or WorldTaskSequence returns that content at once, even if it
        /// also has children.
        /// </summary>
        public AdaptationNodeContent GetContent(AdaptationManager adaptationManager)
        {
            if (Content.Task != null || Content.WorldTaskSequence != null)
            {
                return Content;
            }

            if (ChildNodes == null)
            {
                return null;
            }

            List<AdaptationNode> openNodes = new List<AdaptationNode>(); 
            foreach (var childNode in ChildNodes)
            {
                if (childNode.IsOpen(adaptationManager))
                {
                    openNodes.Add(childNode);
                }
            }

            if (openNodes.Count==0)
            {
                return null;
            }

            AdaptationNodeWeight[] weights = GetChildNodeWeights(adaptationManager, openNodes);

            // This uniform pick is kept only when the draw is not below any cumulative sum, for
            // example when the weights add up to less than the drawn number.
            AdaptationNode randomChildNode = openNodes[UnityEngine.Random.Range(0, openNodes.Count)];
            float randomNumber = UnityEngine.Random.Range(0.0f, 1.0f);

            // Cumulative selection works like this: with weights 0.5, 0.3 and 0.2 and a draw of
            // 0.6, the test 0.6 < 0.5 fails and the sum becomes 0.5. Then 0.6 < 0.8 holds, so the
            // second node is picked.
            float weightSum = 0;
            for (int i= 0; i<weights.Length; i++)
            {
                if (randomNumber < weightSum + weights[i].Weight)
                {
                    randomChildNode = weights[i].NodeState.Node;
                    break;
                }
                weightSum += weights[i].Weight;
            }

            // Only the chosen child is tried. When its subtree yields nothing, null is returned
            // instead of trying another open child.
            if (randomChildNode!=null)
            {
                AdaptationNodeContent content = randomChildNode.GetContent(adaptationManager);
                if (content != null)
                {
                    return content;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search sharing one path list. Each node appends itself and removes itself
        /// again when none of its children lead to the target. Searching for C under A then B gives
        /// [A, B, C]; the result is null when the target is not in this subtree.
        /// </summary>
        public List<AdaptationNode> FindNode(AdaptationNode node, List<AdaptationNode> path = null)
        {
            if (path == null) path = new List<AdaptationNode>();
            // A leaf that is not the target ends its branch before being added to the path.
            if (this != node)
            {
                if (ChildNodes == null || ChildNodes.Length == 0)
                {
                    return null;
                }
            }

            path.Add(this);

            if (this == node)
            {
                return path;
            }

            foreach (var childNode in ChildNodes)
            {
                List<AdaptationNode> pathResult = childNode.FindNode(node, path);
                if (pathResult != null)
                {
                    return pathResult;
                }
            }
            path.Remove(this);
            return null;
        }

        // Get's a clean search of all nodes below this node, ignoring open and related conditions.
        public List<AdaptationNode> ListAllChildNodes(List<AdaptationNode> allNodes)
        {
            // Pre-order traversal that starts with this node itself.
            allNodes.Add(this);
            if (this.ChildNodes != null)
            {
                foreach (var childNode in this.ChildNodes)
                {
                    allNodes = childNode.ListAllChildNodes(allNodes);
                }
            }
            return allNodes;
        }


    }
}

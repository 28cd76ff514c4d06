/*
 * Builds one visual tree per adaptation root under a shared UI root and opens a detail window for
 * a chosen node. Start defers setup by one frame through a coroutine, then finds the
 * AdaptationManager among this object's children. It then lays the trees out left to right, grows
 * the container to fit them and hides the detail window. DisplayAdaptationNodeDetailWindow gathers
 * the states of nodes referenced by the node's conditions and hands them to the window. It depends
 * on the delayed start having set _adaptationManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class AdaptationVisualizer : MonoBehaviour
    {
        private AdaptationManager _adaptationManager;

        public GameObject AdaptationTreeRootObject;
        public GameObject AdaptationTreeBuilderPrefab;

        public AdaptationVisualizerNodeDetailWindow NodeDetailWindow;
        
        private void Start()
        {
            StartCoroutine(DelayedStart());
        }

        public IEnumerator DelayedStart()
        {
            // Wait one frame so that the AdaptationManager can initialize itself.
            yield return null;

            // Searches this object and its children, not the whole scene. If nothing is found, the
            // coroutine stops and nothing is drawn.
            _adaptationManager = gameObject.GetComponentInChildren<AdaptationManager>();

            if (_adaptationManager == null)
            {
                Debug.LogError("AdaptationManager not found on the same GameObject as AdaptationVisualizer! Aborting.");
                yield break;
            }
            
            // Draw debug info.
            Vector2 deltaDistance = Vector2.zero;

            foreach (AdaptationNode node in _adaptationManager.AdaptationRootNodes)
            {
                // Create tree builders and the trees
                GameObject root = BuildAdaptationTree(node);
                // Each tree is shifted right by the summed widths of earlier trees; widths 400 and
                // 300 put the third tree at x offset 700. Heights are summed into deltaDistance.y
                // as well.
                root.GetComponent<RectTransform>().anchoredPosition += new Vector2(deltaDistance.x, 0);
                deltaDistance += root.GetComponent<RectTransform>().sizeDelta;
            }
            
            // Set the AdaptationVisualizerRoot's sizeDelta to be the maximum distances of the trees.
            Vector2 originalSize = AdaptationTreeRootObject.GetComponent<RectTransform>().sizeDelta;
            // Takes the larger of the current and accumulated size on each axis, then adds a fixed
            // 650 by 300.
            Vector2 newDelta =  new Vector2(originalSize.x > deltaDistance.x ? originalSize.x : deltaDistance.x, 
                originalSize.y > deltaDistance.y ? originalSize.y : deltaDistance.y);
            newDelta += new Vector2(650, 300);
            AdaptationTreeRootObject.GetComponent<RectTransform>().sizeDelta = newDelta;
            
            // Hide window!
            NodeDetailWindow.gameObject.SetActive(false);
        }

        // Returns GameObject root for the generated tree
        public GameObject BuildAdaptationTree(AdaptationNode node)
        {
            // -> Create an AdaptationVisualizerNodeTreeBuilder on TreeRoot
            GameObject treeObject = Instantiate(AdaptationTreeBuilderPrefab, AdaptationTreeRootObject.transform);
            // The prefab must carry an AdaptationVisualizerNodeTreeBuilder. Build recursively
            // creates child builders and sizes this object's RectTransform, which the caller reads
            // afterwards for placement.
            AdaptationVisualizerNodeTreeBuilder treeBuilder = treeObject.GetComponent<AdaptationVisualizerNodeTreeBuilder>();
            treeBuilder.Build(node);

            return treeObject;
        }

        public void DisplayAdaptationNodeDetailWindow(AdaptationNode node)
        {
            if (NodeDetailWindow != null)
            {
                // Clears rows from the previous node; Init rebuilds the window through UpdateUI.
                NodeDetailWindow.Reset();
            
                AdaptationNodeStateDictionary conditionNodeStates = new AdaptationNodeStateDictionary();
                // Only conditions whose target node has a known state are collected; null
                // conditions and missing nodes are skipped. The window later shows only the
                // conditions found here.
                foreach (BaseAdaptationNodeCondition condition in node.AllConditions)
                {
                    string conditionNodeId = condition?.GetConditionNode()?.Id;
                    if (conditionNodeId != null && _adaptationManager.NodeStates.ContainsKey(conditionNodeId))
                    {
                        conditionNodeStates.Add(conditionNodeId, _adaptationManager.NodeStates[conditionNodeId]);
                    }
                }
                // The node itself must have an entry in NodeStates. The window keeps this state
                // and the gathered dictionary for later refreshes.
                NodeDetailWindow.Init(_adaptationManager.NodeStates[node.Id], conditionNodeStates);
                NodeDetailWindow.gameObject.SetActive(true);
            }
        }
    }
}

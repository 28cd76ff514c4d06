/*
 * Detail panel for one adaptation node: its name, progress value, answer counts, and one row per
 * open and close condition whose target state was supplied. Init stores the node state and
 * condition states, then UpdateUI rebuilds every row. OnAdaptationUpdate reruns that rebuild from
 * the stored data, so Init must run before any update arrives. Each text and condition row is
 * instantiated under this object and tracked, so Reset can destroy the old rows before the next
 * rebuild.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class AdaptationVisualizerNodeDetailWindow : MonoBehaviour
    {
        private AdaptationNodeState _nodeState;
        /// <summary>
        /// Tracks the rows created by AddText and AddCondition so Reset can destroy them.
        /// </summary>
        private List<GameObject> _instantiatedObjects = new List<GameObject>();
        private AdaptationNodeStateDictionary _conditionNodeStates;
        
        public TextMeshProUGUI NameText;
        public GameObject TextPrefab;
        public GameObject ConditionPrefab;

        public void Init(AdaptationNodeState nodeState, AdaptationNodeStateDictionary conditionNodeStates)
        {
            _nodeState = nodeState;
            _conditionNodeStates = conditionNodeStates;
            UpdateUI(_nodeState, _conditionNodeStates);
        }

        public void UpdateUI(AdaptationNodeState nodeState, AdaptationNodeStateDictionary conditionNodeStates)
        {
            Reset();
            
            NameText.text = nodeState.Node.name;
            // An empty text row separates the name from the stats.
            AddText("", 12);
            AddText($"ProgressValue: {nodeState.ProgressValue}", 12);
            AddText($"Answers: {nodeState.AnswerAmount}, Corrects: {nodeState.CorrectAnswerAmount}", 8);

            if (nodeState.Node.OpenConditions is { Length: > 0 })
            {
                AddText("OpenConditions", 12);
                foreach (BaseAdaptationNodeCondition condition in nodeState.Node.OpenConditions)
                {
                    string conditionNodeId = condition?.GetConditionNode()?.Id;
                    // The key check reads the stored _conditionNodeStates while the lookup uses
                    // the parameter. Both call paths in this file pass the same dictionary.
                    if (conditionNodeId != null && _conditionNodeStates.ContainsKey(conditionNodeId))
                    {
                        // Each condition is evaluated against its target node's state, not against
                        // this node's state.
                        AddCondition(condition, conditionNodeStates[condition.GetConditionNode().Id]);
                    }
                }
            }

            if (nodeState.Node.CloseConditions is { Length: > 0 })
            {
                AddText("CloseConditions", 12);
                foreach (BaseAdaptationNodeCondition condition in nodeState.Node.CloseConditions)
                {
                    string conditionNodeId = condition?.GetConditionNode()?.Id;
                    if (conditionNodeId != null && _conditionNodeStates.ContainsKey(conditionNodeId))
                    {
                        AddCondition(condition, conditionNodeStates[condition.GetConditionNode().Id]);
                    }
                }
            }
        }

        public void AddCondition(BaseAdaptationNodeCondition condition, AdaptationNodeState nodeState)
        {
            GameObject conditionObject = Instantiate(ConditionPrefab, transform);
            AdaptationVisualizerDetailWindowCondition c = conditionObject.GetComponent<AdaptationVisualizerDetailWindowCondition>();
            // The met status is computed at build time, so a row reflects state only as of the
            // latest UpdateUI.
            bool met = condition.ConditionMet(nodeState);
            
            c.Init(condition, met);
            _instantiatedObjects.Add(conditionObject);
        }
        
        public void AddText(string text, float size = 12)
        {
            // Without a text prefab, text rows are skipped while condition rows still appear.
            if (TextPrefab != null)
            {
                GameObject textObject = Instantiate(TextPrefab, transform);
                TextMeshProUGUI tmPro = textObject.GetComponent<TextMeshProUGUI>();
                tmPro.text = text;
                tmPro.fontSize = size;
                _instantiatedObjects.Add(textObject);
            }
        }

        public void Reset()
        {
            foreach (GameObject o in _instantiatedObjects)
            {
                // Unity's Destroy takes effect at the end of the frame, so old rows linger until
                // then.
                Destroy(o);
            }
        }

        public void OnAdaptationUpdate(AdaptationNodeStateList updatedNodeStates, AdaptationNodeStateDictionary allNodeStates)
        {
            // Ignores the update arguments and redraws from the stored references. New values
            // appear only if those stored state objects have changed.
            UpdateUI(_nodeState, _conditionNodeStates);
        }
    }
}

using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    /// <summary>
    /// One drawn node. It recolors itself when it, or a node its conditions depend on, shows up in
    /// an update.
    /// </summary>
    public class AdaptationVisualizerNode : MonoBehaviour
    {
        public Image Background;
        public Color ClosedColor;
        
        public AdaptationNode Node;

        public TextMeshProUGUI NameText;
        public TextMeshProUGUI AdaptationProgressText;
        private List<AdaptationVisualizerNodeTreeBuilder.AdaptationVisualizerConnectionLine> _lines =
            new List<AdaptationVisualizerNodeTreeBuilder.AdaptationVisualizerConnectionLine>();

        public GameEvent DisplayDetailsEvent;

        public void Init(AdaptationNode node)
        {
            Node = node;
            NameText.text = node.name;
        }

        public void AddLine(AdaptationVisualizerNodeTreeBuilder.AdaptationVisualizerConnectionLine line)
        {
            _lines.Add(line);
        }

        /// <summary>
        /// A match on this node keeps its own state; a match on a related condition node only flags
        /// a redraw.
        /// </summary>
        public void OnAdaptationUpdate(AdaptationNodeStateList updatedNodeStates, AdaptationNodeStateDictionary allNodeStates)
        {
            if (Node == null)
            {
                return;
            }
            
            // Check if this node was or was containing a node that was updated..
            bool isUpdatedNode = false;
            List<AdaptationNode> relatedNodes = Node.AllRelatedConditionNodes;
            AdaptationNodeState thisState = null;
            foreach (AdaptationNodeState updatedNodeState in updatedNodeStates)
            {
                if (updatedNodeState == null || string.IsNullOrEmpty(updatedNodeState.Node.Id))
                {
                    // Entries that are null or have no id are skipped here but not in UpdateLines.
                    continue;
                }
                if (updatedNodeState.Node.Id == Node.Id)
                {
                    isUpdatedNode = true;
                    thisState = updatedNodeState;
                    break;
                }

                foreach (AdaptationNode conditionNode in relatedNodes)
                {
                    if (conditionNode.Id == updatedNodeState.Node.Id)
                    {
                        isUpdatedNode = true;
                        break;
                    }
                }

                if (isUpdatedNode)
                {
                    break;
                }
            }
            
            // If the node or related node was just updated, check and update the state!.
            if (isUpdatedNode)
            {
                AdaptationManager adaptationManager = Utils.GetAdaptationManager();

                // So color of name based on open or not.
                if (Node.IsOpen(adaptationManager))
                {
                    Background.color = Color.white;
                }
                else
                {
                    Background.color = ClosedColor;
                }
                // Color of progress.
                thisState = adaptationManager.NodeStates[Node.Id];
                if (thisState != null)
                {
                    AdaptationProgressText.text =
                        $"{thisState.ProgressValue}, {thisState.CorrectAnswerAmount}/{thisState.AnswerAmount}";
                }
            }
            
            // Update lines
            UpdateLines(updatedNodeStates);
        }

        /// <summary>
        /// Lines change color only when this node is in the update: blue to children that were also
        /// updated, cyan to the rest.
        /// </summary>
        public void UpdateLines(AdaptationNodeStateList updatedNodeStates)
        {
            // Check if this node was updated.
            bool isUpdatedNode = false;
            foreach (AdaptationNodeState updatedNodeState in updatedNodeStates)
            {
                if (updatedNodeState.Node.Id == Node.Id)
                {
                    isUpdatedNode = true;
                    break;
                }
            }
            
            // Don't do anything if this node is not updated.
            if (!isUpdatedNode)
            {
                return;
            }
            
            // Otherwise go through the lines that are from this node.
            foreach (AdaptationVisualizerNodeTreeBuilder.AdaptationVisualizerConnectionLine line in _lines)
            {
                // Go through updated nodes and find if line.ToNode has been updated.
                // Color the node depending on if it is the top of the node should be connected to!
                bool hasBeenUpdated = false;
                foreach (AdaptationNodeState updatedNodeState in updatedNodeStates)
                {
                    // Compares NodeId here, where the loop above compares Node.Id.
                    if (updatedNodeState.NodeId == line.ToNode.Id)
                    {
                        hasBeenUpdated = true;
                        line.Line.GetComponent<Image>().color = Color.blue;
                        break;
                    }
                }

                if (!hasBeenUpdated)
                {
                    line.Line.GetComponent<Image>().color = Color.cyan;
                }
            }
        }

        public void DisplayAdaptationNodeDetails()
        {
            if (DisplayDetailsEvent != null)
            {
                DisplayDetailsEvent.Raise(Node, null, null, null);
            }
        }
    }
}

/*
 * Builds a button list of world task sequences on start. It collects the leaf nodes of every
 * adaptation root except the main one. For each leaf with a sequence, it adds a button wired to
 * the start event and logs an error for each sequence unit whose named dialogue node the dialogue
 * runner lacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity;

namespace WELVAZA
{
    public class WorldTaskSelectorUI : MonoBehaviour
    {
        public DialogueRunner DialogueRunner;
        public GameObject WorldTaskButtonPrefab;
        public Transform ScrollViewContent;

        public GameEvent StartDialogueWorldTaskEvent;
        
        /// <summary>
        /// Sequences that got a button, in the same order as the buttons.
        /// </summary>
        private List<DialogueWorldTaskSequence> _allSequences = new List<DialogueWorldTaskSequence>();

        private void Start()
        {
            GameSettings settings = Utils.GetGameSettings();
            AdaptationManager adaptationManager = Utils.GetAdaptationManager();
            List<AdaptationNode> allLeafNodes = new List<AdaptationNode>();
            // Add entrytask adaptation
            foreach (var root in settings.AdaptationRootNodes)
            {
                // The main adaptation root is excluded by reference, and the same leaf list is
                // passed for every other root.
                if (root != settings.MainAdaptation)
                {
                    adaptationManager.GetAllLeafNodes(root, allLeafNodes);
                }
            }

            // Add all buttons to self and call init
            foreach (var n in allLeafNodes)
            {
                // Leaves that are null, have no content, or have no sequence get no button.
                if (n?.Content?.WorldTaskSequence != null)
                {
                    _allSequences.Add(n.Content.WorldTaskSequence);
                    GameObject go = Instantiate(WorldTaskButtonPrefab, ScrollViewContent);
                    go.GetComponent<WorldTaskSelectorUIStartTaskButton>().Init(n.Content.WorldTaskSequence, StartDialogueWorldTaskEvent);
                    
                    // Check if the nodes specified in the world task sequence do exist
                    if (DialogueRunner != null)
                    {
                        // Node checks run only when a dialogue runner is assigned, and units with
                        // an empty dialogue name are skipped.
                        foreach (var unit in n.Content.WorldTaskSequence.Sequence)
                        {
                            if (!string.IsNullOrEmpty(unit.Dialogue) && !DialogueRunner.NodeExists(unit.Dialogue))
                            {
                                Debug.LogError($"Node {unit.Dialogue} in unit {n.Content.WorldTaskSequence.name} does not exist in the dialogue runner.");
                            }
                        }
                    }
                }
            }
        }
    }
}

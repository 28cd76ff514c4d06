/*
 * Keeps per-user progress for every node of the configured adaptation trees and answers queries
 * about which parts are open. Start loads saved node states, creates or refreshes a state for each
 * node recursively, and one frame later broadcasts all states. When a trial ends,
 * OnTrialEndAnswerComplete finds the node holding that trial and records the answer on every node
 * of its path from the root. It then recomputes progress values, saves, and notifies hierarchy
 * states and listeners. One AdaptationHierarchyState per root node, built by InitHierarchies,
 * serves content requests, while the NodeStates dictionary keyed by node Id is shared with
 * AdaptationNode's condition and weight checks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static WELVAZA.AdaptationNodeContent;

namespace WELVAZA
{
    public class AdaptationManager : MonoBehaviour
    {
        /// <summary>
        /// Keyed by node Id. Start replaces it with the saved dictionary when one exists, and
        /// AdaptationNode.GetChildNodeWeights adds entries for open nodes that have no state yet.
        /// </summary>
        [SerializeField]
        public AdaptationNodeStateDictionary NodeStates = new AdaptationNodeStateDictionary();
        /// <summary>
        /// When set, OnTrialEndAnswerComplete logs the answer and correct-answer counts of each
        /// node on the answered trial's path.
        /// </summary>
        public bool Logging = false;
        private AdaptationNode _mainAdaptationRootNode;
        private AdaptationNode[] _adaptationRootNodes;
        /// <summary>
        /// Loaded lazily from game settings on first read. InitHierarchies overwrites the field and
        /// turns a null setting into an empty array, so after that call this property no longer
        /// returns null.
        /// </summary>
        public AdaptationNode[] AdaptationRootNodes
        {
            get
            {
                if (_adaptationRootNodes == null)
                {
                    _adaptationRootNodes = PersistentDataManager.Instance.gameSettings.AdaptationRootNodes;
                }
                return _adaptationRootNodes;
            }
        }

        [SerializeField]
        
        private AdaptationHierarchyState[] _hierarchyStates;
        /// <summary>
        /// Built on first read by InitHierarchies, with one entry per root node in the same order
        /// as AdaptationRootNodes.
        /// </summary>
        public AdaptationHierarchyState[] HierarchyStates
        {
            get
            {
                if (_hierarchyStates == null)
                {
                    InitHierarchies();
                }
                return _hierarchyStates;
            }
        }

        /// <summary>
        /// Read by CheckForcedSequence; while false, no forced sequence is started.
        /// </summary>
        public bool ForceSequencesActive = true;
        public GameEvent AdaptationNodeStateUpdatedEvent;
        public GameEvent StartForcedDialogueWorldTaskSequenceEvent;

        public BaseAdaptationNodeProgressValueCalculator DefaultProgressValueCalculator;

        private PhoneTrialPerformanceManager _trialPerformanceManager;
        /// <summary>
        /// Set only through RegisterSequenceForcer; while it is null, CheckForcedSequence returns
        /// false.
        /// </summary>
        private DialogueWorldTaskSequenceForcer _sequenceForcer = null;

        private void Start()
        {
            // Initialize all data from user's data file
            _ = PersistentDataManager.Instance;

            // The getter reads game settings, so a missing root list stops setup here, before any
            // node state is created.
            if (AdaptationRootNodes == null)
            {
                Debug.LogError("AdaptationRootNodes could not be found! Aborting.");
                return;
            }

            // Searched among the children of this object's parent; setup also stops when none is
            // found.
            _trialPerformanceManager = transform.parent.GetComponentInChildren<PhoneTrialPerformanceManager>();
            if (_trialPerformanceManager == null)
            {
                Debug.LogError("TrialPerformanceManager could not be found! Aborting.");
                return;
            }

            // Only logged, not fatal. OnTrialEndAnswerComplete uses this calculator for every node
            // on the path that has no ProgressValueCalculator of its own.
            if (DefaultProgressValueCalculator == null) Debug.LogError("DefaultProgressValueCalculator is missing from the AdaptationManager.");

            // Saved states are reused so that counts carry over between sessions. With no saved
            // player data the null-conditional yields null and a fresh dictionary is made.
            NodeStates = PersistentDataManager.Instance.CurrentPlayerAdaptationData?.NodeStateDictionary;
            if (NodeStates == null)
            {
                NodeStates = new AdaptationNodeStateDictionary();
            }

            foreach (AdaptationNode rootNode in AdaptationRootNodes)
            {
                CreateAdaptationNodeStates(rootNode);
            }
            // The broadcast is deferred by one frame, so components started in the same frame have
            // run their Start before listeners receive the states.
            StartCoroutine(DelayedUpdateAllStates());
        }

        public void RegisterSequenceForcer(DialogueWorldTaskSequenceForcer forcer)
        {
            _sequenceForcer = forcer;
        }

        IEnumerator DelayedUpdateAllStates()
        {
            yield return null;
            RaiseUpdateAllStates();
        }

        /// <summary>
        /// Rebuilds the hierarchy states first, then sends every node state in one list. Nothing is
        /// raised when the event asset is unassigned.
        /// </summary>
        private void RaiseUpdateAllStates()
        {
            InitHierarchies();
            if (AdaptationNodeStateUpdatedEvent != null)
            {
                AdaptationNodeStateList list = new AdaptationNodeStateList();
                foreach (var item in NodeStates.Values)
                {
                    list.Add(item);
                }
                AdaptationNodeStateUpdatedEvent.Raise(list, null, null, null);
            }
        }

        /// <summary>
        /// Walks the tree depth-first. A new state reads its trial data from the node, while an
        /// existing saved state keeps its counts and only gains entries for trials it does not hold
        /// yet. The node reference is reattached when the stored one is null.
        /// </summary>
        private void CreateAdaptationNodeStates(AdaptationNode rootNode)
        {
            if (!NodeStates.ContainsKey(rootNode.Id))
            {
                NodeStates.Add(rootNode.Id, new AdaptationNodeState(rootNode));
            }
            else
            {
                NodeStates[rootNode.Id].CreateTrialData(rootNode);

            }
            if (NodeStates[rootNode.Id].Node == null)
            {
                NodeStates[rootNode.Id].Node = rootNode;
            }

            // A parent's trial amount is the sum of its children's and overwrites the count
            // CreateTrialData took from the parent's own Task. For example, children with 4 and 6
            // trials give the parent 10. Leaves keep their Task's trial count.
            int trialAmount = 0;
            // A node whose ChildNodes is null is treated as having no children.
            foreach (AdaptationNode childNode in rootNode.ChildNodes ?? new AdaptationNode[0])
            {
                CreateAdaptationNodeStates(childNode);
                trialAmount += NodeStates[childNode.Id].TrialAmount;
            }
            if (rootNode.ChildNodes!=null && rootNode.ChildNodes.Length > 0)
            {
                NodeStates[rootNode.Id].TrialAmount = trialAmount;
            }
        }

        /// <summary>
        /// Only the first node whose content contains the trial is used. A trial found in no node,
        /// or in a node that lies in no root tree, is ignored and nothing is saved.
        /// </summary>
        public void OnTrialEndAnswerComplete(Trial trial, TrialPerformance performance)
        {
            AdaptationNode relatedNode = null;
            foreach (var state in NodeStates.Values)
            {
                if (state.Node?.Content != null && state.Node.Content.ContainsTrial(trial))
                {
                    relatedNode = state.Node;
                    break;
                }
            }

            if (relatedNode == null)
            {
                return;
            }

            List<AdaptationNode> nodePath = null;
            foreach (var rootNode in AdaptationRootNodes)
            {
                nodePath = rootNode.FindNode(relatedNode);
                if (nodePath != null)
                {
                    break;
                }
            }

            if (nodePath == null)
            {
                return;
            }

            AdaptationNodeStateList stateList = new AdaptationNodeStateList();

            // The path runs from the root down to the answering node, so the answer is counted on
            // every ancestor too. stateList collects exactly these states for the event.
            foreach (var node in nodePath)
            {
                stateList.Add(NodeStates[node.Id]);
                // Records against performance.Trial rather than the trial parameter.
                NodeStates[node.Id].TrialAnswered(performance.Trial, performance);

                if (Logging) Debug.Log(node.name + " Answers: " + NodeStates[node.Id].AnswerAmount + ", Corrects: " + NodeStates[node.Id].CorrectAnswerAmount);
            }

            // Progress values are recomputed in reverse, from the answering node up to the root,
            // each with the node's own calculator or the default one.
            for (int i= nodePath.Count-1; i>-1; i--)
            {
                AdaptationNode node = nodePath[i];
                AdaptationNodeState state = NodeStates[node.Id];
                if (node.ProgressValueCalculator != null)
                {
                    state.UpdateProgressValue(node.ProgressValueCalculator.CalculateProgressValue(state));
                }
                else
                {
                    state.UpdateProgressValue(DefaultProgressValueCalculator.CalculateProgressValue(state));
                }
            }

            // Save the data
            PersistentDataManager.Instance.AdaptationUpdated(NodeStates);

            // Goes through the HierarchyStates getter, which builds the hierarchies if they do not
            // exist yet.
            foreach (var stateHierarchy in HierarchyStates)
            {
                stateHierarchy.OnAdaptationUpdated();
            }

            if (AdaptationNodeStateUpdatedEvent!=null)
            {
                // Listeners receive only the states on the answered path, not all states.
                AdaptationNodeStateUpdatedEvent.Raise(stateList, null, null, null);
            }
        }

        /// <summary>
        /// Expects the node to have child nodes and expects each child to already have an entry in
        /// NodeStates.
        /// </summary>
        public AdaptationNodeStateList GetChildAdaptationNodeStates(AdaptationNode node)
        {
            AdaptationNodeStateList list = new AdaptationNodeStateList();

            foreach (var childNode in node.ChildNodes)
            {
                list.Add(NodeStates[childNode.Id]);
            }
            return list;
        }

        /// <summary>
        /// Matches the node content's Task by reference and returns the first match. Logs an error
        /// and returns null when no node uses the task.
        /// </summary>
        public AdaptationNodeState GetAdaptationNodeState(Task task)
        {
            foreach (var state in NodeStates.Values)
            {
                if (state.Node?.Content?.Task == task)
                {
                    return state;
                }
            }

            Debug.LogError("AdaptationNodeState for task " + task.name + " not found.");
            return null;
        }

        /// <summary>
        /// Gathers every leaf trial of every root and keys it by trial Id. The first occurrence is
        /// kept, and each later trial with the same Id is logged together with both nodes and their
        /// parents. Null trials are logged and skipped.
        /// </summary>
        public void CheckTrialDuplicates()
        {
            Dictionary<string, TrialInNode> trialDictionary = new Dictionary<string, TrialInNode>();
            List<TrialInNode> trialInNodes = new List<TrialInNode>();
            foreach (var rootNode in AdaptationRootNodes)
            {
                trialInNodes = GetTrials(rootNode, trialInNodes, null);
            }

            foreach (var item in trialInNodes)
            {
                if (item.Trial == null)
                {
                    Debug.LogError("Trial in " + item.Node.name + " is null!");
                    continue;
                }

                if (trialDictionary.ContainsKey(item.Trial.Id))
                {
                    var dupTrial = trialDictionary[item.Trial.Id];
                    Debug.LogError(item.Trial.name + " is a duplicate of " + dupTrial.Trial.name + " in " + item.Node.name + "("+item.ParentNode.name+ ") and " + trialDictionary[item.Trial.Id].Node.name + "(" + dupTrial.ParentNode.name + ")");
                }
                else
                {
                    trialDictionary[item.Trial.Id] = item;
                }
            }
        }

        /// <summary>
        /// Compares every pair of nodes, so each pair sharing an Id is logged twice, once in each
        /// order. The same node object reached twice is skipped by the reference check.
        /// </summary>
        public void CheckNodeDuplicates()
        {
            List<AdaptationNode> allNodes = new List<AdaptationNode>();
            foreach (var rootNode in AdaptationRootNodes)
            {
                GetAllNodes(rootNode, allNodes);
            }

            foreach (var node in allNodes)
            {
                foreach (var otherNode in allNodes)
                {
                    if (node == otherNode) continue;
                    if (node.Id == otherNode.Id)
                    {
                        Debug.LogError(node.name + " is a duplicate of " + otherNode.name + "!");
                    }
                }
            }
        }

        /// <summary>
        /// Collects pre-order into the caller's list, starting with the node itself; null
        /// ChildNodes counts as having no children.
        /// </summary>
        public void GetAllNodes(AdaptationNode node, List<AdaptationNode> nodes)
        {
            nodes.Add(node);
            if (node.ChildNodes != null)
            {
                foreach (AdaptationNode child in node.ChildNodes)
                {
                    GetAllNodes(child, nodes);
                }
            }
            
        }

        /// <summary>
        /// Pairs a trial with the leaf that holds it and with that leaf's parent, for the duplicate
        /// messages.
        /// </summary>
        class TrialInNode
        {
            public Trial Trial;
            public AdaptationNode Node;
            public AdaptationNode ParentNode;

            public TrialInNode(Trial trial, AdaptationNode node, AdaptationNode parentNode)
            {
                Trial = trial;
                Node = node;
                ParentNode = parentNode;
            }
        }

        /// <summary>
        /// Only leaves contribute trials, taken from their Task and from each world task in their
        /// WorldTaskSequence. parentNode is the node one level above the leaf, and it is null when
        /// a root is itself a leaf.
        /// </summary>
        private List<TrialInNode> GetTrials(AdaptationNode node, List<TrialInNode> trials, AdaptationNode parentNode)
        {
            if (node.ChildNodes == null || node.ChildNodes.Length == 0)
            {
                if (node.Content == null)
                {
                    return trials;
                }

                if (node.Content.Task != null)
                {
                    foreach (var trial in node.Content.Task.Trials)
                    {
                        trials.Add(new TrialInNode(trial, node, parentNode));
                    }
                }

                if (node.Content.WorldTaskSequence!=null)
                {
                    foreach (var unit in node.Content.WorldTaskSequence.Sequence)
                    {
                        if (unit?.WorldTask!=null)
                        {
                            foreach (var trial in unit.WorldTask.Trials)
                            {
                                trials.Add(new TrialInNode(trial, node, parentNode));
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var childNode in node.ChildNodes)
                {
                    trials = GetTrials(childNode, trials, node);
                }
            }

            return trials;
        }

        /// <summary>
        /// Debug helper that logs each open leaf of each root, followed by its path from the root
        /// as a chain of names.
        /// </summary>
        public void TestOpenNodes()
        {
            foreach (var rootNode in AdaptationRootNodes)
            {
                var nodes = GetOpenLeafNodes(rootNode, null);
                foreach (var leafNode in nodes)
                {
                    Debug.Log(rootNode.name + ": " + leafNode.name);
                    var nodes2 = rootNode.FindNode(leafNode, null);
                    string logString = "";
                    foreach (var node in nodes2)
                    {
                        logString += "-> " + node.name;
                    }
                    
                    Debug.Log(logString);
                }
            }
        }

        /// <summary>
        /// The node passed in is not tested for openness, only its descendants, and a closed child
        /// hides its whole subtree. A leaf passed in is returned as the only entry. Results are
        /// appended to currentList when one is given, which CheckForcedSequence uses to merge all
        /// roots.
        /// </summary>
        public List<AdaptationNode> GetOpenLeafNodes(AdaptationNode node, List<AdaptationNode> currentList = null)
        {
            if (currentList == null)
            {
                currentList = new List<AdaptationNode>();
            }

            if (node.ChildNodes == null || node.ChildNodes.Length == 0)
            {
                currentList.Add(node);
                return currentList;
            }

            foreach (var childNode in node.ChildNodes)
            {
                if (childNode.IsOpen(this))
                {
                    GetOpenLeafNodes(childNode, currentList);
                }
            }

            return currentList;
        }

        /// <summary>
        /// Same walk without any open checks, so every leaf below the node is returned.
        /// </summary>
        public List<AdaptationNode> GetAllLeafNodes(AdaptationNode node, List<AdaptationNode> currentList = null)
        {
            if (currentList == null)
            {
                currentList = new List<AdaptationNode>();
            }

            if (node.ChildNodes == null || node.ChildNodes.Length == 0)
            {
                currentList.Add(node);
                return currentList;
            }

            foreach (var childNode in node.ChildNodes)
            {
                GetAllLeafNodes(childNode, currentList);
            }

            return currentList;
        }

        /// <summary>
        /// A node counts as open only when it and every ancestor on its path from the first root
        /// containing it are open. A node found in no tree is treated as closed.
        /// </summary>
        public bool IsOpen(AdaptationNode node)
        {
            foreach (var rootNode in AdaptationRootNodes)
            {
                var nodePath = rootNode.FindNode(node);
                if (nodePath != null)
                {
                    foreach (var nodeInPath in nodePath)
                    {
                        if (!nodeInPath.IsOpen(this))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads MainAdaptation and the root list afresh from game settings and discards any
        /// previous hierarchy states.
        /// </summary>
        public void InitHierarchies()
        {
            _mainAdaptationRootNode = PersistentDataManager.Instance.gameSettings.MainAdaptation;
            _adaptationRootNodes = PersistentDataManager.Instance.gameSettings.AdaptationRootNodes;
            if (_adaptationRootNodes == null) _adaptationRootNodes = new AdaptationNode[0];
            _hierarchyStates = new AdaptationHierarchyState[_adaptationRootNodes.Length];
            for (int i = 0; i < _adaptationRootNodes.Length; i++)
            {
                _hierarchyStates[i] = new AdaptationHierarchyState(_adaptationRootNodes[i], this);
            }
        }

        /// <summary>
        /// Returns true only when a forced sequence was started. ForceSequencesActive must be set,
        /// a forcer must be registered and the event must be assigned.
        /// </summary>
        public bool CheckForcedSequence()
        {
            if (!ForceSequencesActive || _sequenceForcer == null || StartForcedDialogueWorldTaskSequenceEvent == null)
            {
                return false;
            }

            // Open leaves of all roots are merged into one list, so the forcer chooses across
            // every tree.
            List<AdaptationNode> leafNodes = new List<AdaptationNode>();
            foreach (AdaptationNode node in AdaptationRootNodes)
            {
                GetOpenLeafNodes(node, leafNodes);
            }

            bool optionalDialogue = false;
            // The forcer also reports whether the dialogue is optional, and that flag is passed on
            // with the sequence.
            AdaptationNodeContent forcedSequenceContent =  _sequenceForcer.GetPossibleForcedSequence(leafNodes, out optionalDialogue);
            if (forcedSequenceContent != null)
            {
                StartForcedDialogueWorldTaskSequenceEvent.Raise(forcedSequenceContent.WorldTaskSequence, optionalDialogue, null, null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Draws the next trial from the main adaptation tree, which advances its hierarchy state.
        /// Returns null when no hierarchy or content is found.
        /// </summary>
        public Trial GetConsoleTrial()
        {
            var state = GetHierarchyState(_mainAdaptationRootNode);
            var content = state?.GetContentAndUpdate();
            
            if (content == null)
            {
                return null;
            }
            return content.GetTrial();
        }

        /// <summary>
        /// Reads the field directly, so InitHierarchies must have run first. Matching is by Id, and
        /// a null root only matches a state whose Id is null.
        /// </summary>
        private AdaptationHierarchyState GetHierarchyState(AdaptationNode rootNode)
        {
            foreach (var state in _hierarchyStates)
            {
                if (state.Id == rootNode?.Id)
                {
                    return state;
                }
            }
            Debug.LogError("Could not find AdaptationHierarchyState for node " + rootNode?.name+ ".");
            return null;
        }

        /// <summary>
        /// Delegates to the root's hierarchy state through GetContentAndUpdate. Returns null, after
        /// the lookup's error log, when no hierarchy state exists.
        /// </summary>
        public AdaptationNodeContent GetContentAndUpdate(AdaptationNode rootNode)
        {
            return GetHierarchyState(rootNode)?.GetContentAndUpdate();
        }

        /// <summary>
        /// Reads NextContent from the root's hierarchy state instead of calling
        /// GetContentAndUpdate.
        /// </summary>
        public AdaptationNodeContent GetContent(AdaptationNode rootNode)
        {
            return GetHierarchyState(rootNode)?.NextContent;
        }
    }
}

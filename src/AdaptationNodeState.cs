/*
 * Stores one user's answer counts, progress value, per-trial data and recent performances for a
 * single node, tied to that node by Id. AdaptationManager creates or refreshes states through the
 * constructor and CreateTrialData. It records answers with TrialAnswered on every node of a path,
 * then sets ProgressValue through UpdateProgressValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{ 
    // Saved data and dynamic settings attached to an adaptation node. Representation of a user's state in  node.
    [Serializable]
    public class AdaptationNodeState
    {
        [SerializeField]
        AdaptationNode _node;
        public AdaptationNode Node
        {
            get
            {
                return _node;
            }
            // Refuses any node whose Id differs from the stored Id, so a state can only be
            // relinked to its own node.
            set
            {
                if (_nodeId != value.Id)
                {
                    Debug.LogError("Tried to set incorrect Node to NodeState! Aborting.");
                    return;
                }
                _node = value;
            }
            
        }

        [SerializeField]
        string _nodeId;
        public string NodeId
        {
            get
            {
                return _nodeId;
            }
        }

        [SerializeField]
        private int _correctAnswerAmount;
        public int CorrectAnswerAmount
        {
            get
            {
                return _correctAnswerAmount;
            }
        }  

        [SerializeField]
        private int _answerAmount;

        public int AnswerAmount
        {
            get
            {
                return _answerAmount;
            }
        }

        [SerializeField]
        private int _trialAmount;

        /// <summary>
        /// Set from the Task's trial array by CreateTrialData. AdaptationManager overwrites it for
        /// parent nodes with the sum of their children's amounts.
        /// </summary>
        public int TrialAmount
        {
            get
            {
                return _trialAmount;
            }
            set
            {
                _trialAmount = value;
            }
        }

        [SerializeField]
        private float _progressValue = 0.0f;

        public float ProgressValue
        {
            get
            {
                return _progressValue;
            }
        }

        /// <summary>
        /// Keyed by trial Id. Entries are only ever added, never removed.
        /// </summary>
        Dictionary<string, AdaptationTrialData> _trialData = new Dictionary<string, AdaptationTrialData>();
        public Dictionary<string, AdaptationTrialData> TrialData
        {
            get
            {
                return _trialData;
            }
        }

        public List<TrialPerformance> LatestTrialPerformances = new List<TrialPerformance>();


        public AdaptationNodeState()
        {
            
        }

        /// <summary>
        /// A null node is logged and leaves the state with no node and no Id.
        /// </summary>
        public AdaptationNodeState(AdaptationNode node)
        {
            if (node==null)
            {
                Debug.LogError("Cannot create AdaptationNodeState, Node is null! Aborting.");
                return;
            }
            _node = node;
            _nodeId = node.Id;
            CreateTrialData(node);
        }

        /// <summary>
        /// Additive: trials already present keep their counts, so it can run on a loaded state.
        /// Null trials and trials without an Id get no entry but still count in _trialAmount, which
        /// is the array length. For example, five trials with one null give 5.
        /// </summary>
        public void CreateTrialData(AdaptationNode node)
        {
            if (node.Content?.Task?.Trials != null)
            {
                foreach (var trial in node.Content.Task.Trials)
                {
                    if (trial == null) continue;
                    if (string.IsNullOrEmpty(trial.Id))
                    {
                        Debug.LogError("Trial " + trial.name + " has no ID!");
                        continue;
                    }
                    if (!_trialData.ContainsKey(trial.Id))
                    {
                        _trialData.Add(trial.Id, new AdaptationTrialData(trial));
                    }
                }
                _trialAmount = node.Content.Task.Trials.Length;
            }
            
        }

        /// <summary>
        /// Correctness is judged by the first answer only, so a trial answered right only after a
        /// retry adds to answers but not to correct answers. Per-trial counters change only when
        /// the trial's Id has an entry.
        /// </summary>
        public void TrialAnswered(Trial trial, TrialPerformance performance)
        {


            _answerAmount++;
            if (performance.FirstAnswerCorrect)
            {
                _correctAnswerAmount++;
            }

            foreach (var data in _trialData.Values)
            {
                if (data.TrialId==trial.Id)
                {
                    data.AnswerAmount++;
                    if (performance.FirstAnswerCorrect)
                    {
                        data.CorrectAnswerAmount++;
                    }
                }
            }

            // The history keeps the newest entry first. With a limit of 3, a fourth insert at the
            // front drops the oldest entry at the end.
            if (Node.StoreAmountOfLatestTrialPerformance>0)
            {
                LatestTrialPerformances.Insert(0, performance);
                if (LatestTrialPerformances.Count>Node.StoreAmountOfLatestTrialPerformance)
                {
                    LatestTrialPerformances.RemoveAt(LatestTrialPerformances.Count - 1);
                }
            }
        }

        public void UpdateProgressValue(float value)
        {
            _progressValue = value;
        }

        /// <summary>
        /// Logs an error and returns null when the trial's Id has no entry.
        /// </summary>
        public AdaptationTrialData GetTrialData(Trial trial)
        {
            if (TrialData.ContainsKey(trial.Id))
            {
                return TrialData[trial.Id];
            }
            Debug.LogError("TrialData for trial " + trial.name+ " not found on "+ Node.name+" state! Aborting.");
            return null;
        }
    }
}

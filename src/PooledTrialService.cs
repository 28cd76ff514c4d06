/*
 * Picks the next trial for a task using the answer history in the task's AdaptationNodeState. Init
 * must run first to bind the task and that state. Each read of Trial scans the trials in order to
 * build two pools. The shown pool holds trials already answered. The unlearned pool holds answered
 * trials still below LearnThreshold, topped up with new trials. Trial chooses one pool at random
 * and then draws a weighted trial, where fewer correct answers means a higher weight.
 */
using System.Collections.Generic;
using UnityEngine;
namespace WELVAZA
{
    [CreateAssetMenu(fileName = "PooledTrialService", menuName = "WELVAZA/TaskSystem/TrialService/PooledTrialService")]
    public class PooledTrialService : TrialService
    {
        [Range(0, 20)]
        public int LearnThreshold = 5;
        [Range(0, 1)]
        public float MinProbability = 0.1f;
        [Range(0, 1)]
        public float MaxProbability = 0.6f;
        [Range(0, 1)]
        public float NewItemProbability = 0.6f;
        [Range(1, 5)]
        public int UnlearnedItemsInPool = 2;
        private Task _task;
        private AdaptationNodeState _nodeState;
        /// <summary>
        /// Both Awake and OnDisable clear the task and node state, so Init must run again before
        /// Trial is read.
        /// </summary>
        private void Awake()
        {
            _task = null;
            _nodeState = null;
        }

        public void OnDisable()
        {
            _task = null;
            _nodeState = null;
        }

        public override Trial Trial
        {
            get
            {
                // Without Init both references are null, and no trial is picked.
                if (_task == null || _nodeState == null)
                {
                    Debug.LogError($"PooledTrialService {name} not initiated correctly! Task: {_task}, NodeState: {_nodeState}. Aborting.");
                    return null;
                }
                List<Trial> allTrials = new List<Trial>(_task.Trials);
                if (allTrials == null || allTrials.Count == 0)
                {
                    Debug.LogError("No Trials in task.");
                    return null;
                }

                List<Trial> shownTrials = new List<Trial>();
                List<Trial> unlearnedTrials = new List<Trial>();
                // Holds the highest correct-answer count among answered trials. It starts at 1, so
                // the weight division below never divides by zero.
                int most = 1;

                for (int i = 0; i < allTrials.Count; i++)
                {
                    AdaptationTrialData data = _nodeState.GetTrialData(allTrials[i]);
                    // The scan stops at the first trial that was never answered, so shownTrials is
                    // always a prefix of the task's trial order.
                    if (data != null && data.AnswerAmount > 0)
                    {
                        shownTrials.Add(allTrials[i]);
                        most = data.CorrectAnswerAmount > most ? data.CorrectAnswerAmount : most ;
                        // These are trials still below the learn threshold, capped at
                        // UnlearnedItemsInPool.
                        if (data.CorrectAnswerAmount < LearnThreshold)
                        {
                            unlearnedTrials.Add(allTrials[i]);
                            if (unlearnedTrials.Count >= UnlearnedItemsInPool)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // Adds the next unshown trials, in order, to the unlearned pool. Because
                // shownTrials is a prefix, its count is the index of the next trial. For example,
                // with a cap of 2 and one unlearned trial among three shown trials, trial 3 is
                // added to both lists.
                while (unlearnedTrials.Count < UnlearnedItemsInPool && shownTrials.Count < allTrials.Count)
                {
                    Trial trial = allTrials[shownTrials.Count];
                    shownTrials.Add(trial);
                    unlearnedTrials.Add(trial);
                }
                // With probability NewItemProbability the draw uses the unlearned pool, otherwise
                // all shown trials. An empty unlearned pool forces the shown pool.
                List<Trial> activePool = ((Random.Range(0f, 1f) < NewItemProbability) && unlearnedTrials.Count > 0) ? unlearnedTrials : shownTrials;
                
                List<float> propabilities = new List<float>();
                float allProp = 0;
                for (int i = 0; i < activePool.Count; i++)
                {
                    int correctAnswers = _nodeState.GetTrialData(activePool[i]).CorrectAnswerAmount;
                    // Maps the correct-answer count into the range MinProbability to
                    // MaxProbability. With the defaults and most = 4, a trial with 1 correct
                    // answer gets (1 - 0.25) * 0.5 + 0.1 = 0.475, and a trial with 4 correct
                    // answers gets 0.1.
                    float propability = 1.0f - (float)correctAnswers/(float)most;
                    propability = propability * (MaxProbability-MinProbability) + MinProbability;
                    propabilities.Add(propability);
                    allProp += propability;
                }

                string type = (activePool == unlearnedTrials) ? "NEW" : "OLD";
                string test = $"Pool: {type} ";
                for (int i = 0; i < propabilities.Count; i++)
                {
                    // Dividing by the total makes the weights sum to 1 for the draw.
                    propabilities[i] /= allProp;
                    test += activePool[i].name + " " + propabilities[i].ToString() + "  ";
                }
                
                float rand = Random.Range(0f, 1f);
                test += $" Random:{rand}";
                Debug.Log(test);
                
                allProp = 0;
                int index = -1;
                // Picks the first trial whose running total of weights exceeds rand. For example,
                // weights 0.2, 0.5, 0.3 with rand 0.6 give index 1, because 0.2 ≤ 0.6 < 0.7.
                for (int i = 0; i < propabilities.Count; i++)
                {
                    if (rand < allProp + propabilities[i])
                    {
                        index = i;
                        break;
                    }

                    allProp += propabilities[i];
                }
                
                return activePool[index];
            }
        }
        /// <summary>
        /// There is nothing to advance, because each draw reads the answer counts from the node
        /// state.
        /// </summary>
        public override void TrialComplete()
        {
            
        }

        public override void Init(Task task)
        {
            _task = task;
            // Looks up this task's adaptation state, which supplies each trial's answer counts.
            _nodeState = Utils.GetAdaptationManager().GetAdaptationNodeState(task);
        }
    }
}

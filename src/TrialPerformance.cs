/*
 * Records how a player does on a trial and on each of its sub-trials, building a tree of nodes
 * that mirrors Trial.SubTrials. The event methods for start, answer input, input deletion, answer
 * and end each take the trial they concern. When that trial is not this node's own, the method
 * finds the matching node anywhere in the tree and forwards the call. Inputs collect in the first
 * incomplete TrialAnswer, OnTrialAnswer completes and grades that answer, and OnTrialEnd records
 * the end time and whether the first answer was correct. Any time argument left out becomes
 * DateTime.Now.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using Cinemachine.Utility;
using Sirenix.Utilities;
using Sirenix.Serialization;
using UnityEngine;

namespace WELVAZA {
    /// <summary>
    /// This class gathers TrialData for a trial. Structured in such way that a trial can have multiple subtrials and the order, correctness and timestamps are updated and save.
    ///
    /// </summary>
    [Serializable]
    public class TrialPerformance
    {
        /// <summary>
        /// Flattened strings kept for saving: the trial name, its content and the correct answer's
        /// content, each set to "-" when empty.
        /// </summary>
        public class TrialData
        {
            public string Name;
            public string Content;
            public string Correct;
            
            public TrialData(string name,string content,string correct)
            {
                Name = name;
                Content = content;
                Correct = correct;
            }
        }
        /// <summary>
        /// Flat record of one performance, holding string fields and start and end times that
        /// default to DateTime.MinValue.
        /// </summary>
        public class TrialPerformanceData
        {
            public bool correct;
            public String player_name = "";
            public String trial = "";
            public String content = "";
            public String correct_answer = "";
            public String answers = "";
            public System.DateTime trial_start_time = System.DateTime.MinValue;
            public System.DateTime trial_end_time = System.DateTime.MinValue;
        }

        public TrialData SaveableTrialData;
        private Trial _trial;
        private List<TrialAnswer> _trialAnswers;
        private List<TrialPerformance> _subTrialPerformances;
        public DateTime TrialStartTime;
        public DateTime TrialEndTime;
        public Trial Trial => _trial;
        public List<TrialAnswer> TrialAnswers => _trialAnswers;

        /// <summary>
        /// Returns the last answer, or null when the list is empty.
        /// </summary>
        public TrialAnswer LatestAnswer => _trialAnswers.Count > 0 ? _trialAnswers?[_trialAnswers.Count - 1] : null;
        public List<TrialPerformance> SubTrialPerformances => _subTrialPerformances;

        /// <summary>
        /// Seconds from start to end; for example, 12:00:00 to 12:00:02.5 gives 2.5.
        /// </summary>
        public float TrialDuration => (float)(TrialEndTime - TrialStartTime).TotalSeconds;
        public bool FirstAnswerCorrect = false;

        /// <summary>
        /// Leaves the trial and both lists null. The answer methods use those lists, so a live
        /// record needs the Trial constructor.
        /// </summary>
        public TrialPerformance()
        {
            
        }

        /// <summary>
        /// If the trial is null, the constructor logs an error and returns with every field unset.
        /// </summary>
        public TrialPerformance(Trial trial)
        {
            if (trial == null)
            {
                Debug.LogError($"No trial ({trial}) on call for TrialPerformance! Aborting.");
                return;
            }
            
            _trial = trial;
            
            _trialAnswers = new List<TrialAnswer>();
            _subTrialPerformances = new List<TrialPerformance>();
            if (trial.SubTrials != null)
            {
                // Builds one child node per sub-trial. Each child's constructor recurses, so the
                // whole sub-trial tree gets nodes.
                foreach (Trial task in trial.SubTrials)
                {
                    _subTrialPerformances.Add(new TrialPerformance(task));
                }
            }
            
            // A missing Correct item, empty correct content or empty trial content is stored as
            // "-".
            string correct = _trial.Correct != null ? _trial.Correct.Content : "-";
            correct = !String.IsNullOrEmpty(correct) ? correct : "-";
            String content = !String.IsNullOrEmpty(_trial.Content) ? _trial.Content : "-";
            SaveableTrialData = new TrialData(_trial.name,content, correct);
        }

        public bool IsLatestAnswerCorrect()
        {
            if (_trialAnswers.Count == 0)
            {
                return false;
            }
            // Only the most recent answer is graded. With no answers the result is false.
            return IsCorrect(_trialAnswers[_trialAnswers.Count-1]);
        }
        
        private bool IsCorrect(TrialAnswer answer)
        {
            // Grading an incomplete answer only logs a warning; TrialCorrectness still decides the
            // result.
            if (!answer.IsComplete)
            {
                Debug.LogWarning("Answer correctness checked before answer is complete.");
            }
            return TrialCorrectness.IsCorrect(this, answer);
        }


        public void OnTrialStart(Trial trial, DateTime startTime = new DateTime())
        {
            if (trial == null)
            {
                Debug.LogError($"No trial ({trial}) on call for TrialPerformance TrialStart! Aborting.");
                return;
            }
            // default(DateTime) equals DateTime.MinValue, so a start time left out is replaced
            // with the current time.
            if (startTime == DateTime.MinValue)
            {
                startTime = DateTime.Now;
            }
            // This is set before forwarding, so the node that receives the call keeps its first
            // start time even when the start belongs to a sub-trial.
            if (TrialStartTime == DateTime.MinValue)//First start time in task persists for all subtasks
            {
                TrialStartTime = startTime;
            }
            if (trial != _trial)
            {
                // GetSubTrialPerformanceRecursive returns null for a trial outside this tree, so
                // callers must pass this trial or one of its sub-trials.
                GetSubTrialPerformanceRecursive(trial).OnTrialStart(trial, startTime);
            }
            else
            {
                if (TrialStartTime == DateTime.MinValue)//First start time in task persists for all subtasks
                {
                    TrialStartTime = startTime;
                }
            }
        }

        public void OnTrialAnswerInput(Trial trial, TrialItem item, DateTime answerInputTime = new DateTime())
        {
            if (item == null || trial == null)
            {
                Debug.LogError($"No trial ({trial}) or item ({item}) on call for AnswerInput! Aborting.");
                return;
            }
            if (answerInputTime == DateTime.MinValue)
            {
                answerInputTime = DateTime.Now;
            }
            if (trial != _trial)
            {
                GetSubTrialPerformanceRecursive(trial).OnTrialAnswerInput(trial, item, answerInputTime);
            }
            else
            {
                // A new input joins the first incomplete answer. A new answer, stamped with this
                // input time, is started only when every existing answer is complete.
                foreach (var a in _trialAnswers)
                {
                    if (!a.IsComplete)
                    {
                        a.AddTrialAnswerInput(item);
                        return;
                    }
                }

                TrialAnswer answer = new TrialAnswer();
                answer.AddTrialAnswerInput(item, answerInputTime);
                _trialAnswers.Add(answer);
            }
        }
        public void OnTrialAnswerInputDelete(Trial trial, int amount)
        {
            if (trial == null)
            {
                Debug.LogError($"No trial ({trial}) on call for AnswerInputDelete! Aborting.");
                return;
            }
            if (trial != _trial)
            {
                GetSubTrialPerformanceRecursive(trial).OnTrialAnswerInputDelete(trial, amount);
            }
            else
            {
                // Deletion acts only on the newest answer; when there are no answers it does
                // nothing.
                TrialAnswer answer = LatestAnswer;
                if (answer == null)
                {
                    return;
                }

                answer.DeleteTrialAnswerInputs(amount);
            }
            
        }
        public void OnTrialAnswer(Trial trial, DateTime answerTime = new DateTime())
        {
            if (trial == null)
            {
                Debug.LogError($"No trial ({trial}) on call for TrialPerformance TrialAnswer! Aborting.");
                return;
            }
            if (answerTime == DateTime.MinValue)
            {
                answerTime = DateTime.Now;
            }
            if (trial != _trial)
            {
                GetSubTrialPerformanceRecursive(trial).OnTrialAnswer(trial, answerTime);
            }
            else //This is the current trial, so we can add the answer
            {
                // Completes and grades the first pending answer. If no answer is pending, an empty
                // answer marked incorrect is added, so every answer event leaves a record.
                foreach (var a in _trialAnswers)
                {
                    if (!a.IsComplete)
                    {
                        bool correct = IsCorrect(a);
                        a.TrialAnswered(correct, answerTime);

                        return;
                    }
                }             
                
                TrialAnswer answer = new TrialAnswer();
                answer.TrialAnswered(false, answerTime);
                
                _trialAnswers.Add(answer);
            }
        }
        public void OnTrialEnd(Trial trial, DateTime endTime = new DateTime())
        {
            if (trial == null)
            {
                Debug.LogError($"No trial ({trial}) on call for TrialPerformance TrialEnd! Aborting.");
                return;
            }
            if (endTime == DateTime.MinValue)
            {
                endTime = DateTime.Now;
            }
            if (trial != _trial)
            {
                GetSubTrialPerformanceRecursive(trial).OnTrialEnd(trial, endTime);
            }
            else
            {
                // FirstAnswerCorrect depends only on the earliest answer and is graded again on
                // each end call.
                TrialEndTime = endTime;
                if (TrialAnswers.Count > 0)
                {
                    FirstAnswerCorrect = IsCorrect(TrialAnswers[0]);
                }
            }
        }

        /// <summary>
        /// Depth-first search by reference. Returns true if the trial belongs to this node or any
        /// node below it.
        /// </summary>
        public bool IsThisOrSubTrialRecursive(Trial trial)
        {
            if (trial == _trial)
            {
                return true;
            }
            if (_subTrialPerformances != null)
            {
                foreach (var tp in _subTrialPerformances)
                {
                    if (tp.IsThisOrSubTrialRecursive(trial)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same depth-first search but returns the matching node, or null when the trial
        /// is not in the tree. The first match in sub-trial order wins.
        /// </summary>
        public TrialPerformance GetSubTrialPerformanceRecursive(Trial trial)
        {
            if (trial == _trial)
            {
                return this;
            }
            if (_subTrialPerformances != null)
            {
                foreach (var tp in _subTrialPerformances)
                {
                    TrialPerformance p = tp.GetSubTrialPerformanceRecursive(trial);
                    if (p != null) return p;
                }
            }

            return null;
        }
    }
    
}

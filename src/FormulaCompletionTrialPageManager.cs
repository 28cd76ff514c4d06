/*
 * Runs a formula trial whose content has holes, each linked to a sub-trial by its index. On start,
 * it parses the content and raises a focus event for the lowest-indexed hole's sub-trial, or for
 * the trial itself if there are no holes. That event sets _currentFocusedTrial, which receives
 * keypad input and deletes from then on. The answer button moves focus to the first empty hole,
 * or, once every hole has input, answers and ends each sub-trial and then the whole trial.
 */
using System.Linq;
using UnityEngine;

namespace WELVAZA
{
    public class FormulaCompletionTrialPageManager : BaseTrialPageManager
    {
        /// <summary>
        /// Upper limit on inputs in the focused answer; key presses after that are ignored.
        /// </summary>
        public int MaxInputAmount = 3;
        private Trial _currentFocusedTrial;
        private TrialContentItem[] _trialContents;
        public GameEvent TrialContentInputFieldFocusedEvent;
        public GameEvent TrialAnswerInputDeleteEvent;

        public void OnTrialAnswerInputButtonPressed(Trial trial, TrialItem item)
        {
            var trialPerf = _trialPerformance.GetSubTrialPerformanceRecursive(_currentFocusedTrial);

            // A focused trial with no answer yet always takes input. For example, with the limit 3
            // and two inputs, one more is accepted; the fourth press is dropped.
            if (trialPerf.LatestAnswer == null || trialPerf.LatestAnswer.Inputs.Count < MaxInputAmount)
            {
                TrialAnswerInputEvent.Raise(_currentFocusedTrial, item, null, null);
            }
        }

        public override void OnTrialStart(Trial trial)
        {
            _trialContents = TrialContentParser.Parse(trial.Content);
            // int.MaxValue stands for "no hole found" until the scan finds an index.
            int minIndexInHole = int.MaxValue;
            foreach (TrialContentItem tci in _trialContents)
            {
                if (tci.Index > -1)
                {
                    // Logs but keeps scanning; the check after the loop is the one that stops
                    // focusing.
                    if (trial.SubTrials.Length <= tci.Index)
                    {
                        Debug.LogError($"Trial has no SubTrial in index {tci.Index} but trial content refers to it!");
                    }

                    if (tci.Index < minIndexInHole)
                    {
                        minIndexInHole = tci.Index;
                    }
                }
            }

            if (minIndexInHole < int.MaxValue)
            {
                // If the smallest hole points past the sub-trials, nothing is focused and the
                // method returns.
                if (trial.SubTrials == null || trial.SubTrials.Length <= minIndexInHole)
                {
                    Debug.LogError($"Trial has no SubTrial in index {minIndexInHole} but trial content refers to it!");
                    return;
                }

                TrialContentInputFieldFocusedEvent.Raise(trial.SubTrials[minIndexInHole]);
            }
            else
            {
                TrialContentInputFieldFocusedEvent.Raise(trial);
            }
        }

        public void OnTrialAnswerInputDelete(Trial trial, int amount)
        {
            // Only deletes aimed at the parent trial are forwarded, and not when the parent is
            // itself focused, since that would raise a delete for the same trial again.
            if (trial == _trial && trial != _currentFocusedTrial)
            {
                TrialAnswerInputDeleteEvent.Raise(_currentFocusedTrial, amount);
            }
        }

        public void OnTrialAnswerButtonPressed(Trial trial)
        {
            // final answer
            if (_trial.SubTrials?.Length == 0)
            {
                TrialAnswerEvent.Raise(_currentFocusedTrial);
                TrialEndEvent.Raise(_trial);
                return;
            }

            // A null performance or list makes the comparison false and skips the loop. Index i is
            // matched to the hole with the same index, and the first hole whose sub-trial has no
            // answer or an empty input string gets focus.
            for (int i = 0; i < _trialPerformance?.SubTrialPerformances?.Count; i++)
            {
                var tci = _trialContents.FirstOrDefault(tc => tc.Index == i);
                if (tci != null)
                {
                    var trialPerf = _trialPerformance.SubTrialPerformances[i];
                    if (trialPerf.LatestAnswer == null || trialPerf.LatestAnswer.InputString == "")
                    {
                        TrialContentInputFieldFocusedEvent.Raise(trialPerf.Trial);
                        return;
                    }
                }
            }

            // end all tasks in the trial
            foreach (Trial trialRef in _trial.SubTrials)
            {
                // Each sub-trial is answered and ended, with default as the second argument,
                // before the parent trial's events are raised.
                _trialPerformance.OnTrialAnswer(trialRef, default);
                _trialPerformance.OnTrialEnd(trialRef, default);
            }

        
            TrialAnswerEvent.Raise(_trial);
            TrialEndEvent.Raise(_trial);
        }


        /// <summary>
        /// The empty overrides stop the base handling of these events for this page.
        /// </summary>
        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
          
        }

        /// <summary>
        /// Set by the focus event raised in OnTrialStart and OnTrialAnswerButtonPressed; input and
        /// deletes are routed to this trial.
        /// </summary>
        public void OnTrialContentInputFocused(Trial trial)
        {
            _currentFocusedTrial = trial;
        }
    }
}

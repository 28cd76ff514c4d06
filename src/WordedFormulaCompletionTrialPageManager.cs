/*
 * Runs a trial whose content text holds input fields, each tied to a subtrial by index. On start
 * the content is parsed and focus goes to the subtrial of the lowest-indexed field, or to the
 * trial itself when there is no indexed field. Focus changes come back through
 * OnTrialContentInputFocused, and later key presses and deletions go to the focused trial. On
 * submit, a trial with an empty subtrial array is answered directly. Otherwise, once every
 * referenced subtrial has input, each subtrial is answered and ended in the performance record
 * before the main trial is answered and ended.
 */
using System;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace WELVAZA
{
    public class WordedFormulaCompletionTrialPageManager : BaseTrialPageManager
    {
        /// <summary>
        /// Limit on inputs in the focused trial's latest answer; with the default 3, a fourth key
        /// press is dropped.
        /// </summary>
        public int MaxInputAmount = 3;
        /// <summary>
        /// Set only by OnTrialContentInputFocused, and used as the target for inputs and deletions.
        /// </summary>
        private Trial _currentFocusedTrial;
        private TrialContentItem[] _trialContents;
        
        public GameEvent TrialContentInputFieldFocusedEvent;
        public GameEvent TrialAnswerInputDeleteEvent;

        public void OnTrialAnswerInputButtonPressed(Trial trial, TrialItem item)
        {
            // Uses the focused trial's performance, not the trial passed in; a null LatestAnswer
            // means nothing has been typed yet, so the input is always allowed.
            TrialPerformance currentTrialPerformance = _trialPerformance.GetSubTrialPerformanceRecursive(_currentFocusedTrial);
            
            if(currentTrialPerformance.LatestAnswer != null && currentTrialPerformance.LatestAnswer.Inputs.Count >= MaxInputAmount)
            {
                return;
            }
            
            TrialAnswerInputEvent.Raise(_currentFocusedTrial, item);
        }

        public override void OnTrialStart(Trial trial)
        {
            // The parsed fields are kept so that submitting can check which subtrial indices the
            // content refers to.
            _trialContents = TrialContentParser.Parse(trial.Content);
            
            // Find the first input to focus on
            int firstInputIndex = int.MaxValue;
            foreach (var tc in _trialContents)
            {
                // -1 would mean the whole trial is the input
                if (tc.Index <= -1) continue;
                
                // An out-of-range index is logged but still counted as a candidate; the check
                // below stops the method before focus is raised for it.
                if (trial.SubTrials.Length <= tc.Index)
                {
                    Debug.LogError($"Trial has no SubTrial in index {tc.Index} but trial content refers to it!");
                }
                
                if (tc.Index < firstInputIndex)
                {
                    firstInputIndex = tc.Index;
                }
            }
            
            // Also set focus to first sub sequence
            if(firstInputIndex < int.MaxValue)
            {
                if (trial.SubTrials == null || trial.SubTrials.Length <= firstInputIndex)
                {
                    Debug.LogError($"Trial has no SubTrial in index {firstInputIndex} but trial content refers to it!");
                    return;
                }

                TrialContentInputFieldFocusedEvent.Raise(trial.SubTrials[firstInputIndex]);
            }
            // If there's no sub trials, set focus to the whole trial.
            else
            {
                TrialContentInputFieldFocusedEvent.Raise(trial);
            }
        }
        
        
        public void OnTrialAnswerInputDelete(Trial trial, int amount)
        {
            // Deletions pass only when the event is for this page's trial and focus is on a
            // subtrial rather than on the whole trial.
            if (trial != _trial || _trial == _currentFocusedTrial) return;
            
            TrialAnswerInputDeleteEvent.Raise(_currentFocusedTrial, amount);
        }

        public void OnTrialAnswerButtonPressed(Trial trial)
        {
            // True only for a non-null empty array; a null SubTrials falls through to the subtrial
            // path.
            if (_trial.SubTrials?.Length == 0)
            {
                // Perform answer
                TrialAnswerEvent.Raise(_currentFocusedTrial);
                
                // End trial
                TrialEndEvent.Raise(_trial);
                
                return;
            }
            
            // Check if there's still inputs that haven't been registered but are needed
            for (int i = 0; i < _trialPerformance?.SubTrialPerformances?.Count; i++)
            {
                if (_trialContents.FirstOrDefault(tc => tc.Index == i) != null)
                {
                    TrialPerformance subTrialPerformance = _trialPerformance.SubTrialPerformances[i];
                    if (subTrialPerformance.LatestAnswer == null || subTrialPerformance.LatestAnswer.InputString == "")
                    {
                        TrialContentInputFieldFocusedEvent.Raise(subTrialPerformance.Trial);
                        return;
                    }
                }
            }
            

            // Go through all sub trials to complete the trial
            foreach (var st in _trial.SubTrials)
            {
                // Each subtrial is answered and then ended in the performance record, with
                // default(DateTime) as the time.
                _trialPerformance.OnTrialAnswer(st, default(DateTime));
                _trialPerformance.OnTrialEnd(st, default(DateTime));
            }
            
            // Answer main trial
            TrialAnswerEvent.Raise(_trial);
            
            // The main trial is ended only after its subtrials have been closed and it has been
            // answered.
            TrialEndEvent.Raise(_trial);
        }

        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
        }

        public void OnTrialContentInputFocused(Trial trial)
        {
            _currentFocusedTrial = trial;
        }
    }
}

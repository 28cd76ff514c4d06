/*
 * Handles a trial whose content embeds input fields bound to subtrials by index. On start it
 * parses the content and focuses the lowest-indexed field; key presses and deletes go to whichever
 * subtrial has focus. The answer button refocuses the first empty referenced field, and only when
 * all are filled records answers for each subtrial and ends the parent trial.
 */
using WELVAZA;
using System.Linq;
using UnityEngine;

namespace WELVAZA
{
    public class DiceUnitFormulaCompletionTrialPageManager : BaseTrialPageManager
    {
        private Trial _currentFocusedTrial;
        private TrialContentItem[] _trialContents;

        public GameEvent TrialContentInputFieldFocusedEvent;
        public GameEvent TrialAnswerInputDeleteEvent;

        public int MaxInputAmount = 3;

        /// <summary>
        /// Caps inputs per focused subtrial: with MaxInputAmount 3, a fourth press is dropped. The
        /// item is re-raised against the focused subtrial, not the trial passed in.
        /// </summary>
        public void OnTrialAnswerInputButtonPressed(Trial trial, TrialItem item)
        {
            var currentTaskPerf = _trialPerformance.GetSubTrialPerformanceRecursive(_currentFocusedTrial);

            if (currentTaskPerf.LatestAnswer == null || currentTaskPerf.LatestAnswer.Inputs.Count < MaxInputAmount)
            {
                TrialAnswerInputEvent.Raise(_currentFocusedTrial, item);
            }
        }

        public override void OnTrialStart(Trial trial)
        {
            _trialContents = TrialContentParser.Parse(trial.Content);

            // Tracks the smallest non-negative index; indices -1, 2 and 0 give 0, so SubTrials[0]
            // gets first focus.
            int firstIndex = int.MaxValue;
            foreach (var item in _trialContents)
            {
                if (item.Index > -1)
                {
                    if (trial.SubTrials.Length <= item.Index)
                    {
                        Debug.LogError($"Trial has no SubTrial in index {item.Index} but trial content refers to it!");
                    }

                    if (item.Index < firstIndex)
                        firstIndex = item.Index;
                }
            }

            if (firstIndex < int.MaxValue)
            {
                if (trial.SubTrials == null || trial.SubTrials.Length <= firstIndex)
                {
                    Debug.LogError($"Trial has no SubTrial in index {firstIndex} but trial content refers to it!");
                    return;
                }
                TrialContentInputFieldFocusedEvent.Raise(trial.SubTrials[firstIndex]);
            }
            else
            {
                // With no indexed field the parent trial itself takes focus.
                TrialContentInputFieldFocusedEvent.Raise(trial);
            }
        }

        public void OnTrialAnswerInputDelete(Trial trial, int amount)
        {
            // Only deletes aimed at this page's trial are forwarded, and only while a subtrial has
            // focus.
            if (trial == this._trial && _currentFocusedTrial != this._trial)
            {
                TrialAnswerInputDeleteEvent.Raise(_currentFocusedTrial, amount);
            }
        }

        public void OnTrialAnswerButtonPressed(Trial trial)
        {
            // A trial with an empty subtrial array answers the focused trial and ends at once.
            if (_trial.SubTrials?.Length == 0)
            {
                TrialAnswerEvent.Raise(_currentFocusedTrial);
                TrialEndEvent.Raise(_trial);

                return;
            }

            // Go through all subtrials that the trial content refers to by index
            for (int i = 0; i < _trialPerformance?.SubTrialPerformances?.Count; i++)
            {
                if (_trialContents.FirstOrDefault(tc => tc.Index == i) != null)
                {
                    var perf = _trialPerformance.SubTrialPerformances[i];

                    // Got correct index, make sure that latest answer has input string set
                    if (perf.LatestAnswer == null || perf.LatestAnswer.InputString == "")
                    {
                        TrialContentInputFieldFocusedEvent.Raise(perf.Trial);
                        return;
                    }
                }
            }

            // Every subtrial's answer and end are recorded on the performance before the parent's
            // answer and end events are raised.
            foreach (var item in _trial.SubTrials)
            {
                _trialPerformance.OnTrialAnswer(item);
                _trialPerformance.OnTrialEnd(item);
            }

            TrialAnswerEvent.Raise(_trial);
            TrialEndEvent.Raise(_trial);
        }

        /// <summary>
        /// Empty overrides: this page does nothing when inputs or answers are registered.
        /// </summary>
        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer) { }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct) { }

        public void OnTrialContentInputFocused(Trial trial)
        {
            _currentFocusedTrial = trial;
        }
    }
}

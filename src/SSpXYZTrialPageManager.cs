/*
 * Runs trials whose content holds several input fields, each backed by a sub-trial. OnTrialStart
 * parses the content and focuses the field with the lowest sub-trial index, or the trial itself
 * when none is referenced. Focus events set _currentFocusedTrial, which receives every input
 * press, capped at MaxInputAmount inputs. On the answer button, focus moves to the first
 * referenced sub-trial still empty. Once all are filled, each sub-trial is answered and ended,
 * then the parent is answered. OnTrialAnswerInputRegistered is overridden empty, so base input
 * handling does not run.
 */
using WELVAZA;
using System.Linq;
using UnityEngine;

namespace WELVAZA
{
    public class SSpXYZTrialPageManager : BaseTrialPageManager
    {
        /// <summary>
        /// Cap on inputs per answer; with 3, a fourth press is ignored.
        /// </summary>
        public int MaxInputAmount = 3;
        /// <summary>
        /// Written only by OnTrialContentInputFocused; input presses go to this trial whatever
        /// trial they carry.
        /// </summary>
        private Trial _currentFocusedTrial;
        /// <summary>
        /// Items with Index &gt; -1 refer to sub-trials by that index.
        /// </summary>
        private TrialContentItem[] _trialContents;

        public GameEvent TrialContentInputFieldFocusedEvent;
        public GameEvent TrialAnswerInputDeleteEvent;

        public void OnTrialAnswerInputButtonPressed(Trial trial, TrialItem item)
        {
            // The trial argument is ignored; the count is checked against the focused trial's
            // latest answer.
            TrialPerformance trialPerformance = _trialPerformance.GetSubTrialPerformanceRecursive(_currentFocusedTrial);
            if (trialPerformance.LatestAnswer == null || trialPerformance.LatestAnswer.Inputs.Count < MaxInputAmount)
            {
                TrialAnswerInputEvent.Raise(_currentFocusedTrial, item);
            }
        }
        public override void OnTrialStart(Trial trial)
        {
            _trialContents = TrialContentParser.Parse(trial.Content);
            int minIndex = int.MaxValue;
            foreach (TrialContentItem trialContent in _trialContents)
            {
                if (trialContent.Index > -1)
                {
                    if (trial.SubTrials.Length <= trialContent.Index)
                    {
                        Debug.LogError($"Trial has no SubTrial in index {trialContent.Index} but trial content refers to it!");
                    }
                    if (trialContent.Index < minIndex)
                    {
                        minIndex = trialContent.Index;
                    }

                }
            }

            // Set first input to trial with lowest content index 
            if (minIndex < int.MaxValue)
            {
                // If the lowest referenced index has no sub-trial, nothing gets focus.
                if (trial.SubTrials == null || trial.SubTrials.Length <= minIndex)
                {
                    Debug.LogError($"Trial has no SubTrial in index {minIndex} but trial content refers to it!");
                    return;
                }

                TrialContentInputFieldFocusedEvent.Raise(trial.SubTrials[minIndex]);
            }
            else
            {
                // No content item refers to a sub-trial, so the trial itself takes input.
                TrialContentInputFieldFocusedEvent.Raise(trial);
            }
        }


        /// <summary>
        /// Event Method triggered on TrialAnswerInputDeleteEvent Event
        /// </summary>
        public void OnTrialAnswerInputDelete(Trial trial, int amount)
        {

        }

        /// <summary>
        /// Event Method triggered on TrialAnswerButtonPressedEvent Event
        /// </summary>
        public async void OnTrialAnswerButtonPressed(Trial trial)
        {
            // An empty sub-trial array means a single field, which is answered directly through
            // the focused trial.
            if (_trial.SubTrials?.Length == 0)
            {
                TrialAnswerEvent.Raise(_currentFocusedTrial);
            }
            else
            {
                // Only sub-trials referenced by content are checked, in index order. If fields 0
                // and 2 exist and 2 is empty, focus moves to 2 and no answer is raised.
                for (int i = 0; i < _trialPerformance?.SubTrialPerformances?.Count; i++)
                {
                    if (_trialContents.FirstOrDefault(tc => tc.Index == i) != null)
                    {
                        TrialPerformance t = _trialPerformance.SubTrialPerformances[i];
                        if (t.LatestAnswer == null || t.LatestAnswer.InputString == "")
                        {
                            TrialContentInputFieldFocusedEvent.Raise(t.Trial);
                            return;
                        }
                    }
                }

                // Every sub-trial is answered and ended with a default timestamp before the parent
                // trial is answered; its registered answer ends it (OnTrialAnswerRegistered).
                foreach (Trial trialD in _trial.SubTrials)
                {
                    _trialPerformance.OnTrialAnswer(trialD, default(System.DateTime));
                    _trialPerformance.OnTrialEnd(trialD, default(System.DateTime));
                }
                TrialAnswerEvent.Raise(_trial);
            }
        }

        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            base.OnTrialAnswerRegistered(trial, answer, correct);
        }

        /// <summary>
        /// Keeps the latest focused field so later input presses are routed to it.
        /// </summary>
        public void OnTrialContentInputFocused(Trial trial)
        {
            _currentFocusedTrial = trial;
        }
    }
}

/*
 * Runs one trial made of sub-trials answered in sequence. OnReadyForTrial initialises the content,
 * creates the input and starts display. OnTrialDisplayed starts the parent trial, and every start,
 * whether parent or sub-trial, focuses the content and input managers on that trial. When a
 * sub-trial ends, the index advances and the next one starts; after the last, the parent end is
 * raised a frame later. Only the parent end goes to the base handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Factory boxes are shown on a conveyor and the player works through the sub-trials one after another,
    /// entering the value of each box in turn.
    /// </summary>
    public class MultiplicationConceptBoxDerivationManager : BaseWorldTaskManager
    {
        public GameEvent TrialContentInputFocusedEvent;
        
        private int _currentSubTrialIndex;

        public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
        {
            base.Init(task, trialService, inputRoot, contentRoot);
        }
        
        public override void OnReadyForTrial()
        {
            // Overrides the base method without calling it; it takes the trial from the service
            // and restarts the sub-trial count.
            _currentTrial = _trialService.Trial;
            _currentSubTrialIndex = 0;
            
            // With no trial available, the world task is torn down instead.
            if (!_currentTrial)
            {
                DeInitWorldTask();
                return;
            }

            // Content is initialised before the input is created under the input root and
            // initialised with the same trial.
            var trialInitialization = _content.GetComponent<ITrialInitialized>();
            if (trialInitialization != null)
            {
                trialInitialization.Init(_currentTrial);
            }
            
            _input = Instantiate(InputPrefab, _inputRoot.transform);
            trialInitialization = _input.GetComponent<ITrialInitialized>();
            if (trialInitialization != null)
            {
                trialInitialization.Init(_currentTrial);
            }
            
            TrialReadyEvent.Raise(_currentTrial);
            // Interaction stays off until OnTrialDisplayed turns it on.
            SetInteractable(false);
            
            StartCoroutine(DisplayTrial());
        }
        
        public override IEnumerator DisplayTrial()
        {
            return base.DisplayTrial();
        }

        public override void OnTrialDisplayed(Trial trial)
        {
            SetInteractable(true);
            TrialStartEvent.Raise(_currentTrial);
        }
        
        public override void OnTrialStart(Trial trial)
        {
            if (TrialContentInputFocusedEvent != null)
            {
                TrialContentInputFocusedEvent.Raise(trial);
            }
            _input.GetComponentInChildren<MultiplicationConceptBoxDerivationInputManager>().InitSubTrial(trial);
            _content.GetComponentInChildren<MultiplicationConceptBoxDerivationContentManager>().InitSubTrial(trial);
        }
        
        /// <summary>
        /// Only the parent trial's performance is kept; sub-trial performances are reached through
        /// it with GetSubTrialPerformanceRecursive.
        /// </summary>
        public override void OnTrialPerformanceStart(TrialPerformance trialPerformance)
        {
            if (trialPerformance.Trial == _currentTrial)
            {
                _currentTrialPerformance = trialPerformance;
            }
        }

        #region Trial
        
        public override void OnTrialAnswerInputButtonPressed(Trial trial, TrialItem item)
        {
            var perf = _currentTrialPerformance.GetSubTrialPerformanceRecursive(trial);
            if (perf != null)
            {
                // Input is forwarded while the sub-trial has fewer than two recorded inputs; from
                // the second recorded input on, further presses are dropped.
                if (perf.LatestAnswer == null || perf.LatestAnswer.Inputs.Count < 2) // We want to avoid player spamming submit correct when already correct
                {
                    TrialAnswerInputEvent.Raise(trial, item);
                }
            }
        }

        /// <summary>
        /// Left empty, so the base handling for registered input is skipped.
        /// </summary>
        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
        }

        public void OnTrialAnswerButtonPressed(Trial trial)
        {
            TrialAnswerEvent.Raise(trial);
        }
        
        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            base.OnTrialAnswerRegistered(trial, answer, correct);
        }
        
        public override void OnTrialEnd(Trial trial)
        {
            // Anything other than the parent trial is treated as a finished sub-trial.
            if (trial == _currentTrial)
            {
                base.OnTrialEnd(trial);
            }
            else
            {
                _currentSubTrialIndex++;
                // With three sub-trials, the ends at index 0 and 1 start the sub-trials at 1 and
                // 2. The third end makes the index 3, which is not below 3, so the parent end is
                // scheduled.
                if (_currentSubTrialIndex >= _currentTrial.SubTrials.Length)
                {
                    StartCoroutine(DelayedTrialEnd(_currentTrial));
                }
                else
                {
                    TrialStartEvent.Raise(_currentTrial.SubTrials[_currentSubTrialIndex]);
                }
            }
        }

        public IEnumerator DelayedTrialEnd(Trial trial)
        {
            // Waits one frame so the parent end is raised after the current sub-trial end has been
            // handled.
            yield return null;
            TrialEndEvent.Raise(trial);
        }
        #endregion

        public override IEnumerator DeInitTrialRoutine()
        {
            return base.DeInitTrialRoutine();
        }

        public override IEnumerator HideTrial()
        {
            return base.HideTrial();
        }

        public override void OnTrialHidden(Trial trial)
        {
            base.OnTrialHidden(trial);
        }
        
        protected override void DeInitWorldTask()
        {
            base.DeInitWorldTask();
        }
    }
}

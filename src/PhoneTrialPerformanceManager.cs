/*
 * Tracks how the player answers trials. One root TrialPerformance is kept per top-level trial, and
 * starting a trial that is neither that trial nor one of its sub-trials replaces it. Answer input,
 * deletions, answers and trial ends are routed to the matching sub-performance. Each step raises
 * an event carrying the updated answer or performance. Ending the root trial clears the tracked
 * performance.
 */
using UnityEngine;
namespace WELVAZA
{
    public class PhoneTrialPerformanceManager : MonoBehaviour
    {
        private TrialPerformance _currentTrialPerformance;
        public TrialPerformance CurrentTrialPerformance
        {
            get
            {
                return _currentTrialPerformance;
            }
        }

        public GameEvent TrialPerformanceStart;
        public GameEvent AnswerInputRegisteredEvent;
        public GameEvent AnswerRegisteredEvent;
        public GameEvent TrialEndAnswerCompleteEvent;

        public void OnTrialStart(Trial trial)
        {
            // A sub-trial start reuses the existing root, so its results stay under the same
            // performance.
            if (_currentTrialPerformance == null || !_currentTrialPerformance.IsThisOrSubTrialRecursive(trial))
            {
                _currentTrialPerformance = new TrialPerformance(trial);
            }
            _currentTrialPerformance.OnTrialStart(trial);
            TrialPerformanceStart.Raise(_currentTrialPerformance);
        }

        public void OnTrialAnswerInput(Trial trial, TrialItem item)
        {
            // Without a performance the input event is still raised, carrying only the trial.
            if (_currentTrialPerformance == null)
            {
                Debug.LogError($"No current trial performance for trial {trial}.");
                AnswerInputRegisteredEvent.Raise(trial);
                return;
            }
            TrialPerformance subPerformance = _currentTrialPerformance.GetSubTrialPerformanceRecursive(trial);
            subPerformance?.OnTrialAnswerInput(trial, item);
            // The answer argument is null when no sub-performance matches the trial.
            AnswerInputRegisteredEvent.Raise(trial, subPerformance?.LatestAnswer);
        }
        public void OnTrialAnswerInputDelete(Trial trial, int amount)
        {
            TrialPerformance subPerformance = _currentTrialPerformance.GetSubTrialPerformanceRecursive(trial);
            subPerformance.OnTrialAnswerInputDelete(trial, amount);
            AnswerInputRegisteredEvent.Raise(trial, subPerformance.LatestAnswer);
        }

        public void OnTrialAnswer(Trial trial)
        {
            if (trial == null)
            {
                Debug.LogError("TrialAnswer trial is null! Aborting.");
                return;
            }
            TrialPerformance subPerformance = _currentTrialPerformance.GetSubTrialPerformanceRecursive(trial);
            subPerformance?.OnTrialAnswer(trial);
            bool isRight = subPerformance.IsLatestAnswerCorrect();
            AnswerRegisteredEvent.Raise(trial, subPerformance.LatestAnswer, isRight);
        }

        public void OnTrialEnd(Trial trial)
        {
            TrialPerformance subPerformance = _currentTrialPerformance.GetSubTrialPerformanceRecursive(trial);
            if (subPerformance != null)
            {
                // A trial whose settings set IgnoreTrialPerformance to true is not finished, saved
                // or announced. A missing setting counts as false.
                TrialSettingValue setting = Utils.GetTrialSettingValue(subPerformance.Trial.TrialSettings, "IgnoreTrialPerformance");

                if (setting == null || !setting.BoolValue)
                {
                    subPerformance?.OnTrialEnd(trial);
                    // Each finished sub-performance is handed to the persistent data manager
                    // before the end event is raised.
                    PersistentDataManager.Instance.AddNewTrialPerformance(subPerformance);
                    if (TrialEndAnswerCompleteEvent != null)
                    {
                        TrialEndAnswerCompleteEvent.Raise(trial, subPerformance);
                    }
                }
            }

            // Only the root trial's end clears the performance; sub-trial ends keep it for later
            // sub-trials.
            if (trial == _currentTrialPerformance.Trial)
            {
                _currentTrialPerformance = null;
            }
        }
    }
}

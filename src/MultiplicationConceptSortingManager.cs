/*
 * Runs a sorting task in which one content object holds every trial's box for the whole task,
 * while a new input object is made for each trial. Init checks the task, trial service and trials,
 * creates the performance record and the content, queues all boxes, starts the trial service, and
 * raises ReadyForTrial one frame later. Each ReadyForTrial takes the service's next trial, or ends
 * the task when there is none. A correct answer ends the trial, while a wrong one only gives
 * feedback, so the same trial continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace WELVAZA
{
    public class MultiplicationConceptSortingManager : BaseWorldTaskManager
    {
        public RectTransform CurrentTrialPosition;

        public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
        {
            // Any failed check logs an error and returns, leaving the task uninitialised.
            if (!task)
            {
                Debug.LogError("No Task on WorldTask initialization!");
                return;
            }

            _task = task;
            if (trialService == null)
            {
                Debug.LogError("No TrialService on WorldTask initilization!");
                return;
            }

            _trialService = trialService;
            _inputRoot = inputRoot;
            _contentRoot = contentRoot;

            if (_task.Trials == null || _task.Trials.Length == 0)
            {
                Debug.LogError("No trials in Task!");
                return;
            }
            
            _worldTaskPerformance = new WorldTaskPerformance(task);
            
            //create content pod
            _content = Instantiate(ContentPrefab, _contentRoot.transform);
            MultiplicationConceptSortingContentManager mcscm = _content.GetComponent<MultiplicationConceptSortingContentManager>();
            mcscm.Init(task);
            // All boxes must exist before the first per-trial Init looks one up in the content's
            // list.
            mcscm.InstantiateAllTrials(_task.Trials);
            
            _trialService.Init(task);
            
            // ReadyForTrial is raised from a coroutine after one frame rather than directly inside
            // Init.
            StartCoroutine(StartSequence());
        }
        
        public override void OnReadyForTrial()
        {
            _currentTrial = _trialService.Trial;
            // When no trial is left, the task ends.
            if (!_currentTrial)
            {
                DeInitWorldTask();
                return;
            }
            
            // The content object is reused, and only its current trial is swapped.
            ITrialInitialized contentInitialized = _content.GetComponent<ITrialInitialized>();
            if (contentInitialized != null)
            {
                contentInitialized.Init(_currentTrial);
            }

            // Input is built again for each trial and destroyed in DeInitTrialRoutine.
            _input = Instantiate(InputPrefab, _inputRoot.transform);
            ITrialInitialized inputInitialized = _input.GetComponent<ITrialInitialized>();
            if (inputInitialized != null)
            {
                inputInitialized.Init(_currentTrial);
            }
            
            TrialReadyEvent.Raise(_currentTrial);
            
            StartCoroutine(DisplayTrial());
        }
        
        
        public IEnumerator StartSequence()
        {
            yield return null;
            ReadyForTrialEvent.Raise(null, null, null, null);
        }
        
        public override IEnumerator DeInitTrialRoutine()
        {
            yield return(StartCoroutine(HideTrial()));

            ITrialInitialized contentInitialized = _content.GetComponent<ITrialInitialized>();
            if (contentInitialized != null)
            {
                contentInitialized.DeInit();
            }

            ITrialInitialized inputInitialized = _input.GetComponent<ITrialInitialized>();
            if (inputInitialized != null)
            {
                inputInitialized.DeInit();
            }

            _currentTrial = null;
            Destroy(_input);
            _input = null;
            
            TrialHiddenEvent.Raise(_currentTrial);
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            BaseWorldTaskInputManager inputManager = _input.GetComponent<BaseWorldTaskInputManager>();
            if (inputManager != null)
            {
                // Input feedback is given for every answer, but content feedback only for wrong
                // ones.
                inputManager.TrialFeedback(correct, TransitionTime);
            }
            
            if (correct)
            {
                TrialEndEvent.Raise(trial);
            }
            else
            {
                BaseWorldTaskContentManager contentManager = _content.GetComponent<BaseWorldTaskContentManager>();
                if (contentManager != null)
                {
                    contentManager.TrialFeedback(correct, TransitionTime, null);
                }
            }
        }

        protected override void DeInitWorldTask()
        {
            // Destroys the content made in Init, then reports the performance when WorldTaskEnded
            // is set.
            Destroy(_content);
            
            if (WorldTaskEnded != null)
            {
                WorldTaskEnded.Raise(_worldTaskPerformance);
            }
        }
    }
}

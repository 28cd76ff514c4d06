/*
 * Runs one world task as a loop of trials that advances by raising game events. Init creates the
 * content instance, which lasts the whole task, and raises ReadyForTrialEvent. OnReadyForTrial
 * takes the next trial from the trial service and creates a fresh input instance. The trial is
 * then displayed, enabled, answered, given feedback, hidden and torn down. Teardown may first
 * pause for a blocking comment, and it ends by raising TrialHiddenEvent. OnTrialHidden raises
 * ReadyForTrialEvent again, so the loop only continues if listeners route each raised event back
 * to the matching On... method. When the service has no trial left, DeInitWorldTask destroys the
 * content and raises WorldTaskEnded with the collected performance.
 */
using WELVAZA;
using System.Collections;
using Task = WELVAZA.Task;
using UnityEngine;

namespace WELVAZA
{
    public class BaseWorldTaskManager : MonoBehaviour
    {
        public GameEvent WorldTaskStarted;
        public GameEvent WorldTaskEnded;
        public GameEvent ReadyForTrialEvent;
        public GameEvent TrialReadyEvent;
        public GameEvent TrialDisplayedEvent;
        public GameEvent TrialStartEvent;
        public GameEvent TrialAnswerInputEvent;
        public GameEvent TrialAnswerEvent;
        public GameEvent TrialEndEvent;
        public GameEvent TrialHiddenEvent;

        public GameEvent DisplayNumberLineEvent;
        public GameEvent HideNumberLineEvent;

        public GameEvent StartBlockingCommentEvent;

        /// <summary>
        /// Responsible for transitions of content and input
        /// </summary>
        [SerializeField] [Range(0, 2)] protected float TransitionTime = .25f;

        /// <summary>
        /// Instantiated relevant trial content under this root
        /// </summary>
        [SerializeField] protected GameObject ContentPrefab;
        /// <summary>
        /// Instantiates relevant trial input under this root
        /// </summary>
        [SerializeField] protected GameObject InputPrefab;
        
        /// <summary>
        /// Set by Init; later read only for its BlockingComments during trial teardown.
        /// </summary>
        protected Task _task;
        /// <summary>
        /// Current Trial
        /// </summary>
        protected Trial _currentTrial;
        /// <summary>
        /// Trial service
        /// </summary>
        protected TrialService _trialService;
        /// <summary>
        /// Set only through OnTrialPerformanceStart and kept until the next call; the blocking
        /// comment conditions test it, and the public getter exposes it to other components.
        /// </summary>
        protected TrialPerformance _currentTrialPerformance;
        public TrialPerformance CurrentTrialPerformance => _currentTrialPerformance;
        /// <summary>
        /// Current content gameobject root
        /// </summary>
        protected GameObject _contentRoot;
        /// <summary>
        /// Current input gameobject root
        /// </summary>
        protected GameObject _inputRoot;
        /// <summary>
        /// Content prefab gameobject
        /// </summary>
        protected GameObject _content;
        /// <summary>
        /// Input prefab gameobject
        /// </summary>
        protected GameObject _input;

        /// <summary>
        /// Performance data
        /// </summary>
        protected WorldTaskPerformance _worldTaskPerformance;

        public GameEvent WorldTaskInitEvent;

        /// <summary>
        /// Initializes the world task, instantiates prefabs and calls init on content manager if present
        /// </summary>
        /// <param name="task">Task - holds configurations of trials objects, times etc.</param>
        /// <param name="trialService">Trial Service - provides the actual trial objects</param>
        /// <param name="inputRoot">Input Root - instantiate Input here</param>
        /// <param name="contentRoot">Content Root - instantiate Content here</param>
        public virtual void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
        {
            // Each failed check returns before ReadyForTrialEvent is raised, so no trial ever
            // starts; the trial check runs after the content has been instantiated, so that
            // instance already exists when it fails.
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

            // Created once per world task and reused by every trial, unlike the input instance,
            // which is created and destroyed per trial.
            _content = Object.Instantiate(ContentPrefab, _contentRoot.transform);

            if (_task.Trials == null || _task.Trials.Length == 0)
            {
                Debug.LogError("No trials in Task!");
                return;
            }

            _worldTaskPerformance = new WorldTaskPerformance(task);
            
            BaseWorldTaskContentManager contentManager = _content.GetComponent<BaseWorldTaskContentManager>();
            if (contentManager != null)
            {
                contentManager.Init(task);
            }

            // The service is initialised before ReadyForTrialEvent is raised, so the first read of
            // its Trial in OnReadyForTrial sees the initialised service.
            _trialService.Init(task);

            ReadyForTrialEvent.Raise();
        }

        

        /// <summary>
        /// Initializes next trial and display
        /// </summary>
        public virtual void OnReadyForTrial()
        {
            // A null trial from the service is the only path to DeInitWorldTask, which ends the
            // whole world task.
            _currentTrial = _trialService.Trial;

            if (!_currentTrial)
            {
                DeInitWorldTask();
                return;
            }

            // pass _currentTrial to content and input
            ITrialInitialized contentTrialInitialized = _content.GetComponent<ITrialInitialized>();
            if (contentTrialInitialized != null)
            {
                contentTrialInitialized.Init(_currentTrial);
            }

            // A new input instance is created for every trial under the input root;
            // DeInitTrialRoutine destroys it and clears the field.
            _input = Object.Instantiate(InputPrefab, _inputRoot.transform);

            ITrialInitialized inputTrialInitialized = _input.GetComponent<ITrialInitialized>();
            if (inputTrialInitialized != null)
            {
                inputTrialInitialized.Init(_currentTrial);
            }
            
            TrialReadyEvent.Raise(_currentTrial);

            // disable input
            SetInteractable(false);
            // Input stays disabled for the whole display transition; OnTrialDisplayed re-enables
            // it once TrialDisplayedEvent has been raised.
            StartCoroutine(DisplayTrial());
        }

        /// <summary>
        /// Turns button interactability on or off under both roots, so content and input are always
        /// switched together.
        /// </summary>
        public void SetInteractable(bool interactable)
        {
            Utils.SetButtonInteractability(_inputRoot, interactable);
            Utils.SetButtonInteractability(_contentRoot, interactable);
        }

        /// <summary>
        /// calls transition cooroutine on the trial content and input,
        /// lastly raise TrialDisplayedEvent.
        /// </summary>
        public virtual IEnumerator DisplayTrial()
        {
            // disable input
            SetInteractable(false);

            IPhoneTransition contentTransition = _content.GetComponent<IPhoneTransition>();
            if (contentTransition != null)
            {
                // The content and input transitions run in parallel, each told to take
                // TransitionTime.
                StartCoroutine(contentTransition.Display(TransitionTime));
            }

            IPhoneTransition inputTransition = _input.GetComponent<IPhoneTransition>();
            if (inputTransition != null)
            {
                StartCoroutine(inputTransition.Display(TransitionTime));
            }

            // The wait matches the transition length, for example 0.25 s by default, so
            // TrialDisplayedEvent is raised as the transitions are due to finish.
            yield return new WaitForSeconds(TransitionTime);

            TrialDisplayedEvent.Raise(_currentTrial);
        }

        /// <summary>
        /// enables input, raise TrialStartEvent.
        /// </summary>
        public virtual void OnTrialDisplayed(Trial trial)
        {
            // enable input
            SetInteractable(true);

            TrialStartEvent.Raise(trial);
        }

        public virtual void OnTrialStart(Trial trial)
        {
            
        }

        public virtual void OnTrialPerformanceStart(TrialPerformance trialPerformance)
        {
            _currentTrialPerformance = trialPerformance;
        }

        public virtual void OnTrialAnswerInputButtonPressed(Trial trial, TrialItem item)
        {
            TrialAnswerInputEvent.Raise(trial, item);
        }

        public virtual void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            TrialAnswerEvent.Raise(trial);
        }

        /// <summary>
        /// Raises TrialEndEvent
        /// </summary>
        public virtual void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            // Feedback is handed to input and content together, with the same TransitionTime.
            // TrialEndEvent is raised right after starting it, without waiting for the feedback to
            // play out.
            BaseWorldTaskInputManager input = _input.GetComponent<BaseWorldTaskInputManager>();
            if (input != null)
            {
                input.TrialFeedback(correct, TransitionTime);
            }
            BaseWorldTaskContentManager content = _content.GetComponent<BaseWorldTaskContentManager>();
            if (content != null)
            {
                content.TrialFeedback(correct, TransitionTime, answer);
            }

            TrialEndEvent.Raise(trial);
        }

        public virtual void OnTrialEnd(Trial trial)
        {
            // disable input
            SetInteractable(false);

            // The service is told the trial is finished before teardown starts, so the next
            // OnReadyForTrial reads whatever the service offers after completion.
            _trialService.TrialComplete();

            DeInitTrial();
        }

        /// <summary>
        /// Collects one performance per finished trial. These form the totals logged and sent out
        /// by DeInitWorldTask.
        /// </summary>
        public virtual void OnTrialEndAnswerComplete(Trial trial, TrialPerformance perf)
        {
            _worldTaskPerformance.AddPerformance(perf);
        }

        public virtual IEnumerator HideTrial()
        {
            IPhoneTransition contentTransition = _content.GetComponent<IPhoneTransition>();
            if (contentTransition != null)
            {
                // Like DisplayTrial, this starts both hide transitions at once and then waits
                // TransitionTime. That lets DeInitTrialRoutine block on it until both are due to
                // be done.
                StartCoroutine(contentTransition.Hide(TransitionTime));
            }

            IPhoneTransition inputTransition = _input.GetComponent<IPhoneTransition>();
            if (inputTransition != null)
            {
                StartCoroutine(inputTransition.Hide(TransitionTime));
            }

            yield return new WaitForSeconds(TransitionTime);
        }

        /// <summary>
        /// Absolute cleanup - calls hide coroutine, nulls _currentTrial field, destroys input prefab instance.
        /// </summary>
        public virtual void DeInitTrial()
        {
            // Teardown is run as a coroutine, so it can wait a frame and, if a blocking comment is
            // started, stop until OnBlockingCommentEnded resumes it.
            StartCoroutine(DelayedDeInitTrial());
        }

        public IEnumerator DelayedDeInitTrial()
        {
            // Waits one frame before checking the blocking comment conditions against the current
            // trial performance.
            yield return null;
            // The first comment whose condition is satisfied raises StartBlockingCommentEvent with
            // its dialogue node and ends this coroutine. Teardown then continues only when
            // OnBlockingCommentEnded is called. With no event, no comments or no match, teardown
            // starts at once.
            if (StartBlockingCommentEvent != null && _task.BlockingComments != null)
            {
                foreach (var comment in _task.BlockingComments)
                {
                    if (comment.Condition.ConditionSatisfied(_currentTrialPerformance))
                    {
                        StartBlockingCommentEvent?.Raise(comment.DialogueNode);
                        yield break;
                    }
                }
            }
            StartCoroutine(DeInitTrialRoutine());
        }

        public virtual void OnBlockingCommentEnded()
        {
            StartCoroutine(DeInitTrialRoutine());
        }

        public virtual IEnumerator DeInitTrialRoutine()
        {
            // Deinit and destruction wait until the hide transitions have had their full time, so
            // objects are not removed mid-animation.
            yield return StartCoroutine(HideTrial());

            ITrialInitialized contentTrialInitialized = _content.GetComponent<ITrialInitialized>();
            if (contentTrialInitialized != null)
            {
                contentTrialInitialized.DeInit();
            }
            ITrialInitialized inputTrialInitialized = _input.GetComponent<ITrialInitialized>();
            if (inputTrialInitialized != null)
            {
                inputTrialInitialized.DeInit();
            }


            // The trial is cleared before the event is raised, so TrialHiddenEvent always carries
            // null.
            _currentTrial = null;
            Destroy(_input);
            _input = null;

            TrialHiddenEvent.Raise(_currentTrial);

        }

        /// <summary>
        /// raises ReadyForTrialEvent
        /// </summary>
        public virtual void OnTrialHidden(Trial trial)
        {
            // Closes the trial loop by asking for the next trial.
            ReadyForTrialEvent.Raise();
        }

        /// <summary>
        /// Tweens on the content manager and on its number line are killed before the content is
        /// destroyed, so none keep running on the removed objects.
        /// </summary>
        protected virtual void DeInitWorldTask()
        {
            BaseWorldTaskContentManager content = _content.GetComponent<BaseWorldTaskContentManager>();
            if (content != null)
            {
                content.KillTweens();
                if (content.NumberLine != null)
                {
                    IPhoneTransition numberLineTransition = content.NumberLine.GetComponent<IPhoneTransition>();
                    if (numberLineTransition != null)
                    {
                        numberLineTransition.KillTweens();
                    }
                }
            }

            Destroy(_content);

            // CorrectPercentage is a fraction of answered trials, for example 3 correct of 4
            // answers logs 0.75.
            Debug.Log($"TaskPerformance: Answers {_worldTaskPerformance.AnswersAmount}, Corrects {_worldTaskPerformance.CorrectAmount}, Percentage {_worldTaskPerformance.CorrectPercentage}.");

            // WorldTaskEnded is optional; when assigned, it carries the whole task's performance
            // to its listeners.
            if (WorldTaskEnded != null)
            {
                WorldTaskEnded.Raise(_worldTaskPerformance);
            }
        }
    }
}

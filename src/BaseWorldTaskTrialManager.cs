/*
 * Runs one trial of a world task with the same event chain as the phone trial page. Init
 * instantiates content and input under the given roots, hands the trial to their ITrialInitialized
 * parts and starts DisplayTrial, which raises TrialDisplayedEvent after TransitionTime. Displayed
 * leads to Start, answer input to Answer, and an answer straight to End, with no number line or
 * forced correct answer. OnTrialEnd starts DeInitRoutine, which waits for HideTrial, calls DeInit
 * on both parts, destroys them and raises TrialHiddenEvent with the trial that just ended. The
 * hide takes TransitionTime whatever the answer was.
 */
using UnityEngine;
using System.Collections;

namespace WELVAZA
{
    public class BaseWorldTaskTrialManager : MonoBehaviour
    {
        [SerializeField] [Range(0, 2f)] protected float TransitionTime = 0.25f;
        [SerializeField] protected GameObject ContentPrefab;
        [SerializeField] protected GameObject InputPrefab;

        protected Trial _trial;
        protected TrialPerformance _trialPerformance;
        protected GameObject _content;
        protected GameObject _input;

        public GameEvent TrialDisplayedEvent;
        public GameEvent TrialStartEvent;
        public GameEvent TrialAnswerInputEvent;
        public GameEvent TrialAnswerEvent;
        public GameEvent TrialEndEvent;
        public GameEvent TrialHiddenEvent;

        public virtual void Init(Trial trial, GameObject inputRoot, GameObject contentRoot)
        {
            _trial = trial;

            // Content and input are placed under roots chosen by the caller, so they can sit apart
            // from this manager in the scene.
            _content = Instantiate(ContentPrefab, contentRoot.transform);
            var initContent = _content.GetComponent<ITrialInitialized>();
            if(initContent != null)
            {
                initContent.Init(trial);
            }

            _input = Instantiate(InputPrefab, inputRoot.transform);
            var initInput = _input.GetComponent<ITrialInitialized>();
            if(initInput != null)
            {
                initInput.Init(trial);
            }

            StartCoroutine(DisplayTrial());
        }

        public virtual IEnumerator DisplayTrial()
        {
            // Either part may lack a transition or be absent; the null checks let the other part
            // still be shown.
            var phoneTransitionContent = _content?.GetComponent<IPhoneTransition>();
            if(phoneTransitionContent != null)
            {
                StartCoroutine(phoneTransitionContent.Display(TransitionTime));
            }
            var phoneTransitionInput = _input?.GetComponent<IPhoneTransition>();
            if(phoneTransitionInput != null)
            {
                StartCoroutine(phoneTransitionInput.Display(TransitionTime));
            }

            // Waits the fixed TransitionTime, not the transitions themselves, before reporting the
            // trial as displayed.
            yield return new WaitForSeconds(TransitionTime);
            TrialDisplayedEvent.Raise(_trial, null, null, null);
        }

        public virtual void OnTrialDisplayed(Trial trial)
        {
            TrialStartEvent.Raise(trial, null, null, null);
        }

        public virtual void OnTrialStart(Trial trial)
        {

        }

        public virtual void OnTrialPerformanceStart(TrialPerformance trialPerformance)
        {
            _trialPerformance = trialPerformance;
        }

        public virtual void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            TrialAnswerEvent.Raise(trial, null, null, null);
        }

        public virtual void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            // Any answer, right or wrong, ends the trial at once.
            TrialEndEvent.Raise(trial, null, null, null);
        }

        public virtual IEnumerator HideTrial()
        {
            var phoneTransitionContent = _content?.GetComponent<IPhoneTransition>();
            if(phoneTransitionContent != null)
            {
                StartCoroutine(phoneTransitionContent.Hide(TransitionTime));
            }
            var phoneTransitionInput = _input?.GetComponent<IPhoneTransition>();
            if(phoneTransitionInput != null)
            {
                StartCoroutine(phoneTransitionInput.Hide(TransitionTime));
            }

            yield return new WaitForSeconds(TransitionTime);
        }

        public virtual void OnTrialEnd(Trial trial)
        {
            DeInit();
        }

        public virtual void DeInit()
        {
            StartCoroutine(DeInitRoutine());
        }

        public IEnumerator DeInitRoutine()
        {
            // Teardown waits until the hide time has passed.
            yield return StartCoroutine(HideTrial());

            var initContent = _content?.GetComponent<ITrialInitialized>();
            if(initContent != null)
            {
                initContent.DeInit();
            }

            var initInput = _input?.GetComponent<ITrialInitialized>();
            if(initInput != null)
            {
                initInput.DeInit();
            }

            // Kept because _trial is cleared below, before TrialHiddenEvent is raised; this lets
            // listeners still receive the trial that ended.
            Trial lastTrial = _trial;

            _trial = null;
            GameObject.Destroy(_content);
            _content = null;
            GameObject.Destroy(_input);
            _input = null;

            TrialHiddenEvent.Raise(lastTrial, null, null, null);
        }
    }
}

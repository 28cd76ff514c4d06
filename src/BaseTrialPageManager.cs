/*
 * Runs one trial on a phone app page. It builds the trial's content and input, shows them, and
 * turns each incoming trial event into the next event in the chain. When the trial ends, it hides
 * and destroys both parts. Init creates the content through the additional content manager and the
 * input under this page, passes the trial to any ITrialInitialized component, then starts
 * DisplayTrial, which raises TrialDisplayedEvent after TransitionTime. The handlers move the trial
 * from Displayed to Start, from answer input to Answer, and from answer to End. OnTrialEnd starts
 * DeInitRoutine, which waits for HideTrial, then calls DeInit on both parts and destroys them.
 * _trialPerformance is set only by OnTrialPerformanceStart and is read when an answer is judged
 * and when the page is torn down.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace WELVAZA
{
    public class BaseTrialPageManager : BasePhoneAppPageManager
    {
        [SerializeField] [Range(0, 2f)] protected float TransitionTime = 0.25f;
        /// <summary>
        /// Factor applied to TransitionTime when the latest answer was wrong, so the hide after a
        /// wrong answer takes 1 s with the default 0.25 s.
        /// </summary>
        protected float IncorrectTransitionTimeMultiplier = 4f;
        [SerializeField] protected GameObject ContentPrefab;
        [SerializeField] protected GameObject InputPrefab;

        protected Trial _trial;
        protected TrialPerformance _trialPerformance;
        protected GameObject _content;
        protected GameObject _input;
        protected PhoneAdditionalContentManager _additionalContentManager;

        public GameEvent TrialDisplayedEvent;
        public GameEvent TrialStartEvent;
        public GameEvent TrialAnswerInputEvent;
        public GameEvent TrialAnswerEvent;
        public GameEvent TrialEndEvent;
        public GameEvent TrialHiddenEvent;

        public virtual void Init(Trial trial, PhoneAdditionalContentManager additionalContentManager)
        {
            _trial = trial;
            _additionalContentManager = additionalContentManager;

            // The content is created by the additional content manager rather than under this
            // page, so that manager shows and hides it in DisplayTrial and HideTrial.
            _content = _additionalContentManager.InstantiateContent(ContentPrefab);
            var initContent = _content.GetComponent<ITrialInitialized>();
            if(initContent != null)
            {
                initContent.Init(trial);
            }

            // The input lives under this page, and its own IPhoneTransition, if it has one, drives
            // its show and hide.
            _input = Instantiate(InputPrefab, transform);
            var initInput = _input.GetComponent<ITrialInitialized>();
            if(initInput != null)
            {
                initInput.Init(trial);
            }

            StartCoroutine(DisplayTrial());
        }

        public virtual IEnumerator DisplayTrial()
        {
            // Forces the content layout to be computed now, before the display transition starts,
            // instead of waiting for the next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_additionalContentManager.GetComponent<RectTransform>());
            
            StartCoroutine(_additionalContentManager.DisplayContentRoutine(TransitionTime));

            var phoneTransitionInput = _input.GetComponent<IPhoneTransition>();
            if(phoneTransitionInput != null)
            {
                StartCoroutine(phoneTransitionInput.Display(TransitionTime));
            }

            // The content and input transitions run in parallel. This waits the same fixed
            // TransitionTime rather than on their coroutines, so TrialDisplayedEvent fires after
            // that time.
            yield return new WaitForSeconds(TransitionTime);
            TrialDisplayedEvent.Raise(_trial, null, null, null);
        }

        public virtual void OnTrialDisplayed(Trial trial)
        {
            // Being displayed leads straight to starting; handlers of TrialStartEvent begin the
            // trial.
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
            // Only the trial goes with the event; the answer object is not passed on.
            TrialAnswerEvent.Raise(trial, null, null, null);
        }

        public virtual void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            // show correct answer on number line if there is a number line
            if(_trial.TrialType.NumberLine != null)
            {
                if(_trialPerformance == null)
                {
                    Debug.LogError("Can't display NumberLine as trial performance is null!");
                }
                else
                {
                    _trial.TrialType.NumberLine.DisplayNumberLine(_trialPerformance, correct);
                }
            }

            // if input supports forcing correct answer, do it
            var inputForceCorrect = _input.GetComponent<ITrialInputForceCorrect>();
            // Only a wrong answer can be forced. If ForceCorrect returns true, the input takes
            // over, and the end is raised later from OnForcedCorrectAnswer instead of here.
            if(!correct && inputForceCorrect != null)
            {
                if(inputForceCorrect.ForceCorrect(trial, answer))
                {
                    // Do not trigger trial end, the input will trigger the forced answer that triggers end trial
                    return;
                }
            }
            
            TrialEndEvent.Raise(trial, null, null, null);
        }

        public virtual void OnForcedCorrectAnswer(Trial trial)
        {
            // Uses Unity's object truth test on each link, so a missing or destroyed trial, type
            // or number line skips the display and the trial still ends.
            if(_trial && _trial.TrialType && _trial.TrialType.NumberLine)
            {
                _trial.TrialType.NumberLine.DisplayNumberLine(_trialPerformance, true);
            }

            TrialEndEvent.Raise(trial, null, null, null);
        }

        public virtual IEnumerator HideTrial(float transitionTime = -1f)
        {
            // A negative argument, which is the default -1, means TransitionTime is used. A value
            // of 0 is taken as given, so a caller can hide at once.
            float time = transitionTime < 0 ? TransitionTime : transitionTime;
            StartCoroutine(_additionalContentManager.HideContentRoutine(time));

            var phoneTransitionInput = _input.GetComponent<IPhoneTransition>();
            if(phoneTransitionInput != null)
            {
                StartCoroutine(phoneTransitionInput.Hide(time));
            }

            yield return new WaitForSeconds(time);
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
            // Example: with TransitionTime 0.25, a correct latest answer hides in 0.25 s and a
            // wrong one in 0.25 × 4 = 1 s.
            var transitionTime = _trialPerformance.IsLatestAnswerCorrect() ? TransitionTime : TransitionTime * IncorrectTransitionTimeMultiplier;
            
            // Waits for the whole hide before teardown, so content and input are destroyed only
            // after their transitions have run for the full time.
            yield return StartCoroutine(HideTrial(transitionTime));


            var initContent = _content.GetComponent<ITrialInitialized>();
            if(initContent != null)
            {
                initContent.DeInit();
            }

            var initInput = _input.GetComponent<ITrialInitialized>();
            if(initInput != null)
            {
                initInput.DeInit();
            }

            // Stops the input and content tweens while both objects still exist, before they are
            // destroyed below.
            KillTweens();
            _trial = null;
            GameObject.Destroy(_content);
            _content = null;
            GameObject.Destroy(_input);
            _input = null;

            TrialHiddenEvent.Raise(_trial, null, null, null);
        }

        /// <summary>
        /// Also called from TaskAppManager.DeInit. Each object is checked for null because this can
        /// run after DeInitRoutine has destroyed and cleared them.
        /// </summary>
        public void KillTweens()
        {
            if (_input != null)
            {
                var phoneTransitionInput = _input.GetComponent<IPhoneTransition>();
                if (phoneTransitionInput != null)
                {
                    phoneTransitionInput.KillTweens();
                }
            }
            
            if (_content != null)
            {
                var phoneTransitionContent = _content.GetComponent<IPhoneTransition>();
                if (phoneTransitionContent != null)
                {
                    phoneTransitionContent.KillTweens();
                }
            }
        }
    }
}

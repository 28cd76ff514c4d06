/*
 * Base content part of a world task. It keeps the current trial between Init and DeInit, can set
 * up a task progress bar, and shows an optional number line for a set time. Display and Hide only
 * wait the given duration and TrialFeedback does nothing, so subclasses supply the visuals.
 */
using UnityEngine;
using System.Collections;

namespace WELVAZA
{
    public class BaseWorldTaskContentManager : MonoBehaviour, ITrialInitialized, IPhoneTransition
    {
        public TaskProgressBar TaskProgressBar;
        public NumberLine NumberLine;

        /// <summary>
        /// Handle of the running number line routine, kept so that a new request can stop the old
        /// one.
        /// </summary>
        protected Coroutine _currentNumberLineRoutine;
        protected Trial _currentTrial;

        public virtual void Init(Task task)
        {
            if(TaskProgressBar != null)
            {
                TaskProgressBar.Init(task);
            }
        }

        public virtual void Init(Trial trial)
        {
            _currentTrial = trial;
        }
        public virtual void DeInit()
        {
            _currentTrial = null;
        }

        public virtual IEnumerator Display(float transitionDuration = 0.25f)
        {
            yield return new WaitForSeconds(transitionDuration);
        }
        public virtual IEnumerator Hide(float transitionDuration = 0.25f)
        {
            yield return new WaitForSeconds(transitionDuration);
        }
        public virtual void TrialFeedback(bool correct, float duration, TrialAnswer answer = null)
        {
        }

        public virtual void DisplayNumberLineForSeconds(NumberLineSettings settings, float seconds)
        {
            if(NumberLine == null)
            {
                return;
            }

            // A second request while one is running stops the first, so the older routine's later
            // hide cannot cut short the newer display.
            if(_currentNumberLineRoutine != null)
            {
                StopCoroutine(_currentNumberLineRoutine);
                _currentNumberLineRoutine = null;
            }

            _currentNumberLineRoutine = StartCoroutine(DisplayNumberLineForSecondsRoutine(settings, seconds));
        }

        public virtual IEnumerator DisplayNumberLineForSecondsRoutine(NumberLineSettings settings, float seconds)
        {
            NumberLine.Init(settings);
            var transition = NumberLine.GetComponent<IPhoneTransition>();
            // Display runs with its default duration; the line then stays for the given seconds
            // and hides over 1 s. The whole routine takes roughly display time + seconds + 1.
            yield return StartCoroutine(transition.Display());
            yield return new WaitForSeconds(seconds);
            yield return StartCoroutine(transition.Hide(1f));
        }

        /// <summary>
        /// Stops only the number line's tweens; the progress bar is left as it is.
        /// </summary>
        public virtual void KillTweens()
        {
            if (NumberLine != null)
            {
                var phoneTransitionContent = NumberLine.GetComponent<IPhoneTransition>();
                if (phoneTransitionContent != null)
                {
                    phoneTransitionContent.KillTweens();
                }
            }

        }


    }
}

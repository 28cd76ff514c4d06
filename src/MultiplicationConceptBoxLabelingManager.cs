/*
 * Coordinates the box labeling trial, where one answer is chosen per attempt. Every registered
 * answer sends feedback to the input and content managers. A wrong answer leaves the trial
 * running. A correct one turns off interaction, plays the one-second labeling animation, waits one
 * more second and raises the trial end event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace WELVAZA
{
    public class MultiplicationConceptBoxLabelingManager : BaseWorldTaskManager
    {
        TrialItem _currentSelectedItem;

        public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
        {
            base.Init(task, trialService, inputRoot, contentRoot);
        }

        public override void OnReadyForTrial()
        {
            base.OnReadyForTrial();
        }

        public override IEnumerator DisplayTrial()
        {
            return base.DisplayTrial();
        }

        public override void OnTrialDisplayed(Trial trial)
        {
            base.OnTrialDisplayed(trial);
        }

        public override void OnTrialStart(Trial trial)
        {
            base.OnTrialStart(trial);
        }

        /// <summary>
        /// Left empty so the base handling of a registered input does not run for this trial type.
        /// </summary>
        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {

            BaseWorldTaskInputManager inputManager = _input.GetComponent<BaseWorldTaskInputManager>();
            if (inputManager != null)
            {
                inputManager.TrialFeedback(correct, TransitionTime);
            }

            BaseWorldTaskContentManager contentManager = _content.GetComponent<BaseWorldTaskContentManager>();
            if (contentManager != null)
            {
                contentManager.TrialFeedback(correct, TransitionTime);
            }

            if (correct)
            {
                // Started as a coroutine so this method returns right away while the animation
                // plays.
                StartCoroutine(CorrectAnswerRoutine(trial));
            }
        }
         
        public IEnumerator CorrectAnswerRoutine(Trial trial)
        {
            // Interaction is turned off for the roughly two seconds of animation and delay before
            // the end event.
            SetInteractable(false);
            yield return StartCoroutine(_content.GetComponent<MultiplicationConceptBoxLabelingContentManager>().LabelingMachineAnimation(1f));
            yield return new WaitForSeconds(1f);  
            TrialEndEvent.Raise(trial);
        }

        public override void OnTrialEnd(Trial trial)
        {
            base.OnTrialEnd(trial);
        }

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

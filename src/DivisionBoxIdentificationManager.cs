/*
 * Runs a box-identification trial through the base task flow. Every override forwards to the base
 * class unchanged except OnTrialEnd. That one starts a coroutine which waits TrialEndDelayDuration
 * seconds before calling the base end handler, so whatever the base does at trial end starts that
 * much later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace WELVAZA
{
    public class DivisionBoxIdentificationManager : BaseWorldTaskManager
    {
        /// <summary>
        /// Delay in seconds. WaitForSeconds uses scaled time, so changing the time scale stretches
        /// or shortens it.
        /// </summary>
        public float TrialEndDelayDuration = 0.5F;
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

        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            base.OnTrialAnswerInputRegistered(trial, answer);
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            base.OnTrialAnswerRegistered(trial, answer, correct);
        }

        public override void OnTrialEnd(Trial trial)
        {
            // The base handler is not called here; the coroutine calls it after the wait. If this
            // object is disabled first, Unity stops the coroutine and the base end never runs.
            StartCoroutine(TrialEndDelay(trial));
        }


        public IEnumerator TrialEndDelay(Trial trial)
        {
            yield return new WaitForSeconds(TrialEndDelayDuration);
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

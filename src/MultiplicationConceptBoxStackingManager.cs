/*
 * Coordinates a box-stacking trial in which the player picks items one at a time. Each trial's
 * items are shuffled once, and the same array goes to both the input and content managers so that
 * buttons and boxes match. After three inputs the answer is submitted. A correct answer ends
 * through the base flow. A wrong one raises _incorrectAnswersInTrial, resets the pod and buttons,
 * and re-enters that many leading correct items as if the player had picked them. The count is
 * cleared at each trial start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WELVAZA
{
    public class MultiplicationConceptBoxStackingManager : BaseWorldTaskManager
    {
        public float TrialEndDelay = 1;
        /// <summary>
        /// Counts wrong answers in this trial. It is also the number of leading correct items kept
        /// in the pod after a reset.
        /// </summary>
        private int _incorrectAnswersInTrial = 0;
        
        public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
        {
            base.Init(task, trialService, inputRoot, contentRoot);
        }

        public override void OnReadyForTrial()
        {
            base.OnReadyForTrial();
            // Nothing is set up when base provided no input object.
            if (_input == null)
            {
                return;
            }
            
            MultiplicationConceptBoxStackingInputManager input = _input.GetComponent<MultiplicationConceptBoxStackingInputManager>();
            TrialItem[] items = ShuffleTrialItems();
            input.InitInput(items);
            
            MultiplicationConceptBoxStackingContentManager content = _content.GetComponent<MultiplicationConceptBoxStackingContentManager>();
            content.InitItems(items);
        }

        public TrialItem[] ShuffleTrialItems()
        {
            System.Random rand = new System.Random();
            // Sorting by a random key per item gives a random order. A new Random is created on
            // each call.
            TrialItem[] items = _currentTrial.Items.OrderBy(x => rand.Next()).ToArray();
            return items;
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
            _incorrectAnswersInTrial = 0;
            base.OnTrialStart(trial);
        }

        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            // The answer is raised only when the third input arrives.
            if (answer.Inputs.Count == 3)
            {
                TrialAnswerEvent.Raise(trial);
            }
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            MultiplicationConceptBoxStackingContentManager contentManager = _content.GetComponent<MultiplicationConceptBoxStackingContentManager>();
            // One number line row is built per input and shown for two seconds, whether the answer
            // is right or wrong.
            if (contentManager.NumberLine != null)
            {
                var rows = new List<NumberLineSettings.NumberLineRow>();
                foreach (TrialAnswerInput input in answer.Inputs)
                {
                    var row = TaskNumberLine.BasicMultiplicationRowSettings(input.Item);
                    rows.Add(row);
                }
                var settings = new NumberLineSettings(rows, NumberLineSettings.ComputationType.Multiplication);
                contentManager.DisplayNumberLineForSeconds(settings, 2f);
            }

            if (correct)
            {
                base.OnTrialAnswerRegistered(trial, answer, correct);
            }
            else
            {
                BaseWorldTaskInputManager inputManager = _input.GetComponent<BaseWorldTaskInputManager>();
                if (inputManager != null)
                {
                    inputManager.TrialFeedback(correct, TransitionTime);
                }

                // The count goes up before the reset starts, so each reset keeps one more correct
                // item. The first wrong answer keeps item 0, and the second keeps items 0 and 1.
                _incorrectAnswersInTrial++;
                StartCoroutine(ResetRoutine(trial));
            }
        }

        public IEnumerator ResetRoutine(Trial trial)
        {
            MultiplicationConceptBoxStackingContentManager contentManager = _content.GetComponent<MultiplicationConceptBoxStackingContentManager>();
            // Waits TrialEndDelay, then runs the content reset with a 0.5 second duration.
            yield return new WaitForSeconds(TrialEndDelay);
            yield return contentManager.ResetRoutine(_incorrectAnswersInTrial, 0.5f);

            MultiplicationConceptBoxStackingInputManager inputManager = _input.GetComponent<MultiplicationConceptBoxStackingInputManager>();
            // The kept correct items are recorded as inputs with a default timestamp, so the next
            // attempt starts with them already entered.
            for (int i = 0; i < _incorrectAnswersInTrial; i++)
            {
                _currentTrialPerformance.OnTrialAnswerInput(trial, trial.Correct.Items[i],
                    default(System.DateTime));
            }

            // Buttons are enabled last, after the content reset has finished.
            inputManager.Reset(_incorrectAnswersInTrial);
        }

        public override void OnTrialEnd(Trial trial)
        {
            base.OnTrialEnd(trial);
        }

        public override IEnumerator DeInitTrialRoutine()
        {
            // Waits TrialEndDelay before hiding. After that the content and input are
            // deinitialised and the input object is destroyed.
            yield return new WaitForSeconds(TrialEndDelay);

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

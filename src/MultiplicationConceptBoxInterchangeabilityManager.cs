/*
 * Coordinates the interchangeability trial, where the player must pick every correct box. After
 * the base prepares the trial, one shuffled item array goes to both the input and content managers
 * so buttons and boxes share an order. Each press is recorded in _inputsInTrial and gets immediate
 * right or wrong feedback. Once there are as many presses as correct items, the answer event
 * fires, but the trial ends only when every correct item is among the presses. Ending waits
 * TrialEndDelay, hides the trial, deinitializes both sides and destroys the input object.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class MultiplicationConceptBoxInterchangeabilityManager : BaseWorldTaskManager
    {
        public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
        {
            base.Init(task, trialService, inputRoot, contentRoot);
        }

        public override void OnReadyForTrial()
        {
            base.OnReadyForTrial();
            // If no input object exists after the base call, no items are dealt to either side.
            if (_input == null)
            {
                return;
            }

            var trialInputManager = _input.GetComponent<MultiplicationConceptBoxInterchangeabilityInputManager>();

            var items = ShuffleTrialItems();
            trialInputManager.InitInput(items);

            var trialContentManager = _content.GetComponent<MultiplicationConceptBoxInterchangeabilityContentManager>();
            trialContentManager.InitItems(items);
        }

        public TrialItem[] ShuffleTrialItems()
        {
            System.Random rng = new System.Random();
            // Sorting by a fresh random key per item gives a shuffled copy; the trial's own Items
            // array keeps its order.
            TrialItem[] items = _currentTrial.Items.OrderBy(x => rng.Next()).ToArray();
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
            // Clears the list so presses from the previous trial do not count toward this one.
            _inputsInTrial.Clear();
            base.OnTrialStart(trial);
        }

        public override void OnTrialAnswerInputButtonPressed(Trial trial, TrialItem item)
        {
            // Wrong presses are recorded too, so they count toward the threshold checked in
            // OnTrialAnswerInputRegistered.
            _inputsInTrial.Add(item);
            bool correct = false;
            foreach (var correctBox in trial.Correct.Items)
            {
                if (correctBox == item)
                {
                    correct = true;
                    break;
                }
            }
            _input.GetComponent<BaseWorldTaskInputManager>()?.TrialFeedback(correct, TransitionTime);
            base.OnTrialAnswerInputButtonPressed(trial, item);
        }

        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            // Counts all presses, right or wrong. With correct items A and B, picking A and then a
            // wrong C raises the answer event. OnTrialAnswerRegistered then finds B missing and
            // does not end the trial.
            if (_inputsInTrial.Count >= trial.Correct.Items.Length)
            {
                TrialAnswerEvent.Raise(trial);
            }
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            // Ends the trial only when every correct item appears among the presses. Duplicates
            // and extra wrong presses do not block it.
            bool containsAllItems = true;
            foreach(var item in trial.Correct.Items)
            {
                bool containsItem = false;
                foreach(var input in _inputsInTrial)
                {
                    if (input == item)
                    {
                        containsItem = true;
                        break;
                    }
                }
                if (!containsItem)
                {
                    containsAllItems = false;
                    break;
                }
            }
            if (containsAllItems)
            {
                BaseWorldTaskContentManager contentManager = _content.GetComponent<BaseWorldTaskContentManager>();
                if (contentManager != null)
                {
                    contentManager.TrialFeedback(correct, TransitionTime, answer);
                }
                TrialEndEvent.Raise(trial);
            }
        }

        public override void OnTrialEnd(Trial trial)
        {
            base.OnTrialEnd(trial);
        }

        public float TrialEndDelay = 2f;
        public override IEnumerator DeInitTrialRoutine()
        {
            // Leaves the feedback on screen for TrialEndDelay seconds before the hide transition.
            yield return new WaitForSeconds(TrialEndDelay);
            yield return StartCoroutine(HideTrial());

            var content = _content.GetComponent<ITrialInitialized>();
            if (content != null)
            {
                content.DeInit();
            }
            var input = _input.GetComponent<ITrialInitialized>();
            if (input != null)
            {
                input.DeInit();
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

        List<TrialItem> _inputsInTrial = new List<TrialItem>();
    }
}

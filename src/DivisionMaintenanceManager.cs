/*
 * Runs a trial where the player builds an answer by stepping through two option lists, x and y,
 * with flipper buttons. DisplayTrial must run first: it fills both option arrays, clears both
 * selections to -1, disables the answer button and starts the input and content managers with no
 * selection. Each flipper press moves one index, rewrites the shared answer item and its "x-y"
 * text, and sends the current pair to both managers. Once both sides are chosen the answer button
 * is enabled, and pressing it raises the answer event with that item. OnTrialEnd turns off
 * interaction and reports the trial complete.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;

namespace WELVAZA
{
    public class DivisionMaintenanceManager : BaseWorldTaskManager
    {
        /// <summary>
        /// Keeps "division" unless the trial's "TrialOperationType" setting supplies a value in
        /// DisplayTrial.
        /// </summary>
        private string _operationType = "division";

        private DivisionMaintenanceInputManager _inputManager;
        private DivisionMaintenanceContentManager _contentManager;

        /// <summary>
        /// -1 means nothing is chosen on that side yet; CreateNewAnswerItem and
        /// GenerateAnswerString both test for it.
        /// </summary>
        private int _xIndex = -1;
        private int _yIndex = -1;
        private TrialItem _currentAnswer;
        private TrialItem[] _xItems;
        private TrialItem[] _yItems;

        public GameEvent AnswerButtonEnabler;

        /// <summary>
        /// Creates a new runtime TrialItem with two slots, for x and y. The slots are filled only
        /// when both sides are chosen, so right after DisplayTrial both stay null. Content is left
        /// for the caller to set.
        /// </summary>
        public TrialItem CreateNewAnswerItem()
        {
            var answer = ScriptableObject.CreateInstance<TrialItem>();
            answer.Items = new TrialItem[2];

            if (_xIndex > -1 && _yIndex > -1)
            {
                answer.Items[0] = _xItems[_xIndex];
                answer.Items[1] = _yItems[_yIndex];
            }
            return answer;
        }

        private string GenerateAnswerString()
        {
            // Gives "" until both sides are chosen; with x content "12" and y content "3" it gives
            // "12-3".
            if (_xIndex < 0 || _yIndex < 0)
            {
                return "";
            }
            return _xItems[_xIndex].Content + "-" + _yItems[_yIndex].Content;
        }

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
            var operationTypeValue = Utils.GetTrialSettingValue(_currentTrial.TrialSettings, "TrialOperationType");
            if (operationTypeValue != null)
            {
                _operationType = operationTypeValue.Value;
            }

            // The content manager is looked up once and cached, while the input manager is looked
            // up again on every display.
            if (_contentManager == null)
            {
                _contentManager = _content.GetComponentInChildren<DivisionMaintenanceContentManager>();
            }

            _inputManager = _input.GetComponent<DivisionMaintenanceInputManager>();

            //Set array content
            _xItems = _currentTrial.Items[0].Items;
            // The trial's first item holds the x options and its second holds the y options.
            _yItems = _currentTrial.Items[1].Items;

            // Selections are cleared before the answer item is built, so each trial starts with an
            // empty answer and a disabled answer button.
            _xIndex = -1;
            _yIndex = -1;
            AnswerButtonEnabler?.Raise(false);

            _currentAnswer = CreateNewAnswerItem();
            _currentAnswer.Content = GenerateAnswerString();

            _inputManager.Init(_currentTrial);
            _contentManager.Init(_currentTrial);

            // Passing nulls tells both managers that neither side is chosen.
            _inputManager.OnAnswerUpdate(null, null);
            _contentManager.OnAnswerUpdate(null, null);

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
        /// Only the tags "x" and "y" move an index; any other tag just refreshes the managers. The
        /// first press from -1 picks index 0 in either direction, since Max(0, -2) is 0. After that
        /// the index is clamped: with three options, pressing add at index 2 stays at 2.
        /// </summary>
        public void OnSimpleFlipperButtonPressed(string tag, bool isAddition)
        {
            if (tag == "x")
            {
                _xIndex = isAddition ? 
                    Mathf.Min(_xIndex + 1, _xItems.Length - 1) :
                    Mathf.Max(0, _xIndex - 1);
                _currentAnswer.Items[0] = _xItems[_xIndex];
            }
            else if (tag == "y")
            {
                _yIndex = isAddition ? 
                    Mathf.Min(_yIndex + 1, _yItems.Length - 1) :
                    Mathf.Max(0, _yIndex - 1);
                _currentAnswer.Items[1] = _yItems[_yIndex];
            }

            // A side that has not been chosen stays null, so the managers get null for it.
            TrialItem x = null;
            TrialItem y = null;

            if (_xIndex >= 0)
            {
                _currentAnswer.Items[0] = _xItems[_xIndex];
                x = _xItems[_xIndex]; 
            }
            if (_yIndex >= 0)
            {
                _currentAnswer.Items[1] = _yItems[_yIndex];
                y = _yItems[_yIndex];
            }

            // The button is only ever enabled here; it stays enabled until the next DisplayTrial
            // raises false.
            if (x != null && y != null)
            {
                AnswerButtonEnabler?.Raise(true);
            }

            _currentAnswer.Content = GenerateAnswerString();

            _inputManager.OnAnswerUpdate(x, y);
            _contentManager.OnAnswerUpdate(x, y);
        }

        /// <summary>
        /// The trial argument is ignored; the event carries the current trial and the same answer
        /// item that the flipper presses have been updating.
        /// </summary>
        public void OnTrialAnswerButtonPressed(Trial trial)
        {
            TrialAnswerInputEvent.Raise(_currentTrial, _currentAnswer);
        }

        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            base.OnTrialAnswerInputRegistered(trial, answer);
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            base.OnTrialAnswerRegistered(trial, answer, correct);
        }

        /// <summary>
        /// Does not call the base method; instead it disables interaction, tells the trial service
        /// the trial is complete and shows the robot UI's hide-trial button.
        /// </summary>
        public override void OnTrialEnd(Trial trial)
        {
            SetInteractable(false);
            _trialService.TrialComplete();
            _inputManager.RobotUI.DisplayHideTrialButton();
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

/*
 * Coordinates a box-distribution trial by tracking which x and y options are selected and keeping
 * one answer item in step with them. DisplayTrial reads the operation type and builds both option
 * arrays. It starts with the first x option and no y, then pushes that state to the input and
 * content managers before the base display runs. Each flipper press moves one index within its
 * array, recomputes the answer content and pushes the new pair to both managers. The answer button
 * raises the answer event with that item.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using Random = UnityEngine.Random;

namespace WELVAZA
{
    public class DivisionBoxDistributionManager : BaseWorldTaskManager
    {
        /// <summary>
        /// Defaults to "division". DisplayTrial overwrites it only when a trial has the setting, so
        /// otherwise an earlier trial's value stays.
        /// </summary>
        private string _operationType = "division";

        private DivisionBoxDistributionInputManager _inputManager;
        private DivisionBoxDistributionContentManager _contentManager;
        /// <summary>
        /// A new item is built each trial, then edited in place by every flipper press.
        /// </summary>
        private TrialItem _currentAnswer;

        private TrialItem[] _xItems;
        private int _xIndex;
        private TrialItem[] _yItems;
        private int _yIndex;
        public GameEvent SetAnswerButtonInteractabilityEvent;
        /// <summary>
        /// Slot 0 holds the selected x option. Slot 1 stays null while _yIndex is -1, that is,
        /// before any y is picked. _xItems and _yItems must already be set.
        /// </summary>
        public TrialItem CreateNewAnswerItem()
        {
            var i = ScriptableObject.CreateInstance<TrialItem>();
            i.Items = new TrialItem[2];
            i.Items[0] = _xItems[_xIndex];
            i.Items[1] = _yIndex < 0 ? null : _yItems[_yIndex];
            return i;
        }

        /// <summary>
        /// Returns "-1" while no y is chosen. Otherwise it returns the product of the two contents,
        /// parsed with the invariant culture; for example "3" and "4" give "12". Content that is
        /// not a number makes float.Parse throw.
        /// </summary>
        private string GenerateAnswerString()
        {
            if (_currentAnswer.Items[1] == null)
            {
                return "-1";
            }            
            return (float.Parse(_currentAnswer.Items[0].Content, CultureInfo.InvariantCulture) 
                  * float.Parse(_currentAnswer.Items[1].Content, CultureInfo.InvariantCulture)).ToString();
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
            var operationType = Utils.GetTrialSettingValue(_currentTrial.TrialSettings, "TrialOperationType");
            if (operationType != null)
            {
                _operationType = operationType.Value;
            }
            
            // The content manager is found once and cached, while the input manager is looked up
            // again every trial.
            if(_contentManager == null)
            {
                _contentManager = _content.GetComponentInChildren<DivisionBoxDistributionContentManager>();
            }

            _inputManager = _input.GetComponent<DivisionBoxDistributionInputManager>();
            // Same fallback as the input manager: the item's sub-items, or the item alone when it
            // has none.
            _xItems = _currentTrial.Items[0].Items != null && _currentTrial.Items[0].Items.Length != 0 ? _currentTrial.Items[0].Items : new TrialItem[] {_currentTrial.Items[0]};
            _yItems = _currentTrial.Items[1].Items != null && _currentTrial.Items[1].Items.Length != 0 ? _currentTrial.Items[1].Items : new TrialItem[] {_currentTrial.Items[1]};
            _xIndex = 0;
            // -1 means no y is chosen yet; CreateNewAnswerItem, GenerateAnswerString and the
            // flipper handler all test for it.
            _yIndex = -1;
            // Answer button starts locked until a y factor has been chosen.
            SetAnswerButtonInteractabilityEvent?.Raise(false);
            _currentAnswer = CreateNewAnswerItem();
            _currentAnswer.Content = GenerateAnswerString();
            // Init has to run before OnAnswerUpdate, since the screen manager that the update uses
            // is found during Init.
            _inputManager.Init(_currentTrial);
            _inputManager.OnAnswerUpdate(_xItems[_xIndex], null);
            _contentManager.OnAnswerUpdate(_xItems[_xIndex], null);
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

        public void OnSimpleFlipperButtonPressed(string tag, bool isAddition)
        {
            if (tag == "x")
            {
                // Clamped to the array. With 3 options, "add" at index 2 stays at 2, and
                // "subtract" at 0 stays at 0.
                _xIndex = isAddition ? Mathf.Min(_xIndex + 1, _xItems.Length-1) : Mathf.Max(0, _xIndex - 1);
                _currentAnswer.Items[0] = _xItems[_xIndex];
            }
            else if(tag == "y")
            {
                // Starting from -1, both "add" (to 0) and "subtract" (Max(0, -2) = 0) select the
                // first option, so any y press picks a value.
                _yIndex = isAddition ? Mathf.Min(_yIndex + 1, _yItems.Length - 1) : Mathf.Max(0, _yIndex - 1);
                _currentAnswer.Items[1] = _yItems[_yIndex];
            }

            // Unlocks once a y option has been chosen, since x always holds a valid option;
            // the unlock is also never reversed here.
            if (_yIndex >= 0)
            {
                SetAnswerButtonInteractabilityEvent?.Raise(true);
            }
            
            // A tag other than "x" or "y" changes no index, but the answer is still recomputed and
            // pushed again.
            _currentAnswer.Content = GenerateAnswerString();
            var yItem = _yIndex < 0 ? null : _yItems[_yIndex];
            _inputManager.OnAnswerUpdate(_xItems[_xIndex], yItem);
            _contentManager.OnAnswerUpdate(_xItems[_xIndex], yItem);
        }

        //wire answer button to this
        public void OnTrialAnswerButtonPressed(Trial trial)
        {
            // The trial argument is not used; the stored current trial and answer item are sent
            // instead.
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

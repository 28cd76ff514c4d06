/*
 * Drives a division-with-remainder trial: it keeps one index per roller for x, y and the remainder
 * q, turns them into an answer item and pushes each change to the input and content managers.
 * DisplayTrial reads the three option lists from the trial, resets the indices with q unchosen and
 * disables the answer button. Flipper presses move an index within its list and rebuild the answer
 * text, and the answer button sends the current answer item through TrialAnswerInputEvent.
 * OnTrialEnd blocks input, reports completion to the trial service and shows the robot UI's hide
 * button.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace WELVAZA {
    public class DivisionFactoryRemainderManager : BaseWorldTaskManager {
        private DivisionFactoryRemainderInputManager _inputManager;
        private DivisionFactoryRemainderContentManager _contentManager;

        private string _operationType = "multiplication";
        private int _taskMaxSurplus = 30;
        private int _currentTaskSurplus;
        private TrialItem _currentAnswer;

        private TrialItem[] _xItems;
        private int _xIndex;
        
        private TrialItem[] _yItems;
        private int _yIndex;

        private TrialItem[] _qItems;
        /// <summary>
        /// -1 means no remainder has been chosen yet; x and y start on their first option instead.
        /// </summary>
        private int _qIndex = -1;
        
        public GameEvent SetAnswerButtonInteractabilityEvent;

        /// <summary>
        /// The answer holds the chosen x, y and q items as its three sub-items, with q null while
        /// _qIndex is -1. The item arrays must be loaded, as DisplayTrial does, before this is
        /// called.
        /// </summary>
        public TrialItem CreateNewAnswerItem() {
            var answer = ScriptableObject.CreateInstance<TrialItem>();
            answer.Items = new TrialItem[3];
            answer.Items[0] = (_xItems[_xIndex]);
            answer.Items[1] =(_yItems[_yIndex]);
            answer.Items[2] =(_qIndex < 0 ? null : _qItems[_qIndex]);
            return answer;
        }

        /// <summary>
        /// Gives "-1" until a remainder is chosen. Otherwise the q content is parsed as an
        /// invariant-culture number and written back with ToString, so "2.0" becomes "2".
        /// </summary>
        private string GenerateAnswerString() {
            if (_qIndex < 0) {
                return "-1";
            }
            return float
                .Parse(_currentAnswer.Items[2].Content, CultureInfo.InvariantCulture)
                .ToString();
        }

        public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot) {
            base.Init(task, trialService, inputRoot, contentRoot);
        }

        public override void OnReadyForTrial() {
            base.OnReadyForTrial();
        }

        public override IEnumerator DisplayTrial() {
            var operationSetting = Utils.GetTrialSettingValue(_currentTrial.TrialSettings, "TrialOperationType");
            if (operationSetting != null) {
                _operationType = operationSetting.Value;
            }
            
            if (_contentManager == null) {
                _contentManager = _content.GetComponentInChildren<DivisionFactoryRemainderContentManager>();
            }
            
            _inputManager = _input.GetComponent<DivisionFactoryRemainderInputManager>();
            
            // Items 0 to 2 of the trial must exist here. As in the input manager, a roller with no
            // sub-items has its own item as its only option.
            _xItems = _currentTrial.Items[0].Items != null && _currentTrial.Items[0].Items.Length > 0 ? _currentTrial.Items[0].Items : new TrialItem[]{_currentTrial.Items[0]}; 
            _yItems =_currentTrial.Items[1].Items != null && _currentTrial.Items[1].Items.Length > 0 ? _currentTrial.Items[1].Items : new TrialItem[]{_currentTrial.Items[1]};
            _qItems = _currentTrial.Items[2].Items != null && _currentTrial.Items[2].Items.Length > 0 ? _currentTrial.Items[2].Items : new TrialItem[]{_currentTrial.Items[2]};
            
            _xIndex = 0;
            _yIndex = 0;
            _qIndex = -1;

            // The button stays off until a remainder is picked in OnSimpleFlipperButtonPressed.
            SetAnswerButtonInteractabilityEvent?.Raise(false);
            _currentAnswer = CreateNewAnswerItem();
            
            _currentAnswer.Content = GenerateAnswerString();
            
            _inputManager.Init(_currentTrial);
            
            // Both managers start from the first x and y with no remainder, so no robot is marked.
            _inputManager.OnAnswerUpdate(_xItems[_xIndex], _yItems[_yIndex], null);
            _contentManager.OnAnswerUpdate(_xItems[_xIndex], _yItems[_yIndex], null);
            
            return base.DisplayTrial();
        }

        public override void OnTrialDisplayed(Trial trial) {
            base.OnTrialDisplayed(trial);
        }

        public override void OnTrialStart(Trial trial) {
            base.OnTrialStart(trial);
        }
        
        /// <summary>
        /// Steps the tagged roller one option up or down, clamped to its list. For q starting at
        /// -1, both directions land on index 0: up gives min(0, last) and down gives max(0, -2).
        /// Any other tag changes no index but still resends the current state.
        /// </summary>
        public void OnSimpleFlipperButtonPressed(string tag, bool isAddition) {
            if (tag == "x") {
                _xIndex = isAddition ? Mathf.Min(_xIndex + 1, _xItems.Length - 1) : Mathf.Max(0, _xIndex - 1);
                _currentAnswer.Items[0] = _xItems[_xIndex];
            } else if (tag == "y") {
                _yIndex = isAddition ? Mathf.Min(_yIndex + 1, _yItems.Length - 1) : Mathf.Max(0, _yIndex - 1);
                _currentAnswer.Items[1] =  _yItems[_yIndex];
            } else if (tag == "q") {
                _qIndex = isAddition ? Mathf.Min(_qIndex + 1, _qItems.Length - 1) : Mathf.Max(0, _qIndex - 1);
                _currentAnswer.Items[2] =  _qItems[_qIndex];
            }
            // Enables once any remainder option is chosen, including the first. Once enabled, it is
            // never disabled here.
            if (_qIndex >= 0) {
                SetAnswerButtonInteractabilityEvent?.Raise(true);
            }
            
            _currentAnswer.Content = GenerateAnswerString();

            var qItem = _qIndex < 0 ? null : _qItems[_qIndex];
            _inputManager.OnAnswerUpdate(_xItems[_xIndex], _yItems[_yIndex], qItem);
            _contentManager.OnAnswerUpdate(_xItems[_xIndex], _yItems[_yIndex], qItem);
        }

        public void OnTrialAnswerButtonPressed(Trial trial) {
            // Sends the same answer item instance that the flipper presses keep changing.
            TrialAnswerInputEvent.Raise(_currentTrial, _currentAnswer);
        }

        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer) {
            base.OnTrialAnswerInputRegistered(trial, answer);
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct) {
            base.OnTrialAnswerRegistered(trial, answer, correct);
        }

        /// <summary>
        /// Does not call base.OnTrialEnd; the three steps below are the whole end-of-trial handling
        /// here.
        /// </summary>
        public override void OnTrialEnd(Trial trial) {
            SetInteractable(false);
            _trialService.TrialComplete();
            _inputManager.RobotUI.DisplayHideTrialButton();
        }

        public override IEnumerator DeInitTrialRoutine() {
            return base.DeInitTrialRoutine();
        }

        public override IEnumerator HideTrial() {
            return base.HideTrial();
        }

        public override void OnTrialHidden(Trial trial) {
            base.OnTrialHidden(trial);
        }

        protected override void DeInitWorldTask() {
            base.DeInitWorldTask();
        }
    }
}

/*
 * Runs a bench trial in which the player picks one x option and one y option with flipper buttons
 * and submits their product. DisplayTrial resets both choices to none, disables the answer button
 * and builds a fresh answer item. It then pushes the empty selection to the input and content
 * managers before base display runs. Each flipper press moves one index, rebuilds the answer item
 * with the product as its content, and enables the answer button once both choices exist. The
 * answer button raises the answer event with that item.
 */
using System.Collections;
using UnityEngine;
using System.Globalization;

namespace WELVAZA
{
    public class BenchWorldTaskManager : BaseWorldTaskManager
    {
        private BenchWorldTaskInputManager _inputManager;
        private BenchWorldTaskContentManager _contentManager;
        private int _currentTaskSurplus;
        private TrialItem _currentAnswer;

        private TrialItem[] _xItems;
        private int _xIndex;
        private TrialItem[] _yItems;
        private int _yIndex;

        public GameEvent SetAnswerButtonInteractabilityEvent;

        private string _operationType = "multiplication";
        private int _taskMaxSurplus = 30;

        /// <summary>
        /// Creates a new instance on every call, so each selection change produces a separate
        /// answer object; an index of -1 leaves its slot null.
        /// </summary>
        public TrialItem CreateNewAnswerItem()
        {
            TrialItem item = ScriptableObject.CreateInstance<TrialItem>();
            item.Items = new TrialItem[2];
            item.Items[0] = _xIndex < 0 ? null : _xItems[_xIndex];
            item.Items[1] = _yIndex < 0 ? null : _yItems[_yIndex];

            return item;
        }

        /// <summary>
        /// Multiplies the two chosen contents, parsed with invariant culture, so x 3 and y 4 give
        /// "12"; with either choice missing it returns -1 as text.
        /// </summary>
        string GenerateAnswerString()
        {
            float answer = -1f;

            if (_currentAnswer.Items[0] != null && _currentAnswer.Items[1] != null)
            {
                answer = float.Parse(_currentAnswer.Items[0].Content, CultureInfo.InvariantCulture) * float.Parse(_currentAnswer.Items[1].Content, CultureInfo.InvariantCulture);
            }

            return answer.ToString();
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
            // A missing setting falls back to multiplication rather than keeping the previous
            // trial's type.
            TrialSettingValue operationTypeSetting = _currentTrial.TrialSettings.GetTrialSettingValue("TrialOperationType");
            if (operationTypeSetting != null)
            {
                _operationType = operationTypeSetting.Value;
            }
            else
            {
                _operationType = "multiplication";
            }
            
            if (_contentManager == null)
            {
                _contentManager = _content.GetComponentInChildren<BenchWorldTaskContentManager>();
            }

            _inputManager = _input.GetComponent<BenchWorldTaskInputManager>();

            _xItems = _currentTrial.Items[0].Items;
            _yItems = _currentTrial.Items[1].Items;

            // -1 means nothing is chosen; the flipper handler clamps from here, so the first press
            // in either direction lands on index 0.
            _xIndex = -1;
            _yIndex = -1;

            SetAnswerButtonInteractabilityEvent?.Raise(false);
            _currentAnswer = CreateNewAnswerItem();
            _currentAnswer.Content = GenerateAnswerString();

            _inputManager.Init(_currentTrial);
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

        public void OnSimpleFlipperButtonPressed(string tag, bool isAddition)
        {
            if (tag == "x")
            {
                // Steps within 0 to length - 1: from -1, both Min(0, length - 1) and Max(0, -2)
                // give 0, and repeated presses stop at the ends.
                _xIndex = isAddition ? Mathf.Min(_xIndex + 1, _xItems.Length - 1) : Mathf.Max(0, _xIndex - 1);
                _currentAnswer.Items[0] = _xItems[_xIndex];
            }
            else if (tag == "y")
            {
                _yIndex = isAddition ? Mathf.Min(_yIndex + 1, _yItems.Length - 1) : Mathf.Max(0, _yIndex - 1);
                _currentAnswer.Items[1] = _yItems[_yIndex];
            }

            // The answer is rebuilt from the indices, so its content always matches the current
            // pair.
            _currentAnswer = CreateNewAnswerItem();
            _currentAnswer.Content = GenerateAnswerString();

            TrialItem x = _xIndex < 0 ? null : _xItems[_xIndex];
            TrialItem y = _yIndex < 0 ? null : _yItems[_yIndex];

            SetAnswerButtonInteractabilityEvent?.Raise(x != null && y != null);

            _inputManager.OnAnswerUpdate(x, y);
            _contentManager.OnAnswerUpdate(x, y);
        }

        public void OnTrialAnswerButtonPressed(Trial trial)
        {
            TrialAnswerInputEvent.Raise(_currentTrial, _currentAnswer, null);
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
        /// Does not call the base handler; it disables interaction, reports completion to the trial
        /// service and shows the robot UI's hide button.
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

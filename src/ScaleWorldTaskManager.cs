/*
 * Holds the player's answer for a scale trial as four slots (left x, left y, right x, right y),
 * each picked from that slot's candidate list by an index, and keeps the content and input views
 * in step with it. DisplayTrial builds the lists and a new answer item. OnTrialDisplayed finds the
 * views, pushes the answer to them and picks the starting pan. Each flipper press moves one index,
 * rebuilds the answer string and refreshes both views. The answer button raises the answer event
 * with the current item, and OnTrialEnd reports completion to the trial service.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace WELVAZA
{
    public class ScaleWorldTaskManager : BaseWorldTaskManager
    {

        private TrialItem _currentAnswer;
        /// <summary>
        /// False is the left pan and true the right; OnTrialDisplayed forces it only when one pan
        /// has no options, so otherwise it keeps its last value.
        /// </summary>
        private bool ScaleSide;

        /// <summary>
        /// Candidate list and chosen index per slot; an index of -1 means nothing is chosen yet,
        /// and the slot in the answer stays null.
        /// </summary>
        private TrialItem[] _leftSideXItems;
        private int _leftSideXIndex;

        private TrialItem[] _leftSideYItems;
        private int _leftSideYIndex;

        private TrialItem[] _rightSideXItems;
        private int _rightSideXIndex;

        private TrialItem[] _rightSideYItems;
        private int _rightSideYIndex;


        public GameEvent SetScaleSideEvent;
        public GameEvent SetAnswerButtonInteractabilityEvent;

        private ScaleWorldTaskInputManager _inputManager;
        private ScaleWorldTaskContentManager _contentManager;

        public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
        {
            base.Init(task, trialService, inputRoot, contentRoot);
        }

        /// <summary>
        /// The new answer copies each chosen candidate into its slot and leaves unchosen slots
        /// null.
        /// </summary>
        public TrialItem CreateNewAnswerItem()
        {
            TrialItem item = ScriptableObject.CreateInstance<TrialItem>();
            item.Items = new TrialItem[4];

            item.Items[0] = _leftSideXIndex > -1 ? _leftSideXItems[_leftSideXIndex] : null;
            item.Items[1] = _leftSideYIndex > -1 ? _leftSideYItems[_leftSideYIndex] : null;
            item.Items[2] = _rightSideXIndex > -1 ? _rightSideXItems[_rightSideXIndex] : null;
            item.Items[3] = _rightSideYIndex > -1 ? _rightSideYItems[_rightSideYIndex] : null;

            return item;
        }

        /// <summary>
        /// A lone candidate is preselected at index 0; any other count, including an empty array,
        /// starts unchosen at -1.
        /// </summary>
        public int GetItemStartIndex(TrialItem[] items)
        {
            if (items.Length == 1)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }


        /// <summary>
        /// A slot with no sub-items becomes a one-element list holding the slot item itself, so a
        /// fixed left x of "3" is preselected while a left y with options 2, 4 and 6 starts at -1.
        /// </summary>
        public void InitManagerItems(Trial trial)
        {
            _leftSideXItems = trial.Items[0].Items != null && trial.Items[0].Items.Length > 0 ? trial.Items[0].Items : new TrialItem[] { trial.Items[0] };
            _leftSideXIndex = GetItemStartIndex(_leftSideXItems);

            _leftSideYItems = trial.Items[1].Items != null && trial.Items[1].Items.Length > 0 ? trial.Items[1].Items : new TrialItem[] { trial.Items[1] };
            _leftSideYIndex = GetItemStartIndex(_leftSideYItems);

            _rightSideXItems = trial.Items[2].Items != null && trial.Items[2].Items.Length > 0 ? trial.Items[2].Items : new TrialItem[] { trial.Items[2] };
            _rightSideXIndex = GetItemStartIndex(_rightSideXItems);

            _rightSideYItems = trial.Items[3].Items != null && trial.Items[3].Items.Length > 0 ? trial.Items[3].Items : new TrialItem[] { trial.Items[3] };
            _rightSideYIndex = GetItemStartIndex(_rightSideYItems);
        }

        public override void OnReadyForTrial()
        {
            base.OnReadyForTrial();
        }

        public override IEnumerator DisplayTrial()
        {
            InitManagerItems(_currentTrial);

            // The answer is built before base.DisplayTrial so that OnTrialDisplayed can render it.
            _currentAnswer = CreateNewAnswerItem();
            _currentAnswer.Content = GenerateAnswerString();

            // The answer button stays disabled until flipper presses fill the answer.
            SetAnswerButtonInteractabilityEvent?.Raise(false);

            return base.DisplayTrial();
        }

        public override void OnTrialDisplayed(Trial trial)
        {
            _contentManager = _contentRoot.GetComponentInChildren<ScaleWorldTaskContentManager>();
            _contentManager.UpdateContent(_currentAnswer.Items);

            _inputManager = _inputRoot.GetComponentInChildren<ScaleWorldTaskInputManager>();
            _inputManager.UpdateInput(_currentAnswer.Items);

            // A pan is empty when both its slots have no sub-items, meaning both values are fixed;
            // only the other pan can then be edited, so ScaleSide is forced to it and the side
            // switch is disabled.
            var leftEmpty = (_currentTrial.Items[0].Items == null || _currentTrial.Items[0].Items.Length == 0) && (_currentTrial.Items[1].Items == null || _currentTrial.Items[1].Items.Length == 0);
            var rightEmpty = (_currentTrial.Items[2].Items == null || _currentTrial.Items[2].Items.Length == 0) && (_currentTrial.Items[3].Items == null || _currentTrial.Items[3].Items.Length == 0);
            var bothTrial = leftEmpty || rightEmpty;

            if (leftEmpty)
                ScaleSide = true;
            else if (rightEmpty)
                ScaleSide = false;


            _inputManager.SetSideSwitchActive(!bothTrial);
            if (SetScaleSideEvent != null)
            {
                SetScaleSideEvent.Raise(ScaleSide);
            }

            base.OnTrialDisplayed(trial);
        }

        public override void OnTrialStart(Trial trial)
        {
            base.OnTrialStart(trial);
        }

        public void ChangeScaleSide()
        {
            ScaleSide = !ScaleSide;
            if (SetScaleSideEvent != null)
            {
                SetScaleSideEvent.Raise(ScaleSide);
            }


        }


        /// <summary>
        /// The tag picks x or y on the current pan. Plus moves the index up to the last candidate
        /// at most, and minus moves it down to 0 at least. With three options from -1: plus gives
        /// 0, then 1, then 2, then stays at 2; minus from -1 gives 0.
        /// </summary>
        public void OnSimpleFlipperButtonPressed(string tag, bool isAddition)
        {
            if (ScaleSide == false && tag == "x")
            {
                _leftSideXIndex = isAddition ? Mathf.Min(_leftSideXIndex + 1, _leftSideXItems.Length - 1) : Mathf.Max(0, _leftSideXIndex - 1);
                _currentAnswer.Items[0] = _leftSideXItems[_leftSideXIndex];
            }
            else if (ScaleSide == false && tag == "y")
            {
                _leftSideYIndex = isAddition ? Mathf.Min(_leftSideYIndex + 1, _leftSideYItems.Length - 1) : Mathf.Max(0, _leftSideYIndex - 1);
                _currentAnswer.Items[1] = _leftSideYItems[_leftSideYIndex];
            }
            else if (ScaleSide == true && tag == "x")
            {
                _rightSideXIndex = isAddition ? Mathf.Min(_rightSideXIndex + 1, _rightSideXItems.Length - 1) : Mathf.Max(0, _rightSideXIndex - 1);
                _currentAnswer.Items[2] = _rightSideXItems[_rightSideXIndex];
            }
            else if (ScaleSide == true && tag == "y")
            {
                _rightSideYIndex = isAddition ? Mathf.Min(_rightSideYIndex + 1, _rightSideYItems.Length - 1) : Mathf.Max(0, _rightSideYIndex - 1);
                _currentAnswer.Items[3] = _rightSideYItems[_rightSideYIndex];
            }

            // A null slot blocks the answer unless the trial's slot has a non-null, empty sub-item
            // array; a null array gives a null length, which is not equal to 0.
            bool validAnswer = true;
            for (int i = 0; i < _currentAnswer.Items.Length; i++)
            {
                if (_currentAnswer.Items[i] == null)
                {
                    if (_currentTrial.Items[i].Items?.Length != 0)
                    {
                        validAnswer = false;
                        break;
                    }
                }

            }

            if (validAnswer)
            {
                // Nothing here disables the button again, since an index never returns to -1 after
                // a press.
                SetAnswerButtonInteractabilityEvent?.Raise(true);
            }

            _currentAnswer.Content = GenerateAnswerString();

            _inputManager.UpdateInput(_currentAnswer.Items);
            _contentManager.UpdateContent(_currentAnswer.Items);



        }

        private string GenerateAnswerString()
        {
            // Format is "lx-ly_rx-ry"; a null slot adds an empty string, so left 3 and 5 with
            // right y 2 gives "3-5_-2".
            return _currentAnswer.Items[0]?.Content + "-" + _currentAnswer.Items[1]?.Content + "_" + _currentAnswer.Items[2]?.Content + "-" + _currentAnswer.Items[3]?.Content;
        }

        public void TrialAnswerButtonPressed()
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

        public override void OnTrialEnd(Trial trial)
        {
            // Disables interaction, reports the trial complete, then shows the robot's hide-trial
            // button.
            SetInteractable(false);


            _trialService.TrialComplete();

            _inputManager.RobotUI.DisplayHideTrialButton();
        }

        public override IEnumerator DeInitTrialRoutine()
        {
            // The input manager is torn down and released before the base routine runs.
            _inputManager.DeInit();
            _inputManager = null;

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

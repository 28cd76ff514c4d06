/*
 * Lets the player build an answer for a two-sided scale from four slots (left x, left y, right x,
 * right y), each picked from the options the trial offers. DisplayTrial loads the option lists and
 * start indices and builds the answer item. OnTrialDisplayed then finds the content and input
 * managers, pushes the answer into both, and sets the focused side and whether it can be switched.
 * Each flipper press moves one slot on the focused side, rebuilds the answer string, enables the
 * answer button once it is complete, and refreshes both managers, so presses depend on
 * OnTrialDisplayed having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class MaintenanceWorldTaskManager : BaseWorldTaskManager
    {
        #region Fields

        /// <summary>
        /// The answer being built and later submitted; its Items array always holds four slots in
        /// the order left x, left y, right x, right y.
        /// </summary>
        private TrialItem _currentAnswer;
        
        /// <summary>
        /// Determines whether the side of the scale currently focused on is the chosen right-hand side or left-handside.
        /// </summary>
        private bool ScaleSide;

        // A list of trial items for each "slot" for the min and max of both sides of the scale e.g. 5x+10 on the left, 2x-3 on the left
        private TrialItem[] _leftSideXItems;
        /// <summary>
        /// Position of the chosen option in _leftSideXItems, or -1 while nothing is chosen; the
        /// other three index fields follow the same rule for their own lists.
        /// </summary>
        private int _leftSideXIndex;
        private TrialItem[] _leftSideYItems;
        private int _leftSideYIndex;
        private TrialItem[] _rightSideXItems;
        private int _rightSideXIndex;
        private TrialItem[] _rightSideYItems;
        private int _rightSideYIndex;

        /// <summary>
        /// Raised with the focused side, true meaning right, whenever the side is set or toggled.
        /// </summary>
        public GameEvent SetScaleSideEvent;

        /// <summary>
        /// Raised with false when a trial is displayed, and with true once every slot that needs a
        /// choice has one.
        /// </summary>
        public GameEvent SetAnswerButtonInteractabilityEvent;

        private MaintenanceWorldTaskInputManager _inputManager;
        private MaintenanceWorldTaskContentManager _contentManager;
        #endregion

        #region Gameplay

        public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
        {
            base.Init(task, trialService, inputRoot, contentRoot);
        }

        #region items

        /// <summary>
        /// Each slot takes the option at its current index, or null where the index is -1. For
        /// example, a slot offering {3, 4, 5} starts empty, while a slot with one fixed item starts
        /// filled with it.
        /// </summary>
        public TrialItem CreateNewAnswerItem()
        {
            TrialItem answer = ScriptableObject.CreateInstance<TrialItem>();
            
            answer.Items = new TrialItem[4];
            answer.Items[0] = (_leftSideXIndex > -1) ? _leftSideXItems[_leftSideXIndex] : null;
            answer.Items[1] = (_leftSideYIndex > -1) ? _leftSideYItems[_leftSideYIndex] : null;
            answer.Items[2] = (_rightSideXIndex > -1) ? _rightSideXItems[_rightSideXIndex] : null;
            answer.Items[3] = (_rightSideYIndex > -1) ? _rightSideYItems[_rightSideYIndex] : null;

            return answer;
        }

        /// <summary>
        /// Exactly one option means a fixed value, so it is preselected at index 0; with several
        /// options the slot starts at -1 and the player must choose.
        /// </summary>
        public int GetItemStartIndex(TrialItem[] items)
        {
            if (items.Length == 1)
            {
                return 0;
            }
            return -1;
        }

        public void InitManagerItems(Trial trial)
        {
            // A slot's options are the children of its trial item. When there are none (null or
            // empty), the trial item itself becomes the only option, which GetItemStartIndex then
            // preselects. trial.Items must have at least four entries.
            _leftSideXItems = trial.Items[0].Items != null && trial.Items[0].Items.Length != 0 ? trial.Items[0].Items : new[] { trial.Items[0] };
            _leftSideXIndex = GetItemStartIndex(_leftSideXItems);

            _leftSideYItems = trial.Items[1].Items != null && trial.Items[1].Items.Length != 0 ? trial.Items[1].Items : new[] { trial.Items[1] };
            _leftSideYIndex = GetItemStartIndex(_leftSideYItems);

            _rightSideXItems = trial.Items[2].Items != null && trial.Items[2].Items.Length != 0 ? trial.Items[2].Items : new[] { trial.Items[2] };
            _rightSideXIndex = GetItemStartIndex(_rightSideXItems);

            _rightSideYItems = trial.Items[3].Items != null && trial.Items[3].Items.Length != 0 ? trial.Items[3].Items : new[] { trial.Items[3] };
            _rightSideYIndex = GetItemStartIndex(_rightSideYItems);
        }

        #endregion
        

        #region stages
        
        public override void OnReadyForTrial()
        {
            base.OnReadyForTrial();
        }

        public override IEnumerator DisplayTrial()
        {
            // Must run before CreateNewAnswerItem, which reads the lists and indices set here.
            InitManagerItems(_currentTrial);
            // The button starts disabled even if every slot is preselected; only a flipper press
            // can enable it.
            SetAnswerButtonInteractabilityEvent?.Raise(false);
            _currentAnswer = CreateNewAnswerItem();
            return base.DisplayTrial();
        }

        public override void OnTrialDisplayed(Trial trial)
        {
            base.OnTrialDisplayed(trial);
            // Both managers are looked up again each time a trial is displayed, and all later
            // calls use these references.
            _contentManager = _contentRoot.GetComponentInChildren<MaintenanceWorldTaskContentManager>();
            _contentManager.UpdateContent(_currentAnswer.Items);
            
            _inputManager = _inputRoot.GetComponentInChildren<MaintenanceWorldTaskInputManager>();
            _inputManager.UpdateInput(_currentAnswer.Items);
            
            // Determines whether the player has access to the switch sides button
            // If only one side has any pre-filled values, that is the focus side
            bool noLeftSidePresent = (_currentTrial.Items[0].Items is not { Length: > 0 }) && (_currentTrial.Items[1].Items is not { Length: > 0 });
            bool noRightSidePresent = (_currentTrial.Items[2].Items is not { Length: > 0 }) && (_currentTrial.Items[3].Items is not { Length: > 0 });
            bool oneSidePresent = noLeftSidePresent || noRightSidePresent;
            // If both sides lack choices, the left test wins and the right side is focused. If
            // both sides have choices, ScaleSide keeps whatever value it had from the previous
            // trial or toggle.
            if (noLeftSidePresent)
            {
                ScaleSide = true;
            } else if(noRightSidePresent)
            {
                ScaleSide = false;
            }
            // Switching is only allowed when both sides offer something to choose.
            _inputManager.SetSideSwitchActive(!oneSidePresent);
            
            if (SetScaleSideEvent != null)
            {
                SetScaleSideEvent.Raise(ScaleSide);
            }
        }

        public override void OnTrialStart(Trial trial)
        {
            base.OnTrialStart(trial);
        }

        /// <summary>
        /// Flips the side without checking whether switching is allowed; that is enforced only
        /// through the switch button's interactability.
        /// </summary>
        public void ChangeScaleSide()
        {
            ScaleSide = !ScaleSide; // toggle
            if (SetScaleSideEvent != null)
            {
                SetScaleSideEvent.Raise(ScaleSide);
            }
        }

        /// <summary>
        /// Tags other than "x" and "y" change no slot, but still rebuild the string and recheck
        /// completeness.
        /// </summary>
        public void OnSimpleFlipperButtonPressed(string tag, bool isAddition)
        {
            // Modifies the corresponding trialItem index tht is displayed
            if (!ScaleSide && tag == "x")
            {
                // The index is clamped to the list. From -1, both adding and subtracting land on
                // 0, so the first press in either direction picks the first option. With three
                // options at index 2, adding stays at 2.
                _leftSideXIndex = isAddition ? Mathf.Min(_leftSideXIndex+1, _leftSideXItems.Length-1) : Mathf.Max(0, _leftSideXIndex-1);
                _currentAnswer.Items[0] = _leftSideXItems[_leftSideXIndex];
            } else if (!ScaleSide && tag == "y")
            {
                _leftSideYIndex = isAddition ? Mathf.Min(_leftSideYIndex+1, _leftSideYItems.Length-1) : Mathf.Max(0, _leftSideYIndex-1);
                _currentAnswer.Items[1] = _leftSideYItems[_leftSideYIndex];
            } else if (ScaleSide && tag == "x")
            {
                _rightSideXIndex = isAddition ? Mathf.Min(_rightSideXIndex+1, _rightSideXItems.Length-1) : Mathf.Max(0, _rightSideXIndex-1);
                _currentAnswer.Items[2] = _rightSideXItems[_rightSideXIndex];
            } else if (ScaleSide && tag == "y")
            {
                _rightSideYIndex = isAddition ? Mathf.Min(_rightSideYIndex+1, _rightSideYItems.Length-1) : Mathf.Max(0, _rightSideYIndex-1);
                _currentAnswer.Items[3] = _rightSideYItems[_rightSideYIndex];
            }
            
            // Keeps the answer's content string in step with the slots after every press.
            _currentAnswer.Content = GenerateAnswerString();

            // Check if the current answer is complete; an empty slot only counts as complete if the trial offers no choices for it
            // if it is complete, we enable the answer button
            bool isComplete = true;
            // A null slot whose trial item has a null children array also counts as incomplete,
            // because null compared with 0 is not equal. Once the button is enabled, nothing here
            // disables it again.
            for (int i = 0; i < _currentAnswer.Items.Length; i++)
            {
                if (_currentAnswer.Items[i] == null)
                {
                    if (_currentTrial.Items[i].Items?.Length != 0)
                    {
                        isComplete = false;
                        break;
                    }
                }
            }

            if (isComplete)
            {
                SetAnswerButtonInteractabilityEvent?.Raise(true);
            }
            
            _inputManager.UpdateInput(_currentAnswer.Items);
            _contentManager.UpdateContent(_currentAnswer.Items);
        }

        private string GenerateAnswerString()
        {
            // A null slot adds an empty string. For example, slots 5, 2, 3 and an empty fourth
            // give "5-2_3-".
            return _currentAnswer.Items[0]?.Content + "-" + _currentAnswer.Items[1]?.Content + "_" + _currentAnswer.Items[2]?.Content + "-" + _currentAnswer.Items[3]?.Content;
        }

        public void TrialAnswerButtonPressed()
        {
            // Submits the current trial together with the assembled four-slot answer item.
            TrialAnswerInputEvent.Raise(_currentTrial, _currentAnswer);
        }

        public override void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            base.OnTrialAnswerInputRegistered(trial, answer);
        }

        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            // Shows the final answer in the content before the base class handles the result.
            _contentManager.UpdateUpdateContentAndShowGrids(_currentAnswer);
            base.OnTrialAnswerRegistered(trial, answer, correct);
        }
        
        /// <summary>
        /// Does not call the base method. It turns off interaction, tells the trial service the
        /// trial is complete, and shows the robot UI's hide-trial button.
        /// </summary>
        public override void OnTrialEnd(Trial trial)
        {
            SetInteractable(false);
            _trialService.TrialComplete();
            _inputManager.RobotUI.DisplayHideTrialButton();
        }

        public override IEnumerator DeInitTrialRoutine()
        {
            // Clearing the reference means OnTrialDisplayed must look the input manager up again
            // for the next trial.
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
        #endregion
        
        protected override void DeInitWorldTask()
        {
            base.DeInitWorldTask();
        }

        #endregion
    }
}

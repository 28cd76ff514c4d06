/*
 * Runs a world task in which the player picks x and y values on rollers, and in division trials
 * also a q value from 0 to 10. The result feeds a running surplus total. DisplayTrial loads the
 * options from the trial, chooses the operation from the TrialOperationType setting, builds the
 * current answer item and resets the input and content views. Each flipper press moves one
 * selection index, refreshes the views and enables the answer button once enough has been chosen.
 * OnTrialAnswerRegistered adds to the surplus, and OnReadyForTrial ends the whole task once the
 * total reaches the maximum.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.Localization;
using System.Collections.Generic;

namespace WELVAZA
{

    public class SurplusWorldTaskManager : BaseWorldTaskManager
    {

        private SurplusWorldTaskInputManager _inputManager;
        private SurplusWorldTaskContentManager _contentManager;
        public enum SurplusOperation
        {
            Multiplication = 0,
            Division
        }

        private SurplusOperation _operation;

        /// <summary>
        /// Default cap on accumulated surplus. Init replaces it with the task's MaximumSurplus
        /// setting when that setting is present.
        /// </summary>
        private int _taskMaxSurplus = 30;
        private int _currentTaskSurplus = 0;

        private TrialItem _currentAnswer;
        private TrialItem[] _xItems;
        /// <summary>
        /// Selection indices into the option arrays, where -1 means nothing is chosen. DisplayTrial
        /// resets x and y to -1 at the start of each trial.
        /// </summary>
        private int _xIndex = 0;

        private TrialItem[] _yItems;
        private int _yIndex = 0;

        /// <summary>
        /// _qItems stays null until a division trial builds the 0 to 10 options. Whether it is null
        /// decides whether answers get a third slot.
        /// </summary>
        private TrialItem[] _qItems;
        private int _qIndex = -1;


        public GameEvent SetAnswerButtonInteractabilityEvent;

        ///////////////////////////////////////////////////////////////////
        /// INIT 
        public override void Init(Task task, TrialService trialService, GameObject inputRoot, GameObject contentRoot)
        {
            TrialSettingValue maxTaskSurplus = Utils.GetTrialSettingValue(task.Settings, "MaximumSurplus");
            if (maxTaskSurplus != null) _taskMaxSurplus = maxTaskSurplus.IntValue;
            base.Init(task, trialService, inputRoot, contentRoot);
        }

        public override void OnReadyForTrial()
        {
            // This check runs before the base call so that no further trial starts once the cap is
            // reached. With a cap of 30, a total of 28 plus 4 gives 32 and ends the task.
            if (_currentTaskSurplus >= _taskMaxSurplus)
            {
                DeInitWorldTask();
                return;
            }

            base.OnReadyForTrial();
        }

        public TrialItem CreateNewAnswerItem()
        {
            // Items has three slots once _qItems exists and two otherwise. Each slot holds the
            // currently selected option, or null while its index is -1.
            TrialItem answer = ScriptableObject.CreateInstance<TrialItem>();
            answer.Items = new TrialItem[_qItems != null ? 3 : 2];
            answer.Items[0] = _xIndex < 0 ? null : _xItems[_xIndex];
            answer.Items[1] = _yIndex < 0 ? null : _yItems[_yIndex];
            if (_qItems != null) answer.Items[2] = _qIndex < 0 ? null : _qItems[_qIndex];
            return answer;
        }


        public override IEnumerator DisplayTrial()
        {

            // The content manager is looked up only the first time, while the input manager is
            // fetched again on every trial.
            if (_contentManager == null) _contentManager = _content.GetComponentInChildren<SurplusWorldTaskContentManager>();
            _inputManager = _input.GetComponent<SurplusWorldTaskInputManager>();

            _xItems = _currentTrial.Items[0].Items;
            _yItems = _currentTrial.Items[1].Items;
            _xIndex = -1;
            _yIndex = -1;

            //Handling different operation modes
            TrialSettingValue trialOperationType = Utils.GetTrialSettingValue(_currentTrial.TrialSettings, "TrialOperationType");
            // A missing TrialOperationType setting falls back to multiplication. Any value other
            // than division leaves _operation unchanged.
            string type = trialOperationType != null ? trialOperationType.Value : "multiplication";
            if (type == "division")
            {
                _operation = SurplusOperation.Division;
                _xIndex = -1;
                _yIndex = -1;
                _qIndex = -1;
                List<TrialItem> optionItems = new List<TrialItem>();
                for(int i = 0; i < 11; i++)
                {
                    TrialItem optionItem = ScriptableObject.CreateInstance(typeof(TrialItem)) as TrialItem;
                    optionItem.Content = i.ToString();
                    optionItems.Add(optionItem);
                }
                _qItems = optionItems.ToArray();
            }

            SetAnswerButtonInteractabilityEvent?.Raise(false, null, null, null);

            // The answer item must exist before GenerateAnswerString runs, because that method
            // reads the selections from it. With nothing chosen yet, multiplication yields 0, and
            // a division trial with content 17 yields 17/=%.
            _currentAnswer = CreateNewAnswerItem();
            _currentAnswer.Content = GenerateAnswerString();

            _inputManager.Init(_currentTrial);
            if (_qItems != null) _inputManager.InitQItems(_qItems, _qIndex);
            _contentManager.SetOrderAmount(_currentTrial.Content);
            _contentManager.SetPackageAmount(null);
            // Multiplication lists y as the choices and shows x as the package amount. Division
            // swaps the two roles.
            _contentManager.SetChoices(_operation == SurplusOperation.Multiplication ? _yItems : _xItems);
            _contentManager.SetPulsingAnimation(null, null);
            _inputManager.SetRollerDisplayItems(null, null);
            _contentManager.SetTaskSurplusValue(_currentTaskSurplus, _taskMaxSurplus, null);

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


        ///////////////////////////////////////////////////////////////////
        /// END INIT 

        public void OnTrialAnswerButtonPressed(Trial trial)
        {
            TrialAnswerInputEvent.Raise(_currentTrial, _currentAnswer, null, null);
        }

        private string GenerateAnswerString()
        {
            // TryParse leaves x or y at 0 when a slot is null or not a number. So 4 and 5 give 20,
            // but an unset x gives 0.
            if (_operation == SurplusOperation.Multiplication)
            {
                //trial content represents product
                int.TryParse(_currentAnswer?.Items?[0]?.Content, out int x);
                int.TryParse(_currentAnswer?.Items?[1]?.Content, out int y);
                int product = x * y;
                return product.ToString();
            }
            else if(_operation == SurplusOperation.Division)
            {
                // Division builds the text as content/x=y%q, so content 17 with x 5, y 3 and q 2
                // gives 17/5=3%2. Null parts become empty.
                return _currentTrial?.Content + "/" +
                       _currentAnswer?.Items?[0]?.Content + "=" + _currentAnswer?.Items?[1]?.Content + "%" + _currentAnswer?.Items?[2]?.Content;
            }
            return "";
        }
        public void OnSimpleFlipperButtonPressed(string tag, bool isAddition)
        {
            int q = -1;

            if (tag == "x")
            {
                // The index moves by one and is clamped to the array bounds. From -1, either
                // direction lands on 0, so the first press selects the first option.
                _xIndex = isAddition ? Mathf.Min(_xIndex + 1, _xItems.Length - 1) : Mathf.Max(0, _xIndex - 1);
                _currentAnswer.Items[0] = _xItems[_xIndex];
            }
            else if (tag == "y")
            {
                _yIndex = isAddition ? Mathf.Min(_yIndex + 1, _yItems.Length - 1) : Mathf.Max(0, _yIndex - 1);
                _currentAnswer.Items[1] = _yItems[_yIndex];
            }
            else if (tag == "q")
            {
                _qIndex = isAddition ? Mathf.Min(_qIndex + 1, _qItems.Length - 1) : Mathf.Max(0, _qIndex - 1);
                _currentAnswer.Items[2] = _qItems[_qIndex];
                int.TryParse(_qItems[_qIndex].Content, out q);
            }

            TrialItem xItem = _xIndex < 0 ? null : _xItems[_xIndex];
            TrialItem yItem = _yIndex < 0 ? null : _yItems[_yIndex];
            TrialItem qItem = _qItems == null || _qIndex < 0 ? null : _qItems[_qIndex];


            // The button is enabled only when x and y are chosen, and in division only when q is
            // chosen too. Nothing here disables it again; DisplayTrial does that at the start of
            // each trial.
            if (xItem != null && yItem != null)
            {
                if (_qItems != null) // Division question
                {
                    SetAnswerButtonInteractabilityEvent?.Raise(qItem != null, null, null, null);
                }
                else
                {
                    SetAnswerButtonInteractabilityEvent?.Raise(true, null, null, null);
                }
            }
    

            _contentManager.SetPackageAmount(_operation == SurplusOperation.Multiplication ? xItem : yItem);
            _contentManager.FocusChoice(_operation == SurplusOperation.Multiplication ? yItem : xItem);
            _contentManager.SetTaskSurplusValue(_currentTaskSurplus, _taskMaxSurplus, qItem);
            _contentManager.SetAnswer(xItem, yItem);

            _currentAnswer.Content = GenerateAnswerString();
            _inputManager.SetRollerDisplayItems(xItem, yItem, qItem);
            _contentManager.UpdateAnswerGrid(xItem != null ? xItem.Content : null, yItem != null ? yItem.Content : null);
        }


        public override void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            BaseWorldTaskInputManager inputManager = _input.GetComponent<BaseWorldTaskInputManager>();
            if (inputManager != null) inputManager.TrialFeedback(correct, TransitionTime);

            BaseWorldTaskContentManager contentManager = _content.GetComponent<BaseWorldTaskContentManager>();
            if (contentManager != null) contentManager.TrialFeedback(correct, TransitionTime, answer);

            // Both x and y must be chosen, and the trial content and both option contents must be
            // integers, or int.Parse or the -1 index throws. Division still runs this line, so its
            // content must parse too.
            int productValue = int.Parse(_currentTrial.Content);
            // Surplus is how far the chosen product passes the trial content. A target of 20 with
            // 4 and 6 gives 4, while 3 and 6 gives -2 and adds nothing.
            int energyToAdd = int.Parse(_xItems[_xIndex].Content) * int.Parse(_yItems[_yIndex].Content) - productValue;

            if(_operation == SurplusOperation.Division)
            {
                int.TryParse(_qItems[_qIndex].Content, out int q);
                // Division replaces that amount with the chosen q when the answer is correct and
                // with zero otherwise.
                energyToAdd = correct ? q : 0;
            }

            if (energyToAdd > 0)
            {
                _currentTaskSurplus += energyToAdd;
                if (_operation == SurplusOperation.Multiplication) _contentManager.SetTaskSurplusValue(_currentTaskSurplus, _taskMaxSurplus, null, energyToAdd.ToString());
            }
            TrialEndEvent.Raise(trial, null, null, null);
        }

        public override void OnTrialEnd(Trial trial)
        {
            // Input is disabled before the trial service is told the trial is complete, and then
            // the button for hiding the trial is shown.
            SetInteractable(false);
            _trialService.TrialComplete();
            _inputManager.RobotUI.DisplayHideTrialButton();
        }

        /////////////////////////////////////////////////////////////////
        /// HIDE TRIAL 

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
        /// END HIDE TRIAL 
        /////////////////////////////////////////////////////////////////
    }

}

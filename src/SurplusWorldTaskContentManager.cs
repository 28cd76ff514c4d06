/*
 * Drives the monitor UI of a surplus task, which runs either as multiplication or as division.
 * Init reads the operation from the trial settings, then picks labels and meter sprites and swaps
 * the two bottom windows when needed. The stored operation and trial are used by every later call,
 * so Init must run before the others. Other methods rebuild choice buttons, package-amount
 * objects, the order grid, the answer grid and the surplus meter, and pulse whichever input window
 * is still empty. TrialFeedBackRoutine recolours the order grid and composes the instruction text
 * from the latest answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class SurplusWorldTaskContentManager : BaseWorldTaskContentManager
    {
        // Settings
        public string OrderLabelMultiplication = "Tilaus";
        public string OrderLabelDivision = "Jaettavat omenat";

        // Containers
        public List<GameObject> _answerPackages = new List<GameObject>();
        /// <summary>
        /// One instantiated package object per unit of the current package amount; SetPackageAmount
        /// grows and shrinks this list.
        /// </summary>
        public List<GameObject> _amountChoicePackages = new List<GameObject>();
        /// <summary>
        /// Choice objects created by SetChoices, kept so they can be destroyed when the choices are
        /// replaced.
        /// </summary>
        List<SurplusContentChoice> _choices = new List<SurplusContentChoice>();

        // Task specific
        SurplusWorldTaskManager.SurplusOperation _operation;

        #region Instructions
        /// <summary>
        /// CorrectText, IncorrectOverMaxSurplusText and IncorrectTooFewText are used as format
        /// strings. Their arguments are: {0} the first answer item, {1} the second answer item, {2}
        /// the answer total, {3} the total minus the order, and {4} a bullet character.
        /// NonOptimalText receives the optimal surplus as {0}.
        /// </summary>
        public string InstructionText = "";
        public string IncorrectTooFewText = "";
        public string IncorrectOverMaxSurplusText = "";
        public string CorrectText = "";
        public string OptimalText = "";
        public string NonOptimalText = "";
        public string IncorrectTooMuchText = "";
        public string InstructionTextDivision = "";

        /// <summary>
        /// Division feedback messages; TrialFeedBackRoutine picks one depending on whether the
        /// answer total falls short of or exceeds the order.
        /// </summary>
        public string FeedbackDivisionOverDividerIncorrect = "Hetkinen, paketteja ei saada noin montaa.";
        public string FeedbackDivisionOverRemainderIncorrect = "Hetkinen, ei jää noin montaa omenaa jakamatta.";
        public string FeedbackDivisionOverRemainderZero = "Hetkinen, ei jää yhtään omenaa jakamatta.";

        public string FeedbackDivisionUnderDividerIncorrect = "Hetkinen, paketteja saadaan vielä lisää";
        public string FeedbackDivisionUnderRemainderIncorrect = "Hetkinen, nyt jää enemmän omenoita jakamatta.";


        public string SurplusDivisionLabel = "Jakamatta jää";
        public string SurplusMultiplicationLabel = "Ylimääräiset";
        #endregion
        #region Prefabs/Objects
        [Header("Monitor")]
        public TextMeshProUGUI OrderAmountLabel;
        public TextMeshProUGUI TaskSurplusAmountLabel;
        public QuantityGrid OrderQuantityGrid;
        public QuantityGrid AnswerQuantityGrid;
        public TextMeshProUGUI OrderLabel;

        public Sprite OrderIncorrectContentSprite;
        public Color OrderIncorrectColor;
        public Color OrderSurplusColor;
        public Color OrderInitColor;
        public Color OrderCellFeedbackColor;
        public Color OrderLineFeedbackColor;

        public QuantityGrid SurplusMeter;
        public Image SurplusMeterBackground;
        public Image SurplusMeterTitleBackground;
        public Sprite SurplusMeterYellowSprite;
        public Sprite SurplusMeterTitleYellowSprite;
        public GameObject SurplusMeterNumberDisplay;
        public TextMeshProUGUI SurplusMeterNumberDisplayText;


        public Transform ChoiceRoot;
        public GameObject SurplusContentChoicePrefab;

        public TextMeshProUGUI PackageAmountLabel;
        public GameObject SurplusPackageAmountChoicePrefab;
        public Transform PackageAmountRoot;

        public RectTransform PackageAmountWindow;
        public RectTransform PackageAmountWindowBackground;
        public RectTransform PackageAmountWindowContent;

        public RectTransform PackageSizeWindow;
        public RectTransform PackageSizeWindowBackground;
        public RectTransform PackageSizeWindowContent;

        /// <summary>
        /// Records whether FlipMonitors has swapped the windows, so repeated Init calls flip only
        /// when the wanted layout differs from the current one.
        /// </summary>
        private bool _bottomWindowsFlipped;

        public TextMeshProUGUI AnswerXLabel;
        public TextMeshProUGUI AnswerYLabel;

        public GameObject SurplusAnswerChoicePrefab;
        public Transform AnswerChoiceRoot;

        public TextMeshProUGUI InstructionLabel;
        public TextMeshProUGUI SurplusLabel;
        #endregion
        #region Init & Deinit
        public override void Init(Trial trial)
        {
            _currentTrial = trial;

            InstructionLabel.text = InstructionText;

            // Set other labels based on operation type
            _operation = SurplusWorldTaskManager.SurplusOperation.Multiplication;
            // Any value other than "division", including a missing setting, leaves the task in
            // multiplication mode with the defaults set just below.
            TrialSettingValue operationValue = Utils.GetTrialSettingValue(trial.TrialSettings, "TrialOperationType");

            SurplusLabel.text = SurplusMultiplicationLabel;
            OrderLabel.text = OrderLabelMultiplication;

            if (operationValue != null && operationValue.Value == "division")
            {
                _operation = SurplusWorldTaskManager.SurplusOperation.Division;

                OrderLabel.text = OrderLabelDivision;
                InstructionLabel.text = InstructionTextDivision;
                SurplusLabel.text = SurplusDivisionLabel;

                SurplusMeterBackground.sprite = SurplusMeterYellowSprite;
                SurplusMeterTitleBackground.sprite = SurplusMeterTitleYellowSprite;
            }

            // The numeric readout under the surplus meter is shown only in division.
            SurplusMeterNumberDisplay.SetActive(_operation == SurplusWorldTaskManager.SurplusOperation.Division);

            bool shouldFlipMonitors = _operation == SurplusWorldTaskManager.SurplusOperation.Division;

            // If either window reference is missing, no flip happens and the flag keeps its value.
            if (PackageAmountWindow && PackageSizeWindow && shouldFlipMonitors != _bottomWindowsFlipped)
            {
                FlipMonitors();
                _bottomWindowsFlipped = !_bottomWindowsFlipped;
            }

            // Called last so that the base class runs after the labels and layout are set.
            base.Init(trial);
        }

        /// <summary>
        /// Flips parcel / package amount monitors
        /// </summary>
        private void FlipMonitors()
        {
            // Swaps the anchored positions of the two windows, resets their backgrounds' rotation,
            // and mirrors each content's x offset. Running it twice restores the positions and
            // offsets.
            var temp = PackageAmountWindow.anchoredPosition;

            PackageAmountWindow.anchoredPosition = PackageSizeWindow.anchoredPosition;
            PackageAmountWindowBackground.rotation = Quaternion.identity;
            PackageAmountWindowContent.anchoredPosition = new Vector2(-PackageAmountWindowContent.anchoredPosition.x, PackageAmountWindowContent.anchoredPosition.y);

            PackageSizeWindow.anchoredPosition = temp;
            PackageSizeWindowBackground.rotation = Quaternion.identity;
            PackageSizeWindowContent.anchoredPosition = new Vector2(-PackageSizeWindowContent.anchoredPosition.x, PackageSizeWindowContent.anchoredPosition.y);
        }

        /// <summary>
        /// Pulses the window of the next missing input, or neither window once both inputs are set.
        /// The windows map the other way round by operation: in multiplication a missing y pulses
        /// the size window ahead of x, while in division a missing x pulses the size window ahead
        /// of y.
        /// </summary>
        public void SetPulsingAnimation(TrialItem x, TrialItem y)
        {
            // DOKill(true) completes any running pulse before killing it, and the scale is then
            // reset so no partially scaled window remains.
            PackageAmountWindow.DOKill(true);
            PackageSizeWindow.DOKill(true);

            PackageSizeWindow.transform.localScale = Vector3.one;
            PackageAmountWindow.transform.localScale = Vector3.one;

            if (_operation == SurplusWorldTaskManager.SurplusOperation.Multiplication)
            {
                if (y == null)
                {
                    // Grows by 2.5% over one second and yoyos back without end, until the next
                    // DOKill.
                    PackageSizeWindow.DOScale(Vector3.one * 1.025f, 1f).SetLoops(-1, LoopType.Yoyo);
                }
                else if (x == null)
                {
                    PackageAmountWindow.DOScale(Vector3.one * 1.025f, 1f).SetLoops(-1, LoopType.Yoyo);
                }
            }
            else
            {
                if (x == null)
                {
                    PackageSizeWindow.DOScale(Vector3.one * 1.025f, 1f).SetLoops(-1, LoopType.Yoyo);
                }
                else if (y == null)
                {
                    PackageAmountWindow.DOScale(Vector3.one * 1.025f, 1f).SetLoops(-1, LoopType.Yoyo);
                }
            }
        }

        public override IEnumerator Display(float transitionDuration = .25F)
        {
            return base.Display(transitionDuration);
        }

        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            // The routine receives the answer, while the base class is given null.
            StartCoroutine(TrialFeedBackRoutine(correct, duration, answer));
            base.TrialFeedback(correct, duration, null);
        }
        #endregion

        #region Choices
        public void SetChoices(TrialItem[] items)
        {
            foreach (SurplusContentChoice choice in _choices)
            {
                // Old choices are destroyed before new ones are created, so repeated calls do not
                // pile up buttons.
                Destroy(choice.gameObject);
            }
            _choices.Clear();

            foreach (TrialItem item in items)
            {
                SurplusContentChoice choice = Instantiate(SurplusContentChoicePrefab, ChoiceRoot).GetComponent<SurplusContentChoice>();
                choice.Init(item);

                _choices.Add(choice);
                // Each new choice starts with nothing focused.
                choice.SetFocused(null);
            }
        }

        public void FocusChoice(TrialItem item)
        {
            foreach (SurplusContentChoice choice in _choices)
            {
                // Every choice receives the same item through SetFocused.
                choice.SetFocused(item);
            }
        }
        #endregion
        #region Answer
        public void SetAnswer(TrialItem x, TrialItem y)
        {
            SetPulsingAnimation(x, y);
        }

        public void SetPackageAmount(TrialItem item)
        {
            // A null or non-numeric content parses as 0, which removes all package objects while
            // the label shows "_".
            Int32.TryParse(item?.Content, out int amount);

            PackageAmountLabel.text = item?.Content ?? "_";

            while (_amountChoicePackages.Count < amount)
            {
                _amountChoicePackages.Add(Instantiate(SurplusPackageAmountChoicePrefab, PackageAmountRoot));
            }

            // Surplus objects are removed from the end. For example, five existing objects with
            // content "3" lose the last two.
            while (_amountChoicePackages.Count > amount)
            {
                GameObject p = _amountChoicePackages[_amountChoicePackages.Count - 1];
                _amountChoicePackages.Remove(p);
                Destroy(p);
            }
        }
        #endregion

        #region Quantity Grid Display
        public void SetOrderAmount(string order)
        {
            OrderAmountLabel.text = order;

            // A non-numeric order parses as 0 and builds an empty grid without sections.
            Int32.TryParse(order, out int orderAmount);
            UpdateOrderGrid(orderAmount, 0, 0);
        }

        public void UpdateOrderGrid(int orderAmount, int sectionSize, int sectionAmount)
        {
            // Rows always assume ten cells per row, while columns widen to 20 from 50 upward. For
            // example, 23 gives 3 rows, 10 columns and width 150; 64 gives 7 rows, 20 columns and
            // width 300.
            int orderSurplusRows = Mathf.CeilToInt(orderAmount / 10f);
            int orderColumns = orderAmount < 50 ? 10 : 20;
            float width = orderColumns < 20 ? 150 : 300;

            OrderQuantityGrid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            OrderQuantityGrid.Init(orderColumns, orderSurplusRows, orderAmount, sectionSize, sectionAmount);

            Color InitColor = OrderInitColor;

            if (_operation == SurplusWorldTaskManager.SurplusOperation.Division)
            {
                // In division the initial cell colour is made fully opaque; multiplication uses
                // the alpha as configured.
                InitColor.a = 1f;
            }

            OrderQuantityGrid.ColorCells(Color.white, InitColor);
        }

        public void UpdateAnswerGrid(string multiplier, string multiplicand)
        {
            int _multiplier = 0;
            int _multiplicand = 0;
            // Unparsable strings count as 0. Multiplier 3 and multiplicand 4 build a grid of 4
            // columns, 3 rows and 12 cells, using the same argument order as UpdateOrderGrid.
            Int32.TryParse(multiplier, out _multiplier);
            Int32.TryParse(multiplicand, out _multiplicand);
            int order = _multiplier * _multiplicand;

            AnswerQuantityGrid.Init(_multiplicand, _multiplier, order, _multiplicand, _multiplier);
        }

        public void SetTaskSurplusValue(int currentSurplus, int maxSurplus, TrialItem q, string text = null)
        {
            // The meter shows currentSurplus plus q's value in filled cells, across maxSurplus
            // columns in one row. For example, current 2 and q "3" fill five cells: 0–1 red and
            // 2–4 yellow. The readout shows q's content, "_" when q is null, or text when given.
            Int32.TryParse(q?.Content, out int surplus);

            SurplusMeter.Init(maxSurplus, 1, currentSurplus + surplus, 0, -1);
            string label = q == null ? "_" : q.Content;

            if (text != null)
            {
                label = text;
            }

            SurplusMeterNumberDisplayText.text = label;

            for (int i = 0; i < currentSurplus + surplus; i++)
            {
                if (i >= currentSurplus)
                {
                    SurplusMeter.ColorCell(i, Color.yellow, Color.clear);
                }
                else
                {
                    SurplusMeter.ColorCell(i, Color.red, Color.clear);
                }
            }
        }
        #endregion

        #region Trial Feedback Routine
        public IEnumerator TrialFeedBackRoutine(bool correct, float duration, TrialAnswer answer)
        {
            // The trial content must be an integer string, or Int32.Parse throws.
            int orderAmount = Int32.Parse(_currentTrial.Content);
            if (_operation == SurplusWorldTaskManager.SurplusOperation.Multiplication)
            {
                // In multiplication the latest input item's content is parsed and compared with
                // the order amount as a total.
                Int32.TryParse(answer.LatestInput.Item.Content, out int orderInSurplusColumms);
                // The correct answer's second item is the upper bound a total may reach and still
                // be counted as correct.
                Int32.TryParse(_currentTrial.Correct.Items[1].Content, out int optimalMultiplicand);
                int multiplicand = Int32.Parse(answer.LatestInput.Item.Items[1].Content);

                int surplusColumnsMaxValue = Mathf.Max(orderAmount, orderInSurplusColumms);
                // The number of whole sections the total spans; for example, total 30 with
                // multiplicand 5 gives 6.
                int currentMultiplier = Mathf.FloorToInt(orderInSurplusColumms / (multiplicand * 1.0f));

                // The grid is sized to the larger of order and total, so cells past the order
                // remain visible.
                UpdateOrderGrid(surplusColumnsMaxValue, multiplicand, currentMultiplier);

                // Three cases follow. A total from the order up to the bound is correct, a total
                // above the bound exceeds the allowed surplus, and a total below the order is too
                // few.
                if (orderInSurplusColumms >= orderAmount && orderInSurplusColumms <= optimalMultiplicand)
                {
                    InstructionLabel.text = string.Format(
                        CorrectText,
                        answer.LatestInput.Item.Items[0].Content,
                        answer.LatestInput.Item.Items[1].Content,
                        orderInSurplusColumms,
                        (orderInSurplusColumms - orderAmount),
                        "•"
                    );

                    // Optimal only when the total's text equals the correct answer's first item
                    // exactly.
                    if (orderInSurplusColumms.ToString() == _currentTrial.Correct.Items[0].Content)
                    {
                        InstructionLabel.text += OptimalText;
                    }
                    else
                    {
                        Int32.TryParse(_currentTrial.Correct.Items[0].Content, out int correctSurplusColumnsAmount);
                        // The optimal surplus shown to the player; for example, a correct total of
                        // 24 with order 23 gives 1.
                        int orderLineMisses = correctSurplusColumnsAmount - orderAmount;
                        InstructionLabel.text += string.Format(NonOptimalText, orderLineMisses.ToString());
                    }

                    // Cells inside the order get the feedback colour and cells past it turn red.
                    // For example, order 23 and total 30 colour cells 0–22 and 23–29 respectively.
                    for (int i = 0; i < orderInSurplusColumms; i++)
                    {
                        if (i >= orderAmount)
                        {
                            OrderQuantityGrid.ColorCell(i, new Color(1, 1, 1, 0), Color.red);
                        }
                        else
                        {
                            OrderQuantityGrid.ColorCell(i, Color.clear, OrderCellFeedbackColor);
                        }
                    }
                }
                else if (orderInSurplusColumms >= orderAmount)
                {
                    InstructionLabel.text = string.Format(
                        IncorrectOverMaxSurplusText,
                        answer.LatestInput.Item.Items[0].Content,
                        answer.LatestInput.Item.Items[1].Content,
                        orderInSurplusColumms,
                        (orderInSurplusColumms - orderAmount),
                        "•"
                    );

                    for (int i = 0; i < orderInSurplusColumms; i++)
                    {
                        if (i >= orderAmount)
                        {
                            OrderQuantityGrid.ColorCell(i, new Color(1, 1, 1, 0), Color.red);
                        }
                        else
                        {
                            OrderQuantityGrid.ColorCell(i, Color.clear, OrderCellFeedbackColor);
                        }
                    }
                }
                else if (orderAmount > orderInSurplusColumms)
                {
                    InstructionLabel.text = string.Format(
                        IncorrectTooFewText,
                        answer.LatestInput.Item.Items[0].Content,
                        answer.LatestInput.Item.Items[1].Content,
                        orderInSurplusColumms,
                        (orderInSurplusColumms - orderAmount),
                        "•"
                    );

                    // Only cells up to the short total are marked, so the rest of the order keeps
                    // its initial look.
                    for (int x = 0; x < orderAmount; x++)
                    {
                        if (x < orderInSurplusColumms)
                        {
                            OrderQuantityGrid.ColorCell(x, new Color(1, 1, 1, 0), OrderCellFeedbackColor);
                        }
                    }
                }
            }
            else if (_operation == SurplusWorldTaskManager.SurplusOperation.Division)
            {
                // Division answers hold divider, amount per package and remainder in slots 0–2; a
                // missing link in the chain skips all division feedback.
                TrialItem[] surplusItems = answer?.LatestInput?.Item?.Items;
                if (surplusItems != null)
                {
                    Int32.TryParse(surplusItems[0].Content, out int divider);
                    Int32.TryParse(surplusItems[1].Content, out int surplusPerPackageAmount);
                    Int32.TryParse(surplusItems[2].Content, out int remainder);

                    // For example, 4 packages of 5 plus 3 left over gives 23.
                    int answerTotalAmount = divider * surplusPerPackageAmount + remainder;
                    int surplusColumnPackageAmountItem = divider;
                    int surplusColumnsPackageSize = surplusPerPackageAmount;
                    int surplusColumnsMaxValue = Mathf.Max(orderAmount, answerTotalAmount);

                    if (answerTotalAmount > orderAmount)
                    {
                        // The divider and the amount per package become the grid's section
                        // arguments.
                        UpdateOrderGrid(surplusColumnsMaxValue, surplusColumnPackageAmountItem, surplusColumnsPackageSize);

                        // Package cells get the feedback colour and remainder cells turn yellow.
                        // Cells at or past the order also get the incorrect sprite. For example,
                        // order 23 with 4·6+1 = 25 colours cells 0–23 and 24 respectively, and
                        // gives cells 23–24 the sprite.
                        for (int i = 0; i < surplusColumnsMaxValue; i++)
                        {
                            if (i < divider * surplusPerPackageAmount)
                            {
                                OrderQuantityGrid.ColorCell(i, new Color(1, 1, 1, 0), OrderCellFeedbackColor);
                            }
                            else if (i < divider * surplusPerPackageAmount + remainder)
                            {
                                OrderQuantityGrid.ColorCell(i, new Color(1, 1, 1, 0), Color.yellow);
                            }
                            else
                            {
                                OrderQuantityGrid.ColorCell(i, new Color(1, 1, 1, 0), OrderIncorrectColor);
                            }
                            if (i >= orderAmount)
                            {
                                OrderQuantityGrid.ChangeCellSprite(i, OrderIncorrectContentSprite);
                            }
                        }
                    }
                    else
                    {
                        UpdateOrderGrid(surplusColumnsMaxValue, surplusColumnPackageAmountItem, surplusColumnsPackageSize);

                        // Here the grid spans the order. Cells past the packages turn yellow, and
                        // cells past the answer total are then overwritten with the incorrect
                        // colour. For example, order 23 with 4·5+1 = 21 colours cells 0–19 with
                        // the feedback colour, cell 20 yellow and cells 21–22 incorrect.
                        for (int i = 0; i < surplusColumnsMaxValue; i++)
                        {
                            OrderQuantityGrid.ColorCell(i, new Color(1, 1, 1, 0),
                            (i >= divider * surplusPerPackageAmount) ? Color.yellow : OrderCellFeedbackColor);

                            if (i >= divider * surplusPerPackageAmount + remainder)
                            {
                                OrderQuantityGrid.ColorCell(i, new Color(1, 1, 1, 0),
                                OrderIncorrectColor);
                            }
                        }
                    }

                    // The answer is wrong if the totals differ or the remainder is not smaller
                    // than the divider. For example, 4·4+7 = 23 matches the order but fails
                    // because 7 ≥ 4.
                    if (orderAmount != answerTotalAmount || remainder >= divider)
                    {
                        string divideInstruction = "";

                        int checkDividerAmount = 0;
                        // Counts how many whole packages of size divider fit. Example: order 23,
                        // divider 4 gives 5 with remainder 3. If divider is 0 the loop does not run.
                        for (; divider > 0 && checkDividerAmount * divider <= orderAmount - divider; checkDividerAmount++) ;

                        // The correct remainder; for example, 23 − 5·4 = 3.
                        int checkRemainderAmount = (orderAmount - checkDividerAmount * divider);

                        if (answerTotalAmount < orderAmount)
                        {
                            // A short answer gets the divider message when each of the divider
                            // packages could still hold one more. For example, order 23 with 4
                            // packages of 4 needs 20 ≤ 23.
                            if (orderAmount >= divider * surplusPerPackageAmount + divider)
                            {
                                divideInstruction = FeedbackDivisionUnderDividerIncorrect;
                            }
                            else
                            {
                                divideInstruction = FeedbackDivisionUnderRemainderIncorrect;
                            }
                        }
                        else if (orderAmount < divider * surplusPerPackageAmount)
                        {
                            divideInstruction = FeedbackDivisionOverDividerIncorrect;
                        }
                        else if (checkRemainderAmount == 0)
                        {
                            divideInstruction = FeedbackDivisionOverRemainderZero;
                        }
                        else
                        {
                            divideInstruction = FeedbackDivisionOverRemainderIncorrect;
                        }
                        // When the correct quotient is above 10, the specific message is replaced
                        // by a general one.
                        if(checkDividerAmount > 10){divideInstruction = "Hetkinen, tarkista lasku.";}
                        // Red shows the submitted equation, followed by the chosen message, and
                        // green shows the computed quotient and remainder.
                        InstructionLabel.text = string.Format("<color=red>{0} : {1} = {2}, jää {3}</color>. {4} <color=green>{5} : {6} = {7}, jää {8}</color>.",
                        orderAmount, divider, surplusPerPackageAmount, remainder, divideInstruction, // Incorrect
                        orderAmount, divider, checkDividerAmount, checkRemainderAmount                // Feedback
                        );
                    }
                    else
                    {
                        InstructionLabel.text = string.Format("<color=green>{0} : {1} = {2}, jää {3}</color>. Jokaiseen pakettiin tuli sama määrä. Jakamatta jäi {4}.",
                        orderAmount, divider, surplusPerPackageAmount, remainder, remainder // Correct
                        );
                    }
                }
            }

            // Waiting for the duration lets a caller that yields on this routine hold the feedback
            // on screen.
            yield return new WaitForSeconds(duration);
        }

        #endregion

        public override IEnumerator Hide(float transitionDuration = .25F)
        {
            return base.Hide(transitionDuration);
        }

        public override void DeInit()
        {
            base.DeInit();
        }

        public override void KillTweens()
        {
            base.KillTweens();

            // The pulse tweens on both windows are completed and stopped as well.
            PackageAmountWindow.DOKill(true);
            PackageSizeWindow.DOKill(true);
        }
    }
}

/*
 * Draws the multiplication formula for the scale task, using either one roller or a left/right
 * pair chosen from the trial. MultiplicationInit sets _isSingleSided, and every later call checks
 * it. In single mode only slots 2 and 3 are displayed and side masking is skipped. In paired mode
 * the unfocused side is masked and items go to the roller for the requested side.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    /// <summary>
    /// Simply just sets the required value and formula display on the screen.
    /// Also controls the masking for when the flipper is on the left or right side.
    /// </summary>
    public class MaintenanceWorldTaskRobotScreenManager : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Set by MultiplicationInit and read by every later method, so that must be called first
        /// for each trial.
        /// </summary>
        private bool _isSingleSided;
        
        public GameObject MultiplicationRoot;
        public GameObject FractionRoot;
        
        public RollerEquationDisplay MultiplicationSingleRoller;
        public RollerEquationDisplay MultiplicationLeftRoller;
        public RollerEquationDisplay MultiplicationRightRoller;
        public GameObject Divider;
        
        public GridPercentageScaler MaskGrid;
        public Image LeftMask;
        public Image RightMask;
        #endregion

        #region Gameplay

        public void MultiplicationInit(Trial trial)
        {
            MaskGrid.NullCheckAndSetValues();
            
            MultiplicationRoot.SetActive(true);
            
            // Same fallback as the task manager: a slot's options are its children, or the slot
            // item itself when it has none.
            var leftSideXItems = trial.Items[0].Items is { Length: > 0 } ? trial.Items[0].Items : new[] { trial.Items[0] };
            var leftSideYItems = trial.Items[1].Items is { Length: > 0 } ? trial.Items[1].Items : new[] { trial.Items[1] };
            var rightSideXItems = trial.Items[2].Items is { Length: > 0 } ? trial.Items[2].Items : new[] { trial.Items[2] };
            var rightSideYItems = trial.Items[3].Items is { Length: > 0 } ? trial.Items[3].Items : new[] { trial.Items[3] };

            // Single mode is chosen when left x is one fixed item whose content is "0". In that
            // case the left side drops out and only the right-hand pair is shown.
            if (leftSideXItems.Length == 1 && leftSideXItems[0].Content == "0")
            {
                MultiplicationLeftRoller.gameObject.SetActive(false);
                MultiplicationRightRoller.gameObject.SetActive(false);
                MultiplicationSingleRoller.gameObject.SetActive(true);
                MaskGrid.gameObject.SetActive(false);
                Divider?.SetActive(false);
                // A missing or unparsable value leaves 0. For example, correct values 0, 4, 3, 5
                // give 0*4 + 3*5 = 15, which is passed to the single roller as its answer text.
                int.TryParse(trial.Correct?.Items?[0]?.Content, out var leftX);
                int.TryParse(trial.Correct?.Items?[1]?.Content, out var leftY);
                int.TryParse(trial.Correct?.Items?[2]?.Content, out var rightX);
                int.TryParse(trial.Correct?.Items?[3]?.Content, out var rightY);
                int answer = leftX * leftY + rightX * rightY;
                MultiplicationSingleRoller.Init(rightSideXItems, rightSideYItems, answer.ToString());
                _isSingleSided = true;
            }
            else
            {
                MultiplicationLeftRoller.gameObject.SetActive(true);
                MultiplicationRightRoller.gameObject.SetActive(true);
                MultiplicationSingleRoller.gameObject.SetActive(false);
                MaskGrid.gameObject.SetActive(true);
                Divider?.SetActive(true);
                MultiplicationLeftRoller.Init(leftSideXItems, leftSideYItems);
                MultiplicationRightRoller.Init(rightSideXItems, rightSideYItems);
                // Paired mode shows the mask grid and divider so SetScaleSide can cover the
                // unfocused side.
                _isSingleSided = false;
            }
        }
        
        public void FractionInit(Trial trial)
        {
            MaskGrid.NullCheckAndSetValues();
            
            MultiplicationRoot.SetActive(false);
            FractionRoot.SetActive(true);
        }

        /// <summary>
        /// Covers the side not in focus: focusing right enables the left mask, and focusing left
        /// enables the right mask.
        /// </summary>
        public void SetScaleSide(bool isRightSide)
        {
            if (_isSingleSided) { return; }
            if (!isRightSide)
            {
                LeftMask.enabled = false;
                RightMask.enabled = true;
            }
            else
            {
                LeftMask.enabled = true;
                RightMask.enabled = false;
            }
        }
        
        /// <summary>
        /// Expects the four-slot order left x, left y, right x, right y; single mode reads only the
        /// right pair.
        /// </summary>
        public void SetDisplay(TrialItem[] items)
        {
            if (_isSingleSided)
            {
                MultiplicationSingleRoller.SetItems(items[2], items[3]);
            }
            else
            {
                MultiplicationLeftRoller.SetItems(items[0], items[1]);
                MultiplicationRightRoller.SetItems(items[2], items[3]);
            }
        }

        /// <summary>
        /// In single mode the side argument is ignored and the item always goes to the single
        /// roller.
        /// </summary>
        public void SetTrialItemOnSide(bool isRightSide, Trial trial, TrialItem item)
        {
            if (_isSingleSided)
            {
                MultiplicationSingleRoller.OnTrialItemButtonPressed(trial, item);
                return;
            }
            
            if (isRightSide)
            {
                MultiplicationRightRoller.OnTrialItemButtonPressed(trial, item);
            }
            else
            {
                MultiplicationLeftRoller.OnTrialItemButtonPressed(trial, item);
            }
            
        }
        #endregion
    }
}

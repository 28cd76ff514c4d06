/*
 * Drives the robot's equation screen as either two rollers, one per pan, or one roller when a pan
 * is fixed. MultiplicationInit picks the layout from each slot's candidate count and stores it in
 * _singleDisplay and _scaleSideRight. SetDisplay and SetTrialItemOnSide use those fields to send
 * the four answer slots to the right roller. SetScaleSide toggles the two pan masks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ScaleWorldTaskRobotScreenManager : MonoBehaviour
    {
        /// <summary>
        /// In single mode this is set at init to the pan that has options; in two-roller mode it
        /// follows SetScaleSide.
        /// </summary>
        private bool _scaleSideRight;
        private bool _singleDisplay;

        public GameObject MultiplicationRoot;
        public GameObject MultiplicationSingleRoot;
        public GameObject Divider;
        public RollerEquationDisplay MulitplicationLeftRoller;
        public RollerEquationDisplay MulitplicationRightRoller;
        public RollerEquationDisplay MulitplicationSingleRoller;

        public GridPercentageScaler MaskGrid;
        public Image LeftMask;
        public Image RightMask;


        public void MultiplicationInit(Trial trial)
        {
            MaskGrid.NullCheckAndSetValues();

            // A slot with no sub-items counts as a one-element list, so a fixed slot has length 1
            // below.
            TrialItem[] itemsLeftX = trial.Items[0].Items != null && trial.Items[0].Items.Length > 0 ? trial.Items[0].Items : new TrialItem[] { trial.Items[0] };
            TrialItem[] itemsLeftY = trial.Items[1].Items != null && trial.Items[1].Items.Length > 0 ? trial.Items[1].Items : new TrialItem[] { trial.Items[1] };
            TrialItem[] itemsRightX = trial.Items[2].Items != null && trial.Items[2].Items.Length > 0 ? trial.Items[2].Items : new TrialItem[] { trial.Items[2] };
            TrialItem[] itemsRightY = trial.Items[3].Items != null && trial.Items[3].Items.Length > 0 ? trial.Items[3].Items : new TrialItem[] { trial.Items[3] };

            // A fully fixed left pan shows only the right pan. This test comes first, so when both
            // pans are fixed the single roller shows the right pan.
            if (itemsLeftX.Length == 1 && itemsLeftY.Length == 1)
            {
                MultiplicationRoot.SetActive(false);
                MultiplicationSingleRoot.SetActive(true);

                MulitplicationSingleRoller.Init(itemsRightX, itemsRightY);
                _singleDisplay = true;
                _scaleSideRight = true;
            }
            else if (itemsRightX.Length == 1 && itemsRightY.Length == 1)
            {
                MultiplicationRoot.SetActive(false);
                MultiplicationSingleRoot.SetActive(true);

                MulitplicationSingleRoller.Init(itemsLeftX, itemsLeftY);

                _singleDisplay = true;
                _scaleSideRight = false;
            }
            else
            {
                MultiplicationRoot.SetActive(true);
                MultiplicationSingleRoot.SetActive(false);

                MulitplicationLeftRoller.Init(itemsLeftX, itemsLeftY);
                MulitplicationRightRoller.Init(itemsRightX, itemsRightY);
                _singleDisplay = false;
            }
        }

        /// <summary>
        /// Shows the single root without starting its roller, and leaves _singleDisplay and
        /// _scaleSideRight at their earlier values.
        /// </summary>
        public void FractionInit(Trial trial)
        {
            MaskGrid.NullCheckAndSetValues();

            MultiplicationRoot.SetActive(false);
            MultiplicationSingleRoot.SetActive(true);
        }

        public void SetScaleSide(bool isRightSide)
        {
            if (!_singleDisplay)
            {
                _scaleSideRight = isRightSide;
            }

            // Enables the mask of the pan not being edited: LeftMask while editing the right pan,
            // RightMask while editing the left.
            if (isRightSide)
            {
                LeftMask.enabled = true;
                RightMask.enabled = false;
            }
            else
            {
                LeftMask.enabled = false;
                RightMask.enabled = true;
            }
        }

        public void SetDisplay(TrialItem[] items)
        {
            if (_singleDisplay)
            {
                // In single mode the roller always shows the side chosen at init.
                MulitplicationSingleRoller.SetItems(items[_scaleSideRight ? 2 : 0], items[_scaleSideRight ? 3 : 1]);
            }
            else
            {
                MulitplicationLeftRoller.SetItems(items[0], items[1]);
                MulitplicationRightRoller.SetItems(items[2], items[3]);
            }
        }

        /// <summary>
        /// In single mode the item goes to the single roller whatever isRightSide says.
        /// </summary>
        public void SetTrialItemOnSide(bool isRightSide, Trial trial, TrialItem item)
        {
            if (_singleDisplay)
            {
                MulitplicationSingleRoller.OnTrialItemButtonPressed(trial, item);
            }
            else
            {
                if (isRightSide)
                {
                    MulitplicationRightRoller.OnTrialItemButtonPressed(trial, item);
                }
                else
                {
                    MulitplicationLeftRoller.OnTrialItemButtonPressed(trial, item);
                }
            }
        }
    }
}

/*
 * Keeps an ordered list of the actions that are currently available and shows the first two on a
 * main and a secondary ActionButton. The named Display and Hide helpers add or remove fixed action
 * names through DisplayButton and HideButton. Each change that alters the list calls
 * UpdateActionButtons, which rebuilds both buttons from the list, and Start runs it once for the
 * initial state. Entries past the second are kept but not shown until an earlier one is removed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class ActionButtons : MonoBehaviour
    {
        /// <summary>
        /// When set, the main button is hidden with no actions; when clear, it stays shown and is
        /// given the state named by an empty string.
        /// </summary>
        public bool DisableMainButtonIfNoAction;
        /// <summary>
        /// Same choice for the secondary button, used both with zero actions and with exactly one.
        /// </summary>
        public bool DisableSecondaryButtonIfNoAction = true;

        public ActionButton MainActionButton;
        public ActionButton SecondaryActionButton;

        /// <summary>
        /// Ordered by when each action was added; index 0 drives the main button and index 1 the
        /// secondary.
        /// </summary>
        private List<string> actions = new();

        public void DisplayHarvestButton()
        {
            DisplayButton("Harvest");
        }

        public void HideHarvestButton()
        {
            HideButton("Harvest");
        }

        public void DisplayPickUpButton()
        {
            DisplayButton("PickUp");
        }

        public void HidePickUpButton()
        {
            HideButton("PickUp");
        }

        public void DisplayDialogueButton()
        {
            DisplayButton("Dialogue");
        }

        public void HideDialogueButton()
        {
            HideButton("Dialogue");
        }

        public void DisplayTeleportButton()
        {
            DisplayButton("Teleport");
        }

        public void HideTeleportButton()
        {
            HideButton("Teleport");
        }

        private void Start()
        {
            UpdateActionButtons();
        }

        /// <summary>
        /// Empty and null names are ignored, and a name already in the list is not added again, so
        /// the order of the first arrival is kept.
        /// </summary>
        public void DisplayButton(string name)
        {
            if (name == null || name == "")
                return;

            foreach (string actionName in actions)
            {
                if (actionName == name)
                {
                    return;
                }
            }

            actions.Add(name);
            UpdateActionButtons();
        }

        /// <summary>
        /// The refresh runs only if the name was in the list. Example: with [Harvest, PickUp],
        /// hiding Harvest leaves [PickUp], so PickUp moves to the main button.
        /// </summary>
        public void HideButton(string name)
        {
            if (actions.Count == 0)
                return;
            if (actions.Remove(name))
            {
                UpdateActionButtons();
            }
        }

        /// <summary>
        /// Counts of one or more fill the buttons first, then the cases of zero and one decide what
        /// happens to the buttons left without an action.
        /// </summary>
        public void UpdateActionButtons()
        {
            if (actions.Count >= 1 && MainActionButton != null)
            {
                MainActionButton.gameObject.SetActive(true);
                MainActionButton.SetButton(actions[0]);
            }

            if (actions.Count >= 2 && SecondaryActionButton != null)
            {
                SecondaryActionButton.gameObject.SetActive(true);
                SecondaryActionButton.SetButton(actions[1]);
            }

            if (actions.Count == 0)
            {
                if (DisableMainButtonIfNoAction)
                    MainActionButton.gameObject.SetActive(false);
                else
                    MainActionButton.SetButton("");

                if (DisableSecondaryButtonIfNoAction)
                    SecondaryActionButton.gameObject.SetActive(false);
                else
                    SecondaryActionButton.SetButton("");
            }

            // With exactly one action the secondary button is hidden by default, since
            // DisableSecondaryButtonIfNoAction starts true.
            if (actions.Count == 1)
            {
                if (DisableSecondaryButtonIfNoAction)
                    SecondaryActionButton.gameObject.SetActive(false);
                else
                    SecondaryActionButton.SetButton("");
            }
        }

    }
}

/*
 * A toggle button for one enableable task. Init labels it with the task's display name, or the
 * task's name when that is empty, and mirrors the Enabled flag in the indicator. Each click flips
 * the flag and updates the indicator.
 */
using UnityEngine;
using TMPro;
using System;

namespace WELVAZA
{
    public class DeveloperAppTaskSelectionButton : MonoBehaviour
    {
        public EnableableTask enableableTask;
        public GameObject EnabledIndicator;
        public TextMeshProUGUI Text;

        public void Init(EnableableTask task)
        {
            enableableTask = task;

            string buttonName = String.IsNullOrEmpty(enableableTask.Task.DisplayName) ? enableableTask.Task.name : enableableTask.Task.DisplayName;
            Text.SetText(buttonName);

            EnabledIndicator.SetActive(enableableTask.Enabled);
        }

        public void OnClick()
        {
            enableableTask.Enabled = !enableableTask.Enabled;

            EnabledIndicator.SetActive(enableableTask.Enabled);
        }
    }
}

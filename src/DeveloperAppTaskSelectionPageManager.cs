/*
 * On Start, spawns one toggle button under this page for each task of the trial service and
 * initialises it with that task. Prefab instances that lack the button component are left
 * uninitialised.
 */
using UnityEngine;

namespace WELVAZA
{
    public class DeveloperAppTaskSelectionPageManager : BasePhoneAppPageManager
    {
        public TaskSelectionRandomTrialService TaskSelectionTrialService;
        public GameObject TaskEnablePrefab;

        void Start()
        {
            foreach (EnableableTask task in TaskSelectionTrialService.Tasks)
            {
                var enableButtonObj = Instantiate(TaskEnablePrefab, transform);

                DeveloperAppTaskSelectionButton enableButton = enableButtonObj.GetComponent<DeveloperAppTaskSelectionButton>();

                if(enableButton != null)
                {
                    enableButton.Init(task);
                }
            }
        }
    }
}

/*
 * Makes the button clickable again each time it is enabled. On click it disables the button and
 * raises the hide-trial event, so each showing sends at most one event; with no event assigned, a
 * click does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class RobotWorldTaskUIHideTrialButton : MonoBehaviour
    {
        public GameEvent HideTrialEvent;
        public Button Button;

        void OnEnable()
        {
            Button.interactable = true;
        }

        public void OnClick()
        {
            if (HideTrialEvent != null)
            {
                Button.interactable = false;
                HideTrialEvent.Raise();
            }
        }
    }
}

/*
 * Runs the robot's input panel: it shows the multiplication or fraction input root, shows the x
 * and y flipper buttons for the pan being edited, and drives the side switch. The button handlers
 * only raise game events and leave the handling elsewhere. MultiplicationInit must run before
 * SetScaleSide, which reads the stored trial.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ScaleWorldTaskRobotInputManager : MonoBehaviour
    {
        private Trial Trial;
        private bool _chosenSide;

        public GameObject MultiplicationInputRoot;
        public SimpleFlipperButton[] FlipperButtons;
        public float FlipperButtonXOffset = 40;
        public GameObject FractionInputroot;

        public GameEvent ChangeSideEvent;
        public SwitchButton SideSwitch;

        public GameEvent TrialAnswerButtonPressedEvent;

        public void MultiplicationInit(Trial trial)
        {
            Trial = trial;

            MultiplicationInputRoot.SetActive(true);
            FractionInputroot.SetActive(false);

            foreach (var flapButton in FlipperButtons)
            {
                flapButton.OnResize();
            }

            // Hides the switch when either pan has no options for both x and y; this reads
            // Items.Length directly, so every slot's sub-item array must be non-null.
            if ((Trial.Items[0].Items.Length == 0 && Trial.Items[1].Items.Length == 0) || (Trial.Items[2].Items.Length == 0 && Trial.Items[3].Items.Length == 0))
            {
                SideSwitch.gameObject.SetActive(false);
            }
            else
            {
                SideSwitch.gameObject.SetActive(true);
            }

        }

        public void FractionInit(Trial trial)
        {


            MultiplicationInputRoot.SetActive(false);
            FractionInputroot.SetActive(true);
        }

        public void ChangeSideButtonPressed()
        {
            if (ChangeSideEvent != null)
            {
                ChangeSideEvent.Raise();
            }
        }

        public void SetScaleSide(bool isRightSide)
        {
            _chosenSide = isRightSide;
            // Slots 0 and 1 are the left pan and 2 and 3 the right. Flipper 0 is x and flipper 1
            // is y, and each is shown only when its slot has options.
            int side = isRightSide ? 2 : 0;
            var xExists = Trial.Items[side].Items.Length > 0;
            var yExists = Trial.Items[side + 1].Items.Length > 0;

            FlipperButtons[0].gameObject.SetActive(xExists);
            FlipperButtons[1].gameObject.SetActive(yExists);

            SideSwitch.SetSwitchSide(isRightSide);

        }

        public void SetSideSwitchActive(bool active)
        {
            // Changes only whether the switch can be pressed; MultiplicationInit sets whether it
            // is shown.
            SideSwitch.GetComponent<Button>().interactable = active;
        }

        public void AnswerButtonPressed()
        {
            if (TrialAnswerButtonPressedEvent != null)
            {
                TrialAnswerButtonPressedEvent.Raise();
            }
        }
    }
}

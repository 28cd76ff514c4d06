/*
 * Robot panel controls for the scale task. It switches between the multiplication and fraction
 * input roots and turns side-switch and answer presses into game events. The switch only raises
 * ChangeSideEvent; its shown side changes when SetScaleSide is called back with the new focus.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MaintenanceWorldTaskRobotInputManager : MonoBehaviour
    {
        #region Fields
        
        private bool _chosenSide;
        
        public GameObject MultiplicationInputRoot;
        public SimpleFlipperButton[] FlipperButtons;
        
        public GameObject FractionInputroot;
        
        public GameEvent ChangeSideEvent;
        public SwitchButton SideSwitch;

        public GameEvent TrialAnswerButtonPressedEvent;
        #endregion

        #region Gameplay
        
        public void MultiplicationInit(Trial trial)
        {
            MultiplicationInputRoot.SetActive(true);
            FractionInputroot.SetActive(false);
            // Flippers are resized after their root is activated so their layout matches the
            // now-visible input.
            foreach (var f in FlipperButtons)
            {
                f.OnResize();
            }
        }
        
        public void FractionInit(Trial trial)
        {
            MultiplicationInputRoot.SetActive(false);
            FractionInputroot.SetActive(true);
        }

        #region Button Press handlers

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
            SideSwitch.SetSwitchSide(isRightSide);
        }

        public void SetSideSwitchActive(bool active)
        {
            // Requires a Button component on the SwitchButton's object; a disabled switch still
            // shows its side but cannot be pressed.
            SideSwitch.GetComponent<Button>().interactable = active;
        }

        public void AnswerButtonPressed()
        {
            if (TrialAnswerButtonPressedEvent != null)
            {
                TrialAnswerButtonPressedEvent.Raise();
            }
        }
        #endregion

        #endregion
    }
}

/*
 * Shows either the multiplication or the division robot screen and passes option lists and current
 * selections to its roller display. Each Init method activates one root and screen and deactivates
 * the other pair, so later updates reach only the chosen display.
 */
using UnityEngine;

namespace WELVAZA
{
    public class SurplusWorldTaskRobotScreenManager : MonoBehaviour
    {
        public GameObject MultiplicationRoot;
        public GameObject MultiplicationScreen;
        public RollerEquationDisplay MultiplicationScreenRollerDisplay;
        public GameObject DivisionRoot;
        public GameObject DivisionScreen;
        public RollerEquationDisplay DivisionScreenRollerDisplay;

        public void InitMultiplicationScreen(TrialItem[] xOptions, TrialItem[] yOptions)
        {
            MultiplicationRoot.SetActive(true);
            MultiplicationScreen.SetActive(true);
            DivisionRoot.SetActive(false);
            DivisionScreen.SetActive(false);
            MultiplicationScreenRollerDisplay.Init(xOptions, yOptions);
        }

        public void InitDivisionScreen(TrialItem[] xOptions, TrialItem[] yOptions, string z)
        {
            DivisionRoot.SetActive(true);
            DivisionScreen.SetActive(true);
            MultiplicationRoot.SetActive(false);
            MultiplicationScreen.SetActive(false);
            DivisionScreenRollerDisplay.Init(xOptions, yOptions, z);
        }

        public void InitDivisionQItems(TrialItem[] qOptions, int qIndex)
        {
            DivisionScreenRollerDisplay.InitQItems(qOptions, qIndex);
        }

        public void SetRollerDisplayItems(TrialItem x, TrialItem y, TrialItem q = null)
        {
            // Updates go to each display whose root is active, so an Init call must come first. q
            // is used only by the division display.
            if (MultiplicationRoot.activeSelf) MultiplicationScreenRollerDisplay.SetItems(x, y);
            if (DivisionRoot.activeSelf) DivisionScreenRollerDisplay.SetItems(x, y, q);
        }
    }
}

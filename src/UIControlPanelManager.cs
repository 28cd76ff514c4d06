using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Manages the visibility of various UI components related to the player's state using activate/deactivate.
    /// </summary>
    public class UIControlPanelManager : MonoBehaviour
    {
        public GameObject[] Tabs;
        public string CurrentTab = "EnergyTab";

        // activate only one tab, deactivate others
        public void ChangeTab(string tabName)
        {
            for (int i = 0; i < Tabs.Length; i++)
            {
                if (Tabs[i].name == tabName)
                {
                    Tabs[i].SetActive(true);
                }
                else
                {
                    Tabs[i].SetActive(false);
                }
            }
        }

    }
}

/*
 * Writes the trial's content string into a text element on Init and clears it on DeInit.
 */
using TMPro;
using UnityEngine;



namespace WELVAZA
{
    public class DSSiContentManager : MonoBehaviour, ITrialInitialized
    {
        public TextMeshProUGUI TMText;

        public void Init(Trial trial)
        {
            TMText.text = trial.Content;
        }
        public void DeInit()
        {
            TMText.text = "";
        }
    }

}

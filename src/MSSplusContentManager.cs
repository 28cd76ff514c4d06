/*
 * Shows the trial's content text on Init and clears it to an empty string on DeInit.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class MSSplusContentManager : MonoBehaviour, ITrialInitialized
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

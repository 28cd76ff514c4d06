/*
 * Shows the trial's content as text on Init and clears it on DeInit.
 */
using UnityEngine;
using TMPro;

namespace WELVAZA
{
    public class TrialTextContentManager : MonoBehaviour, ITrialInitialized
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

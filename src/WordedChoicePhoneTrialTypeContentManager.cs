/*
 * Writes the trial content into the text on Init and clears it on DeInit.
 */
using UnityEngine;

namespace WELVAZA
{
    public class WordedChoicePhoneTrialTypeContentManager : MonoBehaviour, ITrialInitialized
    {
        public TMPro.TextMeshProUGUI TMText;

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

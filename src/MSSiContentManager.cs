/*
 * Writes the trial's content text into TMText on Init and sets it to an empty string on DeInit.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class MSSiContentManager : MonoBehaviour, ITrialInitialized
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

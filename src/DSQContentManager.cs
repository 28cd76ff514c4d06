/*
 * Shows the trial's content string in one text element on Init and blanks it on DeInit.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using WELVAZA;

namespace WELVAZA
{
    public class DSQContentManager : MonoBehaviour, ITrialInitialized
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

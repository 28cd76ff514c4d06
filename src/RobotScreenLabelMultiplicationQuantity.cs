/*
 * On trial initialisation, writes text into the label: the correct item's content when
 * UseCorrectItem is set, otherwise the trial's own content. DeInit does nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    public class RobotScreenLabelMultiplicationQuantity   : MonoBehaviour, ITrialInitialized
    {
        public TextMeshProUGUI Label;
        public bool UseCorrectItem;

        public void DeInit()
        {
        }

        public void Init(Trial trial)
        {
            if (UseCorrectItem)
            {
                Label.text = trial.Correct.Content;
            }
            else
            {
                Label.text = trial.Content;
            }
        }
    }
}

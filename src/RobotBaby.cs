/*
 * Switches a character between neutral, happy and sad poses by toggling child roots. Enabling the
 * character resets it to neutral, and an optional extra root can replace the neutral pose.
 */
using DG.Tweening;
using UnityEngine;

namespace WELVAZA
{
    public class RobotBaby : MonoBehaviour
    {
        public GameObject NeutralRoot;
        public GameObject HappyRoot;
        public GameObject SadRoot;
        public GameObject ExtraRoot;

        private void OnEnable()
        {
            NeutralRoot.SetActive(true);
            HappyRoot.SetActive(false);
            SadRoot.SetActive(false);
            
            if (ExtraRoot != null)
            {
                ExtraRoot?.SetActive(false);
            }
        }

        /// <summary>
        /// Hides neutral and shows exactly one of happy or sad.
        /// </summary>
        public void SetExpression(bool happy)
        {
            NeutralRoot.SetActive(false);
            HappyRoot.SetActive(happy);
            SadRoot.SetActive(!happy);
        }

        /// <summary>
        /// Does nothing when no extra root exists. Otherwise it hides happy and sad and shows
        /// neutral only while the extra root is hidden.
        /// </summary>
        public void SetExtraRoot(bool active)
        {
            if (ExtraRoot == null)
            {
                return;
            }

            ExtraRoot?.SetActive(active);
            HappyRoot.SetActive(false);
            SadRoot.SetActive(false);
            NeutralRoot.SetActive(!active);
        }
    }
}

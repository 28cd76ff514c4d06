using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/PhoneTrialType", order = 0)]
    public class PhoneTrialType : BaseTrialType
    {
        [SerializeField] //Serialize to be able to instantiate with addressable asset system
        public PhoneAppPage TrialPage;
        /// <summary>
        /// A value of 1 means no change.
        /// </summary>
        public float TrialTypeActionEnergyMultiplier = 1f;
    }
}

using UnityEngine;

namespace WELVAZA
{
    public class BaseTrialType : ScriptableObject
    {
        public TrialForm TrialForm;

        /// <summary>
        /// NumberLine and SimulatorAnswerService may be null. TaskAnswerSimulator checks the
        /// simulator for null before use.
        /// </summary>
        [SerializeField] //Serialize to be able to instantiate with addressable asset system
        public TaskNumberLine NumberLine;

        public BaseSimulatorAnswerService SimulatorAnswerService;
    }
}

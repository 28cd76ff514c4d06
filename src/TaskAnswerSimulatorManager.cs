/*
 * Component that drives TaskAnswerSimulator without player input. Start creates its own
 * AdaptationNodeTrialService and points it at the first adaptation root node from the game
 * settings, and SelectAdaptationRootNode can switch nodes later. Each Answer call simulates one
 * trial, stores the resulting performance through PersistentDataManager, logs the trial name with
 * whether the first answer was correct, and raises TrialEndAnswerCompleteEvent when it is
 * assigned.
 */
using UnityEngine;

namespace WELVAZA
{
    public class TaskAnswerSimulatorManager : MonoBehaviour
    {
        private AdaptationNodeTrialService _trialService;
        private AdaptationNode _currentSelectedAdaptationNode;
        private TaskAnswerSimulator _simulator = new TaskAnswerSimulator();
        public GameEvent TrialEndAnswerCompleteEvent;

        void Start()
        {
            _trialService = ScriptableObject.CreateInstance(typeof(AdaptationNodeTrialService)) as AdaptationNodeTrialService;
            // Start must run before Answer; until then _trialService is null and Answer only logs
            // an error.
            SelectAdaptationRootNode(null);
        }

        public void SelectAdaptationRootNode(AdaptationNode node = null)
        {
            if (node == null)
            {
                // A null node means the first root node from the settings; if that cannot be
                // reached, the current selection is left unchanged.
                if (PersistentDataManager.Instance?.gameSettings?.AdaptationRootNodes?[0] == null)
                {
                    Debug.LogError("TaskAnswerSimulator could not assign first AdaptationRootNode from settings! Aborting.");
                    return;
                }
                node = PersistentDataManager.Instance.gameSettings.AdaptationRootNodes[0];
            }

            _currentSelectedAdaptationNode = node;
            _trialService.AdaptationNode = _currentSelectedAdaptationNode;
        }

        public void Answer(bool correct = true)
        {
            if (_trialService == null)
            {
                Debug.LogError("TaskAnswerSimulator has no TrialService assigned! Aborting.");
                return;
            }

            TrialPerformance trialPerformance = _simulator.Answer(_trialService, correct);
            PersistentDataManager.Instance.AddNewTrialPerformance(trialPerformance);

            Debug.Log($"{trialPerformance.Trial.name}: {trialPerformance.FirstAnswerCorrect}");

            if (TrialEndAnswerCompleteEvent != null)
            {
                TrialEndAnswerCompleteEvent.Raise(trialPerformance.Trial, trialPerformance);
            }
        }
    }
}

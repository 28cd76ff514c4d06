using WELVAZA;
using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// DialogueWorldTaskSequenceGiver script is required for objects that give a player a dialogue world task sequence.
    /// </summary>
    public class DialogueWorldTaskSequenceGiver : MonoBehaviour
    {
        private AdaptationManager _adaptationManager;
        public Character Character;
        public AdaptationNode WorldTaskAdaptationRootNode;
        public GameObject TeleportLocation;
        /// <summary>
        /// Cached by UpdateSequence; stays null until the adaptation manager is found.
        /// </summary>
        private DialogueWorldTaskSequence _sequence;

        public DialogueWorldTaskSequence Sequence => _sequence;

        public string NoTaskDialogue = "NoWorldTaskAvailable";

        //Game event that starts the dialogue when this gameObject is triggered by the player.
        public GameEvent StartDialogueEvent;

        //Game event that starts a task tutorial after the dialogue closes.
        public GameEvent StartDialogueWorldTaskSequenceEvent;

        public GameObject TaskIndicator;

        private void Start()
        {
            _adaptationManager = Utils.GetAdaptationManager();
            UpdateSequence();
        }

        public void UpdateSequence()
        {
            // The manager is fetched again here because OnAdaptationUpdated may arrive before
            // Start.
            if (_adaptationManager == null)
            {
                _adaptationManager = Utils.GetAdaptationManager();
            }

            if (_adaptationManager == null)
            {
                Debug.LogError("WorldTaskSequenceGiver could not find the AdaptationManager.");
                return;
            }

            // GetContent here reads without the update step used by GetContentAndUpdate.
            _sequence = WorldTaskAdaptationRootNode?.GetContent(_adaptationManager)?.WorldTaskSequence;

            // TaskIndicator must be assigned, since it is used without a null check.
            TaskIndicator.SetActive(_sequence != null);
        }

        public void Interact()
        {
            // With no sequence the "no task" node is started; with a sequence, the sequence runs
            // directly, without a dialogue first.
            if (_sequence == null && StartDialogueEvent != null)
            {
                StartDialogueEvent.Raise(NoTaskDialogue);
            }
            else if (_sequence != null && StartDialogueWorldTaskSequenceEvent != null)
            {
                StartDialogueWorldTaskSequenceEvent.Raise(_sequence);
            }
        }

        public void OnAdaptationUpdated()
        {
            UpdateSequence();
        }
    }
}

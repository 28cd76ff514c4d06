using System;
using WELVAZA;
using UnityEngine;
using Object = System.Object;

namespace WELVAZA
{
    /// <summary>
    /// Indicator above the character class, that is usually used in hub world for dialogue and to identify the most interesting dialogues.
    /// </summary>
    public class DialogueIndicator : MonoBehaviour
    {
        // Character class
        private CharacterDialogueStarter dialogueStarter;

        // Attached object on character that needs to be enabled when dialogue is available.
        public GameObject DialogueAvailableIndicator;

        // Attached object on character that needs to be enabled when quest is available.
        public GameObject QuestAvailableIndicator;

        private CharacterDialogueManager _characterDialogueManager;

        public GameObject DialogueWorldTaskSequenceAvailableIndicator;
        private DialogueWorldTaskSequenceGiver _dialogueWorldTaskSequenceGiver;
        /// <summary>
        /// The manager is fetched here, so a reset arriving before Start does not update the quest
        /// indicator.
        /// </summary>
        private void Start()
        {
            if (_characterDialogueManager == null)
            {
                _characterDialogueManager = Utils.GetCharacterDialogueManager();
            }

            dialogueStarter = GetComponent<CharacterDialogueStarter>();
            _dialogueWorldTaskSequenceGiver = GetComponent<DialogueWorldTaskSequenceGiver>();

            if (DialogueAvailableIndicator != null)
            {
                // The dialogue indicator is only ever switched off here.
                DialogueAvailableIndicator?.SetActive(false);
            }
            
            UpdateState();
        }
        
        public void OnCharacterDialogueReset(Character character)
        {
            // Resets for other characters are ignored; with no starter component, only a reset
            // that passes a null character matches.
            if (character == dialogueStarter?.Character)
            {
                UpdateState();
            }
        }

        /// <summary>
        /// Each indicator is left untouched when what it depends on is missing, not hidden.
        /// </summary>
        public void UpdateState()
        {
            if (DialogueWorldTaskSequenceAvailableIndicator != null)
            {
                // Reads the giver's cached sequence, so it only reflects the giver's last
                // UpdateSequence.
                bool hasDialogueWorldTaskSequence = _dialogueWorldTaskSequenceGiver != null && _dialogueWorldTaskSequenceGiver.Sequence != null;
                DialogueWorldTaskSequenceAvailableIndicator.SetActive(hasDialogueWorldTaskSequence);
            }

            if (QuestAvailableIndicator != null && _characterDialogueManager != null && 
                dialogueStarter != null)
            {
                bool hasQuest = _characterDialogueManager.HasCurrentQuest(dialogueStarter.Character);
                QuestAvailableIndicator.SetActive(hasQuest);
            }
        }
    }
}

/*
 * Groups CharacterDialogue assets by their Character and decides which dialogue starts when a
 * character is addressed. Start builds one CharacterDialogueSet per character. One frame later it
 * refreshes every set and raises CharacterDialogueReset for each. Starting a character's dialogue
 * raises StartQuestEvent for quest dialogues and then StartCharacterDialogueNodeEvent. When a
 * dialogue ends, a non-empty next tag picks the follow-up dialogue; otherwise the character is
 * reset. Completed quests refresh the sets that hold that quest or hold no quest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Character = WELVAZA.Character;
using System.Linq;

namespace WELVAZA {
    public class CharacterDialogueManager: MonoBehaviour {
        public QuestManager QuestManager;
        public DialogueSystemManager DialogueManager;
        public CharacterDialogue[] AllCharacterDialogues;

        public GameEvent StartCharacterDialogueNodeEvent;
        public GameEvent StartQuestEvent;
        public GameEvent CharacterDialogueReset;

        /// <summary>
        /// Keyed by Character; each set receives every dialogue in AllCharacterDialogues that names
        /// that character.
        /// </summary>
        private
            Dictionary<Character, CharacterDialogueSet>
            _characterDialogueSets =
                new Dictionary<Character, CharacterDialogueSet>();

        /// <summary>
        /// Built anew by ToArray on each read, and empty until Start has run.
        /// </summary>
        public Character[] Characters
            => _characterDialogueSets.Keys.ToArray();

        // Start is called before the first frame update
        private void Start() {
            // A null array is replaced by an empty one so TestCharacterDialogues can still loop
            // over it; the delayed reset is then not started.
            if (AllCharacterDialogues == null) {
                AllCharacterDialogues = new CharacterDialogue[] { };
                Debug.LogWarning(
                    "No character dialogues defined in CharacterDialogueManager! Aborting.");
                return;
            }
            else {
                foreach (var characterDialogue in AllCharacterDialogues) {
                    if (characterDialogue == null
                        || characterDialogue.Character == null) { continue; }
                    // The first dialogue seen for a character creates its set, and later ones are
                    // added to that same set.
                    if (!_characterDialogueSets.ContainsKey
                               (characterDialogue.Character)) {
                        _characterDialogueSets
                                [characterDialogue.Character] =
                            new CharacterDialogueSet(
                                characterDialogue.Character);
                    }

                    _characterDialogueSets[characterDialogue.Character]
                        .Add(characterDialogue);
                }
            }

            StartCoroutine(DelayedResetAllCharacterDialogues());
        }

        public IEnumerator DelayedResetAllCharacterDialogues() {
            yield return null; //wait 1 frame for quest manager to update quests
            ResetAllCharacterDialogues();
        }

        /// <summary>
        /// Resets every character found during Start and raises CharacterDialogueReset once for
        /// each.
        /// </summary>
        void ResetAllCharacterDialogues() {
            foreach (var character in Characters) {
                ResetCharacterDialogue(character);
            }
        }

        /// <summary>
        /// Unknown characters are ignored and raise no event; a known character whose set is null
        /// still raises the event.
        /// </summary>
        public void ResetCharacterDialogue(Character character) {
            if (_characterDialogueSets.ContainsKey(character)) {
                _characterDialogueSets[character]?.SetCurrentDialogues();
                CharacterDialogueReset?.Raise(character);
            }
        }

        /// <summary>
        /// Does nothing for a null or unknown character, or when no start event is assigned. If the
        /// set yields no current start dialogue, nothing is raised.
        /// </summary>
        public void OnCharacterDialogueStart(Character character) {
            if (character == null
                || !_characterDialogueSets.ContainsKey(character)
                || StartCharacterDialogueNodeEvent == null) { return; }

            var currentDialogue = _characterDialogueSets[character]
                .GetCurrentCharacterStartDialogue();

            if (currentDialogue != null) {
                // For quest dialogues the quest event is raised before the node event, so its
                // listeners see the quest before the dialogue node is sent.
                if (currentDialogue.Type ==
                    CharacterDialogue.DialogueType.Quest) {
                    StartQuestEvent?.Raise(currentDialogue.Quest);
                }

                StartCharacterDialogueNodeEvent.Raise(currentDialogue);
            }
        }

        /// <summary>
        /// Returns false for unknown characters and for sets that have no current quest.
        /// </summary>
        public bool HasCurrentQuest(Character character) {
            if (!_characterDialogueSets.ContainsKey(character)) { return false; }

            return _characterDialogueSets[character]?.CurrentQuest != null;
        }

        public CharacterDialogue GetCurrentQuest(Character character) {
            if (_characterDialogueSets.ContainsKey(character)) {
                return _characterDialogueSets[character]?.CurrentQuest;
            }

            return null;
        }

        void SetCurrentDialogues(Character character) {
            _characterDialogueSets[character]?.SetCurrentDialogues();
        }

        /// <summary>
        /// A null quest is ignored. A set is refreshed when its current quest dialogue belongs to
        /// the completed quest, or when it has no current quest. Example: A holds quest Q, B holds
        /// R and C holds none; completing Q refreshes A and C only.
        /// </summary>
        public void OnQuestCompleted(Quest quest) {
            if (quest == null) { return; }
            foreach (var character in Characters) {
                if (character == null) { continue; }
                var dialogueSet = _characterDialogueSets[character];
                if (dialogueSet != null) {
                    if (dialogueSet.CurrentQuest?.Quest == quest) {
                        dialogueSet.SetCurrentDialogues();
                    }
                    else if (dialogueSet.CurrentQuest == null) {
                        dialogueSet.SetCurrentDialogues();
                    }
                }
            }
        }

        /// <summary>
        /// A tag with no matching current dialogue also falls back to resetting the character. A
        /// quest follow-up raises StartQuestEvent only when it has a Quest assigned.
        /// </summary>
        public void OnCharacterDialogueEnded(CharacterDialogue dialogue,
            string nextDialogueTag = "") {
            //Use next tag if string not empty and current dialogue is still running
            if (!string.IsNullOrEmpty(nextDialogueTag)) {
                var nextDialogue = GetCurrentCharacterDialogueByTag(
                    dialogue.Character, nextDialogueTag);
                if (nextDialogue != null) {
                    if (nextDialogue.Type ==
                            CharacterDialogue.DialogueType.Quest
                        && nextDialogue.Quest != null) {
                        StartQuestEvent?.Raise(nextDialogue.Quest);
                    }

                    StartCharacterDialogueNodeEvent.Raise(nextDialogue);
                }
                else {
                    ResetCharacterDialogue(dialogue.Character);
                }
            }
            //else reset character dialogue
            else {
                ResetCharacterDialogue(dialogue.Character);
            }
        }

        /// <summary>
        /// Passes the tag match to the character's set. A null set gives null, which leads the
        /// caller to reset the character.
        /// </summary>
        CharacterDialogue GetCurrentCharacterDialogueByTag(Character character,
            string tag) {
            return _characterDialogueSets[character]
                ?.GetCurrentCharacterDialogueByTag(tag);
        }

        
        /// <summary>
        /// Checks, without running anything, that the dialogue runner knows each dialogue's node. A
        /// quest dialogue is checked by its quest's Dialogue node and any other by its
        /// DialogueNode. Each missing node is logged as an error.
        /// </summary>
        public void TestCharacterDialogues() {
            if(DialogueManager == null || DialogueManager.DialogueRunner == null) {
                Debug.LogError("No dialogue manager found. Can't check dialogues!");
                return;
            }
            foreach (var characterDialogue in AllCharacterDialogues) {
                if (characterDialogue == null
                        || characterDialogue.Character == null) {
                    continue;
                } else {
                    var dialogueNode = (characterDialogue.Type ==
                            CharacterDialogue.DialogueType.Quest ? characterDialogue.Quest.Dialogue : characterDialogue.DialogueNode);
                    if(!DialogueManager.DialogueRunner.NodeExists(dialogueNode)) {
                        Debug.LogError("Dialogue node " + dialogueNode + " in CharacterDialogue " + characterDialogue.name + " does not exist!");
                    }
                }
            }
        }
    }
}

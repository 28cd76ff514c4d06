/*
 * Sorts one character's dialogues into choice, flavor and quest lists and picks a current dialogue
 * of each type. SetCurrentDialogues picks a quest dialogue from the satisfied ones with the
 * highest priority and a flavor dialogue from every satisfied one. It picks a choice dialogue only
 * when both of those were found. Each pick is uniformly random among the candidates. The start
 * dialogue is the choice, else the quest, else the flavor. The Current fields stay null until
 * SetCurrentDialogues runs, so call it after adding dialogues.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace WELVAZA

{
    public class CharacterDialogueSet
    {
        public Character Character;
        /// <summary>
        /// The Current fields hold the last pick of SetCurrentDialogues and are null when no
        /// candidate of that type was satisfied.
        /// </summary>
        public CharacterDialogue CurrentChoice;
        public CharacterDialogue CurrentFlavor;
        public CharacterDialogue CurrentQuest;
        public List<CharacterDialogue> Choices;
        public List<CharacterDialogue> Flavors;
        public List<CharacterDialogue> Quests;

        public CharacterDialogueSet(Character character)
        {
            Character = character;
            Choices = new List<CharacterDialogue>();
            Flavors = new List<CharacterDialogue>();
            Quests = new List<CharacterDialogue>();
        }

        /// <summary>
        /// A dialogue whose type matches none of the three cases is not stored. Duplicates are
        /// kept, so a satisfied duplicate is more likely to be drawn in the random picks.
        /// </summary>
        public void Add(CharacterDialogue characterDialogue)
        {
            switch (characterDialogue.Type)
            {
                case CharacterDialogue.DialogueType.Choice:
                    Choices.Add(characterDialogue);
                    break;
                case CharacterDialogue.DialogueType.Flavor:
                    Flavors.Add(characterDialogue);
                    break;
                case CharacterDialogue.DialogueType.Quest:
                    Quests.Add(characterDialogue);
                    break;
            }
        }

        /// <summary>
        /// A non-null choice means the quest and flavor were both set when the choice was picked,
        /// so a null result means no flavor dialogue was picked either.
        /// </summary>
        public CharacterDialogue GetCurrentCharacterStartDialogue()
        {
            if (CurrentChoice != null)
            {
                return CurrentChoice;
            }

            if (CurrentQuest != null)
            {
                return CurrentQuest;
            }

            return CurrentFlavor;
        }

        /// <summary>
        /// Compares the tag with the enum member names case-insensitively, so "QUEST" or "quest"
        /// returns CurrentQuest. Any other tag returns null.
        /// </summary>
        public CharacterDialogue GetCurrentCharacterDialogueByTag(String tag)
        {
            if (CharacterDialogue.DialogueType.Choice.ToString().ToLower() == tag.ToLower())
            {
                return CurrentChoice;
            }

            if (CharacterDialogue.DialogueType.Quest.ToString().ToLower() == tag.ToLower())
            {
                return CurrentQuest;
            }

            if (CharacterDialogue.DialogueType.Flavor.ToString().ToLower() == tag.ToLower())
            {
                return CurrentFlavor;
            }

            return null;
        }

        public void SetCurrentDialogues()
        {
            // The order is needed because SetChoiceDialogue reads CurrentQuest and CurrentFlavor,
            // so both must be chosen before it runs.
            SetQuestDialogue();
            SetFlavorDialogue();
            SetChoiceDialogue();
        }
        
        private void SetQuestDialogue()
        {
            List<CharacterDialogue> possibleQuestDialogue = new List<CharacterDialogue>();
            // Because this starts at zero, a satisfied quest with a negative priority fails both
            // checks below and is never added.
            int highestPriority = 0; // check next quest with highest priority

            // find quests with highest priority
            foreach (CharacterDialogue questDialogue in Quests)
            {
                if (Utils.AreConditionsSatisfied(questDialogue))
                {
                    // A higher priority throws out earlier candidates. For satisfied priorities 1,
                    // 3, 2, 3, the list ends with the two priority-3 dialogues.
                    if (questDialogue.Quest.Priority > highestPriority)
                    {
                        possibleQuestDialogue.Clear();
                        highestPriority = questDialogue.Quest.Priority;
                    }

                    if (questDialogue.Quest.Priority == highestPriority)
                    {
                        possibleQuestDialogue.Add(questDialogue);
                    }
                }
            }

            // if no conditions are satisfied set quest dialogue on default
            if (possibleQuestDialogue.Count == 0)
            {
                // Resetting to null keeps the previous pick from lingering once no quest
                // qualifies.
                CurrentQuest = null;
                return;
            }

            // choose randomly at the end
            int randomIndex = UnityEngine.Random.Range(0, possibleQuestDialogue.Count);
            // Random.Range with int arguments excludes the upper bound, so the index stays inside
            // the list.
            CurrentQuest = possibleQuestDialogue[randomIndex];
        }
        
        private void SetChoiceDialogue()
        {
            // if character doesn't have a quest, they tell the player some interesting facts or instruction
            if (CurrentQuest == null || CurrentFlavor == null)
            {
                // A choice is offered only while the character currently has both a quest and a
                // flavor dialogue.
                CurrentChoice = null;
                return;
            }
            
            List<CharacterDialogue> possibleChoiceDialogue = new List<CharacterDialogue>();

            // find choice dialogue which has the satisfied variables
            foreach (CharacterDialogue choiceDialogue in Choices)
            {
                if (Utils.AreConditionsSatisfied(choiceDialogue))
                {
                    possibleChoiceDialogue.Add(choiceDialogue);
                }
            }

            // if no conditions are satisfied set choice dialogue on default
            if (possibleChoiceDialogue.Count == 0)
            {
                CurrentChoice = null;
                return;
            }

            // choose randomly at the end
            int randomIndex = UnityEngine.Random.Range(0, possibleChoiceDialogue.Count);
            // Every satisfied choice has an equal chance.
            CurrentChoice = possibleChoiceDialogue[randomIndex];
        }

        private void SetFlavorDialogue()
        {
            List<CharacterDialogue> possibleFlavorDialogue = new List<CharacterDialogue>();

            // add the ones whose conditions are satisfied (flavor dialogue has no priority)
            foreach (CharacterDialogue flavorDialogue in Flavors)
            {        
                // Flavor dialogues ignore priority, so each satisfied one is a candidate.
                if (Utils.AreConditionsSatisfied(flavorDialogue))
                {
                    possibleFlavorDialogue.Add(flavorDialogue);
                }
            }

            // if no conditions are satisfied set flavor dialogue on default
            // (this shouldn't happen, because every character should have some flavor dialogue)
            if (possibleFlavorDialogue.Count == 0)
            {
                // When no flavor dialogue is picked, GetCurrentCharacterStartDialogue returns
                // null.
                CurrentFlavor = null;
                return;
            }

            // choose randomly at the end
            int randomIndex = UnityEngine.Random.Range(0, possibleFlavorDialogue.Count);
            CurrentFlavor = possibleFlavorDialogue[randomIndex];
        }
    }
}

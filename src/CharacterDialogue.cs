using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// A dialogue a character can offer. Conditions decide whether it is available.
    /// </summary>
    [CreateAssetMenu(menuName = "WELVAZA/Dialogue/CharacterDialogue", order = 0)]
    public class CharacterDialogue : BaseCollectionItem
    {
        /// <summary>
        /// Flavor - Just makes the character say something
        /// Choice - Main dialogue loop
        /// Quest - Gives the player a quest
        /// </summary>
        public enum DialogueType { Choice, Flavor, Quest }

        public Character Character;
        public DialogueType Type;
        public string DialogueNode;
        public Quest Quest;
        public CharacterDialogueCondition[] Conditions;

        public string GetDialogueNode()
        {
            // Quest dialogues use the quest's own node. Without a quest they fall back to
            // DialogueNode.
            if (Type == DialogueType.Quest && Quest != null)
                return Quest.Dialogue;
            
            return DialogueNode;
        }
    }
}

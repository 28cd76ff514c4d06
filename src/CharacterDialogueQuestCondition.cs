/*
 * Holds when a quest's recorded amount in the player save matches the wanted state: positive for
 * completed, and zero or absent for not completed.
 */
using UnityEngine;
using WELVAZA;
using UnityEngine.Serialization;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Dialogue/CharacterDialogueQuestCondition")]
    public class CharacterDialogueQuestCondition : CharacterDialogueCondition
    {
        public Quest Quest;
        public bool QuestCompleted = false;
        private QuestCollection _questCollection;

        public override bool IsSatisfied()
        {
            if (_questCollection == null)
            {
                // Cached after the first lookup that finds it; it stays null and the lookup
                // repeats while no save is loaded.
                _questCollection = Utils.GetPlayerSaveManager()?.CurrentPlayerSave?.Quests;
            }

            if (_questCollection != null)
            {
                foreach (QuestValue value in _questCollection.QuestValues)
                {
                    if (value.Quest.Id == Quest.Id)
                    {
                        return QuestCompleted ? value.Amount > 0 : value.Amount == 0;
                    }
                }
            }

            // No save, or no entry for this quest, counts as not completed.
            if (!QuestCompleted)
            {
                return true;
            }
            return false;
        }
    }
}

using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Gates a transformation on whether a quest has been completed at least once, or has never
    /// been completed.
    /// </summary>
    [CreateAssetMenu(menuName = "WELVAZA/Collection/ItemTransformationConditions/QuestItemTransformationCondition", order = 0)]
    public class QuestItemTransformationCondition : BaseItemTransformationCondition
    {
        public bool QuestCompleted = true;
        public Quest Quest;
        public string QuestNotCompletedMessage = "Tehtävä tekemättä!";
        public string QuestCompletedMessage = "Tehtävä tehty!";

        public override string GetNotSatisfiedMessage()
        {
            // The message describes why the condition failed, so it is the opposite of the
            // required state.
            return QuestCompleted ? QuestNotCompletedMessage : QuestCompletedMessage;
        }

        public override bool IsSatisfied()
        {
            // Without a save manager or saved quest values, the condition fails whichever way
            // QuestCompleted is set.
            var playerSaveManager = Utils.GetPlayerSaveManager();

            if (playerSaveManager == null)
            {
                return false;
            }

            var questValues = playerSaveManager.CurrentPlayerSave?.Quests?.QuestValues;
            
            if (questValues == null)
            {
                return false;
            }

            
            // Check the quests list if the requested quest exists
            foreach (var questValue in questValues)
            {
                // Only the first matching entry decides the result. A quest with no entry counts
                // as never completed.
                if (questValue.Quest == Quest)
                {
                    // If the quest is required to be completed
                    if (QuestCompleted)
                    {
                        // Return true if the number of completions of the quest is 1 or higher
                        return questValue.Amount > 0;
                    }

                    // Return false if the number of completions of the quest is 1 or higher
                    return questValue.Amount == 0;
                }
            }

            // No entry means the quest has never been completed
            return !QuestCompleted;
        }
    }
}

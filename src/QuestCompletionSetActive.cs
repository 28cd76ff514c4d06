/*
 * Shows or hides a target object depending on whether listed quests have, or have not, been
 * completed in the current player save. It evaluates once on Start and again whenever the change
 * event for the quest collection arrives. After each evaluation it asks a CharacterDialogueStarter
 * on the target, if there is one, to reset its dialogue.
 */
using System;
using UnityEngine;

namespace WELVAZA
{
    public class QuestCompletionSetActive : MonoBehaviour
    {
        private QuestCollection _quests;

        public GameObject Target;
        [SerializeField]
        public QuestCompletionCondition[] Conditions;
        public bool ActiveIfConditionsMet;

        void Start()
        {
            var saveManager = Utils.GetPlayerSaveManager();

            _quests = saveManager?.CurrentPlayerSave?.Quests;

            SetActive();
        }

        public void OnCollectionChanged(string collectionId)
        {
            // Ignored while there is no quest collection, before Start or with no save.
            if (_quests != null && collectionId == _quests.Id)
            {
                SetActive();
            }
        }

        public void SetActive()
        {
            // A null array leaves the target untouched; an empty array counts as all conditions
            // met.
            if (Conditions == null)
                return;

            bool conditionsMet = true;
            foreach (var condition in Conditions)
            {
                // A quest counts as completed when any value in the collection refers to it,
                // whatever its amount.
                QuestValue currentQuestValue = null;
                // A null quest collection counts as no quest completed.
                if (_quests != null)
                foreach (var questValue in _quests.QuestValues)
                {
                    if (questValue.Quest == condition.Quest)
                    {
                        currentQuestValue = questValue;
                        break;
                    }
                }

                // The first failing condition ends the loop, since every condition must hold.
                if (condition.Completed && currentQuestValue == null)
                {
                    // quest not yet completed, set as inactive
                    conditionsMet = false;
                    break;
                }
                else if (!condition.Completed && currentQuestValue != null)
                {
                    // quest must not have been completed yet
                    conditionsMet = false;
                    break;
                }
            }

            // With the flag off the result is inverted: e.g. all conditions met hides the target.
            if (ActiveIfConditionsMet)
            {
                Target.SetActive(conditionsMet);
            }
            else
            {
                Target.SetActive(!conditionsMet);
            }

            // update NPC 
            var charaDialogueStarter = Target.GetComponent<CharacterDialogueStarter>();

            if (charaDialogueStarter != null)
            {
                charaDialogueStarter.RequestDialogueReset();
            }
        }

        [Serializable]
        public class QuestCompletionCondition
        {
            public Quest Quest;
            public bool Completed = true;
        }
    }
}

/*
 * Data asset for one task: its trials, items, type, settings and blocking comments. The Trial
 * property picks one of Trials at random on each read, and an empty array gives a fresh Trial.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/Task", order = 0)]
    public class Task : ScriptableObject
    {
        public string DisplayName = "";
        public Trial[] Trials;

        public TrialItem[] Items;

        public BaseTaskType TaskType;

        public TrialSettingValue[] Settings;

        public Trial Trial
        {
            get
            {
                if (Trials.Length == 0)
                {
                    return new Trial();
                }

                // Random.Range with ints excludes its upper bound, so every index from 0 to
                // Length-1 can be picked.
                return Trials[Random.Range(0, Trials.Length)];
            }
        }

        [System.Serializable]
        public struct BlockingComment
        {
            public BaseCommentCondition Condition;
            public string DialogueNode;
        }

        public BlockingComment[] BlockingComments;
    }
}

/*
 * Data asset for an ordered sequence of units, each marked as a dialogue or a world task and
 * carrying content prefabs, a background and score rewards, plus the sequence's music track and
 * display texts.
 */
using WELVAZA;
using UnityEngine;

namespace WELVAZA
{ 
    [System.Serializable]
    public class DialogueWorldTaskSequenceUnit
    {
        public enum SequenceType
        {
            Dialogue,
            WorldTask
        }
        public SequenceType Type;
        public string Dialogue;
        public Task WorldTask;
        public GameObject[] ContentPrefabs;
        public GameObject Background;
        /// <summary>
        /// Each reward is granted when the task's correct fraction reaches its threshold.
        /// </summary>
        public DialogueWorldTaskSequenceUnitReward[] Rewards;
    }
    
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/DialogueWorldTaskSequence", order = 0)]
    public class DialogueWorldTaskSequence : ScriptableObject
    {
        public DialogueWorldTaskSequenceUnit[] Sequence;
        [SerializeField]
        public MusicManager.Track MusicTrack;
        public string DisplayName = "";
        public string Description = "";
    }
}

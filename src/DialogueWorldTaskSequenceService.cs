/*
 * Defines the reward record, which pairs a threshold with an item transformation, and an abstract
 * asset that hands out sequences by tag. The random implementation ignores the tag.
 */
using WELVAZA;
using UnityEngine;

namespace WELVAZA
{ 
    [System.Serializable]
    public class DialogueWorldTaskSequenceUnitReward
    {
        /// <summary>
        /// Compared with WorldTaskPerformance.CorrectPercentage, a fraction from 0 to 1, so 0.5
        /// means half the first answers correct.
        /// </summary>
        public float RewardThreshold;
        public ItemTransformation RewardTransform;
    }

    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/DialogueWorldTaskServices/RandomSequenceService", order = 0)]
    public class RandomSequenceService : DialogueWorldTaskSequenceService
    {
        public DialogueWorldTaskSequence[] Sequences;

        public override DialogueWorldTaskSequence GetSequence(string tag)
        {
            if (Sequences == null || Sequences.Length == 0)
            {
                return null;
            }
            // The integer Random.Range excludes its upper bound, so every index from 0 to Length-1
            // can be picked, each with equal chance.
            return Sequences[Random.Range(0,Sequences.Length)];
        }
    }

    public abstract class DialogueWorldTaskSequenceService : ScriptableObject
    {
        public abstract DialogueWorldTaskSequence GetSequence(string tag);
    }
}

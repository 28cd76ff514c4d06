using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/NodeWeightCalculators/DefaultNodeWeightCalculator", order = 0)]
    public class DefaultNodeWeightCalculator : BaseAdaptationNodeWeightCalculator
    {
        [Range(0.0f, 1.0f)]
        public float MinProbability = 0.1f;

        [Range(0.0f, 1.0f)]
        public float MaxProbability = 0.6f;

        [Range(0.0f, 1.0f)]
        public float trialAmountAdjustmentWeight = 0.5f;

        /// <summary>
        /// Children with fewer correct answers weigh more, scaled by their share of trials. The
        /// result is mapped into Min..Max and then normalized to sum to 1.
        /// </summary>
        public override AdaptationNodeWeight[] CalculateChildWeights(AdaptationNodeState[] childNodeStates)
        {
            AdaptationNodeWeight[] weights = new AdaptationNodeWeight[childNodeStates.Length];
            
            // Get amount of answers is highest answers from childStates
            int highestAnswerAmount = 1;
            // AND get amountOfChosenTrials.
            float  amountOfChosenTrials = 0;
            
            for (int i = 0; i < childNodeStates.Length; i++)
            {
                // Uses correct answers, not all answers.
                highestAnswerAmount = childNodeStates[i].CorrectAnswerAmount > highestAnswerAmount ? childNodeStates[i].CorrectAnswerAmount : highestAnswerAmount;
                weights[i] = new AdaptationNodeWeight(childNodeStates[i]);
                amountOfChosenTrials += childNodeStates[i].TrialAmount;
            }
            
            // Then get the probability by dividing answerAmount with highest answer count. Sum all to 1 by dividing with total count.
            float weightTotal = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                // Get the answer amounts
                int answerAmount = weights[i].NodeState.CorrectAnswerAmount;

                // Get the trialCounts
                float trialCount = weights[i].NodeState.TrialAmount / amountOfChosenTrials;
        
                // Weigh by answers. The less the answers, the bigger the difference
                float randomizationWeight = 1 - (answerAmount / (highestAnswerAmount * 1.0f)) + trialCount * trialAmountAdjustmentWeight;
        
                // Weigh by trials. The less the trials, the lower the probability difference.
                randomizationWeight *= trialCount;
        
                // Clamp max min randomization
                randomizationWeight = randomizationWeight * (MaxProbability - MinProbability) + MinProbability;
        
                weights[i].Weight = randomizationWeight;
                weightTotal += randomizationWeight;
            }
            
            // Final pass for sum all to 1 by dividing with total count.
            for (int i = 0; i < weights.Length; i++)
            {
                // An empty array returns empty and never reaches this division.
                weights[i].Weight = weights[i].Weight / weightTotal;
            }

            return weights;
        }
    }
}

using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/ProgressValueCalculators/PercentageProgressValueCalculator", order = 0)]
    public class PercentageProgressValue : BaseAdaptationNodeProgressValueCalculator
    {
        // We can set this parameter as part of a calculator asset to control when a node can be closed.
        // For example, we can require 10 correct answers in order to close a node.
        public int AmountOfLatestAnswersCalculated = 10;
        /// <summary>
        /// At 0 the per-trial check is skipped.
        /// </summary>
        public int RequiredAmountOfCorrectsPerTrial = 0;
        
        /// <summary>
        /// Gives 0 until every gate passes. The value is then the share of first-try correct
        /// answers in the latest AmountOfLatestAnswersCalculated entries, for example 7 of 10 gives
        /// 0.7.
        /// </summary>
        public override float CalculateProgressValue(AdaptationNodeState nodeState)
        {
            // There might be a point that requires amount of corrects per TRIAL instead of amount of total corrects!
            if (RequiredAmountOfCorrectsPerTrial > 0 && nodeState.Node?.Content?.Task?.Trials != null)
            {
                // Check for corrects per trial.
                foreach (Trial trial in nodeState.Node.Content.Task.Trials)
                {
                    if (trial == null)
                    {
                        continue;
                    }
                    
                    var thisTrial = nodeState.TrialData[trial.Id];
                    if (thisTrial == null)
                    {
                        // A trial with no stored data is counted as having no correct answers, so
                        // it fails any requirement above 0.
                        thisTrial = new AdaptationTrialData(trial);
                    }
                    if (thisTrial.CorrectAnswerAmount < RequiredAmountOfCorrectsPerTrial)
                    {
                        return 0;
                    }
                }
            }
            
            // If we're not storing enough total answers as required, return 0.
            if (nodeState.AnswerAmount < AmountOfLatestAnswersCalculated)
            {
                return 0;
            }
            
            // Store as many answers as to calculate.
            if (nodeState.Node.StoreAmountOfLatestTrialPerformance < AmountOfLatestAnswersCalculated)
            {
                Debug.LogWarning($"Node {nodeState.Node.name} does not store enough answers for {name}. Returning percentage of all answers.");
                // Falls back to the share over all answers, for example 8 correct of 12 gives
                // about 0.667. Because of the check above, AnswerAmount is at least
                // AmountOfLatestAnswersCalculated here.
                return (nodeState.CorrectAnswerAmount * 1.0f) / (nodeState.AnswerAmount * 1.0f);
            }
            
            // If storage is right, then 
            if (nodeState.LatestTrialPerformances.Count < AmountOfLatestAnswersCalculated)
            {
                return 0;
            }

            float accumulatedCorrects = 0;
            for (int i = 0; i < AmountOfLatestAnswersCalculated; i++)
            {
                // Reads from index 0; which end holds the newest entries depends on how
                // LatestTrialPerformances is filled.
                if (nodeState.LatestTrialPerformances[i].FirstAnswerCorrect)
                {
                    accumulatedCorrects++;
                }
            }

            return accumulatedCorrects / (AmountOfLatestAnswersCalculated * 1.0f);
        }
    }
}

/*
 * Builds a TrialPerformance for the service's trial and fills in a simulated answer, through the
 * trial type's SimulatorAnswerService when one is set; otherwise the Correct item is input,
 * answered and ended, in that order.
 */
using System;

namespace WELVAZA
{
    public class TaskAnswerSimulator
    {
        public TrialPerformance Answer(TrialService trialService, bool correct)
        {
            TrialPerformance trialPerformance = new TrialPerformance(trialService.Trial);
            if (trialPerformance.Trial.TrialType.SimulatorAnswerService != null)
            {
                trialPerformance.Trial.TrialType.SimulatorAnswerService.AddAnswer(trialPerformance, correct);
            }
            else
            {
                // The correct flag is unused on this path.
                trialPerformance.OnTrialAnswerInput(trialPerformance.Trial, trialPerformance.Trial.Correct, new DateTime());
                trialPerformance.OnTrialAnswer(trialPerformance.Trial, new DateTime());
                trialPerformance.OnTrialEnd(trialPerformance.Trial, new DateTime());
            }
            
            return trialPerformance;
        }
    }
}

/*
 * Simulates one answer on a performance. A correct answer inputs the trial's Correct item, and an
 * incorrect one inputs a new empty TrialItem. It then completes the answer and ends the trial.
 */
using WELVAZA;
using UnityEngine;
[CreateAssetMenu(menuName = "WELVAZA/SimulatorAnswerServices/SingleItemEquivalence", order = 0)]
public class SingleItemEquivalenceSimulatorAnswerService : BaseSimulatorAnswerService
{
    public override TrialPerformance AddAnswer(TrialPerformance performance, bool correct)
    {
        if (correct)
        {
            performance.OnTrialAnswerInput(performance.Trial, performance.Trial.Correct);
        }
        else
        {
            TrialItem incorrect = ScriptableObject.CreateInstance(typeof(TrialItem)) as TrialItem;
            performance.OnTrialAnswerInput(performance.Trial, incorrect);
        }
        // The answer step must come after the input, so that the pending answer is completed and
        // graded before the end step records correctness.
        performance.OnTrialAnswer(performance.Trial);
        performance.OnTrialEnd(performance.Trial);
        
        return performance;
    }
}

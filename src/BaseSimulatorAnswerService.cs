/*
 * Base asset for services that record a simulated correct or incorrect answer on a
 * TrialPerformance.
 */
using WELVAZA;
using UnityEngine;

public abstract class BaseSimulatorAnswerService : ScriptableObject
{
    public abstract TrialPerformance AddAnswer(TrialPerformance performance, bool correct);
}

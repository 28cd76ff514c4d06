using UnityEngine; 

/// <summary>
/// Trial services provide WELVAZA_Task with Trials for trial events (start, answer).
/// Deriving classes may create trial services with different trial-picking algorithms (deterministic, random, etc).
/// </summary>
public abstract class TrialService : ScriptableObject
{
    /// <summary>
    /// Read again for each trial event; implementations may pick a different trial per read.
    /// </summary>
    public abstract WELVAZA.Trial Trial { get; }
    /// <summary>
    /// Called once a trial is done so stateful services can advance.
    /// </summary>
    public abstract void TrialComplete();
    /// <summary>
    /// This method is used to initialize the TrialService with reference to the task (if needed)
    /// </summary>
    /// <param name="task">Task using this service</param>
    public abstract void Init(WELVAZA.Task task);
}

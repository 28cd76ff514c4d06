using WELVAZA;
using UnityEngine;

/// <summary>
/// A trial service that selects trial randomly from the task's trial pool. 
/// </summary>
[CreateAssetMenu(menuName = "WELVAZA/TaskSystem/TrialService/RandomTrialService", order = 0)]
public class RandomTrialService : TrialService
{
    /// <summary>
    /// Reference to the task that this trial service is being used by.
    /// Used to get the trials.
    /// </summary>
    private WELVAZA.Task _task;
    /// <summary>
    /// Return random trial from task
    /// </summary>
    public override Trial Trial
    {
        // Picking is left to Task.Trial; throws if Init has not been called.
        get
        {
            return _task.Trial;
        }
    }

    /// <summary>
    /// Save reference to the task
    /// </summary>
    /// <param name="task">Task using this service</param>
    public override void Init(WELVAZA.Task task)
    {
        _task = task;
    }

    /// <summary>
    /// Delete reference to the task
    /// </summary>
    public void OnDisable()
    {
        _task = null;
    }

    /// <summary>
    /// Placeholder for trial completion function.
    /// For other trial services is used to help select next trial.
    /// </summary>
    public override void TrialComplete()
    {
        
    }
}

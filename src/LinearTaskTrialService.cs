/*
 * Steps through the task's trials in array order. Init resets the index, each TrialComplete moves
 * it forward, and Trial returns null once the index passes the last trial or when there is no
 * task.
 */
using WELVAZA;
using UnityEngine;

[CreateAssetMenu(menuName = "WELVAZA/TaskSystem/TrialService/LinearTaskTrialService", order = 0)]
public class LinearTaskTrialService : TrialService
{
    private int _currentTrialIndex;
    private WELVAZA.Task _task;
    public override Trial Trial
    {
        get
        {
            if (_task?.Trials != null && _currentTrialIndex < _task.Trials.Length)
            {
                return _task.Trials[_currentTrialIndex];
            }

            return null;
        }
    }

    public override void Init(WELVAZA.Task task)
    {
        _currentTrialIndex = 0;
        _task = task;
    }

    /// <summary>
    /// Clears the index and task when the asset is disabled, so they do not carry over into the
    /// next use.
    /// </summary>
    public void OnDisable()
    {
        _currentTrialIndex = 0;
        _task = null;
    }

    public override void TrialComplete()
    {
        _currentTrialIndex += 1;
    }
}

/*
 * Chooses uniformly at random among the enabled tasks and returns that task's own Trial.
 */
using System.Collections.Generic;
using WELVAZA;
using UnityEngine;

/// <summary>
/// Pairs a task with an inspector toggle that includes it in selection or leaves it out.
/// </summary>
[System.Serializable]
public class EnableableTask
{
    public Task   Task;
    public bool  Enabled = true;
}

[CreateAssetMenu(menuName = "WELVAZA/TaskSystem/TrialService/TaskSelectionRandomTrialService", order = 0)]
public class TaskSelectionRandomTrialService : TrialService
{
    public EnableableTask[] Tasks;
    public override Trial Trial
    {
        get
        {
            List<Task> validTasks = new List<Task>();
            foreach (EnableableTask task  in Tasks)
            {
                if (task.Enabled)
                {
                    validTasks.Add(task.Task);
                }
            }

            if (validTasks.Count == 0)
            {
                // With no enabled task, returns a new empty Trial instance instead of null.
                return ScriptableObject.CreateInstance<Trial>();
            }
            // The integer Range excludes its upper bound, so the index runs from 0 to Count - 1.
            int index = Random.Range(0, validTasks.Count);
            return validTasks[index].Trial;
        }
    }

    public override void Init(WELVAZA.Task task) 
    {
    }
    public override void TrialComplete() 
    {
    }
}

/*
 * Picks a random task and then that task's random trial, so each task is equally likely whatever
 * its trial count.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/TaskCollection", order = 0)]
    public class TaskCollection : ScriptableObject
    {
        public Task[] Tasks;
        public Trial Trial
        {
            get
            {
                if (Tasks.Length == 0)
                {
                    return new Trial();
                }

                return Tasks[Random.Range(0, Tasks.Length)].Trial;
            }
        }
    }
}

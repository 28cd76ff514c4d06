/*
 * Asset holding an energy value clamped to the range 0 to MaxEnergy, and a set of task collections
 * to draw trials from.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/TaskSystem/TaskSystem", order = 0)]
    public class TaskSystem : ScriptableObject
    {
        public float MaxEnergy = 10;
        public float CurrentEnergyAmount;

        public TaskCollection[] TaskCollections;

        public void EnergyChange(float change)
        {
            // A change that would overshoot a bound lands exactly on it: with MaxEnergy 10, 9 plus
            // 3 gives 10 and 1 minus 4 gives 0.
            if (CurrentEnergyAmount + change > MaxEnergy)
            {
                CurrentEnergyAmount = MaxEnergy;
                return;
            }

            if (CurrentEnergyAmount + change < 0f)
            {
                CurrentEnergyAmount = 0f;
                return;
            }

            CurrentEnergyAmount += change;
        }

        public Trial Trial
        {
            get
            {
                if (TaskCollections.Length == 0)
                {
                    return new Trial();
                }

                // Three random steps: a collection, then one of its tasks, then one of that task's
                // trials.
                return TaskCollections[Random.Range(0, TaskCollections.Length)].Trial;
            }
        }
    }
}

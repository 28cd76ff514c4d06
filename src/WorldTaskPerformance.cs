/*
 * Gathers the trial performances of one world task and derives totals from them. A trial counts as
 * correct only when its first answer was right.
 */
using WELVAZA;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class WorldTaskPerformance
    {
        public Task Task;
        public List<TrialPerformance> TrialPerformances = new List<TrialPerformance>();

        public WorldTaskPerformance(Task task)
        {
            Task = task;
        }

        public void AddPerformance(TrialPerformance perf)
        {
            TrialPerformances.Add(perf);
        }

        public int CorrectAmount
        {
            get
            {
                int ret = 0;
                foreach(TrialPerformance t in TrialPerformances)
                {
                    ret = t.FirstAnswerCorrect ? ret + 1 : ret;
                }
                return ret;
            }
        }

        public int AnswersAmount
        {
            get
            {
                return TrialPerformances.Count;
            }
        }

        public float CorrectPercentage
        {
            get
            {
                // Returns a fraction, not a percent: 3 correct of 4 gives 0.75. With no trials it
                // is 0/0 in floats, which is NaN.
                return ((float)CorrectAmount/(float)AnswersAmount);
            }
        }
    }
}

/*
 * Shows per-trial results as colored cells of a QuantityGrid. Init builds the trial list from a
 * task, either from its trials or from all their subtrials flattened in order, and gives the grid
 * one cell per trial. Answer events look up the trial's position and color its cell once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class TaskProgressBar : MonoBehaviour
    {
        private int _trialAmount = 10;

        public bool UseSubTrials = false;
        private Trial[] _trials;
        public Color CorrectColor = Color.green;
        /// <summary>
        /// Used for odd indices so neighbouring cells alternate shades; for example, a correct
        /// answer at index 3 uses DarkCorrectColor.
        /// </summary>
        public Color DarkCorrectColor = Color.green;
        public Color IncorrectColor = Color.red;
        public Color DarkIncorrectColor = Color.red;

        public QuantityGrid QuantityGrid;
        private int _trialIndex;

        /// <summary>
        /// One flag per trial; the first answer recorded for a trial fixes its color.
        /// </summary>
        private bool[] _colored;

        public void Init(Task task)
        {
            if (!UseSubTrials)
            {
                _trialAmount = task.Trials.Length;
                _trials = task.Trials;
            }
            else
            {
                List<Trial> trials = new List<Trial>();
                foreach (var trial in task.Trials)
                {
                    // Subtrials are appended trial by trial, so a subtrial's index is its position
                    // in this flattened order.
                    trials.AddRange(trial.SubTrials);
                }
                
                _trialAmount = trials.Count;
                _trials = trials.ToArray();
            }
            
            _colored = new bool[_trials.Length];

            Init(_trialAmount);
        }
        
        /// <summary>
        /// Finds the trial with == in the list built by Init(Task); trials not in the list are
        /// ignored.
        /// </summary>
        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            int index = -1;
            // Find index
            for (int i = 0; i < _trials.Length; i++)
            {
                if (_trials[i] == trial)
                {
                    index = i;
                    break;
                }
            }

            if (index < 0) return;
            
            Answer(correct, index);
        }

        /// <summary>
        /// Resets and sizes the grid only. Answer still relies on the _trials and _colored arrays
        /// set by Init(Task).
        /// </summary>
        public void Init(int amountOfTrials)
        {
            _trialIndex = 0;
            _trialAmount = amountOfTrials;
            QuantityGrid.Reset();
            QuantityGrid.Init(amountOfTrials, 1, 0);
        }

        /// <summary>
        /// Ignores a negative index and any index that is already colored.
        /// </summary>
        public void Answer(bool correct, int index=-1)
        {
            if(index<0 || _trialIndex >= _trials.Length) return;
            if (_colored[index]) return;
            
            Color c = correct ? CorrectColor : IncorrectColor;
            if (index % 2 != 0)
            {
                c = correct ? DarkCorrectColor : DarkIncorrectColor;
            }
            QuantityGrid.ColorCell(index, c, Color.white);
            _colored[index] = true;
        }
    }
}

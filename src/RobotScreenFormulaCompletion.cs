/*
 * Builds the formula screen's rows for the box task and highlights the one for the active
 * sub-trial. Init adds a labelled, prefilled row for each item not named in the trial content,
 * then a final row bound to the trial. InitSubTrial walks the rows in creation order to dim, mark
 * and focus them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class RobotScreenFormulaCompletion : MonoBehaviour, ITrialInitialized
    {
        #region Fields

        private List<GameObject> _inputs = new List<GameObject>();

        public GameObject PositionalInputPrefab;
        #endregion

        #region Gameplay

        public void Init(Trial trial)
        {
            foreach (var item in trial.Items) {
                if (!trial.Content.Contains(item.Content)) // if the content contains the item, we don't want an input field.
                {
                    _inputs.Add(Instantiate(PositionalInputPrefab, transform));
                    var input = _inputs[_inputs.Count-1].GetComponent<PositionalTrialInputContent>();
                    
                    // For example, an item with content 4 whose grouped children are 2 and 3 gets
                    // the label "4 = $" and the value 5.
                    string label = item.Content + " = $";
                    
                    int newInputValue = 0;
                    foreach (var groupedItem in item.Items)
                    {
                        // A grouped value that cannot be parsed adds 0.
                        int.TryParse(groupedItem.Content, out int itemValue);
                        newInputValue += itemValue;
                    }
                    
                    input.Init(label);
                    input.SetValue(newInputValue.ToString());
                }
            }

            _inputs.Add(Instantiate(PositionalInputPrefab, transform));
            
            // create new input, set to trial
            _inputs[_inputs.Count-1].GetComponent<PositionalTrialInputContent>().Init(trial);
        }

        public void InitSubTrial(Trial trial)
        {
            // Each row before the match is dimmed to 0.5 and marked correct. The match is set to
            // full opacity and raises its focus event, and later rows are left as they were. If
            // nothing matches, every row is dimmed and marked correct.
            foreach (var t in _inputs)
            {
                var p = t.GetComponent<PositionalTrialInputContent>();
                var cg = t.GetComponent<CanvasGroup>();
                cg.alpha = 0.5f;
                if (p?.Trial == trial)
                {
                    cg.alpha = 1f;
                    p.TrialContentInputFieldFocused.Raise(trial);
                    return;
                }
                
                p.SetCorrect();
            }
        }

        public void DeInit()
        {
            
        }
        #endregion
    }
}

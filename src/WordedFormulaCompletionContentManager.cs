/*
 * Forwards trial setup, answer input and teardown to a positional input component, and shows the
 * first trial item's content as text.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class WordedFormulaCompletionContentManager : MonoBehaviour, ITrialInitialized
    {
        public PositionalTrialInputContent PositionalInput;
        
        public TextMeshProUGUI Text;
        
        public void Init(Trial trial)
        {
            PositionalInput.Init(trial);
            
            // With no items the text is left as it was.
            if(trial.Items.Length > 0)
            {
                Text.text = trial.Items[0].Content;
            }
        }
        
        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            PositionalInput.OnTrialAnswerInputRegistered(trial, answer);
        }
        
        public void DeInit()
        {
            PositionalInput.DeInit();
        }
    }
}

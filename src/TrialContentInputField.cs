/*
 * One input slot inside trial content, bound to a trial. It shows answer input for that trial,
 * raises TrialContentInputFieldFocused with it when clicked, and shows its blinker only when the
 * focused trial is its own. A field set up through the string overload has no trial, so clicking
 * it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace WELVAZA
{
    public class TrialContentInputField : MonoBehaviour, ITrialInitialized
    {
        public Trial Trial;

        public GameEvent TrialContentInputFieldFocused;

        public TextMeshProUGUI InputText;
        public TextInputBlinker Blinker;

        public void Init(Trial trial)
        {
            Trial = trial;
            InputText.text = "";
        }

        public void Init(string text)
        {
            InputText.text = text;
        }

        public void DeInit()
        {
            InputText.text = "";
        }

        public void OnTrialAnswerInputRegistered(Trial trial, TrialAnswer answer)
        {
            // Answers for other trials, and null answers, leave the text unchanged.
            if (trial == Trial && answer != null)
            {
                InputText.text = answer.InputString;
            }
        }

        public void OnTrialContentInputFocused(Trial trial)
        {
            // When every field hears the same focus event, only the matching one keeps its blinker
            // on.
            if (trial == Trial)
            {
                Blinker.gameObject.SetActive(true);
            }
            else
            {
                Blinker.gameObject.SetActive(false);
            }
        }

        public void OnClick()
        {
            if(Trial == null)
            {
                return;
            }
            TrialContentInputFieldFocused.Raise(Trial, null, null, null);
        }
    }
}

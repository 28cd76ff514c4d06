/*
 * Button that, when clicked, raises a delete event carrying its trial and DeleteAmount, which
 * defaults to 1, as the second argument.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class DeleteTrialAnswerInputButton : MonoBehaviour, ITrialInitialized
    {
        public int DeleteAmount = 1;
        public GameEvent TrialAnswerInputDeleteEvent;
        protected Trial _trial;
        public Button Button;

        public virtual void Init(Trial trial)
        {
            _trial = trial;
        }

        public void OnClick()
        {
            TrialAnswerInputDeleteEvent.Raise(_trial, DeleteAmount, null, null);
        }

        public void Disable()
        {
            // Toggles the Button component itself rather than its interactable flag, as the other
            // buttons here do.
            Button.enabled = false;
        }

        public void Enable()
        {
            Button.enabled = true;
        }

        public void DeInit()
        {
            _trial = null;
        }
    }
}

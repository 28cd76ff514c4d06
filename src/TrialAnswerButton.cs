/*
 * Button that raises AnswerEvent with the trial given in Init. After DeInit the trial is null, so
 * a click raises the event with null. Enable and Disable switch its interactable flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class TrialAnswerButton : MonoBehaviour, ITrialInitialized
    {
        protected Trial _trial;
        public GameEvent AnswerEvent;
        public Button Button;

        public virtual void Init(Trial trial)
        {
            _trial = trial;
        }

        public void OnClick()
        {
            AnswerEvent.Raise(_trial, null, null, null);
        }

        public void Disable()
        {
            Button.interactable = false;
        }

        public void Enable()
        {
            Button.interactable = true;
        }

        public void DeInit()
        {
            _trial = null;
        }
    }
}

/*
 * Answer button that shows one trial item's text and, when clicked, raises AnswerInputEvent with
 * its trial and item; the input manager enables it, disables it and may swap that event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MQSiItemButton : MonoBehaviour, IItemButton
    {
        [SerializeField]
        protected TrialItem _item;
        public TrialItem Item => _item;
        protected Trial _trial;
        
        //For UI
        public TextMeshProUGUI TextElement;

        public GameEvent AnswerInputEvent;
        
        public Button Button;

        public virtual void Init(TrialItem item, Trial trial)
        {
            _item = item;
            _trial = trial;
            TextElement.text = item.Content;
        }

        /// <summary>
        /// Raises whichever event is assigned at click time, so a replacement set by ForceCorrect
        /// applies to the next click.
        /// </summary>
        public void OnClick()
        {
            AnswerInputEvent.Raise(_trial, _item);
        }

        public void Disable()
        {
            // Switching off the Button component stops it from handling clicks while the object
            // stays visible.
            Button.enabled = false;
        }

        public void Enable()
        {
            Button.enabled = true;
        }
        
        GameObject IItemButton.gameObject => gameObject;
        Transform IItemButton.transform => transform;
    }
}

/*
 * Answer button that shows the item content and raises AnswerInputEvent with its trial and item
 * when clicked. Enable and Disable only toggle the Button component. The event is a public field,
 * so ForceCorrect can swap it at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class WordedChoicePhoneTrialTypeItemButton : MonoBehaviour, IItemButton
    {
        [SerializeField]
        protected TrialItem _item;
        protected Trial _trial;

        GameObject IItemButton.gameObject => this.gameObject;
        Transform IItemButton.transform => this.transform;
        public TMPro.TextMeshProUGUI TextElement;
        public TrialItem Item => _item;
        /// <summary>
        /// Replaceable at runtime; OnClick raises whichever event is assigned at click time.
        /// </summary>
        public GameEvent AnswerInputEvent;
        public Button Button;

        public virtual void Init(TrialItem item, Trial trial)
        {
            _item = item;
            _trial = trial;
            TextElement.text = item.Content;
        }

        // Event function that is triggered via button script on the prefab
        // Assigned via prefab
        public void OnClick()
        {
            AnswerInputEvent.Raise(_trial, _item);
        }

        public void Disable()
        {
            Button.enabled = false;
        }

        public void Enable()
        {
            Button.enabled = true;
        }
    }
}

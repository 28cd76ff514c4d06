/*
 * Answer button that shows its item's content as text and, when clicked, raises AnswerInputEvent
 * with the stored trial and item. Enable and Disable only toggle the Button component, and the
 * explicit interface members give IItemButton this object's gameObject and transform.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MSSiItemButton : MonoBehaviour, IItemButton
    {
        [SerializeField] protected TrialItem _item;
        protected Trial _trial;
        public TextMeshProUGUI TextElement;
        public GameEvent AnswerInputEvent;
        public Button Button;

        public TrialItem Item => _item;

        public virtual void Init(TrialItem item, Trial trial)
        {
            _item = item;
            _trial = trial;
            TextElement.text = item.Content;
        }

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

        GameObject IItemButton.gameObject => gameObject;
        Transform IItemButton.transform => transform;
    }
}

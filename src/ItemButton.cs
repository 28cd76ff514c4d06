/*
 * Button for one trial item. Init stores the item and the trial and shows the item's content as
 * text; a click raises AnswerInputEvent with both so listeners can take that item as answer input.
 * SetTrial can swap the trial on its own. The explicit IItemButton members return this component's
 * own gameObject and transform.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace WELVAZA
{
    public class ItemButton : MonoBehaviour, IItemButton
    {
        /// <summary>
        /// Serialized so an item can also be set in the inspector; Init replaces it.
        /// </summary>
        [SerializeField]
        protected TrialItem _item;
        public TrialItem Item
        {
            get { return _item; }
        }
        protected Trial _trial;             // needed for multiple trial configurations

        public TextMeshProUGUI TextElement;
        public GameEvent AnswerInputEvent;
        public Button Button;

        public void SetTrial(Trial trial)
        {
            _trial = trial;
        }

        public virtual void Init(TrialItem item, Trial trial)
        {
            _item = item;

            _trial = trial;

            if(TextElement != null)
            {
                TextElement.text = item.Content;
            }
        }

        public void OnClick()
        {
            // A click before Init, or with no item, only logs an error and raises nothing.
            if(_trial == null || _item == null)
            {
                Debug.LogError("ItemButton incorrectly initialized! Either trial or item is null! Aborting.");
                return;
            }

            AnswerInputEvent.Raise(_trial, _item, null, null);
        }

        public void Disable()
        {
            // Uses the interactable flag, so the button also switches to its disabled look.
            Button.interactable = false;
        }

        public void Enable()
        {
            Button.interactable = true;
        }

        GameObject IItemButton.gameObject
        {
            get
            {
                return gameObject;
            }
        }
        Transform IItemButton.transform
        {
            get
            {
                return transform;
            }
        }
    }
}

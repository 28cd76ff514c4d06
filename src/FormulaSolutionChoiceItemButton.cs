/*
 * Button for one trial item. It shows the item's content as text and, when clicked, raises its
 * answer event with the stored trial and item. Enable and Disable switch only the Button
 * component.
 */
using DG.Tweening;
using WELVAZA;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace WELVAZA
{
    public class FormulaSolutionChoiceItemButton : MonoBehaviour, IItemButton
    {
        // somewhat redundant but for the sake of convenience just define a dedicated set of fields
        [SerializeField]
        protected TrialItem _item;
        protected Trial _trial;
        public TrialItem Item => _item;
        public TextMeshProUGUI TextElement;
        public GameEvent AnswerInputEvent;
        public Button Button;
        public virtual void Init(TrialItem item, Trial trial)
        {
            _item = item;
            _trial = trial;
            // The label is the item's content string.
            TextElement.text = item.Content;
        }

        public void OnClick()
        {
            // Passes the stored trial and item; the last two arguments are null.
            AnswerInputEvent.Raise(_trial, _item, null, null);
        }

        public void Disable()
        {
            // Only the Button component is switched off; the object stays visible and can still be
            // scaled.
            this.Button.enabled = false;
        }

        public void Enable()
        {
            this.Button.enabled = true;
        }

        /// <summary>
        /// Explicit members give the input manager the object and transform through IItemButton.
        /// </summary>
        GameObject IItemButton.gameObject => this.gameObject;

        Transform IItemButton.transform => this.transform;
    }
}

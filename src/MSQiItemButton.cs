/*
 * Answer button whose face is a MultiplicationQuantityGridLayout built from the item's sub-items
 * rather than from text; a click raises AnswerInputEvent with the stored trial and item.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MSQiItemButton : MonoBehaviour, IItemButton
    {
        [SerializeField]
        protected TrialItem _item;
        public TrialItem Item => _item;
        protected Trial _trial;

        public GameEvent AnswerInputEvent;

        public Button Button;

        public MultiplicationQuantityGridLayout QuantityGrid;
        
        public virtual void Init(TrialItem item, Trial trial)
        {
            _item = item;
            _trial = trial;
            // The grid receives the item's sub-items, not the item itself.
            QuantityGrid.Init(item.Items);
        }

        public void OnClick()
        {
            // Uses the event assigned at click time, which ForceCorrect in MSQiInputManager may
            // have replaced.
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

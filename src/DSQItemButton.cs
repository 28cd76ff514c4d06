/*
 * Button for one trial item. It draws the item's sub-items in a division quantity grid and, when
 * clicked, raises its answer event with the stored trial and item. Enable and Disable switch only
 * the Button component.
 */
using DG.Tweening;
using WELVAZA;
using UnityEngine;
using UnityEngine.UI;
namespace WELVAZA
{
    public class DSQItemButton : MonoBehaviour, IItemButton
    {
        // somewhat redundant but for the sake of convenience just define a dedicated set of fields
        [SerializeField]
        protected TrialItem _item;
        protected Trial _trial;
        public TrialItem Item => _item;
        public DivisionQuantityGridLayout QuantityGrid;
        public GameEvent AnswerInputEvent;
        public Button Button;
        public virtual void Init(TrialItem item, Trial trial)
        {
            // Keeps the item and trial so that OnClick can pass them on later.
            _item = item;
            _trial = trial;
            // init quantity layout
            QuantityGrid.Init(item.Items);
        }

        public void OnClick()
        {
            // The input manager's ForceCorrect can replace AnswerInputEvent, so the event raised
            // here may change after Init.
            AnswerInputEvent.Raise(_trial, _item, null, null);
        }

        public void Disable()
        {
            // Only the Button component is switched off; the object stays visible and can still be
            // tweened.
            this.Button.enabled = false;
        }

        public void Enable()
        {
            this.Button.enabled = true;
        }


        /// <summary>
        /// Explicit interface members give the input manager the object and transform through
        /// IItemButton.
        /// </summary>
        GameObject IItemButton.gameObject => this.gameObject;
        Transform IItemButton.transform => this.transform;
    }
}

/*
 * Answer button whose face lists its item's sub-items. Init instantiates one prefab per sub-item
 * under SplusLayout, writes its text, and once all children exist has the layout's
 * GridPercentageScaler recalculate. A click raises AnswerInputEvent with the stored trial and
 * item, and Enable and Disable toggle only the Button component.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MSSplusItemButton : MonoBehaviour, IItemButton
    {
        [SerializeField] protected TrialItem _item;
        protected Trial _trial;
        public GameEvent AnswerInputEvent;
        public Button Button;
        public Transform SplusLayout;
        public GameObject SplusItemPrefab;

        public TrialItem Item => _item;

        /// <summary>
        /// Keeps the spawned sub-item objects so DeInit can destroy them; Init appends without
        /// clearing, so a reused button needs DeInit first.
        /// </summary>
        private List<GameObject> _sPlusItems = new List<GameObject>();

        public virtual void Init(TrialItem item, Trial trial)
        {
            _item = item;
            _trial = trial;
            
            // Instantiate Each S+ Item
            foreach (var i in item.Items)
            {
                GameObject splusItemGameObject = Instantiate(SplusItemPrefab, SplusLayout);
                _sPlusItems.Add(splusItemGameObject);
                splusItemGameObject.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = i.Content;
            }

            // Runs after the loop so the scaler sees every sub-item child.
            SplusLayout.GetComponent<GridPercentageScaler>().NullCheckAndSetValues();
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

        public void DeInit()
        {
            // Kill the Item Button Animations
            transform.DOKill();
            
            // Destroy each S+ Item
            foreach (var sPlusItem in _sPlusItems)
            {
                Destroy(sPlusItem);
            }
            _sPlusItems.Clear();
        }

        GameObject IItemButton.gameObject => gameObject;
        Transform IItemButton.transform => transform;
    }
}

/*
 * Fills SplusLayout with one prefab instance per sub-item of the trial's correct item. Each
 * instance's first TextMeshProUGUI child gets that sub-item's content, and the instances are kept
 * in _sPlusItems.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class MSplusSContentManager : MonoBehaviour, ITrialInitialized
    {
        [SerializeField]
        private List<GameObject> _sPlusItems = new List<GameObject>();
        
        public Transform SplusLayout;
        public GameObject SplusItemPrefab;

        public void Init(Trial trial)
        {
            foreach (var item in trial.Correct.Items)
            {
                var itemObject = Instantiate(SplusItemPrefab, SplusLayout);
                _sPlusItems.Add(itemObject);
                itemObject.GetComponentInChildren<TextMeshProUGUI>().text = item.Content;
            }

            // Runs once, after every instance exists; SplusLayout needs a GridPercentageScaler
            // component.
            SplusLayout.GetComponent<GridPercentageScaler>().NullCheckAndSetValues();

        }

        public void DeInit()
        {
        }
    }
}

/*
 * Shows one row of multiplicand objects. Init instantiates multiplicandMax copies under
 * MultiplicandRoot and records the prefab width. OnValuesChange then activates or deactivates
 * objects in list order until exactly multiplicand of them are active, and resizes the row to
 * match. Init must run first, since the list and the width are set only there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MultiplierBox : MonoBehaviour
    {
        public GameObject MultiplicandPrefab;
        /// <summary>
        /// Set in Init so that SetWidth does not re-read the prefab on every change; it stays 0
        /// until Init runs, which makes every computed width 0.
        /// </summary>
        private float prefabWidth;

        public Transform MultiplicandRoot;
        
        private List<GameObject> _multiplicandObjects;
        
        public RectTransform Parent;

        public void Init(int multiplierMax, int multiplicandMax)
        {
            prefabWidth = MultiplicandPrefab.GetComponent<RectTransform>().rect.width;
            _multiplicandObjects = new List<GameObject>();
            for (var i = 0; i < multiplicandMax; i++)
            {
                _multiplicandObjects.Add(Instantiate(MultiplicandPrefab, MultiplicandRoot));                
            }            
        }
        
        public void OnValuesChange(int multiplier, int multiplicand)
        {
            var activeObjects = 0;
            foreach (var multiplicandObj in _multiplicandObjects)
            {
                if (multiplicandObj.activeSelf)
                    activeObjects++;
            }

            // Uses the same scheme as MultiplicationObjectLine: with 5 active and multiplicand 2,
            // the first three active objects in list order are deactivated.
            if (multiplicand > activeObjects)
            {
                var change = multiplicand - activeObjects;
                var counter = 0;
                foreach (var multiplicandObj in _multiplicandObjects)
                {
                    if (!multiplicandObj.activeSelf)
                    {
                        multiplicandObj.SetActive(true);
                        counter++;
                    }
                    if (counter == change)
                        break;
                }
                
            }
            else if (multiplicand < activeObjects)
            {
                var change = activeObjects - multiplicand;
                var counter = 0;
                foreach (var multiplicandObj in _multiplicandObjects)
                {
                    if (multiplicandObj.activeSelf)
                    {
                        multiplicandObj.SetActive(false);
                        counter++;
                    }
                    if (counter == change)
                        break;
                }
            }

            // The row is resized on every call, even when no object changed state.
            SetWidth(multiplicand);
        }

        public void SetWidth(int multiplicand)
        {
            var containerRect = GetComponent<RectTransform>();
            if (containerRect == null)
                return;
            var rect = containerRect.rect;
            // The width is prefabWidth times the multiplicand, for example 40 × 3 = 120, with no
            // added padding, and the current height is kept.
            containerRect.sizeDelta = new Vector2(prefabWidth* multiplicand, rect.height);
        }
    }
}

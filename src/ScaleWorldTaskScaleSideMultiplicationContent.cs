/*
 * Keeps a stack of box objects under BoxRoot at a requested count, all labeled with the same text;
 * the content manager uses it to show x boxes of weight y on a pan. UpdateBoxes removes boxes from
 * the front until the count fits, creates new ones up to the count, then relabels every box, so a
 * count of zero empties the stack.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class ScaleWorldTaskScaleSideMultiplicationContent : MonoBehaviour
    {
        public Transform BoxRoot;
        public GameObject BoxPrefab;
        private List<ScaleWorldTaskBox> _boxes = new List<ScaleWorldTaskBox>();
        public void UpdateBoxes(int boxAmount, string boxText)
        {
            while (_boxes.Count > boxAmount)
            {
                var box = _boxes[0];
                _boxes.Remove(box);
                Destroy(box.gameObject);
            }

            while (_boxes.Count < boxAmount)
            {
                var instance = Instantiate(BoxPrefab, BoxRoot);
                var box = instance.GetComponent<ScaleWorldTaskBox>();
                _boxes.Add(box);
            }

            foreach (var box in _boxes)
            {
                box.UpdateLabel(boxText);
            }
        }
    }
}

/*
 * Spawns tape pieces under this object at random horizontal positions with random heights, and
 * keeps them so Reset can destroy them all. SetTapeSize only changes the sizes used by later
 * CreateTapes calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class BoxTapeGenerator : MonoBehaviour
    {
        private List<GameObject> _tapes = new List<GameObject>();
        
        public GameObject TapePrefab;
        public float MinTapeHeight = 50f;
        public float MaxTapeHeight = 200f;
        public float TapeWidth = 10f;

        public void SetTapeSize(float minHeight, float maxHeight, float tapeWidth)
        {
            MinTapeHeight = minHeight;
            MaxTapeHeight = maxHeight;
            TapeWidth = tapeWidth;
        }

        public void CreateTapes(int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                var tape = Instantiate(TapePrefab, transform);

                var backgroundRect = GetComponent<RectTransform>();
                
                var tapeRect = tape.GetComponent<RectTransform>();
                // Float Random.Range includes both ends, so heights fall in
                // MinTapeHeight..MaxTapeHeight. The x position spans this rect's width around its
                // anchor, for example -150..150 for a width of 300.
                var height = Random.Range(MinTapeHeight, MaxTapeHeight);
                tapeRect.anchoredPosition =
                    new Vector2(
                        Random.Range(-backgroundRect.rect.width/2f, backgroundRect.rect.width / 2f), 
                        0f);
                tapeRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
                tapeRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, TapeWidth);
                
                _tapes.Add(tape);
            }
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, but the list is emptied at once, so a
        /// later CreateTapes starts a fresh set.
        /// </summary>
        public void Reset()
        {
            foreach (var tape in _tapes)
            {
                Destroy(tape);
            }

            _tapes.Clear();
        }
    }
}

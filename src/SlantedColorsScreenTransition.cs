/*
 * Covers this RectTransform with a row of slanted rect prefabs that scale in one after another and
 * then raises TransitionFilledEvent. Clearing shrinks them in the same order, then raises
 * TransitionClearedEvent. Shown objects live in _displayedObjects and hidden ones in _objectPool,
 * so repeated fill and clear cycles reuse instances instead of instantiating new ones.
 * FillTransitionInstant builds the same layout at full scale, without animation or event.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class SlantedColorsScreenTransition : BaseScreenTransition
    {
        /// <summary>
        /// Hidden rects ready for reuse; fills take from the front, and a clear returns every
        /// displayed rect here.
        /// </summary>
        private List<GameObject> _objectPool = new List<GameObject>();
        private List<GameObject> _displayedObjects = new List<GameObject>();
        public GameEvent TransitionFilledEvent;
        public GameEvent TransitionClearedEvent;
        public GameObject SlantedRectPrefab;
        public Color[] Colors;

        public float ObjectSpacing = 100f;
        public float TransitionObjectAppearTime = 0.25f;
        public float TransitionObjectInterval = 0.25f;
        public float TransitionTime = 1f;

        public override void FillTransition()
        {
            StartCoroutine(FillTransitionRoutine());    
        }

        public void FillTransitionInstant()
        {
            float width = this.GetComponent<RectTransform>().rect.width;
            // Example: width 800 with spacing 100 gives ceil(8)*2 = 16 rects at x = -800, -700 …
            // 700, a row twice the width.
            int amountOfObjects = Mathf.CeilToInt(width / ObjectSpacing) * 2;
            float currectX = -(width * 2) / 2f;
            for (int i = 0; i < amountOfObjects; i++)
            {
                GameObject g;
                if (_objectPool.Count == 0)
                {
                    // A new instance is added to the pool so that the shared Remove below treats
                    // both branches alike.
                    g = Instantiate(SlantedRectPrefab, transform);
                    _objectPool.Add(g);
                }
                else
                {
                    g = _objectPool[0];
                }
                _objectPool.Remove(g);
                g.GetComponent<RectTransform>().localPosition = new Vector2(currectX, 0f);
                g.transform.localScale = Vector3.one;
                _displayedObjects.Add(g);
                if (Colors != null && Colors.Length > 0)
                {
                    // Colors cycle by index; with three colors the rects get 0, 1, 2, 0, 1 …
                    g.GetComponent<UnityEngine.UI.Image>().color = Colors[i % Colors.Length];
                }
                currectX += ObjectSpacing;
            }
        }

        public override IEnumerator FillTransitionRoutine()
        {
            float width = this.GetComponent<RectTransform>().rect.width;
            int amountOfObjects = Mathf.CeilToInt(width / ObjectSpacing) * 2;
            float currectX = -(width * 2) / 2f;
            for (int i = 0; i < amountOfObjects; i++)
            {
                GameObject g;
                if (_objectPool.Count == 0)
                {
                    g = Instantiate(SlantedRectPrefab, transform);
                    _objectPool.Add(g);
                }
                else
                {
                    g = _objectPool[0];
                }
                _objectPool.Remove(g);
                g.GetComponent<RectTransform>().localPosition = new Vector2(currectX, 0f);
                // Starts flat on Y so the DOScale grows it vertically into view.
                g.transform.localScale = new Vector3(1f, 0f, 1f);
                g.transform.DOScale(Vector3.one, TransitionObjectAppearTime).SetEase(Ease.InOutQuad);
                _displayedObjects.Add(g);
                if (Colors != null && Colors.Length > 0)
                {
                    g.GetComponent<UnityEngine.UI.Image>().color = Colors[i % Colors.Length];
                }
                currectX += ObjectSpacing;
                // Rects start TransitionObjectInterval apart, so a fill takes about count ×
                // interval plus one appear time.
                yield return new WaitForSeconds(TransitionObjectInterval);
            }
            // Waits for the last rect's grow tween before reporting the screen as covered.
            yield return new WaitForSeconds(TransitionObjectAppearTime);
            if(TransitionFilledEvent != null)
            {
                TransitionFilledEvent.Raise();
            }
        }

        public override void ClearTransition()
        {
            StartCoroutine(ClearTransitionRoutine());
        }

        public override IEnumerator ClearTransitionRoutine()
        {
            for (int i = 0; i < _displayedObjects.Count; i++)
            {
                // Shrinks rects in the order they were shown, one interval apart.
                _displayedObjects[i].transform.DOScale(new Vector3(1f, 0f, 1f), TransitionObjectAppearTime).SetEase(Ease.InOutQuad);
                yield return new WaitForSeconds(TransitionObjectInterval);
            }
            // Rects return to the pool only after the last shrink has had time to finish.
            yield return new WaitForSeconds(TransitionObjectAppearTime);
            for (int i = 0; i < _displayedObjects.Count; i++)
            {
                GameObject g = _displayedObjects[i];
                _objectPool.Add(g);
            }
            _displayedObjects.Clear();
            if (TransitionClearedEvent != null)
            {
                TransitionClearedEvent.Raise();
            }
        }
    }
}

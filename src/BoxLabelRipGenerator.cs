/*
 * Spawns rip prefab instances along one edge of its own RectTransform and tracks them so they can
 * later be resized or destroyed. Horizontal chooses a top/bottom edge or a left/right edge, and
 * TopOrRight picks which of the two. Each rip goes to a random point along that edge with a random
 * uniform scale and a fixed rotation. BoxLabel drives the calls in the order ResetRips,
 * CreateRips, ScaleRips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class BoxLabelRipGenerator : MonoBehaviour
    {
        public GameObject RipPrefab;
        /// <summary>
        /// Bounds for the random uniform local scale given to each rip.
        /// </summary>
        public float MaxRipScale = 1.5f;
        public float MinRipScale = .5f;

        public bool Horizontal = true;
        public bool TopOrRight = true;
        public float Rotation = 0;

        /// <summary>
        /// Every rip instantiated by CreateRips since the last ResetRips.
        /// </summary>
        private List<GameObject> _rips = new List<GameObject>();

        /// <summary>
        /// Sets the size along a single axis only. The axis comes from the caller's flag, not from
        /// the Horizontal field.
        /// </summary>
        public void ScaleRips(bool horizontal, float amount)
        {
            if (horizontal)
            {
                foreach (var go in _rips)
                {
                    go.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, amount);
                }
            }
            else
            {
                foreach (var go in _rips)
                {
                    go.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, amount);
                }
            }
        }

        /// <summary>
        /// Rips added over several calls accumulate until ResetRips. For a 200x40 parent with
        /// Horizontal and TopOrRight set, x is random in [-100, 100] and y is 20.
        /// </summary>
        public void CreateRips(int amount)
        {
            for (int i=0; i < amount; i++)
            {
                GameObject go = GameObject.Instantiate(RipPrefab, transform);
                RectTransform parentTransform = GetComponent<RectTransform>();
                RectTransform childTransform = go.GetComponent<RectTransform>();
                if (Horizontal)
                {
                    childTransform.anchoredPosition = new Vector2(
                        UnityEngine.Random.Range(-parentTransform.rect.width / 2, parentTransform.rect.width / 2),
                        (parentTransform.rect.height / 2) * (TopOrRight ? 1 : -1));
                }
                else
                {
                    // The vertical case uses width for the x offset.
                    childTransform.anchoredPosition = new Vector2(
                        (parentTransform.rect.width / 2) * (TopOrRight ? 1 : -1),
                            UnityEngine.Random.Range(-parentTransform.rect.height / 2, parentTransform.rect.height / 2));
                }
                // eulerAngles is world rotation, so each rip's angle is Rotation degrees no matter
                // how the label is tilted.
                childTransform.eulerAngles = Vector3.forward * Rotation;
                float size = UnityEngine.Random.Range(MinRipScale, MaxRipScale);
                go.transform.localScale = Vector3.one * size;
                _rips.Add(go);
            }
        }

        /// <summary>
        /// Maps a random float to -1 or 1; an exact 0 counts as positive and gives 1.
        /// </summary>
        public float RandomSign()
        {
            float r = UnityEngine.Random.Range(-1f, 1f);
            if (r < 0)
            {
                r = -1;
            }
            else
            {
                r = 1;
            }

            return r;
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so the list is cleared now to stop
        /// ScaleRips from touching rips that are being destroyed.
        /// </summary>
        public void ResetRips()
        {
            foreach (var rip in _rips)
            {
                Destroy(rip);
            }
            
            _rips.Clear();
        }
    }
}

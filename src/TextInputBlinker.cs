/*
 * Shows a blinking caret beside centred text. A coroutine turns the image off and on, each phase
 * lasting half of BlinkDuration, and Update keeps this object just past the right edge of the
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class TextInputBlinker : MonoBehaviour
    {
        public TextMeshProUGUI TextElement;
        public Image Blinker;
        public float BlinkDuration = 0.25f;
        public float Margin = 2f;
        private Vector3 _position = Vector2.zero;

        void OnEnable()
        {
            TextElement.ForceMeshUpdate();
            StartCoroutine(Blink());
        }

        IEnumerator Blink()
        {
            yield return new WaitForSeconds(BlinkDuration / 2);
            Blinker.enabled = false;
            yield return new WaitForSeconds(BlinkDuration / 2);
            Blinker.enabled = true;
            // Starts a fresh coroutine each cycle instead of looping; disabling the object stops
            // the chain, and OnEnable starts it again.
            StartCoroutine(Blink());
        }

        void Update()
        {
            // Text 100 units wide with a margin of 2 puts the caret at x 52; empty text puts it at
            // 0.
            _position.x = TextElement.textBounds.size.x > 0.001f ? TextElement.textBounds.size.x / 2f + Margin : 0;
            GetComponent<RectTransform>().anchoredPosition = _position;
        }
    }
}

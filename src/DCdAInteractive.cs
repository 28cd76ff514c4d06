/*
 * Cycles a label through a list of texts, advancing one entry on each click.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class DCdAInteractive : MonoBehaviour
    {
        public TextMeshProUGUI Label;

        private int _index = 0;

        public string[] Texts;

        private void Start()
        {
            Label.text = Texts[_index];
        }

        public void OnClick()
        {
            // Wraps around: with three texts, index 2 goes back to 0.
            _index = (_index + 1) % Texts.Length;
            Label.text = Texts[_index];
        }
    }
}

/*
 * Text input field whose text is cleared on Init and DeInit and set through SetText. Its blinking
 * cursor object is shown or hidden with focus and starts shown after Init.
 */
using UnityEngine;
using TMPro;

namespace WELVAZA
{
    public class ContentInputField : MonoBehaviour
    {
        public TextMeshProUGUI InputText;
        public TextInputBlinker Blinker;

        public void Init()
        {
            InputText.text = "";
            OnContentInputFocused(true);
        }

        public void DeInit()
        {
            InputText.text = "";
        }

        public void SetText(string text)
        {
            InputText.text = text;
        }

        public void OnContentInputFocused(bool focused)
        {
            // The blinker's active state follows the focused flag directly.
            if (focused)
            {
                Blinker.gameObject.SetActive(true);
            }
            else
            {
                Blinker.gameObject.SetActive(false);
            }
        }

        public void OnClick()
        {
        }
    }
}

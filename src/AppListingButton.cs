/*
 * Shows one phone app as a listing button. Init copies the app's icon, name and two accent colours
 * into the UI, and a click raises the open-page event with the app and its start page.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class AppListingButton : MonoBehaviour
    {
        public GameEvent OpenPhoneAppPageEvent;

        public PhoneApp App;
        public Image IconImage;
        public Image ButtonImage;
        public Image ButtonBackgroundImage;
        public TextMeshProUGUI AppNameText;

        public void Init(PhoneApp app)
        {
            App = app;
            IconImage.sprite = App.Icon;
            ButtonImage.color = App.AccentColor;
            ButtonBackgroundImage.color = App.DarkAccentColor;
            AppNameText.text = App.Name;
        }

        public void OnClick()
        {
            // Before Init has run there is no app to open, so a click does nothing.
            if (App == null) return;
            OpenPhoneAppPageEvent.Raise(App, App.StartPage);
        }
    }
}

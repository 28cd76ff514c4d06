/*
 * A button for one phone app page. Init remembers the page and labels the button with its display
 * name, or with the page's name when that is empty. A click raises the open-page event with the
 * page's app and the page itself.
 */
using UnityEngine;
using TMPro;
using System;

namespace WELVAZA
{
    public class PageListingButton : MonoBehaviour
    {
        private PhoneAppPage _page;
        public TextMeshProUGUI Text;
        public GameEvent OpenPhoneAppPageEvent;

        public void Init(PhoneAppPage page)
        {
            _page = page;

            string buttonName = String.IsNullOrEmpty(page.DisplayName) ? page.name : page.DisplayName;
            Text.SetText(buttonName);
        }

        public void OnClick()
        {
            if (OpenPhoneAppPageEvent != null)
            {
                // Init must have run first, since the click reads _page and its App.
                OpenPhoneAppPageEvent.Raise(_page.App, _page);
            }
        }
    }
}

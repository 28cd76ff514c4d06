/*
 * On start, adds one listing button under this object for each page of this page's app, in the
 * order of the app's page list. Prefab copies without a PageListingButton are left uninitialised.
 */
using WELVAZA;
using UnityEngine;

namespace WELVAZA
{
    public class PageListingAppPageManager : BasePhoneAppPageManager
    {
        public GameObject PageListingButtonPrefab;

        void Start()
        {
            foreach (PhoneAppPage appPage in Page.App.Pages)
            {
                PageListingButton pageButton = Instantiate(PageListingButtonPrefab, transform).GetComponent<PageListingButton>();
                if (pageButton != null)
                {
                    pageButton.Init(appPage);
                }
            }
        }
    }

}

/*
 * On start, builds the app menu under this object. It spawns one button prefab for each phone app
 * flagged for listing, in array order, and hands that app to the button.
 */
using System.Collections.Generic;
using UnityEngine;
namespace WELVAZA
{
    public class AppListingManager : BasePhoneAppManager
    {
        /// <summary>
        /// Holds each spawned button object.
        /// </summary>
        List<GameObject> AppButtons = new List<GameObject>();
        public PhoneSystem PhoneSystem;
        public GameObject AppButtonPrefab;

        void Start()
        {
            for (int i = 0; i < PhoneSystem.Apps.Length; i++)
            {
                if (PhoneSystem.Apps[i].DisplayInListing)
                {
                    GameObject appObj = Instantiate(AppButtonPrefab, transform);
                    appObj.GetComponent<AppListingButton>().Init(PhoneSystem.Apps[i]);
                    AppButtons.Add(appObj);
                }
            }
        }
    }
}

/*
 * Shows or hides the phone root object. Showing activates the root first, then asks its
 * PhoneManager to open the given app at once, without transitions.
 */
using UnityEngine;
namespace WELVAZA
{
    public class PhoneDisplayManager : MonoBehaviour
    {
        public GameObject PhoneRootObject;

        public void OnDisplayPhone(PhoneApp app)
        {
            PhoneRootObject.SetActive(true);
            PhoneManager phoneMan = PhoneRootObject.GetComponent<PhoneManager>();
            // If either is missing, the root still stays active and only an error is logged.
            if (phoneMan != null && app != null)
            {
                phoneMan.OpenPhoneAppPageInstant(app);
            } else
            {
                Debug.LogError("Could not display phone! PhoneManager or PhoneApp is null.");
            }
        }
        public void OnHidePhone()
        {
            PhoneRootObject.SetActive(false);
        }
    }

}

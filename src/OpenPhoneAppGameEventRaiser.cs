using WELVAZA;
using UnityEngine;
using UnityEngine.Serialization;

namespace WELVAZA {
    /// <summary>
    /// The HUDManager provides access to the phone in the HUD. Since we don't usually trigger a function on a component in the HUD, we can't reference it directly. However, we can raise events from anywhere.  
    /// </summary>
    public class OpenPhoneAppGameEventRaiser : MonoBehaviour
    {
        public HUDManager HUDManager;
        public PhoneApp App;
        public PhoneAppPage AppPage;

        /// <summary>
        /// Does nothing while no HUDManager is assigned.
        /// </summary>
        public void Raise()
        {
            if (HUDManager != null)
            {
                HUDManager.DisplayPhoneWithApp(App, AppPage);
            }
        }
    }
}

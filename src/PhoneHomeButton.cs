/*
 * Raises the open-app event with the configured home app when invoked.
 */
using WELVAZA;
using UnityEngine;

namespace WELVAZA
{
    public class PhoneHomeButton : MonoBehaviour
    {
        public GameEvent OpenAppEvent;
        public PhoneApp HomeApp;

        public void OpenHomeApp()
        {
            OpenAppEvent.Raise(HomeApp);
        }
    }
}

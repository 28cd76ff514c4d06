/*
 * Component that links a scene object to the PhoneAppPage asset it represents.
 */
using UnityEngine;

namespace WELVAZA
{
    public class BasePhoneAppPageManager : MonoBehaviour
    {
        public PhoneAppPage Page;
    }
}

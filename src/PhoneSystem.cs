/*
 * Asset holding the set of apps on the phone.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "WELVAZA/Phone/PhoneSystem", order = 0)]
public class PhoneSystem : ScriptableObject
{
    public PhoneApp[] Apps;
}

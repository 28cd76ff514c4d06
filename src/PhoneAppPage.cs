/*
 * Asset for one page of a phone app. It marks the page as root or child and holds the page's panel
 * prefab and display name.
 */
using UnityEngine;
using WELVAZA;

[CreateAssetMenuAttribute(menuName = "WELVAZA/Phone/PhoneAppPage", order= 0)]
public class PhoneAppPage : ScriptableObject
{
    public enum PhoneAppPageType
    {
        ROOT,
        CHILD,
    }

    public PhoneApp App;
    public PhoneAppPageType PageType;
    public GameObject RootPanelPrefab;
    public PhoneScale PhoneScale;
    public string DisplayName = "";
}

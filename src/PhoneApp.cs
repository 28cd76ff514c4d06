/*
 * Asset describing one phone app: its root panel, start page, pages, scale, whether it shows in
 * listings, its icon and its accent colors.
 */
using UnityEngine;
using WELVAZA;

[CreateAssetMenu(menuName = "WELVAZA/Phone/PhoneApp", order = 0)]
public class PhoneApp : ScriptableObject
{
    public string Name;
    public GameObject RootPanelPrefab;
    public PhoneAppPage StartPage;
    public PhoneScale PhoneScale;
    public bool DisplayInListing = true;
    public PhoneAppPage[] Pages;

    public Sprite Icon;
    public Color AccentColor, DarkAccentColor, LightAccentColor;
}

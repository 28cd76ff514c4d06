/*
 * Serializable enum of three accent shades: Light, Medium and Dark.
 */
namespace WELVAZA
{
    [System.Serializable]
    public enum PhoneAccentColorType
    {
        Light,
        Medium,
        Dark
    }
}

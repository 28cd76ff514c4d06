/*
 * Pairs a scene object with an accent colour kind and resolves that kind to one of the given app's
 * colours: Light to LightAccentColor, Medium to AccentColor and Dark to DarkAccentColor.
 */
using UnityEngine;

namespace WELVAZA
{
    [System.Serializable]
    public class PhoneColorableObject
    {
        public PhoneAccentColorType ColorType;

        public GameObject ColorableObject;

        public Color GetColor(PhoneApp app)
        {
            switch (ColorType)
            {
                case PhoneAccentColorType.Light:
                    return app.LightAccentColor;
                case PhoneAccentColorType.Medium:
                    return app.AccentColor;
                case PhoneAccentColorType.Dark:
                    return app.DarkAccentColor;
            }
            // Any other enum value yields the default Color, with all components zero, which is
            // transparent black.
            return new Color();
        }
    }
}

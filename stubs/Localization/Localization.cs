// Stand-in for Unity's Localization package (UnityEngine.Localization, .Settings, .Tables): two
// locales, Finnish ("fi", selected at start) and English ("en"), and the selected one; no tables.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public string Code { get; }
        public LocaleIdentifier(string code) { Code = code; }
    }

    public class Locale
    {
        public LocaleIdentifier Identifier { get; }
        public string LocaleName { get; }

        internal Locale(string code, string name)
        {
            Identifier = new LocaleIdentifier(code);
            LocaleName = name;
        }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>
        {
            new Locale("fi", "Finnish (fi)"),
            new Locale("en", "English (en)"),
        };
    }

    public static class LocalizationSettings
    {
        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();
        public static Locale SelectedLocale { get; set; } = AvailableLocales.Locales[0];

        /// <summary>Nothing to load here: an operation that is already done.</summary>
        public static AsyncOperation InitializationOperation => new AsyncOperation();

        static LocalizationSettings()
        {
            Player.ResetHooks += () => SelectedLocale = AvailableLocales.Locales[0];
        }
    }
}

namespace UnityEngine.Localization.Tables
{
    // src only imports this namespace; a namespace exists for other assemblies only with a type in it.
    internal static class NamespaceMarker { }
}

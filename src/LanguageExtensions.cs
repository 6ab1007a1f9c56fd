/*
 * Maps between Unity's SystemLanguage, the game's Language enum and each language's display name,
 * falling back to English for anything not listed.
 */
using UnityEngine;
using BrataRen.Framework.Core;

public static class LanguageExtensions
{
    /// <summary>
    /// Returns each name in its own language, so the label reads the same whatever language the UI
    /// is set to.
    /// </summary>
    public static string GetName(this Language lang)
    {
        switch (lang)
        {
            case Language.DE:
                return "Deutsch";

            case Language.EN:
                return "English";

            case Language.ES:
                return "Español";

            case Language.FR:
                return "Français";

            case Language.IT:
                return "Italiano";

            case Language.PT_BR:
                return "Português (BR)";

            case Language.RU:
                return "русский язык";

            case Language.TR:
                return "Türkçe";

            // Any other Language value is shown as English.
            default:
                return "English";
        }
    }

    public static Language ToLanguage(this SystemLanguage systemLang)
    {
        switch (systemLang)
        {
            case SystemLanguage.German:
                return Language.DE;

            case SystemLanguage.English:
                return Language.EN;

            case SystemLanguage.Spanish:
                return Language.ES;

            case SystemLanguage.French:
                return Language.FR;

            case SystemLanguage.Italian:
                return Language.IT;

            // Every Portuguese system setting maps to Brazilian Portuguese, because SystemLanguage
            // does not distinguish regions.
            case SystemLanguage.Portuguese:
                return Language.PT_BR;

            case SystemLanguage.Russian:
                return Language.RU;

            case SystemLanguage.Turkish:
                return Language.TR;

            // Languages with no case here, including Unknown, fall back to English.
            default:
                return Language.EN;
        }
    }
}

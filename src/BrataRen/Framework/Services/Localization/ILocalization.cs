/*
 * Localization over a language type that the caller chooses: GetString looks up an Enum key,
 * optionally with a default string, and OnLanguageChange signals language changes.
 */
using System;

namespace BrataRen.Framework.Services.Localization
{
    public interface ILocalization<TLanguageType> : IProvider
    {
        event EventHandler OnLanguageChange;
        TLanguageType activeLanguage { get; }
        TLanguageType[] availableLanguages { get; }

        string GetString(Enum key);
        string GetString(Enum key, string defaultString);
        void ChangeLanguage(TLanguageType language);
    }
}

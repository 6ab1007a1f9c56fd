using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Services.DataPolicy.Localization;

namespace BrataRen.Framework.Services.DataPolicy {
    public static class SupportedLanguagePrototype {
        public static Translator CreateTranslator(this SupportedLanguage language) {
            Translator translator = null;

            switch(language) {
                case SupportedLanguage.EN: translator = new global::BrataRen.Framework.Services.DataPolicy.Localization.EN(); break;
                case SupportedLanguage.DE: translator = new global::BrataRen.Framework.Services.DataPolicy.Localization.DE(); break;
                case SupportedLanguage.ES: translator = new global::BrataRen.Framework.Services.DataPolicy.Localization.ES(); break;
                case SupportedLanguage.FR: translator = new global::BrataRen.Framework.Services.DataPolicy.Localization.FR(); break;
                case SupportedLanguage.IT: translator = new global::BrataRen.Framework.Services.DataPolicy.Localization.IT(); break;
                case SupportedLanguage.CH: translator = new global::BrataRen.Framework.Services.DataPolicy.Localization.CH(); break;
                case SupportedLanguage.JP: translator = new global::BrataRen.Framework.Services.DataPolicy.Localization.JP(); break;
                case SupportedLanguage.KR: translator = new global::BrataRen.Framework.Services.DataPolicy.Localization.KR(); break;
                case SupportedLanguage.RU: translator = new global::BrataRen.Framework.Services.DataPolicy.Localization.RU(); break;
            }

            return translator;
        }

        public static int[] ToIntArray() {
            List<int> intList = new List<int>();
            foreach (SupportedLanguage country in Enum.GetValues(typeof(SupportedLanguage))) {
                intList.Add((int)country);
            }
            return intList.ToArray();
        }
    }
}

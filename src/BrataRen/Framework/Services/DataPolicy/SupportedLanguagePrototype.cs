/*
 * Maps SupportedLanguage values to translator objects and lists the enum's values as integers.
 * CreateTranslator is an extension method, so callers write language.CreateTranslator().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Services.DataPolicy.Localization;

namespace BrataRen.Framework.Services.DataPolicy {
    public static class SupportedLanguagePrototype {
        /// <summary>
        /// Builds a new translator with its own phrase map on each call. Any value without a case,
        /// such as an undefined integer cast to SupportedLanguage, returns null.
        /// </summary>
        public static Translator CreateTranslator(this SupportedLanguage language) {
            Translator translator = null;

            switch(language) {
                case SupportedLanguage.EN: translator = new EN(); break;
                case SupportedLanguage.DE: translator = new DE(); break;
                case SupportedLanguage.ES: translator = new ES(); break;
                case SupportedLanguage.FR: translator = new FR(); break;
                case SupportedLanguage.IT: translator = new IT(); break;
                case SupportedLanguage.CH: translator = new CH(); break;
                case SupportedLanguage.JP: translator = new JP(); break;
                case SupportedLanguage.KR: translator = new KR(); break;
                case SupportedLanguage.RU: translator = new RU(); break;
            }

            return translator;
        }

        /// <summary>
        /// Enum.GetValues returns values sorted by unsigned magnitude, so the array follows numeric
        /// order, not declaration order.
        /// </summary>
        public static int[] ToIntArray() {
            List<int> intList = new List<int>();
            foreach (SupportedLanguage country in Enum.GetValues(typeof(SupportedLanguage))) {
                intList.Add((int)country);
            }
            return intList.ToArray();
        }
    }
}

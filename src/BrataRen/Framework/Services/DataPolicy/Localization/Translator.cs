/*
 * Base for language translators: a subclass constructor assigns phraseMap, PhraseMap returns that
 * same dictionary, and Language identifies it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Services.DataPolicy.Localization {
    public abstract class Translator {
        protected Dictionary<string, string> phraseMap;

        public Dictionary<string, string> PhraseMap => phraseMap;

        public abstract SupportedLanguage Language { get; }

        public virtual bool NeedsCustomFont => false;
    }
}

/*
 * Common base for providers: an id, a disabled flag and display names keyed by lower-cased
 * language. AddName keeps the first name given for a language and ignores later ones. GetName
 * picks the current language, then the "" default, then any name, or N/A when there is none.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public abstract class ProviderBase
    {
        private string _id;
        private bool _disabled;
        /// <summary>
        /// Exposed through Names without a setter; entries come only through AddName or by changing
        /// the returned dictionary.
        /// </summary>
        private Dictionary<string, string> _names = new Dictionary<string, string>();

        protected ProviderBase()
        {
        }

        public string Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        public bool Disabled
        {
            get { return this._disabled; }
            set { this._disabled = value; }
        }

        public Dictionary<string, string> Names
        {
            get { return this._names; }
        }

        public void AddName(string lang, string name)
        {
            lang = lang ?? "";
            if (!_names.ContainsKey(lang.ToLower()))
            {
                _names.Add(lang.ToLower(), name);
            }
        }

        public string GetName()
        {
            if (_names.Count == 0)
            {
                return "N/A";
            }

            if (_names.ContainsKey(LanguageReader.CurrentLanguage.ToString().ToLower()))
            {
                return _names[LanguageReader.CurrentLanguage.ToString().ToLower()];
            }

            if (_names.ContainsKey(""))
            {
                return _names[""];
            }

            return _names.Values.First();
        }

        public override string ToString()
        {
            return GetName();
        }
    }
}

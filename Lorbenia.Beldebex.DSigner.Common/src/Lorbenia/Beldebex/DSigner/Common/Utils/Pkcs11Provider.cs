/*
 * A provider that adds three things to the id and localized names of ProviderBase: a list of
 * CredentialPair libraries, a list of disabled mechanism strings, and per-language display names
 * for two PINs. The PIN names sit in dictionaries keyed by lower-cased language, with an
 * empty-string key seeded in the constructor as the fallback. The internal getters return the live
 * collections, so callers that change them change this provider.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public class Pkcs11Provider : ProviderBase
    {
        private bool _hidePapDialog;
        private List<CredentialPair> _libraries = new List<CredentialPair>();
        private List<string> _disabledMechanisms = new List<string>();
        private Dictionary<string, string> _tokenPinNames = new Dictionary<string, string>();
        private Dictionary<string, string> _signaturePinNames = new Dictionary<string, string>();

        public Pkcs11Provider(string id, bool disabled)
        {
            Id = id;
            Disabled = disabled;

            // The "" key is the fallback used when no entry matches the current language; with it
            // present, the N/A branch in the getters is reached only if the dictionary is emptied
            // from outside.
            _tokenPinNames.Add("", LanguageReader.GetString("Prístupový kód ku karte"));     // default name
            _signaturePinNames.Add("", LanguageReader.GetString("InformationAPIN"));     // default name
        }

        internal List<CredentialPair> GetLibraries()
        {
            return _libraries;
        }

        internal void SetLibraries(List<CredentialPair> value)
        {
            _libraries = value;
        }

        public List<string> DisabledMechanisms
        {
            get { return this._disabledMechanisms; }
            set { this._disabledMechanisms = value; }
        }

        /// <summary>
        /// Stores name under the lower-cased language, with null counting as "", so a call with
        /// null replaces the default seeded by the constructor.
        /// </summary>
        internal void AddTokenPinDisplayName(string lang, string name)
        {
            lang = lang ?? "";
            if (_tokenPinNames.ContainsKey(lang))
            {
                _tokenPinNames[lang.ToLower()] = name;
                return;
            }
            _tokenPinNames.Add(lang.ToLower(), name);
        }

        /// <summary>
        /// Looks up the current language lower-cased, e.g. a language printing as SK reads key sk;
        /// then the "" default; then the first stored value.
        /// </summary>
        public string GetTokenPinDisplayName()
        {
            if (_tokenPinNames.Count == 0)
            {
                return "N/A";
            }

            if (_tokenPinNames.ContainsKey(LanguageReader.CurrentLanguage.ToString().ToLower()))
            {
                return _tokenPinNames[LanguageReader.CurrentLanguage.ToString().ToLower()];
            }

            if (_tokenPinNames.ContainsKey(""))
            {
                return _tokenPinNames[""];
            }

            return _tokenPinNames.Values.First();
        }

        /// <summary>
        /// Same storage rule as AddTokenPinDisplayName, for the signature PIN names.
        /// </summary>
        internal void AddSignaturePinDisplayName(string lang, string name)
        {
            lang = lang ?? "";
            if (_signaturePinNames.ContainsKey(lang))
            {
                _signaturePinNames[lang.ToLower()] = name;
                return;
            }
            _signaturePinNames.Add(lang.ToLower(), name);
        }

        /// <summary>
        /// Same lookup order as GetTokenPinDisplayName.
        /// </summary>
        public string GetSignaturePinDisplayName()
        {
            if (_signaturePinNames.Count == 0)
            {
                return "N/A";
            }

            if (_signaturePinNames.ContainsKey(LanguageReader.CurrentLanguage.ToString().ToLower()))
            {
                return _signaturePinNames[LanguageReader.CurrentLanguage.ToString().ToLower()];
            }

            if (_signaturePinNames.ContainsKey(""))
            {
                return _signaturePinNames[""];
            }

            return _signaturePinNames.Values.First();
        }

        public bool HidePapDialog
        {
            get { return this._hidePapDialog; }
            set { this._hidePapDialog = value; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        internal Dictionary<string, string> GetTokenPinDisplayNames()
        {
            return _tokenPinNames;
        }

        internal Dictionary<string, string> GetSignaturePinDisplayNames()
        {
            return _signaturePinNames;
        }

        public override string ToString()
        {
            return GetName();
        }
    }
}

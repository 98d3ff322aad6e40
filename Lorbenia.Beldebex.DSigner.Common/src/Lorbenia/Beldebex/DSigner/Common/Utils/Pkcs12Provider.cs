/*
 * A provider that adds a list of CredentialPair entries and a library path field to ProviderBase.
 * GetEntries returns the live list, SetEntries replaces it, and ToString shows the localized name.
 */
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public class Pkcs12Provider : ProviderBase
    {
        internal string LibraryPath;
        private List<CredentialPair> _libraries = new List<CredentialPair>();
        public Pkcs12Provider(string id, bool disabled)
        {
            Id = id;
            Disabled = disabled;
        }

        internal List<CredentialPair> GetEntries()
        {
            return _libraries;
        }
        internal void SetEntries(List<CredentialPair> value)
        {
            _libraries = value;
        }

        public override string ToString()
        {
            return GetName();
        }
    }
}

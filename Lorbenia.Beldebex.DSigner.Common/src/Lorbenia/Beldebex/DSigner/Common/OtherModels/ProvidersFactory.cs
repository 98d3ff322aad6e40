using System.Linq;
using Lorbenia.Beldebex.DSigner.Common.Utils;

namespace Lorbenia.Beldebex.DSigner.Common.OtherModels
{
    /// <summary>
    /// Finds the provider that a stored signing certificate names.
    /// </summary>
    internal static class ProvidersFactory
    {
        /// <summary>
        /// The provider, from every configured source (as the certificate dialog reads them), whose
        /// id the parameters hold; null when none matches.
        /// </summary>
        public static ProviderBase GetProviderFromCacheManager(SigningParameters parameters)
        {
            var providers = new Providers(null);
            var sources = Providers.ReadConfigSources();
            var local = providers.ReadConfigText();
            if (local != null)
                sources.Add(local);
            foreach (var source in sources)
                providers.ParseProviders(source);
            return providers.Values.FirstOrDefault(parameters.MatchesProvider);
        }
    }
}

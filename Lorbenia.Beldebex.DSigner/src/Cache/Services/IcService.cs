using Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DSigner.Cache.Services
{
    internal class IcService : BaseService<Models.IssuerCertificate>
    {
        /// <summary>
        /// Takes the connection string when constructed, so it needs CacheManager to be initialised
        /// first.
        /// </summary>
        public IcService() : base(CacheManager.ConnectionString) { }
    }
}

using Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DSigner.Cache.Services
{
    internal class CrlService : BaseService<Models.CRL>
    {
        /// <summary>
        /// Takes the connection string when constructed, so it needs CacheManager to be initialised
        /// first.
        /// </summary>
        public CrlService() : base(CacheManager.ConnectionString) { }
    }
}

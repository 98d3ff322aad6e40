using Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DSigner.Cache.Services
{
    internal class ScService : BaseService<Models.SigningCertificate>
    {
        /// <summary>
        /// Takes the connection string when constructed, so it needs CacheManager to be initialised
        /// first.
        /// </summary>
        public ScService() : base(CacheManager.ConnectionString) { }
    }
}

using Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DSigner.Cache.Services
{
    internal class StoredSigningCertificateService : BaseService<Models.StoredSigningCertificate>
    {
        /// <summary>
        /// Takes the connection string when constructed, so it needs CacheManager to be initialised
        /// first.
        /// </summary>
        public StoredSigningCertificateService() : base(CacheManager.ConnectionString) { }
    }
}

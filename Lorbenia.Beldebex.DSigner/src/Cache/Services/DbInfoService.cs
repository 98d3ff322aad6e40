using Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DSigner.Cache.Services
{
    internal class DbInfoService : BaseService<Models.DbInfo>
    {
        /// <summary>
        /// Takes the connection string when constructed, so it needs CacheManager to be initialised
        /// first.
        /// </summary>
        public DbInfoService() : base(CacheManager.ConnectionString) { }
    }
}

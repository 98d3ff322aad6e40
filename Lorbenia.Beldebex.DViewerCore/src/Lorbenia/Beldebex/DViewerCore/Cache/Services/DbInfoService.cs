/*
 * Accesses DbInfo rows through the cache connection string as it stands when the service is
 * constructed.
 */
extern alias DSigner;
using Lorbenia.Beldebex.DViewerCore.Cache.Utility;
using DSigner::Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DViewerCore.Cache.Services
{
    internal class DbInfoService : BaseService<Models.DbInfo>
    {
        public DbInfoService() : base(CacheManager.ConnectionString) { }
    }
}

using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Lorbenia.eDeskReader.Shared.Managers
{
    /// <summary>
    /// Entity Framework over System.Data.SQLite, set in code (found by EF beside EDeskReaderContext),
    /// so that no program needs the provider entries in its configuration file.
    /// </summary>
    public class EDeskReaderDbConfiguration : DbConfiguration
    {
        public EDeskReaderDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(new ProviderFactoryResolver());
        }

        /// <summary>
        /// Names the factory of a connection directly: the netstandard build of System.Data.SQLite
        /// does not expose it on the connection, and Mono's DbProviderFactories does not look it up.
        /// </summary>
        private class ProviderFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection)
                {
                    return SQLiteFactory.Instance;
                }
                return connection is EntityConnection ? EntityProviderFactory.Instance : null;
            }
        }
    }
}

/*
 * One row of the cache's key/value settings table: Property names the setting and Value holds it
 * as a string. Properties lists the key strings CacheManager reads and writes for version,
 * creation date, both window sizes and next update time.
 */
extern alias DSigner;
using Lorbenia.Beldebex.DViewerCore.Cache.Utility;
using DSigner::Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DViewerCore.Cache.Models
{
    internal class DbInfo
    {
        [DbColumn(IsUnique = true, IsPrimary = true, IsIdentity = true, IsNotNull = true)]
        public long DbInfoId { get; set; }
        [DbColumn]
        public string Property { get; set; }
        [DbColumn]
        public string Value { get; set; }

        internal class Properties
        {
            public static readonly string CacheVersion = "version";
            public static readonly string CreationDate = "creation_date";
            public static readonly string WindowSize = "window_size";
            public static readonly string WindowSizeAX = "window_size_ax";
            public static readonly string NextVisualizationUpdate = "vis_update";
        }
    }
}

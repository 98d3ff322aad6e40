using Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DSigner.Cache.Models
{
    /// <summary>
    /// Key/value rows holding cache metadata and user settings, looked up by Property.
    /// </summary>
    public class DbInfo
    {
        [DbColumn(IsUnique = true, IsPrimary = true, IsIdentity = true, IsNotNull = true)]
        public long DbInfoId { get; set; }
        [DbColumn]
        public string Property { get; set; }
        [DbColumn]
        public string Value { get; set; }

        /// <summary>
        /// Property names used as keys; changing one orphans rows already stored under the old
        /// name.
        /// </summary>
        public class Properties
        {
            public static readonly string CacheVersion = "version";
            public static readonly string CreationDate = "creation_date";
            public static readonly string WindowSize = "window_size";
            public static readonly string WarningVisibility = "warning_visibility";
        }
    }
}

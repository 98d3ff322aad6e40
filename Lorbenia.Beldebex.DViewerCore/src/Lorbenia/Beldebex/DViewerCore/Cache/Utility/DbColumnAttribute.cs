/*
 * Marks properties as backed by a column; of these flags, the EntityMapper shown here reads only
 * Convert.
 */
using System;

namespace Lorbenia.Beldebex.DViewerCore.Cache.Utility
{
    class DbColumnAttribute:Attribute
    {
        public DbColumnAttribute()
        {
        }

        public bool Convert { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsNotNull { get; set; }
        public bool IsUnique { get; set; }
    }
}

/*
 * Marks a property as a database column and carries flags for conversion, primary key, identity,
 * not-null and uniqueness.
 */
using System;

namespace Lorbenia.Beldebex.DSigner.Cache.Utility
{
    public class DbColumnAttribute : Attribute
    {
        public Boolean Convert { get; set; }
        public Boolean IsPrimary { get; set; }
        public Boolean IsIdentity { get; set; } 
        public Boolean IsNotNull { get; set; }
        public Boolean IsUnique { get; set; }

        public DbColumnAttribute() { }
    }
}

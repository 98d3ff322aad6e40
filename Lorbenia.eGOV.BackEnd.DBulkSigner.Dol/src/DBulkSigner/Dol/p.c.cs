/*
 * Holds five string configuration settings, each virtual so that a derived class can override it.
 */
namespace DBulkSigner.Dol
{
    using System;

    public class KonfigParam
    {
        public virtual string Version { get; set; }
        public virtual string Identifier { get; set; }
        public virtual string Title { get; set; }
        public virtual string DirectoryPath { get; set; }
        public virtual string SchemaNamespace { get; set; }
    }
}

using Lorbenia.Beldebex.DSigner.Cache.Utility;
using System;

namespace Lorbenia.Beldebex.DSigner.Cache.Models
{
    /// <summary>
    /// A downloaded CRL with the HTTP data it came with. The URL is unique, so ReplaceCRL
    /// overwrites the CRL of the same distribution point.
    /// </summary>
    public class CRL
    {
        [DbColumn(IsUnique = true, IsPrimary = true, IsIdentity = true, IsNotNull = true)]
        public long CrlId { get; set; }
        [DbColumn(IsUnique = true)]
        public string httpc_url { get; set; }
        [DbColumn]
        public string httpc_content { get; set; }
        [DbColumn]
        public string httpc_etag { get; set; }
        [DbColumn]
        public string httpc_last_modified { get; set; }
        [DbColumn]
        public string Issuer { get; set; }
        [DbColumn]
        public string AuthorityKeyID { get; set; }
        [DbColumn]
        public DateTime ThisUpdate { get; set; }
        [DbColumn]
        public DateTime NextUpdate { get; set; }
    }
}

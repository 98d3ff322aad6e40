using Lorbenia.Beldebex.DSigner.Cache.Utility;
using System;

namespace Lorbenia.Beldebex.DSigner.Cache.Models
{
    /// <summary>
    /// A DER OCSP response in base64, kept until NextUpdate.
    /// </summary>
    public class OCSPResponse
    {
        [DbColumn(IsUnique = true, IsPrimary = true, IsIdentity = true, IsNotNull = true)]
        public long OCSPResponseId { get; set; }
        [DbColumn]
        public string DataB64 { get; set; }
        [DbColumn]
        public DateTime NextUpdate { get; set; }
    }
}

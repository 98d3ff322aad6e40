using Lorbenia.Beldebex.DSigner.Cache.Utility;
using System;

namespace Lorbenia.Beldebex.DSigner.Cache.Models
{
    /// <summary>
    /// A signing certificate the user chose before, offered again for signing. CryptoServiceLocator
    /// tells where its key is (SigningParameters text).
    /// </summary>
    public class StoredSigningCertificate
    {
        [DbColumn(IsUnique = true, IsPrimary = true, IsIdentity = true, IsNotNull = true)]
        public long StoredSigningCertificateId { get; set; }
        [DbColumn]
        public string Sha1Thumbprint { get; set; }
        [DbColumn]
        public string SubjectName { get; set; }
        [DbColumn]
        public string IssuerName { get; set; }
        [DbColumn]
        public DateTime NotAfter { get; set; }
        [DbColumn]
        public DateTime LastUsed { get; set; }
        [DbColumn]
        public string CryptoServiceLocator { get; set; }
        [DbColumn]
        public string CertificateType { get; set; }
        [DbColumn]
        public string DataB64 { get; set; }
    }
}

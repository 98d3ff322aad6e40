using Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DSigner.Cache.Models
{
    /// <summary>
    /// A downloaded issuer certificate: DataB64 is the certificate, Subject the base64 of its
    /// subject DN, SubjectKeyID the base64 of its SKI.
    /// </summary>
    public class IssuerCertificate
    {
        [DbColumn(IsUnique = true, IsPrimary = true, IsIdentity = true, IsNotNull = true)]
        public long IssuerCertificateId { get; set; }
        [DbColumn]
        public string DataB64 { get; set; }
        [DbColumn]
        public string Subject { get; set; }
        [DbColumn]
        public string SubjectKeyID { get; set; }
    }
}

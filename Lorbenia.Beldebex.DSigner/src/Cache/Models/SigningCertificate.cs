using Lorbenia.Beldebex.DSigner.Cache.Utility;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.DSigner.Cache.Models
{
    /// <summary>
    /// Revocation state of a signing certificate, found by Issuer and SerialNumber. IssuerCert,
    /// LastCRL and LastOCSPResponse hold row IDs, -1 for none.
    /// </summary>
    public class SigningCertificate
    {
        public SigningCertificate() { }

        /// <summary>
        /// Issuer is the base64 of the issuer DN (as IssuerCertificate.Subject and CRL.Issuer), so
        /// the issuer is found by Issuer and AuthorityKeyID. A new entry is not yet checked.
        /// </summary>
        public SigningCertificate(X509Certificate2 cert)
        {
            this.Issuer = Convert.ToBase64String(cert.IssuerName.RawData);
            this.SerialNumber = cert.SerialNumber;
            this.AuthorityKeyID = Core.GetAuthorityKeyID(cert);
            this.IssuerCert = -1;
            this.CertStatus = (long)Models.CertStatus.UNKNOWN;
            this.RevocationDate = DateTime.MinValue;
            this.ThisUpdate = DateTime.MinValue;
            this.NextUpdate = DateTime.MinValue;
            this.LastOCSPResponse = -1;
            this.LastCRL = -1;
        }

        [DbColumn(IsUnique = true, IsPrimary = true, IsIdentity = true, IsNotNull = true)]
        public long SigningCertificateId { get; set; }
        [DbColumn]
        public string Issuer { get; set; }
        [DbColumn]
        public string SerialNumber { get; set; }
        [DbColumn]
        public string AuthorityKeyID { get; set; }
        [DbColumn]
        public long IssuerCert { get; set; }
        [DbColumn]
        public long CertStatus { get; set; }
        [DbColumn]
        public DateTime RevocationDate { get; set; }
        [DbColumn]
        public DateTime ThisUpdate { get; set; }
        [DbColumn]
        public DateTime NextUpdate { get; set; }
        [DbColumn]
        public long LastOCSPResponse { get; set; }
        [DbColumn]
        public long LastCRL { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.AuthorizationInfo
{
    /// <summary>
    /// One signature of a document: its signer's certificate, time, time stamps and the objects it
    /// covers.
    /// </summary>
    public class Authorization
    {
        private readonly SignatureCertificate certificate;
        private readonly DateTime authorizationTime;
        private readonly List<TimeStampInfo> timeStamps;
        private readonly List<AuthorizedObject> authorizedObjects;
        private readonly SignatureParameters parameters;
        private readonly string signatureType;
        private readonly string signatureVersion;

        public Authorization(X509Certificate2 certificate, DateTime authorizationTime, List<TimeStampInfo> timeStamps, List<AuthorizedObject> authorizedObjects, SignatureParameters parameters, string signatureType, string signatureVersion)
        {
            this.certificate = certificate == null ? null : new SignatureCertificate(certificate);
            this.authorizationTime = authorizationTime;
            this.timeStamps = timeStamps;
            this.authorizedObjects = authorizedObjects;
            this.parameters = parameters;
            this.signatureType = signatureType;
            this.signatureVersion = signatureVersion;
        }

        /// <summary>
        /// Null when the signature names no certificate that the document holds.
        /// </summary>
        public SignatureCertificate GetSignatureCertificate()
        {
            return certificate;
        }

        /// <summary>
        /// The signing time the signer claims (UTC), or DateTime.MinValue when there is none.
        /// </summary>
        public DateTime GetAuthorizationTime()
        {
            return authorizationTime;
        }

        public List<TimeStampInfo> GetTimeStamps()
        {
            return timeStamps;
        }

        public List<AuthorizedObject> GetAuthorizedObjects()
        {
            return authorizedObjects;
        }

        /// <summary>
        /// The SHA-1 thumbprint of the signer's certificate; identifies the signature in the viewer.
        /// </summary>
        public string GetThumbprint()
        {
            return certificate == null ? null : certificate.Certificate.Thumbprint;
        }

        public SignatureParameters GetSignatureParameters()
        {
            return parameters;
        }

        /// <summary>
        /// XAdES, CAdES or PAdES.
        /// </summary>
        public string GetSignatureType()
        {
            return signatureType;
        }

        /// <summary>
        /// The XAdES namespace, or the CMS signer-info version.
        /// </summary>
        public string GetSignatureVersion()
        {
            return signatureVersion;
        }
    }

    public class SignatureCertificate
    {
        internal SignatureCertificate(X509Certificate2 certificate)
        {
            Certificate = certificate;
        }

        internal X509Certificate2 Certificate { get; }

        public byte[] GetCertificateData()
        {
            return Certificate.RawData;
        }

        public string GetSubject()
        {
            return Certificate.Subject;
        }

        public string GetIssuer()
        {
            return Certificate.Issuer;
        }
    }

    /// <summary>
    /// The signature policy a signature names (empty when it names none).
    /// </summary>
    public class SignatureParameters
    {
        public string PolicyIdentifier { get; set; } = string.Empty;

        public string PolicyDigestAlg { get; set; } = string.Empty;

        public string PolicyDigestValue { get; set; } = string.Empty;

        public string GetSignaturePolicyIdentifier()
        {
            return PolicyIdentifier;
        }

        public string GetSignaturePolicyDigestAlg()
        {
            return PolicyDigestAlg;
        }

        public string GetSignaturePolicyDigestValue()
        {
            return PolicyDigestValue;
        }
    }

    public class CadesSignatureParameters : SignatureParameters
    {
        public string ConformanceLevel { get; set; } = string.Empty;

        public int Version { get; set; }

        /// <summary>
        /// The baseline level the signature reaches: B-B, or B-T with a signature time stamp.
        /// </summary>
        public string GetSignatureConformanceLevel()
        {
            return ConformanceLevel;
        }

        public int GetVersion()
        {
            return Version;
        }
    }

    /// <summary>
    /// The entries of a PDF signature dictionary.
    /// </summary>
    public class PadesSignatureParameters : CadesSignatureParameters
    {
        public string SignatureName { get; set; } = string.Empty;

        public string ProductInfo { get; set; } = string.Empty;

        public string Reason { get; set; } = string.Empty;

        public string Location { get; set; } = string.Empty;

        public string ContactInfo { get; set; } = string.Empty;

        /// <summary>
        /// The signature's SubFilter (ETSI.CAdES.detached, adbe.pkcs7.detached ...).
        /// </summary>
        public string GetSignatureName()
        {
            return SignatureName;
        }

        public string GetProductInfo()
        {
            return ProductInfo;
        }

        public string GetReason()
        {
            return Reason;
        }

        public string GetLocation()
        {
            return Location;
        }

        public string GetContactInfo()
        {
            return ContactInfo;
        }
    }

    /// <summary>
    /// An RFC 3161 time-stamp token on a signature and what its TSTInfo says.
    /// </summary>
    public class TimeStampInfo
    {
        public enum TimeStampType
        {
            /// <summary>A signature time stamp.</summary>
            TimeStampToken,
            /// <summary>An archive time stamp.</summary>
            ArchiveTimeStamp
        }

        private readonly TimeStampType type;
        private readonly byte[] token;

        public TimeStampInfo(byte[] token, TimeStampType type)
        {
            this.token = token;
            this.type = type;
            var cms = new CmsSignedData(token);
            Der tstInfo = Der.Parse(cms.Content);
            List<Der> fields = tstInfo.Children();
            Version = (int)fields[0].Integer();
            List<Der> imprint = fields[2].Children();
            DigestAlgorithm = imprint[0].Children()[0].Oid();
            HashedMessage = imprint[1].Content;
            string genTime = System.Text.Encoding.ASCII.GetString(fields[4].Content).TrimEnd('Z');
            int dot = genTime.IndexOf('.');
            GenTimeFraction = dot < 0 ? 0 : genTime.Length - dot - 1;
            TimeUtc = fields[4].Time();
            foreach (Der field in fields.GetRange(5, fields.Count - 5))
            {
                if (field.Tag == 0x02)
                {
                    NonceLength = field.Length;
                }
                else if (field.Tag == 0xa1)
                {
                    ExtensionCount = field.Children().Count;
                }
            }
            if (cms.SignerInfos.Count > 0)
            {
                TsaCertificate = cms.SignerInfos[0].Certificate;
            }
        }

        public int Version { get; }

        /// <summary>
        /// The OID of the message-imprint digest.
        /// </summary>
        public string DigestAlgorithm { get; }

        public byte[] HashedMessage { get; }

        /// <summary>
        /// Digits of the fraction of a second in genTime.
        /// </summary>
        public int GenTimeFraction { get; }

        public int NonceLength { get; }

        public int ExtensionCount { get; }

        public DateTime TimeUtc { get; }

        /// <summary>
        /// Null when the token does not carry the TSA's certificate.
        /// </summary>
        public X509Certificate2 TsaCertificate { get; }

        public TimeStampType GetTsType()
        {
            return type;
        }

        public DateTime GetTimeStampDateTimeUtc()
        {
            return TimeUtc;
        }

        public byte[] GetTimeStampToken()
        {
            return token;
        }
    }
}

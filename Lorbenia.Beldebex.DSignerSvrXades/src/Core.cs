using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.X509;
using DSignerCore = Lorbenia.Beldebex.DSigner.Core;

namespace Lorbenia.Beldebex.DSignerSvrXades {
    /// <summary>
    /// Synchrónne rozhranie pre hostiteľa DBulkSignerXades a jeho pluginy; výpočty odovzdáva jadru Lorbenia.Beldebex.DSigner.Core.
    /// </summary>
    public static class Core {
        /// <summary>
        /// Hash funkcie (rovnaké hodnoty ako DSigner.Core.DigestAlgs).
        /// </summary>
        public enum DigestAlgs {
            SHA1 = 0,
            SHA256 = 1,
            SHA384 = 2,
            SHA512 = 3,
            SHA512_256 = 4,
            SHA3_256 = 5,
            SHA3_384 = 6,
            SHA3_512 = 7,
        }

        private static DSignerCore.DigestAlgs alg(DigestAlgs digestAlg) {
            return (DSignerCore.DigestAlgs)digestAlg;
        }

        /// <summary>
        /// Určí hash funkciu podľa jej URI (alebo názvu či OID); false, ak ju nepozná.
        /// </summary>
        public static bool GetDigestAlg(string digestAlgUri, out DigestAlgs digestAlg) {
            bool ok = DSignerCore.ParseDigestAlg(digestAlgUri, out DSignerCore.DigestAlgs parsed);
            digestAlg = (DigestAlgs)parsed;
            return ok;
        }

        public static string GetDigestAlgUri(DigestAlgs digestAlg) {
            return DSignerCore.GetDigestAlgUri(alg(digestAlg));
        }

        public static string GetDigestAlgOid(DigestAlgs digestAlg) {
            return DSignerCore.GetDigestAlgOid(alg(digestAlg));
        }

        /// <summary>
        /// URI podpisového algoritmu RSA s danou hash funkciou (PKCS#11 signer podpisuje len RSA).
        /// </summary>
        public static string GetSignatureAlgUri(DigestAlgs digestAlg) {
            return DSignerCore.GetSignatureAlgUri(alg(digestAlg), DSignerCore.SignatureAlgs.RSA, out _);
        }

        /// <summary>
        /// Dĺžka kľúča certifikátu v bitoch.
        /// </summary>
        public static int GetAlgorithmKeyLength(byte[] cert) {
            return DSignerCore.GetSignatureAlgKeyLength(cert);
        }

        public static byte[] ComputeDigest(byte[] source, DigestAlgs digestAlg) {
            return DSignerCore.ComputeDigest(source, alg(digestAlg));
        }

        /// <summary>
        /// Digest streamu vo formáte base64.
        /// </summary>
        public static string ComputeDigest(Stream source, DigestAlgs digestAlg) {
            return DSignerCore.ComputeDigest(source, alg(digestAlg));
        }

        /// <summary>
        /// Obalí hash do DER DigestInfo, aby ho token podpísal mechanizmom CKM_RSA_PKCS.
        /// </summary>
        public static byte[] PrepareDigest(byte[] hashData, DigestAlgs digestAlg) {
            AlgorithmIdentifier algId = new AlgorithmIdentifier(new DerObjectIdentifier(GetDigestAlgOid(digestAlg)), DerNull.Instance);
            return new DigestInfo(algId, hashData).GetDerEncoded();
        }

        public static Stream Canonicalize(string xml) {
            return DSignerCore.Canonicalize(xml);
        }

        public static string FormatBase64(string base64Data) {
            return DSignerCore.FormatBase64(base64Data);
        }

        public static string FormatBase64(byte[] data) {
            return DSignerCore.FormatBase64(data);
        }

        public static string UriEncode(string str) {
            return DSignerCore.UriEncode(str);
        }

        public static string GetSerialNumberDec(byte[] cert) {
            return DSignerCore.GetSerialNumberDec(new X509Certificate2(cert));
        }

        /// <summary>
        /// Overí podpis RSA nad dátami; pri neúspechu vráti false s popisom a kódom chyby.
        /// </summary>
        public static bool VerifySign(byte[] certificateData, byte[] signature, byte[] data, DigestAlgs digestAlg, out string errorMessage, out int errorCode) {
            DSignerCore.VerifyResult result = Task.Run(() => DSignerCore.VerifySign(certificateData, DSignerCore.GetSignatureAlg(certificateData), signature, data, alg(digestAlg))).Result;
            errorMessage = result.ErrorMessage;
            errorCode = result.IsValid ? 0 : 119;
            return result.IsValid;
        }

        public static bool CheckSubject(byte[] cert, string subjectAttrValue) {
            return DSignerCore.CheckSubject(new X509Certificate2(cert), subjectAttrValue);
        }

        public static bool CheckIssuer(byte[] cert, string issuerAttrValue) {
            return DSignerCore.CheckIssuer(new X509Certificate2(cert), issuerAttrValue);
        }

        public static List<string> GetCertificatePolicies(byte[] cert) {
            return DSignerCore.GetCertificatePolicies(new X509Certificate2(cert));
        }

        public static List<string> GetCertificateQCStatements(byte[] cert) {
            return DSignerCore.GetCertificateQCStatements(new X509Certificate2(cert));
        }

        private static readonly string[] keyUsageNames = { "digitalSignature", "nonRepudiation", "keyEncipherment", "dataEncipherment",
            "keyAgreement", "keyCertSign", "cRLSign", "encipherOnly", "decipherOnly" };

        /// <summary>
        /// Zoznam použití kľúča certifikátu (malými písmenami, ako v pravidlách certifikátov).
        /// </summary>
        public static List<string> GetKeyUsages(byte[] cert) {
            List<string> result = new List<string>();
            bool[] keyUsage = new X509CertificateParser().ReadCertificate(cert).GetKeyUsage();
            for (int i = 0; keyUsage != null && i < keyUsage.Length && i < keyUsageNames.Length; i++) {
                if (keyUsage[i]) {
                    result.Add(keyUsageNames[i].ToLower());
                }
            }
            return result;
        }
    }
}

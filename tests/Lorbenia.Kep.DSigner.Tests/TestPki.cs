using System;
using System.IO;
using System.Net;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Encodings;
using Lorbenia.Beldebex.BCCrypto.Crypto.Engines;
using Lorbenia.Beldebex.BCCrypto.Crypto.Generators;
using Lorbenia.Beldebex.BCCrypto.Crypto.Operators;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using ISigner = Lorbenia.Kep.DSigner.Signers.ISigner;

namespace Lorbenia.Kep.DSigner.Tests
{
    /// <summary>Key, certificate, signer, settings and TSA that the tests make for themselves.</summary>
    internal static class TestPki
    {
        public const string PolicyId = "urn:test:policy:1";
        public const string CadesPolicyId = "1.2.3.4.5";
        public static readonly AsymmetricCipherKeyPair Keys;
        public static readonly byte[] Certificate;
        public static readonly TsaServer.TimeStampServer Tsa = new TsaServer.TimeStampServer();
        public static readonly string TsaUrl;

        /// <summary>
        /// The order matters: the keys come before the certificate made from them, and the settings
        /// are written before any test signs. Static field initializers run before this body, so
        /// Tsa already exists when Start sets TsaUrl.
        /// </summary>
        static TestPki()
        {
            Keys = NewKeys(2048);
            Certificate = MakeCertificate(Keys, "CN=Test Signer, O=Test", KeyUsage.NonRepudiation | KeyUsage.DigitalSignature);
            WriteSettings();
            TsaUrl = Tsa.Start();
        }

        public static AsymmetricCipherKeyPair NewKeys(int bits)
        {
            var gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(new SecureRandom(), bits));
            return gen.GenerateKeyPair();
        }

        public static byte[] MakeCertificate(AsymmetricCipherKeyPair keys, string subject, int keyUsage, int validDays = 365, Action<X509V3CertificateGenerator> extensions = null)
        {
            var certGen = new X509V3CertificateGenerator();
            // Serials come from the current ticks, so certificates made at different ticks get
            // different serials.
            certGen.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            // Issuer equals subject and the certificate is signed with its own key below, so it is
            // self-issued and needs no CA.
            certGen.SetIssuerDN(new X509Name(subject));
            certGen.SetSubjectDN(new X509Name(subject));
            // NotBefore is always two days back. validDays -1 therefore gives an expired but
            // ordered validity, while -2 or less would put NotAfter at or before NotBefore.
            certGen.SetNotBefore(DateTime.UtcNow.AddDays(-2));
            certGen.SetNotAfter(DateTime.UtcNow.AddDays(validDays));
            certGen.SetPublicKey(keys.Public);
            // With 0 the extension is left out altogether; when present it is marked critical.
            if (keyUsage != 0)
                certGen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(keyUsage));
            // Extra extensions are added before Generate, so the certificate signature covers
            // them.
            extensions?.Invoke(certGen);
            return certGen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private)).GetEncoded();
        }

        /// <summary>The policy the tests sign under, entered in the settings shipped beside the library as the set-up does.</summary>
        private static void WriteSettings() => Lorbenia.Tests.DeploymentPolicy.Enter(Path.GetDirectoryName(new Uri(typeof(ISigner).Assembly.CodeBase).LocalPath), PolicyId, CadesPolicyId);

        /// <summary>Asks the TSA stand-in for a time stamp, as the callers of the library do.</summary>
        public static byte[] TimeStamp(byte[] request)
        {
            using (var client = new WebClient())
            {
                // The content type a time-stamp query is posted with.
                client.Headers[HttpRequestHeader.ContentType] = "application/timestamp-query";
                return client.UploadData(TsaUrl, request);
            }
        }

        /// <summary>A one-page PDF 1.4 document.</summary>
        public static byte[] MakePdf()
        {
            var doc = new PdfSharp.Pdf.PdfDocument();
            doc.Version = 14;
            doc.AddPage();
            var ms = new MemoryStream();
            doc.Save(ms, false);
            return ms.ToArray();
        }

        public static byte[] TsaCertificate
        {
            get { return Tsa.Certificate.GetEncoded(); }
        }
    }

    /// <summary>Signs the prepared digest (DigestInfo) with PKCS#1 v1.5, as a token does.</summary>
    internal class KeySigner : ISigner
    {
        public void SignHash(byte[] certificateData, byte[] dataToSign, out byte[] signatureValue)
        {
            // This always signs with TestPki.Keys, whatever certificate is passed, and ignores
            // certificateData. dataToSign must already be the DigestInfo, since Pkcs1Encoding only
            // pads it.
            var rsa = new Pkcs1Encoding(new RsaBlindedEngine());
            rsa.Init(true, TestPki.Keys.Private);
            signatureValue = rsa.ProcessBlock(dataToSign, 0, dataToSign.Length);
        }
    }
}

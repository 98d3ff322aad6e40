using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Sec;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509.Qualified;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Generators;
using Lorbenia.Beldebex.BCCrypto.Crypto.Operators;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.BCCrypto.X509.Extension;
using System;
using System.Security.Cryptography.X509Certificates;
using X509Certificate = Lorbenia.Beldebex.BCCrypto.X509.X509Certificate;

namespace Lorbenia.Beldebex.DSigner.Tests
{
    /// <summary>
    /// Keys and certificates made for the tests: a CA, an end-entity signer (C=SK) with the
    /// extensions Core reads, an EC signer, and a rogue key that claims the CA's name.
    /// </summary>
    internal static class Pki
    {
        /// <summary>
        /// One random source shared by all key generation.
        /// </summary>
        public static readonly SecureRandom Random = new SecureRandom();
        public const string CaDN = "C=SK,CN=Test CA";
        /// <summary>
        /// These URLs are only placed in extensions and compared back in these tests.
        /// </summary>
        public const string OcspUrl = "http://127.0.0.1:1/ocsp";
        public const string CaIssuersUrl = "http://127.0.0.1:1/ca.p7c";
        public const string CrlUrl = "http://127.0.0.1:1/ca.crl";
        public const string PolicyOid = "1.2.3.4.5";

        /// <summary>
        /// Keys are generated once per test run, at 1024 bits for RSA. Tests rely on that size (key
        /// length 1024, 128-byte PSS block).
        /// </summary>
        public static readonly AsymmetricCipherKeyPair CaKey = Rsa();
        public static readonly AsymmetricCipherKeyPair EeKey = Rsa();
        public static readonly AsymmetricCipherKeyPair RogueKey = Rsa();
        public static readonly AsymmetricCipherKeyPair EcKey = Ec();

        /// <summary>
        /// Ca and Rogue are both self-signed with the same DN; only the key and serial differ.
        /// </summary>
        public static readonly X509Certificate Ca = Cert(CaDN, CaDN, CaKey.Public, CaKey.Private, 1, false);
        public static readonly X509Certificate Rogue = Cert(CaDN, CaDN, RogueKey.Public, RogueKey.Private, 2, false);
        /// <summary>
        /// Both end-entity certificates are signed with CaKey, so they verify against Ca and not
        /// Rogue.
        /// </summary>
        public static readonly X509Certificate Ee = Cert("C=SK,O=Lorbenia Test,CN=Test Signer", CaDN, EeKey.Public, CaKey.Private, 1001, true);
        public static readonly X509Certificate EcEe = Cert("C=CZ,CN=Test EC Signer", CaDN, EcKey.Public, CaKey.Private, 1002, true);

        /// <summary>
        /// Re-parses the DER into the framework certificate type that Core and the cache take.
        /// </summary>
        public static X509Certificate2 Net(X509Certificate cert)
        {
            return new X509Certificate2(cert.GetEncoded());
        }

        private static AsymmetricCipherKeyPair Rsa()
        {
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(Random, 1024));
            return generator.GenerateKeyPair();
        }

        private static AsymmetricCipherKeyPair Ec()
        {
            ECKeyPairGenerator generator = new ECKeyPairGenerator();
            generator.Init(new ECKeyGenerationParameters(SecObjectIdentifiers.SecP256r1, Random));
            return generator.GenerateKeyPair();
        }

        private static X509Certificate Cert(string subject, string issuer, AsymmetricKeyParameter publicKey, AsymmetricKeyParameter signingKey, long serial, bool endEntity)
        {
            X509V3CertificateGenerator generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.ValueOf(serial));
            generator.SetIssuerDN(new X509Name(issuer));
            generator.SetSubjectDN(new X509Name(subject));
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(publicKey);
            // The subject key ID is derived from the certificate's own key. Rogue's therefore
            // differs from Ca's.
            generator.AddExtension(X509Extensions.SubjectKeyIdentifier, false, new SubjectKeyIdentifierStructure(publicKey));
            if (endEntity)
            {
                // Built from CaKey.Public, not signingKey, so it equals Ca's subject key ID. The
                // issuer lookups by key ID depend on this.
                generator.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(CaKey.Public));
                generator.AddExtension(X509Extensions.CertificatePolicies, false, new CertificatePolicies(new PolicyInformation(new DerObjectIdentifier(PolicyOid))));
                // One QC statement, QcCompliance, read back by GetCertificateQCStatements as its
                // OID.
                generator.AddExtension(X509Extensions.QCStatements, false, new DerSequence(new QCStatement(EtsiQCObjectIdentifiers.IdEtsiQcsQcCompliance)));
                generator.AddExtension(X509Extensions.AuthorityInfoAccess, false, new AuthorityInformationAccess(new[] {
                    new AccessDescription(AccessDescription.IdADOcsp, new GeneralName(GeneralName.UniformResourceIdentifier, OcspUrl)),
                    new AccessDescription(AccessDescription.IdADCAIssuers, new GeneralName(GeneralName.UniformResourceIdentifier, CaIssuersUrl)) }));
                generator.AddExtension(X509Extensions.CrlDistributionPoints, false, new CrlDistPoint(new[] {
                    new DistributionPoint(new DistributionPointName(new GeneralNames(new GeneralName(GeneralName.UniformResourceIdentifier, CrlUrl))), null, null) }));
            }
            return generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", signingKey));
        }
    }
}

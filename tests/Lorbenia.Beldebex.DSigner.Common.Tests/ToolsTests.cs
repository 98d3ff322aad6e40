/*
 * Checks algorithm and key-length rules against a signature policy. It uses one self-signed
 * 2048-bit RSA certificate generated with the BCCrypto generators and shared by all tests. The
 * theory varies the policy minimum and the supported and disabled algorithm lists passed to
 * Tools.CheckAlgorithmConstraints. The last test reaches the internal SigningParameters type by
 * reflection to check provider and selector matching.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Generators;
using Lorbenia.Beldebex.BCCrypto.Crypto.Operators;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using Xunit;
using static Lorbenia.Beldebex.DSigner.Core;

namespace Lorbenia.Beldebex.DSigner.Common.Tests
{
    public class ToolsTests
    {
        const string RsaSha256 = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
        /// <summary>
        /// Built once in the static initializer and shared by every row.
        /// </summary>
        static readonly byte[] Certificate = MakeCertificate();

        static byte[] MakeCertificate()
        {
            var generator = new RsaKeyPairGenerator();
            // The 2048-bit key is what the policy minimums are measured against: a minimum of 2048
            // passes, 4096 does not.
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair key = generator.GenerateKeyPair();
            var certificate = new X509V3CertificateGenerator();
            certificate.SetSerialNumber(BigInteger.One);
            certificate.SetIssuerDN(new X509Name("CN=Tools Test"));
            certificate.SetSubjectDN(new X509Name("CN=Tools Test"));
            certificate.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certificate.SetNotAfter(DateTime.UtcNow.AddYears(1));
            certificate.SetPublicKey(key.Public);
            return certificate.Generate(new Asn1SignatureFactory("SHA256WITHRSA", key.Private)).GetEncoded();
        }

        /// <summary>
        /// The policy lists only RSA-SHA256 with the given minimum, and the MinValue..MaxValue
        /// window keeps every date valid.
        /// </summary>
        static SignaturePolicy Policy(int minKeyLength)
        {
            return new SignaturePolicy(null, null, DateTime.MinValue, DateTime.MaxValue, null, true,
                new Dictionary<string, SignaturePolicy.AlgAndLength> { { RsaSha256, new SignaturePolicy.AlgAndLength(RsaSha256, minKeyLength) } }, null, null);
        }

        /// <summary>
        /// The rows are: an exact minimum that passes; a 4096 minimum that conflicts; ECDSA as the
        /// only supported type; and RSA both supported and disabled. errorPart is a fragment of the
        /// returned message.
        /// </summary>
        [Theory]
        [InlineData(2048, "RSA", null, true, null)]
        [InlineData(4096, "RSA", null, false, "konfliktni")]
        [InlineData(2048, "ECDSA", null, false, "Nepodporovany")]
        [InlineData(2048, "RSA", "RSA", false, "Zakazany")]
        public void CheckAlgorithmConstraints(int minKeyLength, string supported, string disabled, bool accepted, string errorPart)
        {
            bool result = Tools.CheckAlgorithmConstraints(Certificate, DigestAlgs.SHA256, Policy(minKeyLength),
                new List<string> { supported }, disabled == null ? null : new List<string> { disabled },
                out string uri, out string oid, out SignatureAlgs alg, out string error);

            Assert.Equal(accepted, result);
            // Every row reports RSA, rejected ones included, so the key type is detected whatever
            // the outcome.
            Assert.Equal(SignatureAlgs.RSA, alg);
            if (accepted)
                Assert.Equal(RsaSha256, uri);
            else
                Assert.Contains(errorPart, error);
        }

        [Fact]
        public void AlgorithmListedWithoutMinimumAcceptsAnyKeyLength()
        {
            // An AlgAndLength built without a minimum.
            var listed = new Dictionary<string, SignaturePolicy.AlgAndLength> { { RsaSha256, new SignaturePolicy.AlgAndLength(RsaSha256) } };
            // The same map fills both algorithm-list positions, so each check below finds
            // RSA-SHA256 with no length limit.
            var policy = new SignaturePolicy(null, null, DateTime.MinValue, DateTime.MaxValue, null, true, listed, listed, null);
            Assert.True(policy.CheckAlgorithmConstraints(RsaSha256, 2048));
            Assert.True(policy.CheckEeCertAlgorithmConstraints(RsaSha256, 2048));
        }

        [Fact]
        public void SigningParametersWithoutSelectorHoldTheProvider()
        {
            // SigningParameters is internal: made and queried by name
            Type type = typeof(ConfigReader).Assembly.GetType("SigningParameters");
            var provider = new Pkcs12Provider("p12", false);
            // Create gets the provider, no selector, the certificate and a final null.
            object parameters = type.GetMethod("Create").Invoke(null, new object[] { provider, null, new X509Certificate2(Certificate), null });

            Assert.True((bool)type.GetMethod("MatchesProvider").Invoke(parameters, new object[] { provider }));
            object store = Activator.CreateInstance(type.GetNestedType("StoreSelector", BindingFlags.NonPublic), new X509Store(StoreName.My, StoreLocation.CurrentUser));
            // The selector wraps the current user's personal store; with no selector given at
            // Create, MatchesSelector returns false while MatchesProvider holds.
            Assert.False((bool)type.GetMethod("MatchesSelector").Invoke(parameters, new[] { store }));
        }
    }
}

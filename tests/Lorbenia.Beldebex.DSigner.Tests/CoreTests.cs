using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Crypto.Engines;
using Lorbenia.Beldebex.BCCrypto.Crypto.Signers;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.Utilities.Collections;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Xunit;
using X509Certificate = Lorbenia.Beldebex.BCCrypto.X509.X509Certificate;

namespace Lorbenia.Beldebex.DSigner.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// The bytes that every digest and signature in this class covers.
        /// </summary>
        private static readonly byte[] Data = Encoding.UTF8.GetBytes("<SignedInfo>data</SignedInfo>");

        /// <summary>
        /// Both the URI and the OID must parse back to the same algorithm, and the digest length
        /// must equal GetDigestSize.
        /// </summary>
        [Theory]
        [InlineData(Core.DigestAlgs.SHA1)]
        [InlineData(Core.DigestAlgs.SHA256)]
        [InlineData(Core.DigestAlgs.SHA384)]
        [InlineData(Core.DigestAlgs.SHA512)]
        [InlineData(Core.DigestAlgs.SHA512_256)]
        [InlineData(Core.DigestAlgs.SHA3_256)]
        [InlineData(Core.DigestAlgs.SHA3_384)]
        [InlineData(Core.DigestAlgs.SHA3_512)]
        public void DigestAlgorithmUriAndOidMapBackAndDigestHasItsSize(Core.DigestAlgs alg)
        {
            Assert.True(Core.ParseDigestAlg(Core.GetDigestAlgUri(alg), out Core.DigestAlgs fromUri));
            Assert.True(Core.ParseDigestAlg(Core.GetDigestAlgOid(alg), out Core.DigestAlgs fromOid));
            Assert.Equal(alg, fromUri);
            Assert.Equal(alg, fromOid);
            Assert.Equal(Core.GetDigestSize(alg), Core.ComputeDigest(Data, alg).Length);
        }

        [Fact]
        public void SignatureAlgorithmIsMappedFromCertificateAndDigest()
        {
            byte[] ee = Pki.Ee.GetEncoded();
            Assert.Equal(Core.SignatureAlgs.RSA, Core.GetSignatureAlg(ee));
            Assert.Equal(Core.SignatureAlgs.ECDSA, Core.GetSignatureAlg(Pki.EcEe.GetEncoded()));
            // All RSA keys in Pki are 1024 bits.
            Assert.Equal(1024, Core.GetSignatureAlgKeyLength(ee));
            Assert.Equal("http://www.w3.org/2001/04/xmldsig-more#rsa-sha256", Core.GetSignatureAlgUri(Core.DigestAlgs.SHA256, Core.SignatureAlgs.RSA, out _));
            Assert.Equal("1.2.840.10045.4.3.3", Core.GetSignatureAlgOid(Core.DigestAlgs.SHA384, Core.SignatureAlgs.ECDSA, out _));
            Assert.True(Core.GetEeCertAlgorithmUriAndKeyLength(ee, out string uri, out int uriKeyLength, out _));
            Assert.True(Core.GetEeCertAlgorithmOidAndKeyLength(ee, out string oid, out int oidKeyLength, out _));
            Assert.Equal(("http://www.w3.org/2001/04/xmldsig-more#rsa-sha256", 1024), (uri, uriKeyLength));
            Assert.Equal(("1.2.840.113549.1.1.11", 1024), (oid, oidKeyLength));
            // Cross-checked against the framework's own SHA-256.
            Assert.Equal(new System.Security.Cryptography.SHA256Managed().ComputeHash(Data), Core.ComputeDigest(Data, Core.DigestAlgs.SHA256));
        }

        /// <summary>
        /// Null and unsupported names return false instead of throwing.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("md5")]
        public void UnknownDigestNameIsRefused(string name)
        {
            Assert.False(Core.ParseDigestAlg(name, out _));
        }

        [Fact]
        public void CanonicalizeSortsAttributesExpandsEmptyElementsAndDropsXmlNamespace()
        {
            // Attributes z, a must come out as a, z. <e/> becomes <e></e>, and the xml namespace
            // declaration is dropped.
            string xml = "<b:r xmlns:b=\"urn:b\" xmlns:xml=\"http://www.w3.org/XML/1998/namespace\" z=\"1\" a=\"2\"><e/></b:r>";
            // Whitespace is preserved so the loaded document matches the string form. Both inputs
            // must give identical output.
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(xml);

            string expected = "<b:r xmlns:b=\"urn:b\" a=\"2\" z=\"1\"><e></e></b:r>";
            Assert.Equal(expected, new StreamReader(Core.Canonicalize(xml)).ReadToEnd());
            Assert.Equal(expected, new StreamReader(Core.Canonicalize(doc)).ReadToEnd());
        }

        [Fact]
        public async Task VerifySignAcceptsRsaSignatureAndRefusesChangedData()
        {
            var signer = SignerUtilities.GetSigner("SHA256WITHRSA");
            signer.Init(true, Pki.EeKey.Private);
            signer.BlockUpdate(Data, 0, Data.Length);
            byte[] signature = signer.GenerateSignature();

            Assert.True((await Core.VerifySign(Pki.Ee.GetEncoded(), Core.SignatureAlgs.RSA, signature, Data, Core.DigestAlgs.SHA256)).IsValid);
            Core.VerifyResult changed = await Core.VerifySign(Pki.Ee.GetEncoded(), Core.SignatureAlgs.RSA, signature, Encoding.UTF8.GetBytes("other"), Core.DigestAlgs.SHA256);
            Assert.False(changed.IsValid);
            // The error message starts with a tag for the failed step, and the tests match on that
            // prefix.
            Assert.StartsWith("Core.VerifySign 9", changed.ErrorMessage);
        }

        [Fact]
        public async Task VerifySignAcceptsPlainEcdsaSignature()
        {
            // The plain form is r and s concatenated rather than DER, and VerifySign must accept
            // it.
            var signer = SignerUtilities.GetSigner("SHA256WITHPLAIN-ECDSA");
            signer.Init(true, Pki.EcKey.Private);
            signer.BlockUpdate(Data, 0, Data.Length);

            Assert.True((await Core.VerifySign(Pki.EcEe.GetEncoded(), Core.SignatureAlgs.ECDSA, signer.GenerateSignature(), Data, Core.DigestAlgs.SHA256)).IsValid);
        }

        [Fact]
        public async Task PssDigestSignedWithRawRsaVerifiesAsRsaPss()
        {
            // The result is the full encoded block sized to the modulus: 1024 bits gives 128
            // bytes. Raw RSA over it yields a PSS signature.
            byte[] encoded = Core.ComputePssDigest(Data, Pki.Ee.GetEncoded(), Core.DigestAlgs.SHA256);
            RsaEngine raw = new RsaEngine();
            raw.Init(true, Pki.EeKey.Private);
            byte[] signature = raw.ProcessBlock(encoded, 0, encoded.Length);

            Assert.Equal(128, encoded.Length);
            Assert.True((await Core.VerifySign(Pki.Ee.GetEncoded(), Core.SignatureAlgs.RSAandMGF1, signature, Data, Core.DigestAlgs.SHA256)).IsValid);

            // explicit MGF digest and salt length, as a PSS certificate gives them
            encoded = Core.ComputePssDigest(Data, Pki.Ee.GetEncoded(), Core.DigestAlgs.SHA256, Core.DigestAlgs.SHA1, 20);
            // Same digest, MGF digest and salt length (SHA-256, SHA-1, 20) as the encoding above,
            // so the raw RSA output must verify.
            var verifier = new PssSigner(new RsaEngine(), DigestUtilities.GetDigest("SHA-256"), DigestUtilities.GetDigest("SHA-1"), 20);
            verifier.Init(false, Pki.EeKey.Public);
            verifier.BlockUpdate(Data, 0, Data.Length);
            Assert.True(verifier.VerifySignature(raw.ProcessBlock(encoded, 0, encoded.Length)));
        }

        [Theory]
        [InlineData(9, "Core.VerifySign 5")]
        [InlineData(0, "Core.VerifySign 10")]
        public async Task VerifySignReportsUnknownMechanismAndBrokenInput(int mechanism, string error)
        {
            // Mechanism 0 is paired with bytes that are not a certificate. Mechanism 9 is paired
            // with a valid certificate, so each row reaches a different error.
            byte[] certificate = mechanism == 0 ? new byte[] { 1, 2, 3 } : Pki.Ee.GetEncoded();
            Core.VerifyResult result = await Core.VerifySign(certificate, (Core.SignatureAlgs)mechanism, new byte[128], Data, Core.DigestAlgs.SHA256);
            Assert.False(result.IsValid);
            Assert.StartsWith(error, result.ErrorMessage);
        }

        [Fact]
        public void CertificateRulesAndExtensionsAreRead()
        {
            var ee = Pki.Net(Pki.Ee);
            var ca = Pki.Net(Pki.Ca);

            // "ATTR=regex" requires a match and "!ATTR" requires the attribute to be absent. Ee
            // has no OU but does have CN. An OID may stand in for the attribute name.
            Assert.True(Core.CheckSubject(ee, "CN=^Test Signer$"));
            Assert.True(Core.CheckSubject(ee, "!OU"));
            Assert.False(Core.CheckSubject(ee, "O=^Other"));
            Assert.False(Core.CheckSubject(ee, "!CN"));
            Assert.True(Core.CheckIssuer(ee, "2.5.4.3=Test CA"));
            Assert.False(Core.CheckIssuer(ee, "!C"));
            Assert.Equal(new[] { "SK" }, Core.GetSubjectDNValues(ee)["C"]);
            Assert.Equal(new[] { Pki.PolicyOid }, Core.GetCertificatePolicies(ee));
            Assert.Equal(new[] { "0.4.0.1862.1.1" }, Core.GetCertificateQCStatements(ee));
            Assert.Equal(new[] { Pki.OcspUrl }, Core.GetOcspResponderUrls(ee));
            Assert.Equal(new[] { Pki.CaIssuersUrl }, Core.GetIssuerCertificateUrls(ee));
            // The distribution point has no CRL issuer, so indirectIssuer stays null.
            Assert.Equal(new[] { Pki.CrlUrl }, Core.GetCrlDistPointLocationUrls(ee, out string indirectIssuer));
            Assert.Null(indirectIssuer);
            // Serial 1001 from Pki, given in decimal.
            Assert.Equal("1001", Core.GetSerialNumberDec(ee));
            Assert.Equal(Core.GetSubjectKeyID(ca), Core.GetAuthorityKeyID(ee));
            Assert.True(Core.VerifyCertificateIntegrity(ee, ca));
            // Rogue has the CA's name but another key, so the signature check must fail.
            Assert.False(Core.VerifyCertificateIntegrity(ee, Pki.Net(Pki.Rogue)));
            // The CA has no Authority Information Access extension; this yields null, not an empty
            // array.
            Assert.Null(Core.GetOcspResponderUrls(ca));
        }

        [Fact]
        public void IssuerIsPickedFromP7cByNameAndKeyId()
        {
            // Rogue comes first and carries the same subject, so only the key identifier can pick
            // the CA.
            Assert.Equal(Pki.Net(Pki.Ca).Thumbprint, Core.GetIssuerCertificateFromP7C(P7c(Pki.Rogue, Pki.Ca), Pki.Net(Pki.Ee)).Thumbprint);
            Assert.Null(Core.GetIssuerCertificateFromP7C(P7c(Pki.Rogue), Pki.Net(Pki.Ee)));
        }

        private static byte[] P7c(params X509Certificate[] certificates)
        {
            CmsSignedDataGenerator generator = new CmsSignedDataGenerator();
            generator.AddCertificates(CollectionUtilities.CreateStore(certificates));
            // Empty content: the signed data only carries the certificates.
            return generator.Generate(new CmsProcessableByteArray(new byte[0])).GetEncoded();
        }

        /// <summary>
        /// Backslashes become slashes and a leading separator is stripped. META-INF, a colon, an
        /// empty segment and ".." are refused with ArgumentException.
        /// </summary>
        [Theory]
        [InlineData("\\dir\\file.xml", "dir/file.xml")]
        [InlineData("/a b/c.txt", "a b/c.txt")]
        [InlineData("META-INF", null)]
        [InlineData("META-INF/x.xml", null)]
        [InlineData("a:b", null)]
        [InlineData("dir//x", null)]
        [InlineData("dir/../x", null)]
        public void AsicPathIsNormalizedOrRefused(string objectId, string expected)
        {
            if (expected == null)
            {
                Assert.Throws<ArgumentException>(() => Core.NormalizeAndValidatePath(objectId));
            }
            else
            {
                Assert.Equal(expected, Core.NormalizeAndValidatePath(objectId));
            }
        }
    }
}

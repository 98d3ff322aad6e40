extern alias portable;
using System.Text;
using Xunit;
using P = portable::Lorbenia.Beldebex.BCCrypto;

namespace Lorbenia.Beldebex.BCCrypto.Tests
{
    // The build step's output: CMS sign-and-verify through the renamed namespaces, and a formerly internal member.
    public class CmsSignAndVerifyTests
    {
        /// <summary>
        /// The same bytes are signed in both tests, so the two assemblies get identical input.
        /// </summary>
        private static readonly byte[] Data = Encoding.UTF8.GetBytes("signed content");

        [Fact]
        public void Cryptography()
        {
            var gen = new Crypto.Generators.RsaKeyPairGenerator();
            gen.Init(new Crypto.KeyGenerationParameters(new Security.SecureRandom(), 2048));
            var keys = gen.GenerateKeyPair();
            var cms = new Cms.CmsSignedDataGenerator();
            // The three bytes are only the signer's key identifier. No certificate is involved,
            // because Verify is handed the public key directly.
            cms.AddSigner(keys.Private, new byte[] { 1, 2, 3 }, Cms.CmsSignedGenerator.DigestSha256);
            // true encapsulates the content, so CmsSignedData can verify from the encoding alone,
            // without the data supplied separately.
            byte[] encoded = cms.Generate(new Cms.CmsProcessableByteArray(Data), true).GetEncoded();

            Assert.Equal(Asn1.Cms.CmsObjectIdentifiers.SignedData, Cms.CmsUtilities.ReadContentInfo(encoded).ContentType);
            foreach (Cms.SignerInformation signer in new Cms.CmsSignedData(encoded).GetSignerInfos().GetSigners())
                Assert.True(signer.Verify(keys.Public));
        }

        [Fact]
        public void Portable()
        {
            var gen = new P.Crypto.Generators.RsaKeyPairGenerator();
            gen.Init(new P.Crypto.KeyGenerationParameters(new P.Security.SecureRandom(), 2048));
            var keys = gen.GenerateKeyPair();
            var cms = new P.Cms.CmsSignedDataGenerator();
            cms.AddSigner(keys.Private, new byte[] { 1, 2, 3 }, P.Cms.CmsSignedGenerator.DigestSha256);
            byte[] encoded = cms.Generate(new P.Cms.CmsProcessableByteArray(Data), true).GetEncoded();

            Assert.Equal(P.Asn1.Cms.CmsObjectIdentifiers.SignedData, P.Cms.CmsUtilities.ReadContentInfo(encoded).ContentType);
            // Compiles only while the portable assembly exposes this member publicly.
            Assert.NotNull(P.Cms.CmsSignedHelper.Instance);
            foreach (P.Cms.SignerInformation signer in new P.Cms.CmsSignedData(encoded).GetSignerInfos().GetSigners())
                Assert.True(signer.Verify(keys.Public));
        }
    }
}

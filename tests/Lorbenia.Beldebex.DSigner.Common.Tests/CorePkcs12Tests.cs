using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Generators;
using Lorbenia.Beldebex.BCCrypto.Crypto.Operators;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using Xunit;

namespace Lorbenia.Beldebex.DSigner.Common.Tests
{
    /// <summary>CorePkcs12 on a key store file made here (the PKCS#12 path of the certificate dialog).</summary>
    public class CorePkcs12Tests
    {
        [Fact]
        public async Task AsksAgainForAWrongPasswordAndSignsWithTheStoredKey()
        {
            // A self-signed 1024-bit RSA certificate, valid from yesterday for one year.
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair key = generator.GenerateKeyPair();
            var builder = new X509V3CertificateGenerator();
            builder.SetSerialNumber(BigInteger.One);
            builder.SetIssuerDN(new X509Name("CN=Pkcs12 Test"));
            builder.SetSubjectDN(new X509Name("CN=Pkcs12 Test"));
            builder.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            builder.SetNotAfter(DateTime.UtcNow.AddYears(1));
            builder.SetPublicKey(key.Public);
            X509Certificate certificate = builder.Generate(new Asn1SignatureFactory("SHA256WITHRSA", key.Private));
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("key", new AsymmetricKeyEntry(key.Private), new[] { new X509CertificateEntry(certificate) });
            string file = Path.Combine(Path.GetTempPath(), "p12-" + Guid.NewGuid().ToString("N") + ".p12");
            using (FileStream stream = File.Create(file))
                store.Save(stream, "secret".ToCharArray(), new SecureRandom());

            var asked = new List<bool>();
            // The first dialog answer is null (cancel), the second the right password.
            CorePkcs12.ShowPasswordDialogMethod = (name, incorrect) => { asked.Add(incorrect); return asked.Count == 1 ? null : "secret"; };
            // The wrong password raises the dialog. Cancelling it gives a null list and an empty
            // error.
            Assert.Null(CorePkcs12.GetCertificates("Store", file, "wrong", out string error));
            Assert.Equal(string.Empty, error);
            // The wrong password raises the dialog again, which now supplies "secret". Both asks
            // carry incorrect = true because the password passed in was wrong each time.
            List<byte[]> certificates = CorePkcs12.GetCertificates("Store", file, "wrong", out error);
            Assert.Equal(new[] { true, true }, asked);
            Assert.Equal(certificate.GetEncoded(), Assert.Single(certificates));

            byte[] data = { 7, 8, 9 };
            // The data itself is passed, not a digest. The signature verifies as SHA256WITHRSA
            // over the raw data.
            Core.SignResult result = await CorePkcs12.Sign(certificates[0], data, Core.DigestAlgs.SHA256, Core.SignatureAlgs.RSA);
            Assert.Null(result.ErrorMessage);
            ISigner verifier = SignerUtilities.GetSigner("SHA256WITHRSA");
            verifier.Init(false, key.Public);
            verifier.BlockUpdate(data, 0, data.Length);
            Assert.True(verifier.VerifySignature(result.Signature));
            File.Delete(file);
        }
    }
}

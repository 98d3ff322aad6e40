using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Beldebex.DSigner.Common.Tests
{
    /// <summary>
    /// CorePkcs11 on a SoftHSM2 token made here (the PKCS#11 path of the certificate dialog and of
    /// signing).
    /// </summary>
    public class CorePkcs11Tests
    {
        /// <summary>
        /// One token for the whole class, in a uniquely named temporary folder.
        /// </summary>
        static readonly SoftHsmToken Token = new SoftHsmToken(Path.Combine(Path.GetTempPath(), "hsm031-" + Guid.NewGuid().ToString("N")), "Common031");

        [Fact]
        public async Task ListsTokenAndCertificateAndSignsAfterAWrongPin()
        {
            List<CorePkcs11.Slot> slots = CorePkcs11.GetSlots("SoftHSM", Token.ModulePath, out string error);
            Assert.Null(error);
            CorePkcs11.Slot slot = slots.Single(s => s.TokenLabel == Token.Label);
            Assert.Equal(Token.SerialNumber, slot.TokenSerialNumber);
            Assert.Contains(Core.SignatureAlgs.RSA.ToString(), slot.SupportedMechanisms);

            // Certificates are keyed by the token's key id bytes, with the DER certificate as the
            // value.
            Dictionary<byte[], byte[]> certificates = CorePkcs11.GetCertificates(slot, out error);
            KeyValuePair<byte[], byte[]> entry = certificates.Single();
            Assert.Equal(Token.KeyId, entry.Key);
            Assert.Equal(Token.Certificate.RawData, entry.Value);

            var asked = new List<bool>();
            CorePkcs11.TokenPinDisplayName = "PIN";
            // The first answer is a wrong PIN, the second the right one. The dialog's incorrect
            // flag must read false, then true.
            CorePkcs11.ShowPinDialogMethod = (provider, pinName, min, max, incorrect) =>
            {
                asked.Add(incorrect);
                return asked.Count == 1 ? "000000" : Token.Pin;
            };
            byte[] digest = SHA256.Create().ComputeHash(new byte[] { 1, 2, 3 });
            // PrepareDigest prepares the SHA-256 digest for the token. The result verifies as a
            // PKCS#1 v1.5 signature over the bare digest.
            Core.SignResult result = await CorePkcs11.Sign(entry.Value, entry.Key, CorePkcs11.PrepareDigest(digest, Core.DigestAlgs.SHA256));

            Assert.Null(result.ErrorMessage);
            Assert.Equal(new[] { false, true }, asked);
            using (RSA rsa = Token.Certificate.GetRSAPublicKey())
                Assert.True(rsa.VerifyHash(digest, result.Signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));

            // A dialog returning null cancels: no signature, and an empty (not null) error
            // message.
            CorePkcs11.ShowPinDialogMethod = (provider, pinName, min, max, incorrect) => null;
            result = await CorePkcs11.Sign(entry.Value, entry.Key, digest);
            Assert.Null(result.Signature);
            Assert.Equal(string.Empty, result.ErrorMessage);
        }
    }
}

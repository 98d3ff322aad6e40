using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Kep.DSigner.Cades;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Signers.Pkcs11;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Kep.DSigner.Tests
{
    public class Pkcs11Tests
    {
        /// <summary>
        /// Static, so one SoftHSM token is shared by all tests in the class.
        /// </summary>
        private static readonly SoftHsmToken Token = new SoftHsmToken(Path.Combine(Path.GetTempPath(), "kepdsigner-" + Guid.NewGuid().ToString("N")));

        [Fact]
        public void SignsCadesWithTokenKeyAfterPinPrompt()
        {
            // The same "<serial>_<label>" form GetSlots uses as its key.
            string slotId = Token.SerialNumber + "_" + Token.Label;
            Assert.Contains(slotId, Pkcs11BulkSigner.GetSlots(Token.ModulePath).Keys);
            int prompts = 0;
            // The callback supplies the PIN, and returning null means cancelled.
            var signer = new Pkcs11BulkSigner((provider, pinType, min, max) => { prompts++; return Token.Pin; });
            signer.Initialize("SoftHSM", Token.ModulePath, slotId);
            List<byte[]> certificates = signer.GetCertificates();
            Assert.Equal(Token.Certificate.RawData, Assert.Single(certificates));

            var cades = new CadesSignature();
            cades.SetSigner(signer);
            cades.Sign(null, null, certificates, null, Encoding.UTF8.GetBytes("token data"), false, true, 0, null);
            cades.Sign(null, null, certificates, null, Encoding.UTF8.GetBytes("token data"), false, true, 0, null);
            // The PIN is asked for once per signer, and the second Sign reuses the login.
            Assert.Equal(1, prompts);

            var signed = new CmsSignedData(cades.GetCAdESSignature());
            IEnumerator signers = signed.GetSignerInfos().GetSigners().GetEnumerator();
            Assert.True(signers.MoveNext());
            Assert.True(((SignerInformation)signers.Current).Verify(new X509CertificateParser().ReadCertificate(Token.Certificate.RawData)));
            signer.Dispose();
        }

        [Fact]
        public void CancelledPinStopsSigning()
        {
            var signer = new Pkcs11BulkSigner((provider, pinType, min, max) => null);
            signer.Initialize("SoftHSM", Token.ModulePath, Token.SerialNumber + "_" + Token.Label);
            // The PIN is asked for on the first token access, not in Initialize.
            var ex = Assert.Throws<SignerException>(() => signer.GetCertificates());
            Assert.Equal((int)ErrorCode.PIN_INTERRUPT, ex.GetCode());
            signer.Dispose();
        }

        [Fact]
        public void SigningWorksAfterCancelledPinAndAfterAKeyNotOnTheToken()
        {
            int prompts = 0;
            // The first prompt is cancelled and the second gives the PIN, so a cancel must not
            // spoil later attempts.
            var signer = new Pkcs11BulkSigner((provider, pinType, min, max) => prompts++ == 0 ? null : Token.Pin);
            signer.Initialize("SoftHSM", Token.ModulePath, Token.SerialNumber + "_" + Token.Label);
            Assert.Throws<SignerException>(() => signer.GetCertificates());
            List<byte[]> certificates = signer.GetCertificates();
            Assert.Equal(Token.Certificate.RawData, Assert.Single(certificates));

            // An all-zero hash is enough here. Only the DigestInfo shape matters.
            byte[] digestInfo = DigestInfoSha256(new byte[32]);
            // A certificate that is not on the token must fail with EMPTY_SLOT, and the token's
            // own certificate must still sign afterwards.
            var ex = Assert.Throws<SignerException>(() => signer.SignHash(TestPki.Certificate, digestInfo, out byte[] none));
            Assert.Equal((int)ErrorCode.EMPTY_SLOT, ex.GetCode());
            signer.SignHash(certificates[0], digestInfo, out byte[] signature);
            Assert.NotEmpty(signature);
            signer.Dispose();
        }

        private static byte[] DigestInfoSha256(byte[] hash)
        {
            // 19-byte prefix + 32-byte hash = 51 bytes.
            var prefix = new byte[] { 0x30, 0x31, 0x30, 0x0D, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01, 0x65, 0x03, 0x04, 0x02, 0x01, 0x05, 0x00, 0x04, 0x20 };
            var result = new byte[prefix.Length + hash.Length];
            prefix.CopyTo(result, 0);
            hash.CopyTo(result, prefix.Length);
            return result;
        }
    }
}

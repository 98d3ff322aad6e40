using System.Collections;
using System.Collections.Generic;
using System.Text;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Kep.DSigner.Cades;
using Xunit;

namespace Lorbenia.Kep.DSigner.Tests
{
    public class CadesTests
    {
        [Fact]
        public void SignsCadesEpesAndExtendsItWithTimeStamp()
        {
            byte[] cert = TestPki.Certificate;
            var cades = new CadesSignature();
            cades.SetSigner(new KeySigner());
            byte[] data = Encoding.UTF8.GetBytes("document to sign");
            cades.Sign(null, TestPki.CadesPolicyId, new List<byte[]> { cert }, null, data, false, true, 0, null);

            SignerInformation signer = VerifiedSigner(cades.GetCAdESSignature());
            Assert.NotNull(signer.SignedAttributes[PkcsObjectIdentifiers.IdAAEtsSigPolicyID]);

            byte[] request = cades.GetSignatureTimeStampRequest(null, null, 777, true, (string)null);
            cades.CreateCAdESSignatureWithTimeStamp(TestPki.TimeStamp(request), TestPki.TsaCertificate);
            signer = VerifiedSigner(cades.GetCAdESSignatureWithTimeStamp());
            Assert.NotNull(signer.UnsignedAttributes[PkcsObjectIdentifiers.IdAASignatureTimeStampToken]);
        }

        private static SignerInformation VerifiedSigner(byte[] cms)
        {
            var signed = new CmsSignedData(cms);
            Assert.Equal("document to sign", Encoding.UTF8.GetString((byte[])signed.SignedContent.GetContent()));
            IEnumerator signers = signed.GetSignerInfos().GetSigners().GetEnumerator();
            Assert.True(signers.MoveNext());
            var signer = (SignerInformation)signers.Current;
            Assert.True(signer.Verify(new X509CertificateParser().ReadCertificate(TestPki.Certificate)));
            return signer;
        }
    }
}

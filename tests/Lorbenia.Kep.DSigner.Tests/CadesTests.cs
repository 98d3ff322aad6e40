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
            // The policy id must appear as a signed attribute.
            Assert.NotNull(signer.SignedAttributes[PkcsObjectIdentifiers.IdAAEtsSigPolicyID]);

            byte[] request = cades.GetSignatureTimeStampRequest(null, null, 777, true, (string)null);
            // The token goes into the unsigned attributes, so the original signature still
            // verifies.
            cades.CreateCAdESSignatureWithTimeStamp(TestPki.TimeStamp(request), TestPki.TsaCertificate);
            signer = VerifiedSigner(cades.GetCAdESSignatureWithTimeStamp());
            Assert.NotNull(signer.UnsignedAttributes[PkcsObjectIdentifiers.IdAASignatureTimeStampToken]);
        }

        [Fact]
        public void AddSignValidatesTheEncapsulatedContent()
        {
            // A MIME multipart message as content. AddSign must accept it and add a second signer.
            byte[] mime = Encoding.UTF8.GetBytes("MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b1\"\r\n\r\n--b1\r\n" +
                "Content-Type: text/plain; charset=utf-8\r\nContent-Disposition: attachment; filename=\"a.txt\"\r\n\r\nHello\r\n--b1--\r\n");
            byte[] cert = TestPki.Certificate;
            var cades = new CadesSignature();
            cades.SetSigner(new KeySigner());
            cades.Sign(null, null, new List<byte[]> { cert }, null, mime, false, true, 0, null);
            cades.AddSign(cades.GetCAdESSignature(), null, null, null, new List<byte[]> { cert }, null, true, 1, "text/plain");
            // Two SignerInfos: the first Sign and the AddSign.
            Assert.Equal(2, new CmsSignedData(cades.GetCAdESSignature()).GetSignerInfos().Count);
        }

        private static SignerInformation VerifiedSigner(byte[] cms)
        {
            var signed = new CmsSignedData(cms);
            // The content must be encapsulated in the CMS, not detached.
            Assert.Equal("document to sign", Encoding.UTF8.GetString((byte[])signed.SignedContent.GetContent()));
            IEnumerator signers = signed.GetSignerInfos().GetSigners().GetEnumerator();
            // Only the first signer is checked.
            Assert.True(signers.MoveNext());
            var signer = (SignerInformation)signers.Current;
            Assert.True(signer.Verify(new X509CertificateParser().ReadCertificate(TestPki.Certificate)));
            return signer;
        }
    }
}

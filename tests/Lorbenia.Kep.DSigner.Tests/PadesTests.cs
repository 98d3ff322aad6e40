using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Kep.DSigner.Pades;
using Lorbenia.Kep.DSigner.Pdf;
using Xunit;

namespace Lorbenia.Kep.DSigner.Tests
{
    public class PadesTests
    {
        [Fact]
        public void SignsPdfWithVisibleSignatureAndAddsTimeStamp()
        {
            byte[] cert = TestPki.Certificate;
            var pades = new PadesSignature();
            pades.SetSigner(new KeySigner());
            pades.Initialize();
            pades.LoadPdf(TestPki.MakePdf(), null);
            // A freshly generated PDF has no signatures.
            Assert.Equal(0, pades.GetSignatureCount());
            Assert.Empty(pades.GetSignatureFrames());
            pades.SetSignatureAppearancePosition(1, 50, 50, 250, 120);
            pades.SetSignatureAppearanceText("Signed by Test Signer");
            pades.SetReason("Approval");
            pades.SetLocation("Bratislava");
            pades.SetContactInfo("test@example.com");
            pades.Sign(null, null, new List<byte[]> { cert }, null, RequiredConformanceLevel.e_None, false);

            byte[] signedPdf = pades.GetPAdESSignature();
            // The reason is written as a literal PDF string.
            Assert.Contains("/Reason(Approval)", Encoding.ASCII.GetString(signedPdf));
            VerifiedSigner(signedPdf);

            byte[] request = pades.GetSignatureTimeStampRequest(null, null);
            pades.CreatePAdESSignatureWithTimestamp(TestPki.TimeStamp(request), TestPki.TsaCertificate);
            SignerInformation signer = VerifiedSigner(pades.GetPAdESSignatureWithTimestamp());
            Assert.NotNull(signer.UnsignedAttributes[PkcsObjectIdentifiers.IdAASignatureTimeStampToken]);

            // Reloading the stamped file still shows one signature, so the timestamp must not
            // count as a second.
            pades.LoadPdf(pades.GetPAdESSignatureWithTimestamp(), null);
            Assert.Equal(1, pades.GetSignatureCount());
        }

        /// <summary>The CMS in /Contents of the last signature verifies over its /ByteRange.</summary>
        private static SignerInformation VerifiedSigner(byte[] pdf)
        {
            // ISO-8859-1 maps each byte to one char, so string offsets equal byte offsets.
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
            // The last ByteRange belongs to the latest signature.
            Match range = Regex.Matches(text, @"/ByteRange\s*\[\s*(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s*\]").Cast<Match>().Last();
            int[] r = Enumerable.Range(1, 4).Select(i => int.Parse(range.Groups[i].Value)).ToArray();
            // [a b c d] signs bytes a..a+b-1 and c..c+d-1. For example [0 100 200 50] signs 0–99
            // and 200–249.
            byte[] signedBytes = pdf.Skip(r[0]).Take(r[1]).Concat(pdf.Skip(r[2]).Take(r[3])).ToArray();
            // The gap from a+b to c holds /Contents as "<hex>". The angle brackets are trimmed
            // off.
            string contents = text.Substring(r[0] + r[1], r[2] - r[0] - r[1]).Trim('<', '>');
            // Two hex digits per byte.
            byte[] cms = Enumerable.Range(0, contents.Length / 2).Select(i => Convert.ToByte(contents.Substring(i * 2, 2), 16)).ToArray();

            // Detached CMS: the signed content is the two ranges, not part of the CMS.
            var signed = new CmsSignedData(new CmsProcessableByteArray(signedBytes), cms);
            IEnumerator signers = signed.GetSignerInfos().GetSigners().GetEnumerator();
            Assert.True(signers.MoveNext());
            var signer = (SignerInformation)signers.Current;
            Assert.True(signer.Verify(new X509CertificateParser().ReadCertificate(TestPki.Certificate)));
            return signer;
        }
    }
}

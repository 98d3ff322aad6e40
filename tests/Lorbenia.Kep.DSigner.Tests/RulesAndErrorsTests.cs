using System;
using System.Collections.Generic;
using System.Text;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509.Qualified;
using Lorbenia.Kep.DSigner.Cades;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Kep.DSigner.Xades;
using Xunit;

namespace Lorbenia.Kep.DSigner.Tests
{
    public class RulesAndErrorsTests
    {
        /// <summary>
        /// One certificate serves every rule case. It carries non-repudiation key usage, policy
        /// 1.2.3.4.5 and a QC statement. It is self-issued, so subject and issuer are both "CN=Test
        /// Signer, O=Test". The cases that expect false rely on it lacking exactly what their rule
        /// asks for.
        /// </summary>
        private static readonly byte[] RuleCert = TestPki.MakeCertificate(TestPki.Keys, "CN=Test Signer, O=Test", KeyUsage.NonRepudiation, 365, gen =>
        {
            gen.AddExtension(X509Extensions.CertificatePolicies, false, new DerSequence(new PolicyInformation(new DerObjectIdentifier("1.2.3.4.5"))));
            // The QC statement sequence goes under this extension; the QCStatementOid cases look
            // for the statement OID inside it.
            gen.AddExtension(new DerObjectIdentifier("1.3.6.1.5.5.7.1.3"), false, new DerSequence(new QCStatement(new DerObjectIdentifier("0.4.0.1862.1.1"))));
        });

        /// <summary>
        /// The condition names are CertificateRule field names, looked up by reflection, so
        /// renaming a field breaks these cases at run time, not at compile time. A leading "!"
        /// negates the condition: "!serialnumber" passes because the subject has only CN and O.
        /// </summary>
        [Theory]
        [InlineData("KeyUsage", "nonrepudiation", true)]
        [InlineData("KeyUsage", "keycertsign", false)]
        [InlineData("CertificatePolicyOid", "1.2.3.4.5", true)]
        [InlineData("CertificatePolicyOid", "1.2.3.4.6", false)]
        [InlineData("CertificatePolicyOidRegex", @"^1\.2\.3\.", true)]
        [InlineData("QCStatementOid", "0.4.0.1862.1.1", true)]
        [InlineData("QCStatementOid", "!0.4.0.1862.1.1", false)]
        [InlineData("SubjectAttrValue", "cn=^Test Signer$", true)]
        [InlineData("SubjectAttrValue", "!serialnumber", true)]
        [InlineData("IssuerAttrValue", "o=^Other$", false)]
        public void CertificateRuleChecksEachCondition(string condition, string value, bool expected)
        {
            // Each case fills exactly one list on a fresh rule, so only that condition is in play.
            // The field must be a List<string> for the cast.
            var rule = new CertificateRule();
            ((List<string>)typeof(CertificateRule).GetField(condition).GetValue(rule)).Add(value);
            Assert.Equal(expected, CertificateRulesChecker.CheckCertificateRules(RuleCert, new List<CertificateRule> { rule }, false));
        }

        [Fact]
        public void CertificateFailsWithoutRulesOrKeyUsage()
        {
            // An empty rule list fails rather than passing for lack of conditions.
            Assert.False(CertificateRulesChecker.CheckCertificateRules(RuleCert, new List<CertificateRule>(), false));
            // A key usage of 0 makes MakeCertificate leave out the KeyUsage extension entirely.
            byte[] noKeyUsage = TestPki.MakeCertificate(TestPki.Keys, "CN=No Usage", 0);
            // Even a rule with no conditions fails when the certificate has no key usage
            // extension.
            Assert.False(CertificateRulesChecker.CheckCertificateRules(noKeyUsage, new List<CertificateRule> { new CertificateRule() }, false));
        }

        /// <summary>
        /// Each label changes one input away from the valid baseline built below, so the expected
        /// code belongs to that single change.
        /// </summary>
        [Theory]
        [InlineData("no signer", ErrorCode.SIGNER_NOT_SET)]
        [InlineData("unknown policy", ErrorCode.SIGPOLICY_ERROR)]
        [InlineData("nothing to sign", ErrorCode.NOTHING_TO_SIGN)]
        [InlineData("bad signature id", ErrorCode.SIGNATURE_ID_INCORRECT)]
        [InlineData("expired certificate", ErrorCode.PARAM_INVALID_CERT)]
        [InlineData("digest not in policy", ErrorCode.DIGESTALG_SIGPOLICY_ERROR)]
        [InlineData("key shorter than policy", ErrorCode.SIGALG_SIGPOLICY_ERROR)]
        [InlineData("script in html view", ErrorCode.OBJECT_PROCESSING_ERROR)]
        public void XadesSignRejects(string error, ErrorCode expected)
        {
            byte[] cert = TestPki.Certificate;
            // validDays -1 puts NotAfter a day in the past while NotBefore stays two days back, so
            // the certificate is well formed but expired.
            if (error == "expired certificate")
                cert = TestPki.MakeCertificate(TestPki.Keys, "CN=Old", KeyUsage.NonRepudiation, -1);
            // A 1024-bit key with otherwise valid key usage, so only the key length conflicts with
            // the policy.
            if (error == "key shorter than policy")
                cert = TestPki.MakeCertificate(TestPki.NewKeys(1024), "CN=Short", KeyUsage.NonRepudiation);
            var xades = new XadesSignature();
            if (error != "no signer")
                xades.SetSigner(new KeySigner());
            // Switching the stylesheet output to html and injecting a script element into it is
            // what turns the view into scripted HTML.
            if (error == "script in html view")
                xades.AddXmlObject2("XmlObj", "XML", XadesTests.Xml, XadesTests.Xsd, "urn:test:doc", "http://test/doc.xsd",
                    XadesTests.Xsl.Replace("method=\"text\"", "method=\"html\"").Replace("Text: ", "<script>x</script>"), "http://test/doc.xsl", "HTML");
            else if (error != "nothing to sign")
                xades.AddTxtObject("TxtObj", "Text", "Hello text", "http://test/txt");

            // "1Sig" starts with a digit, which an XML ID may not; "Sig1" is the valid form used
            // everywhere else.
            var ex = Assert.ThrowsAny<DSignerException>(() => xades.Sign(error == "bad signature id" ? "1Sig" : "Sig1",
                error == "digest not in policy" ? "http://www.w3.org/2001/04/xmlenc#sha512" : null,
                error == "unknown policy" ? "urn:test:unknown" : TestPki.PolicyId, cert));
            Assert.Equal((int)expected, ex.GetCode());
        }

        [Fact]
        public void XmlOutsideTheSchemaNamespaceIsRejected()
        {
            // This is XadesTests.Xml without a namespace, so it lies outside the schema's target
            // namespace urn:test:doc. Both signature kinds accept it when it is added and must
            // refuse it at Sign.
            const string xml = "<doc><text>Ahoj</text></doc>";
            byte[] cert = TestPki.Certificate;
            var xades = new XadesSignature();
            xades.SetSigner(new KeySigner());
            xades.AddXmlObject("XmlObj", "XML", xml, XadesTests.Xsd, "urn:test:doc", "http://test/doc.xsd", XadesTests.Xsl, "http://test/doc.xsl");
            var ex = Assert.ThrowsAny<DSignerException>(() => xades.Sign("Sig1", null, TestPki.PolicyId, cert));
            Assert.Equal((int)ErrorCode.OBJECT_PROCESSING_ERROR, ex.GetCode());

            var bp = new XadesBpSignature();
            bp.SetSigner(new KeySigner());
            bp.AddXmlBpObject("doc.xml", "XML", "http://test/doc", xml, "http://test/doc", "1.0", XadesTests.Xsd, "http://test/doc.xsd",
                XadesTests.Xsl, "http://test/doc.xsl", "TXT", "sk", "http://test/env", false, Lorbenia.Kep.DSigner.Xades.Plugins.Xml.XmlDataContainer.XDC_NAMESPACE_URI_V1_1);
            ex = Assert.ThrowsAny<DSignerException>(() => bp.Sign("Sig1", null, TestPki.PolicyId, cert));
            Assert.Equal((int)ErrorCode.OBJECT_PROCESSING_ERROR, ex.GetCode());
        }

        [Fact]
        public void TimeStampForAnotherRequestIsRejected()
        {
            byte[] cert = TestPki.Certificate;
            var xades = new XadesSignature();
            xades.SetSigner(new KeySigner());
            xades.AddTxtObject("TxtObj", "Text", "Hello text", "http://test/txt");
            xades.Sign("Sig1", null, TestPki.PolicyId, cert);
            // The second request (6 instead of 5) becomes the one the signature waits for. A token
            // answering the first must then be refused with TS_PROCESSING_ERROR.
            byte[] first = xades.GetSignatureTimeStampRequest(null, null, 5, true, (string)null);
            xades.GetSignatureTimeStampRequest(null, null, 6, true, (string)null);
            var ex = Assert.ThrowsAny<DSignerException>(() => xades.CreateXAdESBeldebexT(TestPki.TimeStamp(first), TestPki.TsaCertificate));
            Assert.Equal((int)ErrorCode.TS_PROCESSING_ERROR, ex.GetCode());
        }

        /// <summary>
        /// A minimal multipart/mixed message with one text/plain attachment; the allowedTypes
        /// argument decides whether that part passes.
        /// </summary>
        private const string Mime = "MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b1\"\r\n\r\n--b1\r\n" +
            "Content-Type: text/plain; charset=utf-8\r\nContent-Disposition: attachment; filename=\"a.txt\"\r\n\r\nHello\r\n--b1--\r\n";

        /// <summary>
        /// Plain text that is not MIME at all is unsupported. A MIME part whose type is not allowed
        /// fails validation. SUCCESSFUL must equal 0, the value a run without an exception is
        /// mapped to below.
        /// </summary>
        [Theory]
        [InlineData("plain data", "text/plain", ErrorCode.UNSUPPORTED_DATA_OBJECTS)]
        [InlineData(Mime, "application/pdf", ErrorCode.OBJECTS_VALIDATION_FAILED)]
        [InlineData(Mime, "text/plain", ErrorCode.SUCCESSFUL)]
        public void CadesValidatesSMimeObjects(string data, string allowedTypes, ErrorCode expected)
        {
            byte[] cert = TestPki.Certificate;
            var cades = new CadesSignature();
            cades.SetSigner(new KeySigner());
            var ex = Record.Exception(() => cades.Sign(null, null, new List<byte[]> { cert }, null, Encoding.UTF8.GetBytes(data), true, true, 1, allowedTypes));
            Assert.Equal((int)expected, ex == null ? 0 : ((DSignerException)ex).GetCode());
        }

        [Fact]
        public void CadesRejectsCertificateOutsideTheRules()
        {
            // Key usage is digital signature only, unlike TestPki.Certificate, which also has
            // non-repudiation; this is reported as CERT_RULES_EMPTY.
            byte[] cert = TestPki.MakeCertificate(TestPki.Keys, "CN=Auth", KeyUsage.DigitalSignature);
            var cades = new CadesSignature();
            cades.SetSigner(new KeySigner());
            var ex = Assert.ThrowsAny<DSignerException>(() => cades.Sign(null, null, new List<byte[]> { cert }, null, new byte[] { 1 }, true, true, 0, null));
            Assert.Equal((int)ErrorCode.CERT_RULES_EMPTY, ex.GetCode());
        }
    }
}

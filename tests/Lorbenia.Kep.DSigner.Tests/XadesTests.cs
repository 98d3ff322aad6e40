using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Lorbenia.Kep.DSigner.Pdf;
using Lorbenia.Kep.DSigner.Xades;
using Xunit;

namespace Lorbenia.Kep.DSigner.Tests
{
    public class XadesTests
    {
        internal const string Xml = "<d:doc xmlns:d=\"urn:test:doc\"><d:text>Ahoj</d:text></d:doc>";
        internal const string Xsd = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:test:doc\" elementFormDefault=\"qualified\">" +
            "<xs:element name=\"doc\"><xs:complexType><xs:sequence><xs:element name=\"text\" type=\"xs:string\" /></xs:sequence></xs:complexType></xs:element></xs:schema>";
        internal const string Xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:d=\"urn:test:doc\">" +
            "<xsl:output method=\"text\" /><xsl:template match=\"/\">Text: <xsl:value-of select=\"d:doc/d:text\" /></xsl:template></xsl:stylesheet>";
        // A 1x1 PNG.
        internal const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

        /// <summary>
        /// Sign, Sign11 and Sign20 must produce versions 1.0, 1.1 and 2.0, recognised by the
        /// "xades_beldebex/v" + version fragment.
        /// </summary>
        [Theory]
        [InlineData("1.0")]
        [InlineData("1.1")]
        [InlineData("2.0")]
        public void SignsXmlTxtPngPdfEnvelopeAndAddsTimeStamp(string version)
        {
            byte[] cert = TestPki.Certificate;
            var xades = new XadesSignature();
            xades.SetSigner(new KeySigner());
            xades.AddXmlObject("XmlObj", "XML document", Xml, Xsd, "urn:test:doc", "http://test/doc.xsd", Xsl, "http://test/doc.xsl");
            xades.AddTxtObject("TxtObj", "Text", "Hello text", "http://test/txt");
            xades.AddPngObject("PngObj", "Image", Png, "http://test/png");
            xades.AddPdfObject("PdfObj", "PDF", Convert.ToBase64String(TestPki.MakePdf()), null, "http://test/pdf", RequiredConformanceLevel.e_None, false);
            if (version == "1.0")
                xades.Sign("Sig1", null, TestPki.PolicyId, cert);
            else if (version == "1.1")
                xades.Sign11("Sig1", null, TestPki.PolicyId, cert, "Env1", "http://test/env", "Envelope");
            else
                xades.Sign20("Sig1", null, TestPki.PolicyId, cert, "Env1", "http://test/env", "Envelope");

            string signed = xades.GetSignedXmlWithEnvelope();
            Assert.Contains("xades_beldebex/v" + version, signed);
            // Verify checks only the XML-DSig core signature through SignedXml, not the XAdES
            // properties.
            Assert.True(Verify(signed));

            byte[] request = xades.GetSignatureTimeStampRequest(null, null, 12345, true, (string)null);
            xades.CreateXAdESBeldebexT(TestPki.TimeStamp(request), TestPki.TsaCertificate);
            string stamped = xades.GetSignedXmlWithEnvelopeAndTimeStamp();
            // Line breaks are stripped first because the Base64 text may be wrapped in the output.
            // Only its first 40 characters are sought.
            Assert.Contains(Convert.ToBase64String(xades.GetSignatureTimeStampToken()).Substring(0, 40), stamped.Replace("\r", "").Replace("\n", ""));
            // Adding the time stamp must leave the original signature valid.
            Assert.True(Verify(stamped));
        }

        internal static bool Verify(string signedXml)
        {
            // Whitespace must be preserved on load; otherwise the signed content changes and its
            // digests no longer match.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(signedXml);
            var sig = (XmlElement)doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
            var signedXmlCheck = new SignedXml(doc);
            signedXmlCheck.LoadXml(sig);
            // verifySignatureOnly is true, so only the signature value is checked against the key;
            // no chain is built for the self-issued certificate.
            return signedXmlCheck.CheckSignature(new X509Certificate2(TestPki.Certificate), true);
        }
    }
}

/*
 * Tests the signer's plugin objects. The plugin classes build objects with CreateObject or
 * CreateObject2, which return null and an error text when they refuse. The Main classes then take
 * those objects through SetData with a digest algorithm, and return false and fill ErrorMessage
 * when they refuse. Passing tests check the produced references and DS objects, and refusing tests
 * check the error text. Read-back tests compare the digest of the first reference before and after
 * a round trip through the base64 form of GetObjectData.
 */
using System;
using System.Text;
using Lorbenia.Beldebex.DSignerSvrXades.Plugins;
using Xunit;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins.Tests
{
    // Signing each kind through 021 is tested in 021's tests (Objects.cs is linked there).
    public class PluginTests
    {
        const string Env20 = "xmlns:xzep=\"http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0\"";
        const string XslHtmlScript = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"html\"/>"
            + "<xsl:template match=\"/\"><html><body><SCRIPT type=\"text/javascript\">x()</SCRIPT></body></html></xsl:template></xsl:stylesheet>";

        /// <summary>
        /// Splits the first reference on "DigestValue&gt;" and keeps the second piece, which is the
        /// digest value and the rest of the reference after it, so equal results mean equal
        /// digests. A reference without that marker makes the index throw.
        /// </summary>
        static string Digest(XmlBpMain main)
        {
            return main.GetDSReferences()[0].Split(new[] { "DigestValue>" }, StringSplitOptions.None)[1];
        }

        // The XML Data Container built from the parts reads back (Initialize2) into the same object.
        [Fact]
        public void XmlDataContainer_ReadBackGivesTheSameObject()
        {
            var main = new XmlBpMain();
            Assert.True(main.SetData(Objects.Create("xml", true), Core.DigestAlgs.SHA256), main.ErrorMessage);
            string digest = Digest(main);
            string err;
            // CreateObject2 takes the container as base64, so the bytes from GetObjectData are
            // encoded before they are read back. Empty strings are passed for the XSD and XSLT.
            object again = new XmlBpPlugin().CreateObject2("form.xml", "Formular", Objects.Fmt, Convert.ToBase64String(main.GetObjectData()), "", "", out err);
            Assert.True(again != null, err);
            Assert.True(main.SetData(again, Core.DigestAlgs.SHA256), main.ErrorMessage);
            // An equal digest shows that the object read back yields the same referenced content
            // as the one built from the parts.
            Assert.Equal(digest, Digest(main));
        }

        // A container that holds its XSD and XSLT by reference (digest) signs with those documents only.
        [Fact]
        public void XmlDataContainer_WithReferencesTakesOnlyTheReferencedXslt()
        {
            string err;
            var main = new XmlBpMain();
            // The object is built with a TXT visualisation and the XDC_NAMESPACE_URI_V1_1
            // namespace, and its container is then re-read below.
            object o = new XmlBpPlugin().CreateObject("form.xml", "Formular", Objects.Fmt, Objects.Xml, "http://x/f", "1.0", Objects.Xsd, "http://x/a.xsd", Objects.XslTxt,
                "http://x/a.xsl", "TXT", "", "", true, Utils.XmlDataContainer.XDC_NAMESPACE_URI_V1_1, out err);
            Assert.True(main.SetData(o, Core.DigestAlgs.SHA256), main.ErrorMessage);
            string xdc = Convert.ToBase64String(main.GetObjectData());
            // CreateObject2 accepts the same XSD and XSLT texts that the object was built from.
            object again = new XmlBpPlugin().CreateObject2("form.xml", "Formular", Objects.Fmt, xdc, Objects.Xsd, Objects.XslTxt, out err);
            Assert.True(again != null, err);
            // Signing again with SHA512 shows that the read-back object also works with a digest
            // algorithm other than the one used to build the container.
            Assert.True(main.SetData(again, Core.DigestAlgs.SHA512), main.ErrorMessage);
            // Changing one word of the XSLT makes CreateObject2 return null, so the supplied
            // stylesheet is compared with what the container references.
            Assert.Null(new XmlBpPlugin().CreateObject2("form.xml", "Formular", Objects.Fmt, xdc, Objects.Xsd, Objects.XslTxt.Replace("Text: ", "Obsah: "), out err));
        }

        [Fact]
        public void Rejections()
        {
            string err;
            // The ASCII bytes of "GIF89a" are given as image data, and the error text starts with
            // the method name followed by code 5.
            Assert.Null(new PngPlugin().CreateObject("obr", "Obrazok", Convert.ToBase64String(Encoding.ASCII.GetBytes("GIF89a")), Objects.Fmt, out err));
            Assert.StartsWith("PngPlugin.CreateObject 5", err);
            // A root element in some other namespace is not accepted as a data container, and the
            // parse error code -3 is reported.
            Assert.Null(new XmlBpPlugin().CreateObject2("a.xml", "d", Objects.Fmt, Convert.ToBase64String(Encoding.UTF8.GetBytes("<x xmlns=\"urn:other\"/>")), "", "", out err));
            Assert.Contains("XDC parse error: errorCode= -3", err);

            // HTML visualisation with a script tag is refused
            var main = new XmlMain();
            object html = new XmlPlugin().CreateObject2("xml", "Formular", Objects.Xml, Objects.Xsd, "urn:test", "http://x/a.xsd", XslHtmlScript, "http://x/a.xsl", "HTML", out err);
            // XmlMain.SetData also takes the envelope namespace declaration Env20 as its third
            // argument.
            Assert.False(main.SetData(html, Core.DigestAlgs.SHA256, Env20));
            Assert.Contains("contains script tag", main.ErrorMessage);
        }

        // HTML visualisation (XAdES-BP and XAdES): an event handler attribute is refused like a script tag
        [Fact]
        public void Html_WithEventHandlerIsRefused()
        {
            // The same stylesheet, with an onclick attribute and no script element, goes first to
            // the XAdES-BP path and then to the XAdES path.
            string err, xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"html\"/>"
                + "<xsl:template match=\"/\"><html><body><p onclick=\"x()\">Ahoj</p></body></html></xsl:template></xsl:stylesheet>";
            object o = new XmlBpPlugin().CreateObject("form.xml", "Formular", Objects.Fmt, Objects.Xml, "http://x/f", "1.0", Objects.Xsd, "http://x/a.xsd", xsl,
                "http://x/a.xsl", "HTML", "", "", false, Utils.XmlDataContainer.XDC_NAMESPACE_URI_V1_1, out err);
            var bp = new XmlBpMain();
            Assert.False(bp.SetData(o, Core.DigestAlgs.SHA256));
            Assert.Contains("event handler", bp.ErrorMessage);
            var main = new XmlMain();
            o = new XmlPlugin().CreateObject2("xml", "Formular", Objects.Xml, Objects.Xsd, "urn:test", "http://x/a.xsd", xsl, "http://x/a.xsl", "HTML", out err);
            Assert.False(main.SetData(o, Core.DigestAlgs.SHA256, Env20));
            Assert.Contains("event handler", main.ErrorMessage);
        }

        [Fact]
        public void PdfA_CheckFailsOnPlainPdf_AndPassesAfterConversion()
        {
            var plugin = new PdfPlugin();
            string err, converted;
            // A plain PDF checked for level 1B gives -4, the conversion gives 0, and its output
            // then checks as 0.
            Assert.Equal(-4, plugin.CheckPDFACompliance(Objects.Pdf(), null, RequiredConformanceLevel.e_Level1B, out err));
            Assert.Equal(0, plugin.ConvertToPDFA(Objects.Pdf(), null, RequiredConformanceLevel.e_Level1B, out err, out converted));
            Assert.Equal(0, plugin.CheckPDFACompliance(converted, null, RequiredConformanceLevel.e_Level1B, out err));
            // an object asked to be converted comes out as PDF/A-1b
            var main = new PdfMain();
            object o = plugin.CreateObject("dok", "Dokument", Objects.Pdf(), null, Objects.Fmt, RequiredConformanceLevel.e_Level1B, true, out err);
            Assert.True(main.SetData(o, Core.DigestAlgs.SHA256, Env20), main.ErrorMessage);
            // The PDF/A conformance marker is expected in the second DS object, at index 1.
            Assert.Contains("PDF/A-1_LevelBConformance", main.GetDSObjects()[1]);
        }

        // A conversion whose result the check still refuses (XAdES-BP takes PDF 1.4; a PDF 1.3 stays 1.3) is not reported as done
        [Fact]
        public void PdfA_ConversionLeavingViolationsFails()
        {
            var doc = new PdfSharp.Pdf.PdfDocument();
            // PdfSharp stores the PDF version as major times ten plus minor, so 13 gives a PDF 1.3
            // file.
            doc.Version = 13;
            doc.AddPage();
            var ms = new System.IO.MemoryStream();
            doc.Save(ms, false);
            string err, converted;
            // PdfBpPlugin reports -5 for this conversion and not 0.
            Assert.Equal(-5, new PdfBpPlugin().ConvertToPDFA(Convert.ToBase64String(ms.ToArray()), null, RequiredConformanceLevel.e_Level1B, out err, out converted));
        }
    }
}

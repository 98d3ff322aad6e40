using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Lorbenia.Beldebex.DSignerSvrXades.Plugins.Utils;
using Xunit;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins.Tests
{
    // The objects of each kind as the caller makes them with the plug-ins' CreateObject factories and hands
    // them to 021's AddObject (also linked into 021's tests).
    public static class Objects
    {
        /// <summary>
        /// These fit together: Xsd validates Xml in urn:test, and XslTxt renders its a element as
        /// text.
        /// </summary>
        public const string Fmt = "http://www.lorbenia.sk/format";
        public const string Xml = "<doc xmlns=\"urn:test\"><a>Ahoj</a></doc>";
        public const string Xsd = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:test\" elementFormDefault=\"qualified\">"
            + "<xs:element name=\"doc\"><xs:complexType><xs:sequence><xs:element name=\"a\" type=\"xs:string\"/></xs:sequence></xs:complexType></xs:element></xs:schema>";
        public const string XslTxt = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:t=\"urn:test\">"
            + "<xsl:output method=\"text\"/><xsl:template match=\"/\">Text: <xsl:value-of select=\"t:doc/t:a\"/></xsl:template></xsl:stylesheet>";

        public static string Png()
        {
            // A blank 2×2 bitmap saved as PNG is the smallest valid input for the PNG plug-ins.
            using (var bmp = new Bitmap(2, 2))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>A one-page PDF 1.4 (the plug-ins accept 1.3 and 1.4 only).</summary>
        public static string Pdf()
        {
            var doc = new PdfSharp.Pdf.PdfDocument();
            // 14 means PDF 1.4. The document is saved below as it is, with no conversion.
            doc.Version = 14;
            doc.AddPage();
            var ms = new MemoryStream();
            // false keeps the stream open, so ToArray can still read it after saving.
            doc.Save(ms, false);
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>The file name of a Bp object in the ASiC container.</summary>
        public static string BpId(string kind)
        {
            // Every kind other than png, txt or pdf maps to form.xml, just as the default case in
            // Create builds the XML Bp object.
            return kind == "png" ? "obr.png" : kind == "txt" ? "text.txt" : kind == "pdf" ? "dok.pdf" : "form.xml";
        }

        public static object Create(string kind, bool bp)
        {
            string err;
            object o;
            // The key is the kind, with "Bp" appended for the ASiC variant. For example "pdf" with
            // bp gives "pdfBp"; "xml" with bp, or any unknown key, falls to the default.
            switch (kind + (bp ? "Bp" : ""))
            {
                case "png": o = new PngPlugin().CreateObject("obr", "Obrazok", Png(), Fmt, out err); break;
                case "pngBp": o = new PngBpPlugin().CreateObject(BpId(kind), "Obrazok", Png(), Fmt, out err); break;
                case "txt": o = new TxtPlugin().CreateObject("text", "Text", "Dobrý deň", Fmt, out err); break;
                case "txtBp": o = new TxtBpPlugin().CreateObject(BpId(kind), "Text", "Dobrý deň", Fmt, out err); break;
                case "pdf": o = new PdfPlugin().CreateObject("dok", "Dokument", Pdf(), null, Fmt, RequiredConformanceLevel.e_None, false, out err); break;
                case "pdfBp": o = new PdfBpPlugin().CreateObject(BpId(kind), "Dokument", Pdf(), null, Fmt, RequiredConformanceLevel.e_None, false, out err); break;
                case "xml": o = new XmlPlugin().CreateObject2("xml", "Formular", Xml, Xsd, "urn:test", "http://x/a.xsd", XslTxt, "http://x/a.xsl", "TXT", out err); break;
                default: o = new XmlBpPlugin().CreateObject(BpId(kind), "Formular", Fmt, Xml, "http://x/f", "1.0", Xsd, "http://x/a.xsd", XslTxt, "http://x/a.xsl",
                    "TXT", "", "", false, XmlDataContainer.XDC_NAMESPACE_URI_V1_1, out err); break;
            }
            // A null object fails the test here with the factory's error text.
            Assert.True(o != null, err);
            return o;
        }
    }
}

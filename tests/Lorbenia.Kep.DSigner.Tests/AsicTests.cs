/*
 * Signs a XAdES BP signature over several document types, packs it as ASiC-E and checks the
 * resulting bytes directly, without the library's own verification. VerifyAsic rebuilds every
 * reference digest of META-INF/signatures.xml from the archive and checks the RSA signature over
 * the canonical SignedInfo against TestPki's certificate. The tests cover adding a time stamp and
 * a data container that refers to its XSD and XSLT. They also cover signing twice and a time-stamp
 * reply that no longer fits the signature.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Lorbenia.Kep.DSigner.Pdf;
using Lorbenia.Kep.DSigner.Xades;
using Lorbenia.Kep.DSigner.Xades.Plugins.Xml;
using Xunit;

namespace Lorbenia.Kep.DSigner.Tests
{
    public class AsicTests
    {
        [Fact]
        public void SignsXadesBpInAsicEAndAddsTimeStamp()
        {
            byte[] cert = TestPki.Certificate;
            var bp = new XadesBpSignature();
            bp.SetSigner(new KeySigner());
            bp.AddXmlBpObject("doc.xml", "XML document", "http://test/doc", XadesTests.Xml, "http://test/doc", "1.0",
                XadesTests.Xsd, "http://test/doc.xsd", XadesTests.Xsl, "http://test/doc.xsl", "TXT", "sk", "http://test/env",
                false, XmlDataContainer.XDC_NAMESPACE_URI_V1_1);
            bp.AddTxtBpObject("note.txt", "Text", "Hello text", "http://test/txt");
            bp.AddPngBpObject("image.png", "Image", XadesTests.Png, "http://test/png");
            bp.AddPdfBpObject("doc.pdf", "PDF", Convert.ToBase64String(TestPki.MakePdf()), null, "http://test/pdf", RequiredConformanceLevel.e_None, false);
            bp.Sign("Sig1", null, TestPki.PolicyId, cert);
            byte[] asic = bp.GetSignatureWithASiCEnvelope();
            // ASiC: "mimetype" is the first entry, stored (compression method 0).
            Assert.Equal("PK\u0003\u0004", Encoding.ASCII.GetString(asic, 0, 4));
            // Offset 8 of a ZIP local file header holds the compression method; 0 means stored.
            Assert.Equal(0, BitConverter.ToUInt16(asic, 8));
            // The file name starts at offset 30 of the local header. The 39 bytes are "mimetype"
            // (8) followed directly by its 31-byte content, which works only because the entry is
            // stored with no extra field.
            Assert.Equal("mimetypeapplication/vnd.etsi.asic-e+zip", Encoding.ASCII.GetString(asic, 30, 39));
            Assert.True(VerifyAsic(asic));

            // The stamped envelope is verified again, so adding unsigned properties must leave
            // every reference digest and the signature value intact.
            byte[] request = bp.GetSignatureTimeStampRequest(null, null);
            bp.CreateXAdESBeldebexBpT(TestPki.TimeStamp(request), TestPki.TsaCertificate);
            byte[] stamped = bp.GetSignatureAndTimeStampWithASiCEnvelope();
            Assert.True(VerifyAsic(stamped));
            Assert.Contains("EncapsulatedTimeStamp", ReadEntry(stamped, "META-INF/signatures.xml"));
        }

        // A container that holds its XSD and XSLT by reference (digest) signs with those documents only.
        [Fact]
        public void XmlDataContainerWithReferencesTakesOnlyTheReferencedXslt()
        {
            var bp = new XadesBpSignature();
            bp.SetSigner(new KeySigner());
            bp.AddXmlBpObject("doc.xml", "XML document", "http://test/doc", XadesTests.Xml, "http://test/doc", "1.0",
                XadesTests.Xsd, "http://test/doc.xsd", XadesTests.Xsl, "http://test/doc.xsl", "TXT", "sk", "http://test/env",
                true, XmlDataContainer.XDC_NAMESPACE_URI_V1_1);
            bp.Sign("Sig1", null, TestPki.PolicyId, TestPki.Certificate);
            // The doc.xml entry exactly as signed is re-encoded to base64, the form
            // AddXmlBpObject2 takes.
            string xdc = Convert.ToBase64String(Encoding.UTF8.GetBytes(ReadEntry(bp.GetSignatureWithASiCEnvelope(), "doc.xml")));
            var again = new XadesBpSignature();
            again.SetSigner(new KeySigner());
            again.AddXmlBpObject2("doc.xml", "XML document", "http://test/doc", xdc, XadesTests.Xsd, XadesTests.Xsl);
            again.Sign("Sig1", null, TestPki.PolicyId, TestPki.Certificate);
            Assert.True(VerifyAsic(again.GetSignatureWithASiCEnvelope()));
            // One label in the XSLT is changed, so it no longer matches the container; ThrowsAny
            // also accepts subclasses of DSignerException.
            Assert.ThrowsAny<Lorbenia.Kep.DSigner.Error.DSignerException>(() => new XadesBpSignature().AddXmlBpObject2("doc.xml", "XML document", "http://test/doc", xdc,
                XadesTests.Xsd, XadesTests.Xsl.Replace("Text: ", "Obsah: ")));
        }

        [Fact]
        public void RepeatedSignAndRejectedTimeStampLeaveAConsistentContainer()
        {
            byte[] cert = TestPki.Certificate;
            var bp = new XadesBpSignature();
            bp.SetSigner(new KeySigner());
            bp.AddTxtBpObject("note.txt", "Text", "Hello text", "http://test/txt");
            bp.Sign("Sig1", null, TestPki.PolicyId, cert);
            // Signing a second time over the same object must not list note.txt twice in the
            // manifest.
            bp.Sign("Sig1", null, TestPki.PolicyId, cert);
            string manifest = ReadEntry(bp.GetSignatureWithASiCEnvelope(), "META-INF/manifest.xml");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(manifest, "note\\.txt"));

            // Two requests differ only in the third argument, 5 versus 6; the reply to the first,
            // requested before the second, must be refused.
            byte[] first = bp.GetSignatureTimeStampRequest(null, null, 5, true, (string)null);
            byte[] second = bp.GetSignatureTimeStampRequest(null, null, 6, true, (string)null);
            Assert.ThrowsAny<Exception>(() => bp.CreateXAdESBeldebexBpT(TestPki.TimeStamp(first), TestPki.TsaCertificate));
            // After the refusal there is no stamped envelope to return.
            Assert.Null(bp.GetSignatureAndTimeStampWithASiCEnvelope());
            bp.CreateXAdESBeldebexBpT(TestPki.TimeStamp(second), TestPki.TsaCertificate);
            string signatures = ReadEntry(bp.GetSignatureAndTimeStampWithASiCEnvelope(), "META-INF/signatures.xml");
            // The pattern allows an optional prefix but needs a letter, prefix or colon straight
            // after "<", so end tags never match; one match means the failed attempt left no
            // second UnsignedProperties.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(signatures, "<\\w*:?UnsignedProperties[ >]"));
        }

        private static string ReadEntry(byte[] zip, string name)
        {
            // GetEntry returns null for a name not in the archive, so a missing entry surfaces as
            // an exception, not an empty string.
            using (var archive = new ZipArchive(new MemoryStream(zip)))
            using (var reader = new StreamReader(archive.GetEntry(name).Open()))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Checks signatures.xml by the XML-DSig rules: each reference digest (entries of the
        /// container are referenced by name from its root) and the signature over SignedInfo.
        /// (Mono's SignedXml does not resolve references outside the document.)
        /// </summary>
        private static bool VerifyAsic(byte[] asic)
        {
            // Whitespace inside digested content counts, so it must survive loading.
            var doc = new XmlDocument { PreserveWhitespace = true };
            // XmlReader normalizes line ends as an XML processor must (Mono's LoadXml does not).
            doc.Load(XmlReader.Create(new StringReader(ReadEntry(asic, "META-INF/signatures.xml"))));
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            // The first SignedInfo found anywhere is used, so the check covers one signature per
            // file.
            XmlNode signedInfo = doc.SelectSingleNode("//ds:SignedInfo", ns);
            using (var archive = new ZipArchive(new MemoryStream(asic)))
            {
                foreach (XmlElement reference in signedInfo.SelectNodes("ds:Reference", ns))
                {
                    string uri = reference.GetAttribute("URI");
                    byte[] input;
                    // "#id" references resolve to the element carrying that Id in signatures.xml.
                    // Any other URI names an archive entry, which is hashed raw unless a
                    // Transforms element is present; then its root is canonicalized whatever
                    // algorithms are listed.
                    if (uri.StartsWith("#"))
                        input = Canonicalize(doc.SelectSingleNode("//*[@Id='" + uri.Substring(1) + "']"));
                    else
                    {
                        var data = new MemoryStream();
                        using (Stream entry = archive.GetEntry(uri).Open())
                            entry.CopyTo(data);
                        input = data.ToArray();
                        if (reference.SelectSingleNode("ds:Transforms", ns) != null)
                        {
                            var entryDoc = new XmlDocument { PreserveWhitespace = true };
                            entryDoc.Load(XmlReader.Create(new MemoryStream(input)));
                            input = Canonicalize(entryDoc.DocumentElement);
                        }
                    }
                    // The digest is computed with SHA-256 and compared as base64 text with
                    // DigestValue; the first mismatch returns false.
                    string digest = Convert.ToBase64String(SHA256.Create().ComputeHash(input));
                    if (digest != reference.SelectSingleNode("ds:DigestValue", ns).InnerText)
                        return false;
                }
            }
            byte[] signature = Convert.FromBase64String(doc.SelectSingleNode("//ds:SignatureValue", ns).InnerText);
            // The signature value must verify with PKCS#1 v1.5 and SHA-256 under the public key of
            // TestPki.Certificate.
            return new X509Certificate2(TestPki.Certificate).GetRSAPublicKey()
                .VerifyData(Canonicalize(signedInfo), signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        /// <summary>Inclusive C14N of an element with the namespaces in scope from its ancestors.</summary>
        private static byte[] Canonicalize(XmlNode node)
        {
            var copy = new XmlDocument { PreserveWhitespace = true };
            // Importing into a fresh document cuts the node off from its ancestors, and with them
            // their namespace declarations.
            copy.AppendChild(copy.ImportNode(node, true));
            // Walking outward, every xmlns and xmlns:prefix declaration not yet on the copy's root
            // is added, so the nearest ancestor's declaration of a prefix wins.
            for (XmlNode parent = node.ParentNode; parent is XmlElement; parent = parent.ParentNode)
                foreach (XmlAttribute attr in parent.Attributes)
                    if ((attr.Prefix == "xmlns" || attr.Name == "xmlns") && !copy.DocumentElement.HasAttribute(attr.Name))
                        copy.DocumentElement.SetAttributeNode((XmlAttribute)copy.ImportNode(attr, true));
            // XmlDsigC14NTransform is inclusive C14N without comments; its output is read as a
            // MemoryStream.
            var c14n = new XmlDsigC14NTransform();
            c14n.LoadInput(copy);
            return ((MemoryStream)c14n.GetOutput()).ToArray();
        }
    }
}

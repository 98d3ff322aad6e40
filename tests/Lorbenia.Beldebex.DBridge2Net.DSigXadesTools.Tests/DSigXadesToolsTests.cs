// The 020 plug-in inside the real DBridge2 server (038, DL2_PATH at 020's output folder), called through DBridgeClient.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Crypto.Operators;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXadesTools.Tests
{
    public sealed class ServerFixture : BridgeServerFixture
    {
        public ServerFixture() : base("Lorbenia.Beldebex.DBridge2Net.DSigXadesTools.Tests", "Lorbenia.Beldebex.DBridge2Net.DSigXadesTools") { }
    }

    public class DSigXadesToolsTests : IClassFixture<ServerFixture>
    {
        const string Asic = "sk.lorbenia.ep.products.dsignertools.asicfactory", Ext = "sk.lorbenia.ep.products.dsignertools.extender",
            Mc = "sk.lorbenia.ep.products.dsignertools.mc", Ds = "http://www.w3.org/2000/09/xmldsig#",
            Xzep = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
        /// <summary>
        /// One key signs the certificate and every signature, so the certificate digest in the
        /// signed properties matches the key that signs.
        /// </summary>
        static readonly RSA Key = RSA.Create();
        /// <summary>
        /// Static initializers run in textual order. SelfSigned reads Key, so Key must stay
        /// declared first.
        /// </summary>
        static readonly byte[] Cert = SelfSigned();
        readonly DBridgeClient client;

        public DSigXadesToolsTests(ServerFixture fixture) => client = fixture.Client;

        object Call(string app, string method, params object[] args) => client.Invoke<object>(app, method, new List<object>(args)).Result;

        static byte[] SelfSigned()
        {
            // true exports the private part, which is needed to sign the certificate.
            var pair = DotNetUtilities.GetRsaKeyPair(Key.ExportParameters(true));
            var name = new X509Name("CN=Tools Test");
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(BigInteger.One);
            gen.SetIssuerDN(name);
            gen.SetSubjectDN(name);
            // Valid from a day before to a day after the run, so the certificate is current
            // whenever the tests run.
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddDays(1));
            gen.SetPublicKey(pair.Public);
            return gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private)).GetEncoded();
        }

        // XAdES signed properties naming the signing certificate by its digest
        static string QualifyingProperties(string sigId, string dataObjectProperties) =>
            $@"<xades:QualifyingProperties xmlns:xades=""http://uri.etsi.org/01903/v1.3.2#"" xmlns:ds=""{Ds}"" Target=""#{sigId}""><xades:SignedProperties Id=""sp{sigId}"">"
            + $@"<xades:SignedSignatureProperties><xades:SigningCertificate><xades:Cert><xades:CertDigest><ds:DigestMethod Algorithm=""{SignedXml.XmlDsigSHA256Url}""/>"
            + $"<ds:DigestValue>{Convert.ToBase64String(SHA256.Create().ComputeHash(Cert))}</ds:DigestValue></xades:CertDigest></xades:Cert></xades:SigningCertificate>"
            + $"</xades:SignedSignatureProperties>{dataObjectProperties}</xades:SignedProperties></xades:QualifyingProperties>";

        // ASiC-E: a text file, its ODF manifest and one detached XAdES signature, "mimetype" first and stored
        static byte[] AsicE()
        {
            byte[] data = Encoding.UTF8.GetBytes("hello");
            // Whitespace is preserved so the serialized XML stays byte-identical to what was
            // digested.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml("<asic:XAdESSignatures xmlns:asic=\"http://uri.etsi.org/02918/v1.2.1#\"/>");
            var sx = new SignedXml(doc) { SigningKey = Key };
            sx.Signature.Id = "S1";
            sx.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            // A detached reference over the raw bytes. Its Uri is the zip entry name the verifier
            // resolves.
            sx.AddReference(new Reference(new MemoryStream(data)) { Uri = "doc.txt", Id = "S1-ref", DigestMethod = SignedXml.XmlDsigSHA256Url });
            sx.KeyInfo.AddClause(new KeyInfoX509Data(Cert));
            var qp = new XmlDocument();
            qp.LoadXml(QualifyingProperties("S1", "<xades:SignedDataObjectProperties><xades:DataObjectFormat ObjectReference=\"#S1-ref\">"
                + "<xades:MimeType>text/plain</xades:MimeType></xades:DataObjectFormat></xades:SignedDataObjectProperties>"));
            // Carried as an object of the signature. SignedInfo here references only doc.txt.
            sx.AddObject(new System.Security.Cryptography.Xml.DataObject { Data = qp.ChildNodes });
            sx.ComputeSignature();
            // The signature is computed first and only then imported under the XAdESSignatures
            // root.
            doc.DocumentElement.AppendChild(doc.ImportNode(sx.GetXml(), true));

            string manifest = "<manifest:manifest xmlns:manifest=\"urn:oasis:names:tc:opendocument:xmlns:manifest:1.0\" manifest:version=\"1.2\">"
                + "<manifest:file-entry manifest:full-path=\"/\" manifest:media-type=\"application/vnd.etsi.asic-e+zip\"/>"
                + "<manifest:file-entry manifest:full-path=\"doc.txt\" manifest:media-type=\"text/plain\"/></manifest:manifest>";
            var outStrm = new MemoryStream();
            ZipStorer zip = ZipStorer.Create(outStrm, "");
            zip.AddStream(ZipStorer.Compression.Store, "mimetype", new MemoryStream(Encoding.ASCII.GetBytes("application/vnd.etsi.asic-e+zip")), DateTime.Now, "");
            zip.AddStream(ZipStorer.Compression.Deflate, "doc.txt", new MemoryStream(data), DateTime.Now, "");
            zip.AddStream(ZipStorer.Compression.Deflate, "META-INF/manifest.xml", new MemoryStream(Encoding.UTF8.GetBytes(manifest)), DateTime.Now, "");
            zip.AddStream(ZipStorer.Compression.Deflate, "META-INF/signatures.xml", new MemoryStream(Encoding.UTF8.GetBytes(doc.OuterXml)), DateTime.Now, "");
            // Close completes the archive, so the bytes are read only afterwards.
            zip.Close();
            return outStrm.ToArray();
        }

        // a XAdES-EPES data envelope v1.1: one object under a Manifest, which is signed with the signed properties
        static string Envelope()
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml($@"<xzep:DataEnvelope xmlns:xzep=""{Xzep}"" xmlns:ds=""{Ds}"" Id=""env1"">"
                + $@"<ds:Object Id=""obj1""><doc xmlns=""urn:test"">document</doc></ds:Object><ds:Signature Id=""sig1""><ds:KeyInfo><ds:X509Data>"
                + $"<ds:X509Certificate>{Convert.ToBase64String(Cert)}</ds:X509Certificate></ds:X509Data></ds:KeyInfo>"
                + $@"<ds:Object><ds:Manifest Id=""man1""><ds:Reference URI=""#obj1""><ds:Transforms><ds:Transform Algorithm=""{SignedXml.XmlDsigC14NTransformUrl}""/>"
                + $@"</ds:Transforms><ds:DigestMethod Algorithm=""{SignedXml.XmlDsigSHA256Url}""/><ds:DigestValue/></ds:Reference></ds:Manifest></ds:Object>"
                + $@"<ds:Object><ds:SignatureProperties><ds:SignatureProperty Target=""#sig1""><xzep:SignatureVersion>{Xzep}</xzep:SignatureVersion></ds:SignatureProperty>"
                + $"</ds:SignatureProperties></ds:Object><ds:Object>{QualifyingProperties("sig1", "")}</ds:Object></ds:Signature></xzep:DataEnvelope>");
            // The Signature element already sits in the document, so "#obj1", "#man1" and
            // "#spsig1" resolve inside it.
            var sig = (XmlElement)doc.GetElementsByTagName("Signature", Ds)[0];
            SignedXml Sign(params string[] uris)
            {
                var sx = new SignedXml(sig) { SigningKey = Key };
                sx.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
                foreach (string uri in uris)
                {
                    var r = new Reference(uri) { DigestMethod = SignedXml.XmlDsigSHA256Url };
                    r.AddTransform(new XmlDsigC14NTransform());
                    sx.AddReference(r);
                }
                sx.ComputeSignature();
                return sx;
            }
            // First pass, used only for the digest of obj1. The Manifest's empty DigestValue must
            // be filled before the Manifest itself is digested in the second pass.
            doc.GetElementsByTagName("DigestValue", Ds)[0].InnerText = Convert.ToBase64String(((Reference)Sign("#obj1").SignedInfo.References[0]).DigestValue);
            // "#spsig1" is the "sp" + sigId Id that QualifyingProperties gives the signed
            // properties.
            SignedXml signed = Sign("#man1", "#spsig1");
            var sv = doc.CreateElement("ds", "SignatureValue", Ds);
            sv.InnerText = Convert.ToBase64String(signed.SignatureValue);
            // Prepending SignatureValue and then SignedInfo leaves SignedInfo first, then
            // SignatureValue, then KeyInfo, which is the XMLDSig order.
            sig.PrependChild(sv);
            sig.PrependChild(doc.ImportNode(signed.SignedInfo.GetXml(), true));
            return doc.OuterXml;
        }

        [Fact]
        public void AsicFactory_LoadsChecksAndDescribesAContainer()
        {
            Assert.Null(Call(Asic, "initialize", "test", Convert.ToBase64String(AsicE())));
            // 0 is the answer for a container that passes the check.
            Assert.Equal(0, Call(Asic, "checkcontainer"));
            Assert.Contains("\"SignatureId\":\"S1\"", (string)Call(Asic, "getinfo", 1.0)); // numbers from a page arrive as double
            Assert.Equal(4, Call(Asic, "gettype")); // ASiC-E with XAdES
        }

        [Fact]
        public void Extender_CreatesCountsAndVerifiesDataSignatures()
        {
            Assert.Null(Call(Ext, "initialize"));
            Assert.Null(Call(Ext, "createnewdatasignatures", Envelope(), "urn:ds", "ds1", "signatures", "1.1"));
            Assert.Equal(1, Call(Ext, "getdocumentcount"));
            // The signatures just produced are fed back in. Null means they verified.
            Assert.Null(Call(Ext, "verifydatasignatures", (string)Call(Ext, "getdatasignatures")));
        }

        [Fact]
        public void MessageContainer_IsBuiltAndReadBack()
        {
            Assert.Null(Call(Mc, "initialize", "m1", "sender", "recipient", "type", "subject", "", "rref"));
            Assert.Null(Call(Mc, "addxmlobject", "x1", "form", "", "FORM", true, "application/xml", "<form xmlns=\"urn:f\">a</form>"));
            Assert.Null(Call(Mc, "addbase64object", "b1", "", "attachment", "ATTACHMENT", false, "text/plain", "aGVsbG8="));
            // Round trip: the built container is read back through initialize2.
            Assert.Null(Call(Mc, "initialize2", (string)Call(Mc, "getmessagecontainer")));
            Assert.Equal(2, Call(Mc, "getobjectcount"));
            Assert.Contains("\"IsSigned\":true", (string)Call(Mc, "getobjectinfo", 0, 1));
            // Indices are zero-based, so 1 is the second object added.
            Assert.Equal("aGVsbG8=", Call(Mc, "getobjectdata", 1));
        }

        [Theory]
        [InlineData(Asic, "nosuchmethod", new object[] { 1 }, "DB210: Unknown method " + Asic + ": nosuchmethod(System.Int32)")]
        [InlineData(Ext, "nosuchmethod", new object[0], "DB210:")]
        [InlineData(Mc, "nosuchmethod", new object[0], "DB210:")]
        [InlineData(Asic, "initialize", new object[] { "test", "not base64" }, "-200:")]          // Initialize left the factory uninitialized
        [InlineData(Asic, "getinfo", new object[] { 2.5 }, ": Unable to cast double to integer")]
        [InlineData(Ext, "createnewdatasignatures", new object[] { "<a/>", "", "", "", "1.1" }, "-3:")]
        [InlineData(Mc, "initialize2", new object[] { "<notAContainer/>" }, "-200:")]
        public void Failures_ReachTheClientWithTheirCode(string app, string method, object[] args, string expected)
        {
            var ex = Assert.IsAssignableFrom<GenericException>(Assert.Throws<AggregateException>(() => Call(app, method, args)).InnerException);
            object code = ex is AppException app2 ? app2.GetCode() : ((DBridgeException)ex).GetCode();
            Assert.StartsWith(expected, code + ": " + ex.Message);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Lorbenia.Beldebex.AsicFactory;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Xunit;

// The tools invoker started as the launcher starts it; the jobs reached over JSON-RPC from the served page.
public class ToolsInvokerTests : IClassFixture<Invoker>
{
    const string Ds = "http://www.w3.org/2000/09/xmldsig#";
    /// <summary>
    /// Taken from the fixture's key pair, so the signatures match Invoker.Cert, which is embedded
    /// in KeyInfo.
    /// </summary>
    static readonly RSA Key = DotNetUtilities.ToRSA((RsaPrivateCrtKeyParameters)Invoker.Keys.Private);
    readonly Invoker invoker;

    public ToolsInvokerTests(Invoker invoker) => this.invoker = invoker;

    [Fact]
    public void Handshake_reports_to_the_launcher_and_the_program_exits_when_the_page_closes()
    {
        // Uses its own instance, because closing the page ends the program and would break the
        // shared fixture for the other tests.
        using (var own = new Invoker())
        {
            // The launcher receives exactly these three states, in this order.
            Assert.Equal(new[] { "starting", "listening", "connected" },
                own.Statuses.Select(s => (string)((Dictionary<string, object>)s["params"])["state"]));
            Assert.All(own.Statuses, s => Assert.Equal("dlauncher.launchStatus", s["method"]));
            // The "listening" status carries a wss URL on localhost with some port, whose path is
            // a 36-character GUID.
            Assert.Matches("^wss://localhost:[0-9]+/[0-9a-f-]{36}$", (string)((Dictionary<string, object>)own.Statuses[1]["params"])["url"]);
            own.Browser.Close();
            // Waits up to 20 seconds. The program's output is shown if it does not exit in time.
            Assert.True(own.Process.WaitForExit(20000), own.Output);
        }
    }

    // ASiC-E with one detached XAdES signature over doc.txt
    static string AsicE()
    {
        const string file = "doc.txt";
        byte[] data = Encoding.UTF8.GetBytes("hello");
        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.LoadXml("<asic:XAdESSignatures xmlns:asic=\"" + AsicFactoryBase.AsicNs + "\"/>");
        var sx = new SignedXml(doc) { SigningKey = Key };
        // "S1" must match the QualifyingProperties Target and the SignatureId asserted in the
        // getinfo test.
        sx.Signature.Id = "S1";
        sx.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
        // Detached reference: the digest is taken over the raw file bytes, and the Uri names the
        // entry inside the zip. The Id "S1-ref" is what DataObjectFormat's ObjectReference points
        // at.
        sx.AddReference(new Reference(new MemoryStream(data)) { Uri = file, Id = "S1-ref", DigestMethod = SignedXml.XmlDsigSHA256Url });
        sx.KeyInfo.AddClause(new KeyInfoX509Data(Invoker.Cert));
        var qp = new XmlDocument();
        qp.LoadXml("<xades:QualifyingProperties xmlns:xades=\"" + AsicFactoryBase.XadesNs + "\" xmlns:ds=\"" + Ds + "\" Target=\"#S1\">"
            + "<xades:SignedProperties><xades:SignedSignatureProperties><xades:SigningCertificate><xades:Cert><xades:CertDigest>"
            + "<ds:DigestMethod Algorithm=\"" + SignedXml.XmlDsigSHA256Url + "\"/><ds:DigestValue>" + Convert.ToBase64String(SHA256.Create().ComputeHash(Invoker.Cert)) + "</ds:DigestValue>"
            + "</xades:CertDigest></xades:Cert></xades:SigningCertificate></xades:SignedSignatureProperties>"
            + "<xades:SignedDataObjectProperties><xades:DataObjectFormat ObjectReference=\"#S1-ref\"><xades:MimeType>text/plain</xades:MimeType>"
            + "</xades:DataObjectFormat></xades:SignedDataObjectProperties></xades:SignedProperties></xades:QualifyingProperties>");
        // QualifyingProperties is carried as a ds:Object inside the signature.
        sx.AddObject(new System.Security.Cryptography.Xml.DataObject { Data = qp.ChildNodes });
        sx.ComputeSignature();
        doc.DocumentElement.AppendChild(doc.ImportNode(sx.GetXml(), true));
        string manifest = "<manifest:manifest xmlns:manifest=\"urn:oasis:names:tc:opendocument:xmlns:manifest:1.0\" manifest:version=\"1.2\">"
            + "<manifest:file-entry manifest:full-path=\"/\" manifest:media-type=\"application/vnd.etsi.asic-e+zip\"/>"
            + "<manifest:file-entry manifest:full-path=\"" + file + "\" manifest:media-type=\"text/plain\"/></manifest:manifest>";

        var zipped = new MemoryStream();
        ZipStorer zip = ZipStorer.Create(zipped, "");
        // ASiC requires "mimetype" to be the first entry and stored uncompressed, so this line
        // must stay first and use Store.
        zip.AddStream(ZipStorer.Compression.Store, "mimetype", new MemoryStream(Encoding.ASCII.GetBytes("application/vnd.etsi.asic-e+zip")), DateTime.Now, "");
        zip.AddStream(ZipStorer.Compression.Deflate, file, new MemoryStream(data), DateTime.Now, "");
        zip.AddStream(ZipStorer.Compression.Deflate, "META-INF/manifest.xml", new MemoryStream(Encoding.UTF8.GetBytes(manifest)), DateTime.Now, "");
        zip.AddStream(ZipStorer.Compression.Deflate, "META-INF/signatures.xml", new MemoryStream(Encoding.UTF8.GetBytes(doc.OuterXml)), DateTime.Now, "");
        zip.Close();
        // The whole zip is passed as base64 because JSON-RPC parameters are strings.
        return Convert.ToBase64String(zipped.ToArray());
    }

    [Fact]
    public void Asic_container_is_loaded_checked_and_described()
    {
        Assert.Equal(0, invoker.Result("extender.asic.initialize", "test", AsicE(), "doc.asice"));
        Assert.Equal(0, invoker.Result("extender.asic.checkcontainer"));
        Assert.Contains("\"SignatureId\":\"S1\"", (string)invoker.Result("extender.asic.getinfo", 1));
    }

    [Fact]
    public void Message_container_is_built_and_read_back()
    {
        Assert.Equal(0, invoker.Result("extender.mc.initialize", "m1", "sender", "recipient", "type", "subject", "", "rref"));
        // Over JSON-RPC, isSigned is sent as a boolean, where the library call takes an integer.
        Assert.Equal(0, invoker.Result("extender.mc.addxmlobject", "x1", "form", "", "FORM", true, "application/xml", "<form xmlns=\"urn:f\">a</form>"));
        string mc = (string)invoker.Result("extender.mc.getmessagecontainer");

        // initialize2 loads an existing serialized container, where initialize builds a new one.
        Assert.Equal(0, invoker.Result("extender.mc.initialize2", mc));
        Assert.Equal(1, invoker.Result("extender.mc.getobjectcount"));
        Assert.Contains("\"IsSigned\":true", (string)invoker.Result("extender.mc.getobjectinfo", 0, 1));
        Assert.Equal("<form xmlns=\"urn:f\">a</form>", invoker.Result("extender.mc.getobjectdata", 0));
    }

    // A XAdES-EPES data envelope v1.1 signed by SignedXml (as in the DSigXadesExtender tests).
    static string Envelope()
    {
        // Same shape as the envelope in the DSigXadesExtender tests, but with a single object and
        // no verification data.
        string ns = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
        Func<string, string> reference = uri => $@"<ds:Reference URI=""#{uri}""><ds:Transforms><ds:Transform Algorithm=""{SignedXml.XmlDsigC14NTransformUrl}""/></ds:Transforms>"
            + $@"<ds:DigestMethod Algorithm=""{SignedXml.XmlDsigSHA256Url}""/><ds:DigestValue/></ds:Reference>";
        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.LoadXml($@"<xzep:DataEnvelope xmlns:xzep=""{ns}"" xmlns:ds=""{Ds}"" Id=""env1"" URI=""urn:env1"" Description=""envelope 1"">"
            + @"<ds:Object Id=""obj1""><doc xmlns=""urn:test"">document 1</doc></ds:Object>"
            + $@"<ds:Signature Id=""sig1""><ds:KeyInfo><ds:X509Data><ds:X509Certificate>{Convert.ToBase64String(Invoker.Cert)}</ds:X509Certificate></ds:X509Data></ds:KeyInfo>"
            + $@"<ds:Object><ds:Manifest Id=""man1"">{reference("obj1")}</ds:Manifest></ds:Object>"
            + $@"<ds:Object><ds:SignatureProperties><ds:SignatureProperty Target=""#sig1""><xzep:SignatureVersion>{ns}</xzep:SignatureVersion>"
            + "<xzep:ProductInfos><xzep:ProductInfo><xzep:ProductName>Test</xzep:ProductName><xzep:ProductVersion>1</xzep:ProductVersion></xzep:ProductInfo></xzep:ProductInfos>"
            + "</ds:SignatureProperty></ds:SignatureProperties></ds:Object>"
            + @"<ds:Object><xades:QualifyingProperties xmlns:xades=""http://uri.etsi.org/01903/v1.3.2#"" Target=""#sig1""><xades:SignedProperties Id=""sp1"">"
            + "<xades:SignedSignatureProperties><xades:SigningCertificate><xades:Cert><xades:CertDigest>"
            + $@"<ds:DigestMethod Algorithm=""{SignedXml.XmlDsigSHA256Url}""/><ds:DigestValue>{Convert.ToBase64String(SHA256.Create().ComputeHash(Invoker.Cert))}</ds:DigestValue>"
            + "</xades:CertDigest></xades:Cert></xades:SigningCertificate></xades:SignedSignatureProperties>"
            + @"<xades:SignedDataObjectProperties><xades:DataObjectFormat ObjectReference=""#ref1""><xades:Description>object 1</xades:Description>"
            + "<xades:MimeType>application/xml</xades:MimeType></xades:DataObjectFormat></xades:SignedDataObjectProperties></xades:SignedProperties></xades:QualifyingProperties></ds:Object></ds:Signature></xzep:DataEnvelope>");
        var nsm = new XmlNamespaceManager(doc.NameTable);
        nsm.AddNamespace("ds", Ds);
        var sig = (XmlElement)doc.SelectSingleNode("//ds:Signature", nsm);
        var r = (XmlElement)doc.SelectSingleNode("//ds:Manifest/ds:Reference", nsm);
        // The Manifest digest is filled before SignedInfo is signed, because the Manifest
        // reference covers it.
        r["DigestValue", Ds].InnerText = Convert.ToBase64String(Sign(sig, "#obj1").SignedInfo.References.Cast<Reference>().First().DigestValue);
        SignedXml sx = Sign(sig, "#man1", "#sp1");
        var sv = doc.CreateElement("ds", "SignatureValue", Ds);
        sv.InnerText = Convert.ToBase64String(sx.SignatureValue);
        sig.PrependChild(sv);
        sig.PrependChild(doc.ImportNode(sx.SignedInfo.GetXml(), true));
        return doc.OuterXml;
    }

    static SignedXml Sign(XmlElement context, params string[] uris)
    {
        var sx = new SignedXml(context) { SigningKey = Key };
        sx.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
        foreach (string uri in uris)
        {
            // Only "#man1" gets the Id "ref1", which DataObjectFormat's ObjectReference points at.
            var r = new Reference(uri) { DigestMethod = SignedXml.XmlDsigSHA256Url, Id = uri == "#man1" ? "ref1" : null };
            r.AddTransform(new XmlDsigC14NTransform());
            sx.AddReference(r);
        }
        sx.ComputeSignature();
        return sx;
    }

    [Fact]
    public void Data_signatures_are_created_from_a_signed_envelope_verified_and_described()
    {
        Assert.Equal(0, invoker.Result("extender.ext.createnewdatasignatures", Envelope(), "urn:ds", "ds1", "signatures", "1.1"));
        string container = (string)invoker.Result("extender.ext.getdatasignatures");
        Assert.Equal(0, invoker.Result("extender.ext.verifydatasignatures", container));
        Assert.Contains("\"SignatureId\":\"sig1\"", (string)invoker.Result("extender.ext.getdatasignaturesinfo", container, 1));

        // Call returns the whole reply. A failure arrives as a JSON-RPC error whose code is the
        // library's return value.
        var tampered = invoker.Call("extender.ext.verifydatasignatures", container.Replace("document 1", "document X"));
        Assert.Equal(-12, ((Dictionary<string, object>)tampered["error"])["code"]);
    }

    [Theory]
    [InlineData("extender.other.getversion", -112)]                  // unknown prefix
    [InlineData("extender.asic.nosuchmethod", -111)]                 // unknown method
    [InlineData("extender.mc.addxmlobject", -111)]                   // too few params
    [InlineData("extender.asic.initialize", -101)]                   // not an ASiC container
    public void Errors_come_back_as_json_rpc_errors(string method, int code)
    {
        // Every method gets the same two arguments. For addxmlobject that is too few, and for
        // asic.initialize the second one is base64 that is not an ASiC container.
        var reply = invoker.Call(method, "test", "bm90IGEgemlw");
        Assert.Equal(code, ((Dictionary<string, object>)reply["error"])["code"]);
    }
}

using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Crypto.Operators;
using Lorbenia.Beldebex.BCCrypto.Math;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.DSigXadesExtender;
using Xunit;

public class ExtenderTests
{
    const string Ds = "http://www.w3.org/2000/09/xmldsig#";
    /// <summary>
    /// The version is appended to this prefix, so "1.1" gives "...xades_beldebex/v1.1".
    /// </summary>
    const string Xzep = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v";
    /// <summary>
    /// Static initializers run in text order, so Key must stay above Cert, which is built from it.
    /// </summary>
    static readonly RSA Key = RSA.Create();
    static readonly byte[] Cert = SelfSigned();

    /// <summary>
    /// Self-signed certificate valid from one day before now to one day after, so verification
    /// during the test run falls inside that window.
    /// </summary>
    static byte[] SelfSigned()
    {
        var pair = DotNetUtilities.GetRsaKeyPair(Key.ExportParameters(true));
        var name = new X509Name("CN=Extender Test");
        var gen = new X509V3CertificateGenerator();
        gen.SetSerialNumber(BigInteger.One);
        gen.SetIssuerDN(name);
        gen.SetSubjectDN(name);
        gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
        gen.SetNotAfter(DateTime.UtcNow.AddDays(1));
        gen.SetPublicKey(pair.Public);
        return gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private)).GetEncoded();
    }

    /// <summary>
    /// The DigestValue is left empty here and filled in by Envelope once the digest is computed.
    /// </summary>
    static string Ref(string uri) =>
        $@"<ds:Reference URI=""#{uri}""><ds:Transforms><ds:Transform Algorithm=""{SignedXml.XmlDsigC14NTransformUrl}""/></ds:Transforms>"
        + $@"<ds:DigestMethod Algorithm=""{SignedXml.XmlDsigSHA256Url}""/><ds:DigestValue/></ds:Reference>";

    // A XAdES-EPES data envelope (version "1.0", "1.1", "2.0") signed by SignedXml: one object with its
    // verification data under a Manifest, the Manifest and SignedProperties referenced from SignedInfo;
    // v2.0 has no Manifest, SignedInfo references both objects itself (Type Object), as the signing engine makes it.
    static string Envelope(string version, string n)
    {
        string ns = Xzep + version;
        bool v20 = version == "2.0";
        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.LoadXml($@"<xzep:DataEnvelope xmlns:xzep=""{ns}"" xmlns:ds=""{Ds}"" Id=""env{n}"" URI=""urn:env{n}"" Description=""envelope {n}"">"
            + $@"<ds:Object Id=""obj{n}""><doc xmlns=""urn:test"">document {n}</doc></ds:Object>"
            + $@"<ds:Object Id=""vdo{n}""><PDFVerificationData xmlns=""urn:vdo"" DataTarget=""#obj{n}""><PDFAConformanceLevel>1b</PDFAConformanceLevel></PDFVerificationData></ds:Object>"
            + $@"<ds:Signature Id=""sig{n}""><ds:KeyInfo><ds:X509Data><ds:X509Certificate>{Convert.ToBase64String(Cert)}</ds:X509Certificate></ds:X509Data></ds:KeyInfo>"
            + (v20 ? "" : $@"<ds:Object><ds:Manifest Id=""man{n}"">{Ref("obj" + n)}{Ref("vdo" + n)}</ds:Manifest></ds:Object>")
            + $@"<ds:Object><ds:SignatureProperties><ds:SignatureProperty Target=""#sig{n}""><xzep:SignatureVersion>{ns}</xzep:SignatureVersion>"
            + "<xzep:ProductInfos><xzep:ProductInfo><xzep:ProductName>Test</xzep:ProductName><xzep:ProductVersion>1</xzep:ProductVersion></xzep:ProductInfo></xzep:ProductInfos>"
            + "</ds:SignatureProperty></ds:SignatureProperties></ds:Object>"
            + $@"<ds:Object><xades:QualifyingProperties xmlns:xades=""http://uri.etsi.org/01903/v1.3.2#"" Target=""#sig{n}""><xades:SignedProperties Id=""sp{n}"">"
            + "<xades:SignedSignatureProperties><xades:SigningCertificate><xades:Cert><xades:CertDigest>"
            + $@"<ds:DigestMethod Algorithm=""{SignedXml.XmlDsigSHA256Url}""/><ds:DigestValue>{Convert.ToBase64String(SHA256.Create().ComputeHash(Cert))}</ds:DigestValue>"
            + "</xades:CertDigest></xades:Cert></xades:SigningCertificate></xades:SignedSignatureProperties>"
            + $@"<xades:SignedDataObjectProperties><xades:DataObjectFormat ObjectReference=""#ref{n}""><xades:Description>object {n}</xades:Description>"
            + $@"<xades:ObjectIdentifier><xades:Identifier>urn:oid:{n}</xades:Identifier></xades:ObjectIdentifier><xades:MimeType>application/xml</xades:MimeType>"
            + "</xades:DataObjectFormat></xades:SignedDataObjectProperties></xades:SignedProperties></xades:QualifyingProperties></ds:Object></ds:Signature></xzep:DataEnvelope>");
        var ns2 = new XmlNamespaceManager(doc.NameTable);
        ns2.AddNamespace("ds", Ds);
        var sig = (XmlElement)doc.SelectSingleNode("//ds:Signature", ns2);
        // the Manifest digests first, then SignedInfo over the Manifest and SignedProperties
        foreach (XmlElement r in doc.SelectNodes("//ds:Manifest/ds:Reference", ns2))
            r["DigestValue", Ds].InnerText = Convert.ToBase64String(Sign(sig, r.GetAttribute("URI")).SignedInfo.References.Cast<Reference>().First().DigestValue);
        // v2.0 has no Manifest, so SignedInfo references both objects and SignedProperties
        // directly.
        SignedXml sx = v20 ? Sign(sig, "#obj" + n, "#vdo" + n, "#sp" + n) : Sign(sig, "#man" + n, "#sp" + n);
        var sv = doc.CreateElement("ds", "SignatureValue", Ds);
        sv.InnerText = Convert.ToBase64String(sx.SignatureValue);
        // Both nodes are prepended, so SignedInfo ends up before SignatureValue, which ends up
        // before KeyInfo. This is the order XMLDSig requires.
        sig.PrependChild(sv);
        sig.PrependChild(doc.ImportNode(sx.SignedInfo.GetXml(), true));
        return doc.OuterXml;
    }

    /// <summary>
    /// References resolve within the document of the context element. A reference to "#manN" or
    /// "#objN" gets the Id "refN" (for example "#obj2" gives "ref2"), which is what
    /// DataObjectFormat's ObjectReference points at.
    /// </summary>
    static SignedXml Sign(XmlElement context, params string[] uris)
    {
        var sx = new SignedXml(context) { SigningKey = Key };
        sx.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
        foreach (string uri in uris)
        {
            var r = new Reference(uri) { DigestMethod = SignedXml.XmlDsigSHA256Url, Id = uri.StartsWith("#man") || uri.StartsWith("#obj") ? "ref" + uri.Substring(4) : null };
            // Direct references to the object and verification-data elements are typed as
            // ds:Object. In this envelope that happens only for v2.0.
            if (uri.StartsWith("#obj") || uri.StartsWith("#vdo"))
                r.Type = "http://www.w3.org/2000/09/xmldsig#Object";
            r.AddTransform(new XmlDsigC14NTransform());
            sx.AddReference(r);
        }
        sx.ComputeSignature();
        return sx;
    }

    [Theory]
    [InlineData("1.0")]
    [InlineData("1.1")]
    [InlineData("2.0")]
    public void DataSignatures_AreBuiltExtendedLoadedDescribedAndVerified(string version)
    {
        var ext = new Extender();
        // 0 means success. The second envelope is then appended to the container this call
        // produced.
        Assert.Equal(0, ext.CreateNewDataSignatures(Envelope(version, "1"), "urn:ds", "ds1", "signatures", version));
        Assert.Equal(0, ext.AddDataEnvelopeToExistingDataSignatures(ext.DataSignatures, Envelope(version, "2")));

        // A separate Extender reads the container, so everything asserted below comes from the
        // serialized string alone.
        var reader = new Extender();
        Assert.Equal(0, reader.InsertDataSignatures(ext.DataSignatures));
        DataSignaturesInfo info = reader.GetDataSignaturesInfo(reader.DataSignatures);
        Assert.Equal("http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v" + version, info.DataSignaturesVersion);
        Assert.Equal(new[] { "sig1", "sig2" }, info.SignatureIdList);
        Assert.Equal(new[] { "obj1", "obj2" }, info.ObjectIdList);
        // Only obj2 counts as a signed object. The PDFAConformanceLevel from the verification-data
        // object shows up as a parameter of obj2.
        SignedObjectInfo so = info.SignatureInfoList[1].SignedObjectInfoList.Single();
        Assert.Equal(("obj2", "object 2", "1b"), (so.ObjectId, so.Description, so.VerifDataObjectParams["PDFAConformanceLevel"]));
        Assert.Equal(Convert.ToBase64String(Cert), info.SignatureInfoList[0].X509CertificateDataBase64);
        Assert.Equal(2, info.DataEnvelopeListCount);
        DataEnvelopeInfo de = reader.GetDataEnvelopeInfo(info.DataEnvelopeList[0]);
        Assert.Equal(("sig1", version == "1.0" ? "" : "envelope 1"), (de.SignatureInfo.SignatureId, de.Description)); // v1.0 keeps no envelope attributes
        // A format argument of 0 gives XML and 1 gives JSON.
        Assert.Contains("<SignatureId>sig2</SignatureId>", reader.GetDataSignaturesInfo(reader.DataSignatures, 0));
        Assert.Contains("\"SignatureId\":\"sig2\"", reader.GetDataSignaturesInfo(reader.DataSignatures, 1));
        Assert.True(reader.VerifyDataSignatures(reader.DataSignatures) == 0, reader.ErrorMessage);
    }

    [Fact]
    public void DocumentUnauthorized_IsCreatedAndRead()
    {
        var ext = new Extender();
        Assert.Equal(0, ext.CreateNewDocumentUnauthorized("urn:du", "du1", "unsigned", "<doc xmlns=\"urn:test\">text</doc>", "o1", "application/xml", "XML", "urn:id"));
        DocumentUnauthorizedInfo info = ext.GetDocumentUnauthorizedInfo(ext.DocumentUnauthorized);
        UnauthorizedObjectInfo uo = info.UnauthorizedObjectInfoList.Single();
        Assert.Equal(("du1", "o1", "urn:id", "<doc xmlns=\"urn:test\">text</doc>"), (info.Id, uo.Id, uo.Identifier, uo.Data));
        Assert.Contains("<Identifier>urn:id</Identifier>", ext.GetDocumentUnauthorizedInfo(ext.DocumentUnauthorized, 0));
    }

    [Fact]
    public void Registration_HoldsEveryDocumentAndMoveToDocumentSwitchesTheCurrentOne()
    {
        var ext = new Extender();
        Assert.Equal(0, ext.CreateNewDataSignatures(Envelope("1.1", "1"), "urn:ds", "ds1", "signatures"));
        Assert.Equal(0, ext.CreateNewDocumentUnauthorized("", "du1", "", "text", "o1", "text/plain", "", ""));
        // The unauthorized document is now current, so DataSignatures reads back empty while both
        // documents stay registered.
        Assert.Equal((2, 1, ""), (ext.GetDocumentCount(), ext.GetDocumentType(), ext.DataSignatures));
        Assert.Equal(0, ext.MoveToDocument(0));
        Assert.Equal((0, ""), (ext.GetDocumentType(), ext.DocumentUnauthorized));
        Assert.StartsWith("<xzepds:DataSignatures", ext.DataSignatures);

        Assert.Equal(0, ext.CreateNewRegistration("urn:reg", "reg1", "registration", "ext1", "biz1"));
        RegistrationInfo info = ext.GetRegistrationInfo(ext.Registration);
        Assert.Equal(("reg1", "ext1", "biz1"), (info.Id, info.ExternalIdentifier, info.BusinessIdentifier));
        // The registration lists documents in the order they were created.
        Assert.Equal(new[] { 0, 1 }, info.DocumentInfoList.Select(d => d.DocumentType));
        Assert.Contains("\"DocumentType\":1", ext.GetRegistrationInfo(ext.Registration, 1));
    }

    [Theory]
    [InlineData("1.0", "1.1", -3)]  // a v1.0 container takes v1.0 envelopes only
    [InlineData("1.1", "2.0", -3)]  // a v1.1 container takes v1.0 and v1.1 envelopes
    [InlineData("2.0", "1.0", 0)]   // a v2.0 container takes them all
    [InlineData("3.0", "1.1", -9)]  // unknown container version
    public void CreateNewDataSignatures_ChecksTheEnvelopeVersion(string version, string envelopeVersion, int expected)
    {
        Assert.Equal(expected, new Extender().CreateNewDataSignatures(Envelope(envelopeVersion, "1"), "", "", "", version));
    }

    [Fact]
    public void DataSignatures_RejectBadInputAndTampering()
    {
        var ext = new Extender();
        // Input that is not an envelope gets the same -3 as an envelope of a version the container
        // does not accept.
        Assert.Equal(-3, ext.CreateNewDataSignatures("<a/>", "", "", "", "1.1"));
        Assert.Equal(0, ext.CreateNewDataSignatures(Envelope("1.1", "1"), "", "", "", "1.1"));
        string container = ext.DataSignatures;
        Assert.Equal(-3, ext.AddDataEnvelopeToExistingDataSignatures(container, Envelope("2.0", "2")));
        // This repeats the envelope already held, with the same ids, and the test expects -5.
        Assert.Equal(-5, ext.AddDataEnvelopeToExistingDataSignatures(container, Envelope("1.1", "1")));
        // A stray ds:Object placed after DispatchNotesData makes the container unreadable, giving
        // -10.
        Assert.Equal(-10, ext.InsertDataSignatures(container.Replace("</xzepds:DispatchNotesData>",
            "</xzepds:DispatchNotesData><ds:Object xmlns:ds=\"" + Ds + "\" Id=\"stray\">x</ds:Object>")));
        Assert.Equal(-9, ext.InsertDataSignatures("<a/>"));

        // Changing the signed document text breaks a reference digest, which gives -12.
        Assert.Equal(-12, ext.VerifyDataSignatures(container.Replace("document 1", "document X")));
        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.LoadXml(container);
        // The references are left intact and only SignatureValue is replaced, so -13 tells a bad
        // signature apart from a digest mismatch (-12).
        doc.GetElementsByTagName("SignatureValue", Ds)[0].InnerText = Convert.ToBase64String(new byte[128]);
        Assert.Equal(-13, ext.VerifyDataSignatures(doc.OuterXml));

        // ext holds a single document here, so index 1 is out of range.
        Assert.Equal(-2, ext.MoveToDocument(1));
        // A fresh Extender with no documents refuses to create a registration.
        Assert.Equal(-14, new Extender().CreateNewRegistration("", "", "", "", ""));
    }
}

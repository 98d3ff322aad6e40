/*
 * Tests the XML form plugins and the XDC data container without any UI. XmlPlugin and XmlBpPlugin
 * build objects from a small namespaced form, its schema and a text-output XSLT, and the tests
 * check what the objects keep. Refusals are checked through a null result plus a fragment of
 * ErrorMessage. Container serialises an XmlBpObject into an XDC document. That document is parsed
 * back by XmlDataContainer.Initialize and imported again from Base64 by XmlBpPlugin.CreateObject2.
 * Outer normalises markup before each comparison.
 */
using System;
using System.Text;
using System.Xml;
using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigXades.Plugins;
using Lorbenia.Beldebex.DSigXades.Plugins.Utils;
using Xunit;

// XmlMain/XmlBpMain and the visualizers (schema validation, XSLT, references) need PresentationFramework,
// which Mono lacks; these tests go through the factories and the data container.
public class XmlPluginTests
{
    /// <summary>
    /// The form sits in urn:test:form through a default namespace, so it matches both the schema's
    /// targetNamespace and the stylesheet's f prefix.
    /// </summary>
    const string Xml = "<form xmlns=\"urn:test:form\"><name>Jan</name></form>";
    /// <summary>
    /// elementFormDefault="qualified" requires the child name element to be in the target namespace
    /// too, which Xml satisfies through its default namespace.
    /// </summary>
    const string Xsd = "<?xml version=\"1.0\" encoding=\"utf-8\"?><xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:test:form\" elementFormDefault=\"qualified\">"
        + "<xs:element name=\"form\"><xs:complexType><xs:sequence><xs:element name=\"name\" type=\"xs:string\" /></xs:sequence></xs:complexType></xs:element></xs:schema>";
    /// <summary>
    /// Text output: on Xml the single root template yields "Name: " followed by the name element's
    /// value.
    /// </summary>
    const string Xslt = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:f=\"urn:test:form\"><xsl:output method=\"text\" />"
        + "<xsl:template match=\"/\">Name: <xsl:value-of select=\"f:form/f:name\" /></xsl:template></xsl:stylesheet>";
    /// <summary>
    /// The namespace XmlBpPlugin accepts here; any other value is refused with "Unsupported
    /// namespace", as one row of XmlBpPlugin_RefusesBadInput shows.
    /// </summary>
    static readonly string Ns = XmlDataContainer.XDC_NAMESPACE_URI_V1_0;

    /// <summary>
    /// Encodes the UTF-8 bytes; the first test shows the plugin decodes such arguments back to
    /// exactly the original strings.
    /// </summary>
    static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
    /// <summary>
    /// Reparses and returns only the root element's markup, so the XML declaration Xsd carries and
    /// insignificant whitespace don't affect round-trip comparisons.
    /// </summary>
    static string Outer(string xml) { var d = new XmlDocument(); d.LoadXml(xml); return d.DocumentElement.OuterXml; }

    /// <summary>
    /// Defaults form a valid call: XML and XSD go in as Base64, the XSLT as plain text. Each test
    /// overrides one argument, and a null ns falls back to Ns.
    /// </summary>
    static object NewBp(string id = "forms/form.xml", string media = "TXT", string ns = null, string xsdUri = "http://example.test/form.xsd", bool includeRefs = false)
        => new XmlBpPlugin().CreateObject(id, "Form", "", B64(Xml), "form-1", "1.0", B64(Xsd), xsdUri, Xslt, "http://example.test/form.xsl",
            media, "sk", "", includeRefs, ns ?? Ns);

    // what XmlBpMain.GetDataOctetStream hands the host (the signed data object)
    static string Container(XmlBpObject o)
    {
        // One SHA-256 OID serves both references; each digest is taken over canonicalised text,
        // which the round-trip test recomputes the same way.
        string oid = Core.GetDigestAlgOid(Core.DigestAlgs.SHA256);
        return new XmlDataContainer(o.XdcXMLData, o.XdcIdentifier, o.XdcVersion, o.XdcUsedXSD, o.XsdReferenceURI, "", oid,
            Core.ComputeDigest(Core.Canonicalize(o.XdcUsedXSD), Core.DigestAlgs.SHA256), o.XdcUsedXSLT, o.XslReferenceURI, "", oid,
            Core.ComputeDigest(Core.Canonicalize(o.XdcUsedXSLT), Core.DigestAlgs.SHA256), o.XslMediaDestinationTypeDescription,
            o.XslXSLTLanguage, o.XslTargetEnvironment, o.XdcIncludeRefs, o.XdcNamespaceURI).BuildXmlString();
    }

    [Fact]
    public void XmlPlugin_CreatesXmlObjectFromBase64Inputs()
    {
        var plugin = new XmlPlugin();
        // XML, XSD and XSLT are passed as Base64 here, and the transform type is passed in lower
        // case.
        var obj = (XmlObject)plugin.CreateObject2("form1", "Form", B64(Xml), B64(Xsd), "urn:test:form",
            "http://example.test/form.xsd", B64(Xslt), "http://example.test/form.xsl", "html");

        // Success leaves ErrorMessage as an empty string, not null.
        Assert.Equal("", plugin.ErrorMessage);
        Assert.Equal(Xml, obj.SourceXml);
        Assert.Equal(Xsd, obj.SourceXsd);
        Assert.Equal(Xslt, obj.SourceXsl);
        // The lower-case "html" argument is stored upper-cased.
        Assert.Equal("HTML", obj.TransformType);
        // The version is the container constant; no argument supplies it.
        Assert.Equal(XmlDataContainer.XML_DATA_CONTAINER_VERSION_1_0, obj.Version);
    }

    /// <summary>
    /// Each row breaks one rule: a PDF transform type, an empty description, a space in the id, or
    /// a relative XSD URI.
    /// </summary>
    [Theory]
    [InlineData("form1", "Form", "http://example.test/form.xsd", "PDF", "Unsupported XML object transform type")]
    [InlineData("form1", "", "http://example.test/form.xsd", "TXT", "must be non-empty")]
    [InlineData("form 1", "Form", "http://example.test/form.xsd", "TXT", "Data Object Id")]
    [InlineData("form1", "Form", "form.xsd", "TXT", "XsdReferenceURI")]
    public void XmlPlugin_RefusesBadInput(string id, string description, string xsdUri, string transform, string error)
    {
        var plugin = new XmlPlugin();
        // The inputs are plain text rather than Base64; the assertion only requires the refusal
        // itself.
        Assert.Null(plugin.CreateObject2(id, description, Xml, Xsd, "urn:test:form", xsdUri, Xslt, "http://example.test/form.xsl", transform));
        Assert.Contains(error, plugin.ErrorMessage);
    }

    [Fact]
    public void XmlBpPlugin_CreatesXdcObject()
    {
        // A leading slash and a backslash in the id come back as "forms/form.xml".
        var obj = (XmlBpObject)NewBp("/forms\\form.xml");

        Assert.Equal("forms/form.xml", obj.ObjectId);
        Assert.Equal(Xml, obj.XdcXMLData);
        Assert.Equal(Xsd, obj.XdcUsedXSD);
        // The reference id is "Reference_" followed by a 36-character lower-case GUID text.
        Assert.Matches("^Reference_[0-9a-f-]{36}$", obj.ReferenceId);
    }

    /// <summary>
    /// The rows are a PDF media type, a foreign namespace, a relative XSD URI and the reserved id
    /// "META-INF".
    /// </summary>
    [Theory]
    [InlineData("form.xml", "PDF", null, "http://example.test/form.xsd", "Media Destination Type")]
    [InlineData("form.xml", "TXT", "urn:other", "http://example.test/form.xsd", "Unsupported namespace")]
    [InlineData("form.xml", "TXT", null, "form.xsd", "XsdReferenceURI")]
    [InlineData("META-INF", "TXT", null, "http://example.test/form.xsd", "ObjectId is not valid")]
    public void XmlBpPlugin_RefusesBadInput(string id, string media, string ns, string xsdUri, string error)
    {
        var plugin = new XmlBpPlugin();
        Assert.Null(plugin.CreateObject(id, "Form", "", Xml, "", "", Xsd, xsdUri, Xslt, "http://example.test/form.xsl", media, "", "", false, ns ?? Ns));
        Assert.Contains(error, plugin.ErrorMessage);
    }

    // XDC with the XSD/XSLT inside (includeRefs false) or only their URIs and digests (true): read back
    // by DSig.XmlDataContainer, then imported from Base64 by XmlBpPlugin.CreateObject2.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DataContainer_RoundTrip(bool includeRefs)
    {
        var xdcText = Container((XmlBpObject)NewBp(includeRefs: includeRefs));

        var xdc = new XmlDataContainer();
        // Initialize returns 0 on success; DataContainer_RefusesBadDocument shows the negative
        // codes.
        Assert.Equal(0, xdc.Initialize(xdcText));
        Assert.Equal(Outer(Xml), Outer(xdc.XdcXMLData));
        Assert.Equal("form-1", xdc.XdcIdentifier);
        Assert.Equal("1.0", xdc.XdcVersion);
        Assert.Equal("TXT", xdc.XslMediaDestinationTypeDescription);
        Assert.Equal(includeRefs, xdc.XdcIncludeRefs);
        // With includeRefs the container holds the XSD URI and both digests instead of the texts,
        // and the digest method is written as "urn:oid:" plus the OID.
        if (includeRefs)
        {
            Assert.Equal("http://example.test/form.xsd", xdc.XsdReferenceURI);
            Assert.Equal("urn:oid:" + Core.GetDigestAlgOid(Core.DigestAlgs.SHA256), xdc.XslReferenceDigestMethod);
            Assert.Equal(Core.ComputeDigest(Core.Canonicalize(Xsd), Core.DigestAlgs.SHA256), xdc.XsdReferenceDigestValue);
            Assert.Equal(Core.ComputeDigest(Core.Canonicalize(Xslt), Core.DigestAlgs.SHA256), xdc.XslReferenceDigestValue);
        }
        else
        {
            // Without includeRefs the schema and stylesheet are embedded and come back whole.
            Assert.Equal(Outer(Xsd), Outer(xdc.XdcUsedXSD));
            Assert.Equal(Outer(Xslt), Outer(xdc.XdcUsedXSLT));
        }

        var plugin = new XmlBpPlugin();
        var b64 = B64(xdcText);
        // With includeRefs the container carries only digests, so the XSD (Base64) and XSLT
        // (plain) must be supplied; otherwise empty strings suffice.
        var obj = (XmlBpObject)plugin.CreateObject2("form.xml", "Form", "", b64, includeRefs ? B64(Xsd) : "", includeRefs ? Xslt : "");
        Assert.True(obj != null, plugin.ErrorMessage);
        // The object keeps the exact Base64 input it was given.
        Assert.Equal(b64, obj.XdcXDCB64);
        Assert.Equal(Outer(Xsd), Outer(obj.XdcUsedXSD));
        Assert.Equal("TXT", obj.XslMediaDestinationTypeDescription);
        if (includeRefs)
        {
            // Referenced-only containers imported with neither file are refused.
            Assert.Null(plugin.CreateObject2("form.xml", "Form", "", b64, "", ""));
            Assert.Contains("No xsd or xslt", plugin.ErrorMessage);
        }
    }

    // the check of the transformed HTML in XmlHtmlVisualizer and XmlHtmlBpVisualizer, run the way they run it
    [Fact]
    public void HtmlCheck_RefusesEmbedTag()
    {
        MatchResult match;
        // A match here is what the visualizers treat as refusal, so the embed tag must be found.
        Assert.True(new PatternScanner("<p>Jan</p><embed src=\"form.pdf\" type=\"application/pdf\" />").NextMatch(Constants.RegExpPingHtmlExtraValidator, out match));
    }

    /// <summary>
    /// The rows are empty text (-2), a root in a foreign namespace (-3), and an unclosed root in
    /// the container namespace (-1).
    /// </summary>
    [Theory]
    [InlineData("", -2)]
    [InlineData("<XmlDataContainer xmlns=\"urn:other\" />", -3)]
    [InlineData("<XmlDataContainer xmlns=\"http://www.datove-schranky.info/xmldsig/xdc\">", -1)]
    public void DataContainer_RefusesBadDocument(string doc, int result)
    {
        var xdc = new XmlDataContainer();
        Assert.Equal(result, xdc.Initialize(doc));
        Assert.NotEqual("", xdc.GetErrorMessage());
        // The Base64 entry point gives the same code for each document.
        Assert.Equal(result, xdc.Initialize2(B64(doc)));
    }
}

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Names and patterns of the XAdES BP HTML/XHTML visualizer (element names as in the WinForms
    /// XmlBpVisualizer/HtmlBpVisualizer of this part); the XAdES HTML visualizer uses its patterns too.
    /// </summary>
    internal static class Constants
    {
        internal const string TagNameXadesDataObjectFormat = "xades:DataObjectFormat";
        internal const string AttributeNameObjectReference = "ObjectReference";
        internal const string AttributeValueObjectReference = "#";
        internal const string TagNameObjectDescription = "xades:Description";
        internal const string TagNameObjectFormatIdentifier = "xades:ObjectIdentifier";
        internal const string TagNameIdentifier = "xades:Identifier";
        internal const string TagNameMimeType = "xades:MimeType";

        internal const string TagNameReference = "ds:Reference";
        internal const string AttributeNameId = "Id";
        internal const string AttributeNameURI = "URI";
        internal const string TagNameTransforms = "ds:Transforms";
        internal const string TagNameTransform = "ds:Transform";
        internal const string AttributeNameAlgorithm = "Algorithm";
        internal const string AttributeValueC14n = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";
        internal const string TagNameDigestMethod = "ds:DigestMethod";
        internal const string TagNameDigestValue = "ds:DigestValue";
        internal const string TagNameObject = "ds:Object";

        // parts of the data container, for the log
        internal const string TagNameXSD = "xdcb:XSD";
        internal const string TagNameXSLT = "xdcb:XSLT";
        internal const string TagNameDigest = "digest";
        internal const string TagNameDigestAlg = "digestAlg";
        internal const string TagNameDigestVal = "digestVal";
        internal const string NameOriginalXmlData = "XML: ";
        internal const string NameSchemeXML = "XSD: ";
        internal const string NameTransformationXML = "XSLT: ";

        internal const string AttributeValueTYPEHTML = "HTML";
        internal const string AttributeValueTYPEXHTML = "XHTML";

        // content the transformed HTML/XHTML may not hold
        internal const string RegExpPingMailToValidator = @"mailto:";
        internal const string RegExpPingCRLFValidator = @"(&#0*13;|&#x0*d;)(&#0*10;|&#x0*a;)";
        internal const string RegExpPingXMLValidator = @"<\?xml[^>]*\?>";
        internal const string RegExpPingScriptValidator = @"<script\b";
        internal const string RegExpPingHtmlExtraValidator = @"<(applet|object|iframe|link|embed)\b";
        // an event handler attribute or a javascript: link in a tag (as HtmlParser.HasActiveContent of 026 and 050)
        internal const string RegExpPingActiveContentValidator = @"<[a-zA-Z][^>]*(\son[a-zA-Z]+\s*=|=\s*[""']?\s*javascript\s*:)";
        internal const string RegExpPingXhtmlValidator1 = @"<(frame|frameset|noframes)\b";
        internal const string RegExpPingXhtmlValidator2 = @"<(form|input|button|select|textarea)\b";
        internal const string RegExpPingXhtmlValidator3 = @"\son[a-z]+\s*=";
    }

    /// <summary>
    /// Script content the transformed HTML of the XAdES visualizer may not hold.
    /// </summary>
    internal static class ScriptConstants
    {
        internal const string ScriptOpenND = "<script>";
        internal const string ScriptOpenD = "<script ";
        internal const string OnClickD = "onclick";
        internal const string OnLoadD = "onload";
        internal const string OnUnloadD = "onunload";
    }

    /// <summary>
    /// Identifiers, XML fragments and texts of the XAdES HTML visualizer (the fragments as the server
    /// XML plug-in writes them in plain text).
    /// </summary>
    internal static class StringConstants
    {
        // identifiers
        internal const string Format1 = "{0}";
        internal const string Format132 = "{0}VerificationObject";
        internal const string Format8 = "Manifest{0}_{1}";
        internal const string Format17 = "Reference{0}_{1}";
        internal const string Format2 = "Reference{0}";

        // envelope without manifests and the object versions
        internal const string XmlEnvelopeNamespace132 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        internal const string XadesVersion123 = "1.0";
        internal const string XadesVersion132 = "2.0";

        internal const string XmlnsAttributeName = "xmlns";
        internal const string XmlnsPrefixAttributeName = "xmlns:";

        // ds:Object
        internal const string XmlObjectStart = "<ds:Object Id=\"";
        internal const string XmlObjectIdEnd = "\" xmlns:ds=\"";
        internal const string XmlObjectAttributeEnd = "\" ";
        internal const string XmlObjectStartEnd = ">";
        internal const string XmlObjectEnd = "</ds:Object>";
        internal const string XmlAttributeEndTag = "\">";

        // verification data object
        internal const string XmlSchemaReferencesStart = "<XMLVerificationDataReferences xmlns=\"";
        internal const string XmlSchemaReferencesIdAttribute = "\" DataTarget=\"#";
        internal const string XmlSchemaReferenceStart = "<SchemaReference><ds:Reference URI=\"";
        internal const string XmlSchemaReferenceEnd = "</ds:DigestValue></ds:Reference></SchemaReference>";
        internal const string XmlTransformReferenceStart = "<VisualTransformReference>";
        internal const string XmlTransformTypeAttributeStart = "<VisualTransformType>";
        internal const string XmlTransformTypeAttributeEnd = "</VisualTransformType>";
        internal const string XmlTransformReferenceUriAttribute = "<ds:Reference URI=\"";
        internal const string XmlTransformReferenceEnd = "</ds:DigestValue></ds:Reference></VisualTransformReference></XMLVerificationDataReferences></ds:Object>";

        // references
        internal const string XmlReferenceTransforms = "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
        internal const string XmlDigestMethodStart = "<ds:DigestMethod Algorithm=\"";
        internal const string XmlDigestValueStart = "\" /><ds:DigestValue>";
        internal const string XmlManifestStart = "<ds:Manifest Id=\"";
        internal const string XmlManifestReferenceStart = "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#";
        internal const string XmlManifestEnd = "</ds:DigestValue></ds:Reference></ds:Manifest>";
        internal const string XmlReferenceStart = "<ds:Reference Id=\"";
        internal const string XmlReferenceManifestUriAttribute = "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#";
        internal const string XmlReferenceObjectUriAttribute = "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#";
        internal const string XmlReferenceEnd = "</ds:DigestValue></ds:Reference>";

        // xades:DataObjectFormat
        internal const string XmlNameXadesObjectXml = "xades:DataObjectFormat";
        internal const string AttributeID = "ObjectReference";
        internal const string IdReferencePrefix = "#";
        internal const string XmlNameXadesObjectDescription = "xades:Description";
        internal const string XmlNameXadesSchema = "xades:ObjectIdentifier";
        internal const string XmlElementNameXadesSchema = "xades:Identifier";
        internal const string XmlElementNameXadesObject = "xades:MimeType";
        internal const string XmlValueNameXadesObject = "application/xml";
        internal const string Attribute1 = "Verifikačné dáta pre ";

        // errors
        internal const string InvalidDataErrMessage = "Sadrzaj <XmlObject> argumenta nije validan prema <xsd> schemi:";
        internal const string InvalidDataErrScriptMessage = "Transformisani html dokument sadrzi <script> blok.";
        internal const string InvalidDataErrScriptDMessage = "Transformisani html dokument sadrzi <script> blok sa atributima.";
        internal const string InvalidDataErrClickDMessage = "Transformisani html dokument sadrzi onclick skriptu.";
        internal const string InvalidDataErrLoadDMessage = "Transformisani html dokument sadrzi onload skriptu.";
        internal const string InvalidDataErrUnloadDMessage = "Transformisani html dokument sadrzi onunload skriptu.";
        internal const string InvalidDataErrActiveContentMessage = "Transformisani html dokument sadrzi applet, object, iframe, link ili embed element, skriptu u atributu ili javascript: link.";

        // log
        internal const string LogIndent = "    ";
        internal const string LogNestedIndent = "        ";
        internal const string LogReferenceURIValue = ": http://www.w3.org/TR/2001/REC-xml-c14n-20010315";
        internal const string LogReferenceAttributeValue = ": ";
        internal const string LogManifestElement = "Potpisivanje objekta: ";
        internal const string LogFirstReference = "Verifikacioni podaci";
        internal const string LogReferenceURIAttribute = "Algoritam transformacije";
        internal const string LogReferenceAttributeLogMethod = "Algoritam hesiranja";
        internal const string LogReferenceAttributeDigestValue = "Hes vrednost";
        internal const string LogReferenceSigProps = "XSD schema";
        internal const string LogXMLSchemaLocation = "Referenca: ";
        internal const string LogSchemaReferenceURIAttribute = "Algoritam transformacije";
        internal const string LogSchemaReferenceLogMethod = "Algoritam hesiranja";
        internal const string LogSchemaReferenceDigestValue = "Hes vrednost";
        internal const string LogReferenceTransformProps = "XSL transformacija";
        internal const string LogXMLXSLTransformLocation = "Referenca: ";
        internal const string LogTransformReferenceURIAttribute = "Algoritam transformacije";
        internal const string LogTransformReferenceLogMethod = "Algoritam hesiranja";
        internal const string LogTransformReferenceDigestValue = "Hes vrednost";
        internal const string LogSecondReference = "Potpisani XML dokument";
        internal const string LogSecondReferenceURIAttribute = "Algoritam transformacije";
        internal const string LogSecondReferenceLogMethod = "Algoritam hesiranja";
        internal const string LogSecondReferenceDigestValue = "Hes vrednost";
        internal const string LogXMLManifstExampleSource = "XML dokument: ";
        internal const string LogXMLManifstExampleSchema = "XSD dokument: ";
        internal const string LogXMLManifstExampleStyle = "XSL dokument: ";
    }
}

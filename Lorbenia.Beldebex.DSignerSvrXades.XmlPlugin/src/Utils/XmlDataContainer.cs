/*
 * Models an XML Data Container (XDC): XML data wrapped together with either the XSD and XSLT
 * themselves or their URIs and digests. GetXmlDataContainer writes such a document from fields set
 * by the internal constructor. Initialize2 decodes base64, checks the root namespace and lets
 * LoadXdcXmlData copy the parts back into the same fields the read-only properties expose.
 * m_xdcIncludeRefs selects the shape: false means XmlDataReference with embedded XSD and XSLT,
 * true means XmlDataIdentifiers with URIs and digests, which MatchesReferences checks against
 * supplied documents. Namespace versions 1.0 and 1.1 are accepted, and failures are reported
 * through return codes or an empty string plus GetErrorMessage.
 */
using System;
using System.Xml;
using System.IO;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins.Utils
{
    /// <summary>
    /// XML Data Container (XDC): zostavi kontajner z jeho casti a nacita ho spat z base64.
    /// </summary>
    public class XmlDataContainer
    {
        /// <summary>
        /// Inner XML of the XmlData element; GetXmlDataContainer inserts it without escaping.
        /// </summary>
        private string m_xmlData;
        private string m_identifier;

        private string m_xdcVersion;
        private string m_xdcUsedXSD;
        private string m_xsdReferenceURI;
        private string m_xsdReferenceTransformAlg;
        private string m_xsdReferenceDigestMethod;
        /// <summary>
        /// When loaded, this holds the form produced by DSigner.Core.ParseBase64, and digestMatches
        /// compares computed digests in that same form.
        /// </summary>
        private string m_xsdReferenceDigestValue;

        /// <summary>
        /// Embedded XSLT markup, used only when m_xdcIncludeRefs is false; loading the identifier
        /// form sets it to empty.
        /// </summary>
        private string m_xdcUsedXSLT;
        private string m_xslReferenceURI;
        private string m_xslReferenceTransformAlg;
        private string m_xslReferenceDigestMethod;
        private string m_xslReferenceDigestValue;

        /// <summary>
        /// Written as the MediaType attribute in both shapes; the internal constructor upper-cases
        /// it, while loading keeps the attribute as read.
        /// </summary>
        private string m_xslMediaDestinationTypeDescription;
        private string m_xslXSLTLanguage;
        private string m_xslTargetEnvironment;

        /// <summary>
        /// True means the container carries XmlDataIdentifiers (URIs plus digests); false means
        /// XmlDataReference with the XSD and XSLT embedded.
        /// </summary>
        private bool m_xdcIncludeRefs;
        /// <summary>
        /// Must be XDC_NAMESPACE_URI_V1_0 or XDC_NAMESPACE_URI_V1_1 for a usable container;
        /// GetXmlDataContainer refuses any other value.
        /// </summary>
        private string m_xdcNamespaceURI;
        private string m_errorMessage;

        public static readonly string XDC_NAMESPACE_URI_V1_0 = "http://www.datove-schranky.info/xmldsig/xdc";
        public static readonly string XDC_NAMESPACE_URI_V1_1 = "http://www.datove-schranky.info/xmldsig/xdc1.1";
        public static readonly string MimeType = "text/xml";

        /// <summary>
        /// Starts with every string empty and m_xdcIncludeRefs false; Initialize2 fills it from a
        /// serialized container.
        /// </summary>
        public XmlDataContainer()
        {
            Initialize_Fields();
        }

        /// <summary>
        /// Sets every field as given, ready for GetXmlDataContainer.
        /// xslMediaDestinationTypeDescription must not be null because ToUpper is called on it.
        /// m_errorMessage is left null until an error is recorded.
        /// </summary>
        internal XmlDataContainer(string xmlData, string identifier, string xdcVersion, string xdcUsedXSD, string xsdReferenceURI, string xsdReferenceTransformAlg, string xsdReferenceDigestMethod, string xsdReferenceDigestValue, string xdcUsedXSLT, string xslReferenceURI, string xslReferenceTransformAlg, string xslReferenceDigestMethod, string xslReferenceDigestValue, string xslMediaDestinationTypeDescription, string xslXSLTLanguage, string xslTargetEnvironment, bool xdcIncludeRefs, string xdcNamespaceURI)
        {
            m_xmlData = xmlData;
            m_identifier = identifier;
            m_xdcVersion = xdcVersion;

            m_xdcUsedXSD = xdcUsedXSD;
            m_xsdReferenceURI = xsdReferenceURI;
            m_xsdReferenceTransformAlg = xsdReferenceTransformAlg;
            m_xsdReferenceDigestMethod = xsdReferenceDigestMethod;
            m_xsdReferenceDigestValue = xsdReferenceDigestValue;

            m_xdcUsedXSLT = xdcUsedXSLT;
            m_xslReferenceURI = xslReferenceURI;
            m_xslReferenceTransformAlg = xslReferenceTransformAlg;
            m_xslReferenceDigestMethod = xslReferenceDigestMethod;
            m_xslReferenceDigestValue = xslReferenceDigestValue;

            m_xslMediaDestinationTypeDescription = xslMediaDestinationTypeDescription.ToUpper();
            m_xslXSLTLanguage = xslXSLTLanguage;
            m_xslTargetEnvironment = xslTargetEnvironment;

            m_xdcIncludeRefs = xdcIncludeRefs;
            m_xdcNamespaceURI = xdcNamespaceURI;
        }

        /// <summary>
        /// Fills the fields from a base64-encoded XDC document. Returns 0 on success, -2 for a
        /// blank argument, -3 when the root namespace matches neither version, and -1 for any
        /// exception, such as bad base64, malformed XML or a missing required element or attribute.
        /// On every failure the fields are reset and GetErrorMessage holds the reason.
        /// </summary>
        public int Initialize2(string xdcDocB64)
        {
            try
            {
                // Reset first, so fields from an earlier call never mix with the new document.
                Initialize_Fields();
                if (string.IsNullOrWhiteSpace(xdcDocB64))
                {
                    Initialize_Fields();
                    m_errorMessage = "xdcDocB64 je prázdné nebo chybí!";
                    return -2;
                }
                XmlDocument doc = new XmlDocument();
                XmlTextReader xmlReader = new XmlTextReader(new MemoryStream(Convert.FromBase64String(xdcDocB64)), new NameTable());
                // With no resolver, external DTDs and entities referenced by the input are not
                // fetched.
                xmlReader.XmlResolver = null;
                xmlReader.Normalization = true;
                // Whitespace nodes are kept, so the InnerXml read from XmlData keeps the
                // document's original spacing.
                doc.PreserveWhitespace = true;
                doc.Load(xmlReader);
                // Only the root's namespace is checked here. A root with another local name
                // passes, but then the XmlData path in LoadXdcXmlData finds nothing, reading its
                // InnerXml throws, and the result is -1.
                if (doc.DocumentElement.NamespaceURI == XDC_NAMESPACE_URI_V1_0)
                    m_xdcNamespaceURI = XDC_NAMESPACE_URI_V1_0;
                else
                    if (doc.DocumentElement.NamespaceURI == XDC_NAMESPACE_URI_V1_1)
                        m_xdcNamespaceURI = XDC_NAMESPACE_URI_V1_1;
                    else
                    {
                        Initialize_Fields();
                        m_errorMessage = "Neznámý jmenný prostor: '" + doc.DocumentElement.NamespaceURI + "'";
                        return -3;
                    }
                // The namespace must be set before this call, because LoadXdcXmlData binds the xdc
                // prefix to m_xdcNamespaceURI.
                LoadXdcXmlData(doc);
                return 0;
            }
            catch (Exception ex)
            {
                // Clears the fields again, so no half-loaded container is left behind.
                Initialize_Fields();
                m_errorMessage = "Chyba parsování XDC( " + ex.ToString();
                return -1;
            }
        }

        public string GetErrorMessage()
        {
            return m_errorMessage;
        }

        public string XdcXMLData
        {
            get { return m_xmlData; }
        }

        public string XdcIdentifier
        {
            get { return m_identifier; }
        }

        public string XdcVersion
        {
            get { return m_xdcVersion; }
        }

        public string XdcUsedXSD
        {
            get { return m_xdcUsedXSD; }
        }

        public string XsdReferenceURI
        {
            get { return m_xsdReferenceURI; }
        }

        public string XdcUsedXSLT
        {
            get { return m_xdcUsedXSLT; }
        }

        public string XslReferenceURI
        {
            get { return m_xslReferenceURI; }
        }

        public string XslMediaDestinationTypeDescription
        {
            get { return m_xslMediaDestinationTypeDescription; }
        }

        public string XslXSLTLanguage
        {
            get { return m_xslXSLTLanguage; }
        }

        public string XslTargetEnvironment
        {
            get { return m_xslTargetEnvironment; }
        }


        public bool XdcIncludeRefs
        {
            get { return m_xdcIncludeRefs; }
        }

        public string XdcNamespaceURI
        {
            get { return m_xdcNamespaceURI; }
        }

        /// <summary>
        /// Kontajner s odkazmi (XmlDataIdentifiers) nesie z XSD a XSLT len digest: overi, ze zadane XSD a XSLT maju tento digest.
        /// </summary>
        internal bool MatchesReferences(string xdcUsedXSD, string xdcUsedXSLT)
        {
            // When the XSD and XSLT are embedded there is nothing to compare, so true is returned
            // without looking at the arguments; otherwise both digests must match.
            return !m_xdcIncludeRefs || (digestMatches(xdcUsedXSD, m_xsdReferenceDigestMethod, m_xsdReferenceDigestValue)
                && digestMatches(xdcUsedXSLT, m_xslReferenceDigestMethod, m_xslReferenceDigestValue));
        }

        /// <summary>
        /// Resolves the method through Core.GetDigestAlg, digests the canonicalized document and
        /// compares the DSigner.Core.ParseBase64 form with the stored value. An unknown method
        /// gives false, and any exception also gives false.
        /// </summary>
        private static bool digestMatches(string document, string digestMethod, string digestValue)
        {
            try
            {
                Core.DigestAlgs digestAlg;
                return Core.GetDigestAlg(digestMethod, out digestAlg)
                    && DSigner.Core.ParseBase64(Core.ComputeDigest(Core.Canonicalize(document), digestAlg)) == digestValue;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Serializes the container to an XML string. Returns String.Empty with m_errorMessage set
        /// when the namespace is neither version; other failures, such as malformed data, surface
        /// as exceptions.
        /// </summary>
        internal string GetXmlDataContainer()
        {
            // Parsing m_xmlData as an element fragment makes malformed data throw XmlException
            // here, before anything is written.
            XmlTextReader xmlReader = new XmlTextReader(m_xmlData, XmlNodeType.Element, null);
            xmlReader.XmlResolver = null;
            xmlReader.Normalization = true;
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            xmlReader.Close();

            bool addDefaultNs = true;
            string prefix = doc.DocumentElement.Prefix;
            if (prefix == String.Empty)
            {
                foreach (XmlAttribute attr in doc.DocumentElement.Attributes)
                {
                    if (attr.Name == ("xmlns"))
                    {
                        addDefaultNs = false;
                        break;
                    }
                }
            }
            else
            {
                foreach (XmlAttribute attr in doc.DocumentElement.Attributes)
                {
                    if (attr.Name == ("xmlns:") + prefix)
                    {
                        addDefaultNs = false;
                        break;
                    }
                }
            }
            if (addDefaultNs)
            {
                XmlAttribute xmlNsAttr = doc.CreateAttribute("xmlns");
                doc.DocumentElement.Attributes.Append(xmlNsAttr);
            }

            // Checked before writing, because this value becomes the root's default xmlns and
            // scopes every element written below.
            if (m_xdcNamespaceURI != XDC_NAMESPACE_URI_V1_0 && m_xdcNamespaceURI != XDC_NAMESPACE_URI_V1_1)
            {
                m_errorMessage = "Neznámý jmenný prostor: '" + m_xdcNamespaceURI + "'";
                return String.Empty;
            }

            MemoryStream ms = new MemoryStream();
            // Encoding.UTF8 makes the writer put a byte-order mark at the start of the stream;
            // Normalize removes it from the decoded text at the end.
            XmlTextWriter xmlWriter = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("XmlDataContainer");
            // Child elements are written without a namespace of their own, so in the output they
            // fall under this default namespace.
            xmlWriter.WriteAttributeString("xmlns", m_xdcNamespaceURI);

            xmlWriter.WriteStartElement("XmlData");
            // Identifier and version appear only when non-blank, while ContentType is always
            // 'Xml'.
            if (!string.IsNullOrWhiteSpace(m_identifier))
                xmlWriter.WriteAttributeString("Identifier", m_identifier);
            if (!string.IsNullOrWhiteSpace(m_xdcVersion))
                xmlWriter.WriteAttributeString("version", m_xdcVersion);
            xmlWriter.WriteAttributeString("ContentType", "Xml");
            // WriteRaw inserts the markup unescaped; GetOnlyXmlDocument drops a leading XML
            // declaration, which may not appear inside an element.
            xmlWriter.WriteRaw(GetOnlyXmlDocument(m_xmlData));
            xmlWriter.WriteEndElement();
            // In the embedded form, the XSD and XSLT text go into XsdReference and XslReference,
            // and MediaType is written even when empty.
            if (m_xdcIncludeRefs == false)
            {
                xmlWriter.WriteStartElement("XmlDataReference");
                xmlWriter.WriteStartElement("XsdReference");
                xmlWriter.WriteRaw(GetOnlyXmlDocument(m_xdcUsedXSD));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement("XslReference");
                xmlWriter.WriteAttributeString("ContentType", "Xslt");
                xmlWriter.WriteAttributeString("MediaType", m_xslMediaDestinationTypeDescription);
                if (!string.IsNullOrWhiteSpace(m_xslXSLTLanguage))
                    xmlWriter.WriteAttributeString("XSLTLanguage", m_xslXSLTLanguage);
                if (!string.IsNullOrWhiteSpace(m_xslTargetEnvironment))
                    xmlWriter.WriteAttributeString("TargetEnvironment", m_xslTargetEnvironment);
                xmlWriter.WriteRaw(GetOnlyXmlDocument(m_xdcUsedXSLT));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            else
            {
                xmlWriter.WriteStartElement("XmlDataIdentifiers");
                xmlWriter.WriteStartElement("XdcXsdReferenceUri");
                // Version 1.1 always gets a Transformation attribute, possibly empty; version 1.0
                // gets it only when a transform is set.
                if (m_xdcNamespaceURI == XDC_NAMESPACE_URI_V1_1 || (!string.IsNullOrWhiteSpace(m_xsdReferenceTransformAlg)))
                    xmlWriter.WriteAttributeString("Transformation", m_xsdReferenceTransformAlg);
                // The method is written with 'urn:oid:' in front of the stored value, and the
                // digest value goes through Core.FormatBase64.
                xmlWriter.WriteAttributeString("DigestMethod", "urn:oid:" + m_xsdReferenceDigestMethod);
                xmlWriter.WriteAttributeString("DigestValue", Core.FormatBase64(m_xsdReferenceDigestValue));
                // The URI is written raw, so characters such as '&' must already be escaped as
                // entities in the stored value.
                xmlWriter.WriteRaw(m_xsdReferenceURI);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement("XdcXsltReferenceUri");
                if (m_xdcNamespaceURI == XDC_NAMESPACE_URI_V1_1 || (!string.IsNullOrWhiteSpace(m_xslReferenceTransformAlg)))
                    xmlWriter.WriteAttributeString("Transformation", m_xslReferenceTransformAlg);
                xmlWriter.WriteAttributeString("DigestMethod", "urn:oid:" + m_xslReferenceDigestMethod);
                xmlWriter.WriteAttributeString("DigestValue", Core.FormatBase64(m_xslReferenceDigestValue));
                xmlWriter.WriteAttributeString("ContentType", "Xslt");
                xmlWriter.WriteAttributeString("MediaType", m_xslMediaDestinationTypeDescription);
                if (!string.IsNullOrWhiteSpace(m_xslXSLTLanguage))
                    xmlWriter.WriteAttributeString("XSLTLanguage", m_xslXSLTLanguage);
                if (!string.IsNullOrWhiteSpace(m_xslTargetEnvironment))
                    xmlWriter.WriteAttributeString("TargetEnvironment", m_xslTargetEnvironment);
                xmlWriter.WriteRaw(m_xslReferenceURI);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();//XmlDataContainer
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
            // The decoded text starts with the byte-order mark followed by '<?xml'; Normalize cuts
            // it at the first '<'.
            return Normalize(System.Text.Encoding.UTF8.GetString(ms.ToArray()));
        }

        /// <summary>
        /// Copies the parts of a parsed container into the fields, using the xdc prefix. XmlData is
        /// required; then the presence of XmlDataReference, or else XmlDataIdentifiers, picks the
        /// shape. With neither, only the data, Identifier and version are set, and m_xdcIncludeRefs
        /// stays false from the reset.
        /// </summary>
        private void LoadXdcXmlData(XmlDocument doc)
        {
            XmlNode node;

            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("xdc", m_xdcNamespaceURI);

            XmlNode xmlData = doc.SelectSingleNode("/xdc:XmlDataContainer/xdc:XmlData", ns);
            m_xmlData = xmlData.InnerXml;
            // Missing optional attributes become empty strings rather than null.
            m_identifier = xmlData.Attributes["Identifier"] == null ? string.Empty : xmlData.Attributes["Identifier"].Value;
            m_xdcVersion = xmlData.Attributes["version"] == null ? string.Empty : xmlData.Attributes["version"].Value;
            if (doc.SelectSingleNode("/xdc:XmlDataContainer/xdc:XmlDataReference", ns) != null)
            {//indirect reference
                m_xdcIncludeRefs = false;

                XmlNode xsdReference = doc.SelectSingleNode("/xdc:XmlDataContainer/xdc:XmlDataReference/xdc:XsdReference", ns);
                m_xdcUsedXSD = xsdReference.InnerXml;
                // The URIs are cleared because the embedded form carries none.
                m_xsdReferenceURI = string.Empty;

                node = doc.SelectSingleNode("/xdc:XmlDataContainer/xdc:XmlDataReference/xdc:XslReference", ns);
                m_xdcUsedXSLT = node.InnerXml;
                // MediaType is required: without it the indexer returns null, reading Value
                // throws, and Initialize2 returns -1.
                m_xslMediaDestinationTypeDescription = node.Attributes["MediaType"].Value;
                m_xslXSLTLanguage = node.Attributes["XSLTLanguage"] == null ? string.Empty : node.Attributes["XSLTLanguage"].Value;
                m_xslTargetEnvironment = node.Attributes["TargetEnvironment"] == null ? string.Empty : node.Attributes["TargetEnvironment"].Value;
                m_xslReferenceURI = string.Empty;

            }
            else
                if (doc.SelectSingleNode("/xdc:XmlDataContainer/xdc:XmlDataIdentifiers", ns) != null)
                {//direct reference
                    m_xdcIncludeRefs = true;

                    XmlNode xsdReferenceUri = doc.SelectSingleNode("/xdc:XmlDataContainer/xdc:XmlDataIdentifiers/xdc:XdcXsdReferenceUri", ns);
                    m_xsdReferenceURI = xsdReferenceUri.InnerText;
                    m_xsdReferenceTransformAlg = xsdReferenceUri.Attributes["Transformation"] == null ? string.Empty : xsdReferenceUri.Attributes["Transformation"].Value;
                    // DigestMethod and DigestValue are required in this shape; a missing one
                    // throws and ends in -1.
                    m_xsdReferenceDigestMethod = xsdReferenceUri.Attributes["DigestMethod"].Value;
                    m_xsdReferenceDigestValue = DSigner.Core.ParseBase64(xsdReferenceUri.Attributes["DigestValue"].Value);
                    m_xdcUsedXSD = string.Empty;

                    XmlNode xsltReferenceUri = doc.SelectSingleNode("/xdc:XmlDataContainer/xdc:XmlDataIdentifiers/xdc:XdcXsltReferenceUri", ns);
                    m_xslReferenceURI = xsltReferenceUri.InnerText;
                    m_xslReferenceTransformAlg = xsltReferenceUri.Attributes["Transformation"] == null ? string.Empty : xsltReferenceUri.Attributes["Transformation"].Value;
                    m_xslReferenceDigestMethod = xsltReferenceUri.Attributes["DigestMethod"].Value;
                    m_xslReferenceDigestValue = DSigner.Core.ParseBase64(xsltReferenceUri.Attributes["DigestValue"].Value);
                    m_xslMediaDestinationTypeDescription = xsltReferenceUri.Attributes["MediaType"].Value;
                    m_xslXSLTLanguage = xsltReferenceUri.Attributes["XSLTLanguage"] == null ? string.Empty : xsltReferenceUri.Attributes["XSLTLanguage"].Value;
                    m_xslTargetEnvironment = xsltReferenceUri.Attributes["TargetEnvironment"] == null ? string.Empty : xsltReferenceUri.Attributes["TargetEnvironment"].Value;
                    m_xdcUsedXSLT = string.Empty;

                }
        }

        /// <summary>
        /// Returns the text after the first '?&gt;' that follows '&lt;?xml'. For example, '&lt;?xml
        /// version="1.0"?&gt;' followed by a newline and '&lt;a/&gt;' gives the newline plus
        /// '&lt;a/&gt;', keeping the leading newline; text without a declaration goes through
        /// Normalize instead.
        /// </summary>
        private static string GetOnlyXmlDocument(string xdsdoc)
        {
            int pos = xdsdoc.IndexOf("<?xml");
            if (pos >= 0)
            {
                int endPos = xdsdoc.IndexOf("?>", pos);
                return (xdsdoc.Substring(endPos + 2));
            }
            else
            {
                return Normalize(xdsdoc);
            }
        }

        /// <summary>
        /// Drops everything before the first '&lt;', so a byte-order mark or spaces in front of
        /// '&lt;x/&gt;' both leave '&lt;x/&gt;'. Text that already starts with '&lt;' or contains
        /// no '&lt;' is returned unchanged.
        /// </summary>
        private static string Normalize(string doc)
        {
            int pos = doc.IndexOf('<');
            if (pos > 0)
                doc = doc.Substring(pos, doc.Length - pos);
            return doc;
        }

        /// <summary>
        /// Empties every string field and clears m_xdcIncludeRefs and the error message.
        /// m_xdcNamespaceURI is not touched here; Initialize2 assigns it after checking the root.
        /// </summary>
        private void Initialize_Fields()
        {
            m_xmlData = string.Empty;
            m_identifier = string.Empty;
            m_xdcVersion = string.Empty;
            m_xdcUsedXSD = string.Empty;
            m_xsdReferenceURI = string.Empty;
            m_xsdReferenceTransformAlg = string.Empty;
            m_xsdReferenceDigestMethod = string.Empty;
            m_xsdReferenceDigestValue = string.Empty;
            m_xdcUsedXSLT = string.Empty;
            m_xslReferenceURI = string.Empty;
            m_xslReferenceTransformAlg = string.Empty;
            m_xslReferenceDigestMethod = string.Empty;
            m_xslReferenceDigestValue = string.Empty;
            m_xslMediaDestinationTypeDescription = string.Empty;
            m_xslXSLTLanguage = string.Empty;
            m_xslTargetEnvironment = string.Empty;
            m_xdcIncludeRefs = false;
            m_errorMessage = string.Empty;
        }
    }
}

using System;
using System.Linq;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// XmlBp data object
    /// </summary>
    public class XmlBpObject
    {
        /// <summary>
        /// Pattern of the reference id (argument: a new Guid)
        /// </summary>
        public const string REFERENCE_ID_XDC_PATTERN = "Reference_{0}";

        private string m_objectId = string.Empty;
        private string m_objectDescription = string.Empty;
        private string m_objectFormatIdentifier = string.Empty;
        private string m_xmlData = string.Empty;
        private string m_identifier = string.Empty;
        private string m_xdcVersion = string.Empty;
        private string m_xdcUsedXSD = string.Empty;
        private string m_xsdReferenceURI = string.Empty;
        private string m_xdcUsedXSLT = string.Empty;
        private string m_xslReferenceURI = string.Empty;
        private string m_xslMediaDestinationTypeDescription = string.Empty;
        private string m_XslXSLTLanguage = string.Empty;
        private string m_xslTargetEnvironment = string.Empty;
        private bool m_xdcIncludeRefs = true;
        private string m_xdcNamespaceURI = string.Empty;
        private string m_xdcXDCB64 = string.Empty;
        private string m_referenceId = string.Empty;

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="objectId">Object id</param>
        /// <param name="objectDescription">Object description</param>
        /// <param name="objectFormatIdentifier">Object format identifier (MIME type or OID)</param>
        /// <param name="xdcXMLData">XmlData element</param>
        /// <param name="xdcIdentifier">XmlData attribute Identifier (optional)</param>
        /// <param name="xdcVersion">XmlData attribute version (optional)</param>
        /// <param name="xdcUsedXSD">XmlData xsd stylesheet UsedXSD (MUST be W3C valid)</param>
        /// <param name="xsdReferenceURI">Xsd reference URI in case of indirect data XmlDataContainer</param>
        /// <param name="xdcUsedXSLT">XmlData xslt stylesheet UsedXSLT (MUST be W3C valid)</param>
        /// <param name="xslReferenceURI">Xslt reference URI in case of indirect data XmlDataContainer</param>
        /// <param name="xslMediaDestinationTypeDescription">Mape XSLT reference for KSMediaDestinationType</param>
        /// <param name="xslXSLTLanguage">Mape XSLT reference for XSLTLanguage</param>
        /// <param name="xslTargetEnvironment">Mape XSLT reference for TargetEnvironment</param>
        /// <param name="xdcIncludeRefs">True = direct data XmlDataContainer reference, false = data XmlDataContainer indirect reference</param>
        /// <param name="xdcNamespaceURI">Namespace URI dependent only for C# plugins and old CZ plugins</param>
        /// <param name="xdcXDCB64">XmlDataContainer (for CZ plugins from version 5.0 only)</param>
        /// <param name="referenceId">Reference id</param>
        public XmlBpObject(string objectId, string objectDescription, string objectFormatIdentifier,
            string xdcXMLData, string xdcIdentifier, string xdcVersion, string xdcUsedXSD, string xsdReferenceURI,
            string xdcUsedXSLT, string xslReferenceURI, string xslMediaDestinationTypeDescription, string xslXSLTLanguage,
            string xslTargetEnvironment, bool xdcIncludeRefs, string xdcNamespaceURI, string xdcXDCB64, string referenceId)
        {
            m_objectId = objectId;
            m_objectDescription = objectDescription;
            m_objectFormatIdentifier = objectFormatIdentifier;
            m_xmlData = xdcXMLData;
            m_identifier = xdcIdentifier;
            m_xdcVersion = xdcVersion;
            m_xdcUsedXSD = xdcUsedXSD;
            m_xsdReferenceURI = xsdReferenceURI;
            m_xdcUsedXSLT = xdcUsedXSLT;
            m_xslReferenceURI = xslReferenceURI;
            m_xslMediaDestinationTypeDescription = xslMediaDestinationTypeDescription;
            m_XslXSLTLanguage = xslXSLTLanguage;
            m_xslTargetEnvironment = xslTargetEnvironment;
            m_xdcIncludeRefs = xdcIncludeRefs;
            m_xdcNamespaceURI = xdcNamespaceURI;
            m_xdcXDCB64 = xdcXDCB64;
            m_referenceId = referenceId;
        }

        /// <summary>
        /// Object id
        /// </summary>
        public string ObjectId
        {
            get { return m_objectId; }
        }

        /// <summary>
        /// Object description
        /// </summary>
        public string ObjectDescription
        {
            get { return m_objectDescription; }
        }

        /// <summary>
        /// Object format identifier (MIME type or OID)
        /// </summary>
        public string ObjectFormatIdentifier
        {
            get { return m_objectFormatIdentifier; }
        }

        /// <summary>
        /// XmlData element
        /// </summary>
        public string XdcXMLData
        {
            get { return m_xmlData; }
        }

        /// <summary>
        /// XmlData attribute Identifier (optional)
        /// </summary>
        public string XdcIdentifier
        {
            get { return m_identifier; }
        }

        /// <summary>
        /// XmlData attribute version (optional)
        /// </summary>
        public string XdcVersion
        {
            get { return m_xdcVersion; }
        }

        /// <summary>
        /// XmlData xsd stylesheet UsedXSD (MUST be W3C valid)
        /// </summary>
        public string XdcUsedXSD
        {
            get { return m_xdcUsedXSD; }
        }

        /// <summary>
        /// Xsd reference URI in case of indirect data XmlDataContainer
        /// </summary>
        public string XsdReferenceURI
        {
            get { return m_xsdReferenceURI; }
        }

        /// <summary>
        /// XmlData xslt stylesheet UsedXSLT (MUST be W3C valid)
        /// </summary>
        public string XdcUsedXSLT
        {
            get { return m_xdcUsedXSLT; }
        }

        /// <summary>
        /// Xslt reference URI in case of indirect data XmlDataContainer
        /// </summary>
        public string XslReferenceURI
        {
            get { return m_xslReferenceURI; }
        }

        /// <summary>
        /// Mape XSLT reference for KSMediaDestinationType
        /// </summary>
        public string XslMediaDestinationTypeDescription
        {
            get { return m_xslMediaDestinationTypeDescription; }
        }

        /// <summary>
        /// Mape XSLT reference for XSLTLanguage
        /// </summary>
        public string XslXSLTLanguage
        {
            get { return m_XslXSLTLanguage; }
        }

        /// <summary>
        /// Mape XSLT reference for TargetEnvironment
        /// </summary>
        public string XslTargetEnvironment
        {
            get { return m_xslTargetEnvironment; }
        }

        /// <summary>
        /// True = direct data XmlDataContainer reference, false = data XmlDataContainer indirect reference
        /// </summary>
        public bool XdcIncludeRefs
        {
            get { return m_xdcIncludeRefs; }
        }

        /// <summary>
        /// Namespace URI dependent only for C# plugins and old CZ plugins
        /// </summary>
        public string XdcNamespaceURI
        {
            get { return m_xdcNamespaceURI; }
        }

        /// <summary>
        /// XmlDataContainer (for CZ plugins from version 5.0 only)
        /// </summary>
        public string XdcXDCB64
        {
            get { return m_xdcXDCB64; }
        }

        /// <summary>
        /// Reference id
        /// </summary>
        public string ReferenceId
        {
            get { return m_referenceId; }
        }

        /// <summary>
        /// ToString method override
        /// </summary>
        public override string ToString()
        {
            string nl = Environment.NewLine;

            return String.Format("objectId: '{0}'" +
                "objectDescription: '{1}'" +
                "objectFormatIdentifier: '{2}'" +
                "xdcXMLData: '{3}'" +
                "identifier: '{4}'" +
                "xdcVersion: '{5}'" +
                "xdcUsedXSD: '{6}'" +
                "xsdReferenceURI: '{7}'" +
                "xdcUsedXSLT: '{8}'" +
                "xslReferenceURI: '{9}'" +
                "xslMediaDestinationTypeDescription: '{10}'" +
                "xslXSLTLanguage: '{11}'" +
                "xslTargetEnvironment: '{12}'" +
                "xdcIncludeRefs: '{13}'" +
                "xdcNamespaceURI: '{14}'" +
                "xdcXDCB64: '{15}'",

                this.m_objectId + nl, this.m_objectDescription + nl, this.m_objectFormatIdentifier + nl,
                this.m_xmlData + nl, this.m_identifier + nl, this.m_xdcVersion + nl, this.m_xdcUsedXSD + nl,
                this.m_xsdReferenceURI + nl, this.m_xdcUsedXSLT + nl, this.m_xslReferenceURI + nl,
                this.m_xslMediaDestinationTypeDescription + nl, this.m_XslXSLTLanguage + nl,
                this.m_xslTargetEnvironment + nl, this.m_xdcIncludeRefs.ToString() + nl,
                this.m_xdcNamespaceURI + nl, this.m_xdcXDCB64 + nl);
        }
    }
}

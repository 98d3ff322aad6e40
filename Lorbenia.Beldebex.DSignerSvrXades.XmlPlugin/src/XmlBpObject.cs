/*
 * Carries the input of one XML signing request to XmlBpMain: the object identity and description,
 * the XML data, its XSD and XSLT with their reference URIs and output description, container
 * metadata, and an optional prebuilt container in Base64. Every value is set once in the
 * constructor and exposed through read-only properties, and deriving from MarshalByRefObject lets
 * the object be used by reference across application domain boundaries.
 */
using System;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    /// <summary>
    /// No setters exist, so processData and createObjects see the same values throughout one run.
    /// </summary>
    internal class XmlBpObject : MarshalByRefObject
    {
        /// <summary>
        /// The empty defaults are overwritten by the constructor with whatever is passed, so a null
        /// argument is stored as null and later fails processData by exception.
        /// </summary>
        private string objectId = "";
        private string objectDescription = "";
        private string objectFormatIdentifier = "";
        private string xdcXMLData = "";
        private string xdcIdentifier = "";
        private string xdcVersion = "";
        private string xdcUsedXSD = "";
        private string xsdReferenceURI = "";
        private string xdcUsedXSLT = "";
        private string xslReferenceURI = "";
        private string xslMediaDestinationTypeDescription = "";
        private string xslXSLTLanguage = "";
        private string xslTargetEnvironment = "";
        /// <summary>
        /// Passed unchanged into the XmlDataContainer that createObjects builds.
        /// </summary>
        private Boolean xdcIncludeRefs = true;
        private string xdcNamespaceURI = "";
        /// <summary>
        /// Base64 of a complete data container; when non-empty, XmlBpMain uses it instead of
        /// building one, and the two reference URIs become optional.
        /// </summary>
        private string xdcXDCB64 = "";

        /// <summary>
        /// Stores every argument unchanged without checks; all validation happens in
        /// XmlBpMain.processData.
        /// </summary>
        public XmlBpObject(
            string objectId,
            string objectDescription,
            string objectFormatIdentifier,
            string xdcXMLData,
            string xdcIdentifier,
            string xdcVersion,
            string xdcUsedXSD,
            string xsdReferenceURI,
            string xdcUsedXSLT,
            string xslReferenceURI,
            string xslMediaDestinationTypeDescription,
            string xslXSLTLanguage,
            string xslTargetEnvironment,
            Boolean xdcIncludeRefs,
            string xdcNamespaceURI,
            string xdcXDCB64)
        {
            this.objectId = objectId;
            this.objectDescription = objectDescription;
            this.objectFormatIdentifier = objectFormatIdentifier;
            this.xdcXMLData = xdcXMLData;
            this.xdcIdentifier = xdcIdentifier;
            this.xdcVersion = xdcVersion;
            this.xdcUsedXSD = xdcUsedXSD;
            this.xsdReferenceURI = xsdReferenceURI;
            this.xdcUsedXSLT = xdcUsedXSLT;
            this.xslReferenceURI = xslReferenceURI;
            this.xslMediaDestinationTypeDescription = xslMediaDestinationTypeDescription;
            this.xslXSLTLanguage = xslXSLTLanguage;
            this.xslTargetEnvironment = xslTargetEnvironment;
            this.xdcIncludeRefs = xdcIncludeRefs;
            this.xdcNamespaceURI = xdcNamespaceURI;
            this.xdcXDCB64 = xdcXDCB64;
        }

        /// <summary>
        /// URI-encoded into the ds:Reference URI and returned by GetObjectId.
        /// </summary>
        public string ObjectId
        {
            get
            {
                return objectId;
            }
        }

        /// <summary>
        /// Written as xades:Description only when non-empty.
        /// </summary>
        public string ObjectDescription
        {
            get
            {
                return objectDescription;
            }
        }

        /// <summary>
        /// Written as xades:ObjectIdentifier only when non-empty.
        /// </summary>
        public string ObjectFormatIdentifier
        {
            get
            {
                return objectFormatIdentifier;
            }
        }

        /// <summary>
        /// Must be non-empty, well-formed, and valid against XdcUsedXSD with a matching root
        /// namespace.
        /// </summary>
        public string XdcXMLData
        {
            get
            {
                return xdcXMLData;
            }
        }

        public string XdcIdentifier
        {
            get
            {
                return xdcIdentifier;
            }
        }

        public string XdcVersion
        {
            get
            {
                return xdcVersion;
            }
        }

        /// <summary>
        /// Its target namespace must equal the root namespace of XdcXMLData; it is validated
        /// against and also digested into the container.
        /// </summary>
        public string XdcUsedXSD
        {
            get
            {
                return xdcUsedXSD;
            }
        }

        public string XsdReferenceURI
        {
            get
            {
                return xsdReferenceURI;
            }
        }

        /// <summary>
        /// Used both to transform XdcXMLData for screening and, canonicalized, for the digest in
        /// the container.
        /// </summary>
        public string XdcUsedXSLT
        {
            get
            {
                return xdcUsedXSLT;
            }
        }

        public string XslReferenceURI
        {
            get
            {
                return xslReferenceURI;
            }
        }

        /// <summary>
        /// Must equal the TXT or HTML constant of XmlBpPlugin; it selects which screening
        /// processData applies.
        /// </summary>
        public string XslMediaDestinationTypeDescription
        {
            get
            {
                return xslMediaDestinationTypeDescription;
            }
        }

        public string XslXSLTLanguage
        {
            get
            {
                return xslXSLTLanguage;
            }
        }

        public string XslTargetEnvironment
        {
            get
            {
                return xslTargetEnvironment;
            }
        }

        public Boolean XdcIncludeRefs
        {
            get
            {
                return xdcIncludeRefs;
            }
        }

        public string XdcNamespaceURI
        {
            get
            {
                return xdcNamespaceURI;
            }
        }

        public string XdcXDCB64
        {
            get
            {
                return xdcXDCB64;
            }
        }

        /// <summary>
        /// Lists every field as name=value, each value followed by a newline, including the full
        /// XML, XSD, XSLT and Base64 texts; example: objectId "A" with an empty description starts
        /// with "objectId=A", newline, "objectDescription=", newline.
        /// </summary>
        public override string ToString()
        {
            string separator = Environment.NewLine;
            return string.Format("objectId={0}objectDescription={1}objectFormatIdentifier={2}xdcXMLData={3}xdcIdentifier={4}xdcVersion={5}xdcUsedXSD={6}xsdReferenceURI={7}xdcUsedXSLT={8}xslReferenceURI={9}xslMediaDestinationTypeDescription={10}xslXSLTLanguage={11}xslTargetEnvironment={12}xdcIncludeRefs={13}xdcNamespaceURI={14}xdcXDCB64={15}",
                objectId + separator, objectDescription + separator, objectFormatIdentifier + separator, xdcXMLData + separator, xdcIdentifier + separator, xdcVersion + separator, xdcUsedXSD + separator, xsdReferenceURI + separator, xdcUsedXSLT + separator,
                xslReferenceURI + separator, xslMediaDestinationTypeDescription + separator, xslXSLTLanguage + separator, xslTargetEnvironment + separator, xdcIncludeRefs.ToString() + separator, xdcNamespaceURI + separator, xdcXDCB64 + separator);
        }
    }
}

using System.Xml.Linq;

namespace Lorbenia.Beldebex.AuthorizationInfo
{
    /// <summary>
    /// A data object of a signed document, signed (<see cref="AuthorizedObject"/>) or not
    /// (<see cref="UnauthorizedObject"/>): its content as bytes or text and what the document says
    /// about it.
    /// </summary>
    public interface IDataObject
    {
        /// <summary>
        /// The object's id (ds:Object Id, file name in a container, or the document's file name).
        /// </summary>
        string GetObjectId();

        /// <summary>
        /// The content as bytes; null when the object is kept as text.
        /// </summary>
        byte[] GetByteData();

        string GetStringData();

        string GetDescription();

        string GetMimeType();

        string GetDigestMethod();

        string GetDigestValue();

        /// <summary>
        /// The thumbprint of the first signature's certificate that covers the object, or null.
        /// </summary>
        string GetThumbprint();
    }

    /// <summary>
    /// What every data object holds. A data object is also a document object, so a document that
    /// is one unsigned object is its own structure.
    /// </summary>
    public abstract class DataObject : DocumentObject, IDataObject
    {
        protected DataObject(DocumentType type)
            : base(type)
        {
        }

        public string XdcData { get; set; }

        public string StringData { get; set; }

        public byte[] ByteData { get; set; }

        public string ObjectId { get; set; }

        public string Description { get; set; }

        public string MimeType { get; set; }

        public string DigestMethod { get; set; }

        public string DigestValue { get; set; }

        public string Thumbprint { get; set; }

        public string GetObjectId()
        {
            return ObjectId;
        }

        public byte[] GetByteData()
        {
            return ByteData;
        }

        public string GetStringData()
        {
            return StringData;
        }

        public string GetXdcData()
        {
            return XdcData;
        }

        public string GetDescription()
        {
            return Description;
        }

        public string GetMimeType()
        {
            return MimeType;
        }

        public string GetDigestMethod()
        {
            return DigestMethod;
        }

        public string GetDigestValue()
        {
            return DigestValue;
        }

        public string GetThumbprint()
        {
            return Thumbprint;
        }

        /// <summary>
        /// The references an XML data container (XDC) gives for its schema and its presentation
        /// stylesheet; null for any other object.
        /// </summary>
        public ValidationData GetValidationData()
        {
            return ValidationData.FromXdc(XdcData);
        }
    }

    /// <summary>
    /// One signed data object: an XML data container as text (XdcData, StringData), any other
    /// object as bytes (ByteData).
    /// </summary>
    public class AuthorizedObject : DataObject
    {
        public AuthorizedObject()
            : base(DocumentType.E_SignedXml)
        {
        }

        /// <summary>
        /// The object identifier the signature gives for it (xades:DataObjectFormat/ObjectIdentifier).
        /// </summary>
        public string ObjectIdentifier { get; set; }

        public string GetObjectIdentifier()
        {
            return ObjectIdentifier;
        }
    }

    /// <summary>
    /// A data object that no signature covers (a file of a container outside every signature, or
    /// an unsigned document).
    /// </summary>
    public class UnauthorizedObject : DataObject
    {
        public UnauthorizedObject()
            : base(DocumentType.E_UnAuthorized)
        {
        }
    }

    /// <summary>
    /// The schema and presentation-stylesheet references of an XML data container.
    /// </summary>
    public class ValidationData
    {
        private string xsdReferenceUri;
        private string xslReferenceUri;
        private string xslTransformType;
        private string transformAlgorithm;
        private string digestAlgorithm;
        private string digestValue;

        internal static ValidationData FromXdc(string xdc)
        {
            if (string.IsNullOrWhiteSpace(xdc))
            {
                return null;
            }
            XElement root = XElement.Parse(xdc);
            XElement xsd = null, xsl = null;
            foreach (XElement e in root.Descendants())
            {
                if (e.Name.LocalName == "UsedXSDReference" && xsd == null)
                {
                    xsd = e;
                }
                else if (e.Name.LocalName == "UsedPresentationSchemaReference" && xsl == null)
                {
                    xsl = e;
                }
            }
            if (xsd == null && xsl == null)
            {
                return null;
            }
            return new ValidationData
            {
                xsdReferenceUri = xsd?.Value.Trim(),
                xslReferenceUri = xsl?.Value.Trim(),
                xslTransformType = (string)xsl?.Attribute("MediaDestinationTypeDescription"),
                transformAlgorithm = (string)xsl?.Attribute("TransformAlgorithm"),
                digestAlgorithm = (string)xsl?.Attribute("DigestMethod"),
                digestValue = (string)xsl?.Attribute("DigestValue")
            };
        }

        public string GetXsdReferenceURI()
        {
            return xsdReferenceUri;
        }

        public string GetXslReferenceURI()
        {
            return xslReferenceUri;
        }

        /// <summary>
        /// The media the stylesheet produces (TXT, HTML ...).
        /// </summary>
        public string GetXslTransformType()
        {
            return xslTransformType;
        }

        /// <summary>
        /// The transform, digest method and digest value a fetched stylesheet is checked with.
        /// </summary>
        public string GetXsdTransformAlg()
        {
            return transformAlgorithm;
        }

        public string GetXsdDigestAlg()
        {
            return digestAlgorithm;
        }

        public string GetXsdDigestValue()
        {
            return digestValue;
        }
    }
}

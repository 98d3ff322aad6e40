using System.Collections.Generic;

namespace Lorbenia.Beldebex.AuthorizationInfo
{
    /// <summary>
    /// The kind of a signed document.
    /// </summary>
    public enum DocumentType
    {
        E_UnsupportedType,
        /// <summary>XML without signatures.</summary>
        E_Xml,
        /// <summary>XML with enveloped XMLDSig/XAdES signatures.</summary>
        E_SignedXml,
        /// <summary>XAdES in the xades_beldebex envelope.</summary>
        E_DataEnvelope,
        /// <summary>A data-signatures container (xades_beldebex_data_signatures), or an ASiC container.</summary>
        E_Signature,
        E_Csig,
        E_GeneratedPdf,
        E_1Tif,
        E_4Pdf,
        /// <summary>PDF with PAdES signatures.</summary>
        E_Pdf,
        /// <summary>CMS (CAdES) signed data.</summary>
        E_Cades,
        /// <summary>An unsigned document or object.</summary>
        E_UnAuthorized,
        DataEnvelope = E_DataEnvelope
    }

    /// <summary>
    /// The structure of a signed document: its kind and, in the subclasses, what the kind carries.
    /// </summary>
    public class DocumentObject
    {
        private readonly DocumentType type;

        public DocumentObject(DocumentType type)
        {
            this.type = type;
        }

        public DocumentType GetDocType()
        {
            return type;
        }
    }

    /// <summary>
    /// An XML signature format told by its namespace (xades_beldebex envelope, data signatures).
    /// </summary>
    public class VersionedDocument : DocumentObject
    {
        private readonly string version;

        public VersionedDocument(DocumentType type, string version)
            : base(type)
        {
            this.version = version;
        }

        /// <summary>
        /// The format's namespace URI, which ends with its version (…/v2.0).
        /// </summary>
        public string GetVersion()
        {
            return version;
        }
    }

    public class DataEnvelope : VersionedDocument
    {
        public DataEnvelope(string version)
            : base(DocumentType.E_DataEnvelope, version)
        {
        }
    }

    public class DataSignatures : VersionedDocument
    {
        public DataSignatures(string version)
            : base(DocumentType.E_Signature, version)
        {
        }
    }

    /// <summary>
    /// CMS signed data and its signatures.
    /// </summary>
    public class Cades : DocumentObject
    {
        private readonly List<Authorization> signatures;

        public Cades(List<Authorization> signatures)
            : this(DocumentType.E_Cades, signatures)
        {
        }

        protected Cades(DocumentType type, List<Authorization> signatures)
            : base(type)
        {
            this.signatures = signatures;
        }

        public List<Authorization> GetSignatures()
        {
            return signatures;
        }
    }

    /// <summary>
    /// A PDF and its signatures (CMS in the signature dictionaries).
    /// </summary>
    public class Pades : Cades
    {
        public Pades(List<Authorization> signatures)
            : base(DocumentType.E_Pdf, signatures)
        {
        }
    }

    /// <summary>
    /// The document as it was given: XML text, or Base64 of its bytes.
    /// </summary>
    public class DocumentObjectData
    {
        public enum DataEncoding
        {
            Xml,
            Base64
        }

        private readonly string document;
        private readonly DataEncoding encoding;

        public DocumentObjectData(string document, DataEncoding encoding)
        {
            this.document = document;
            this.encoding = encoding;
        }

        public string GetDocument()
        {
            return document;
        }

        public DataEncoding GetEncoding()
        {
            return encoding;
        }
    }
}

/*
 * Models the ASiC manifest XML that links one signature file or timestamp-token file (the
 * SigReference) to the data objects it covers, each with a digest method URI and a Base64 digest
 * value. One constructor parses existing manifest bytes. Two internal constructors build the
 * reference list, one by hashing DataObject contents through a caller-supplied CalculateHashMethod
 * and the other by taking ready references; both then serialize the list once with
 * createAsicManifest. The byte image is fixed at construction: GetAsicManifest returns it through
 * Tools.RemoveBOM, and later changes to the DataObjectReferences list are not written back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Lorbenia.Beldebex.AsicFactory.Utils;

namespace Lorbenia.Beldebex.AsicFactory
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AsicManifest
    {
        /// <summary>
        /// The callee computes the digest of fileData with the named algorithm and leaves
        /// digestValue null to signal failure; the hashing constructor turns a null result into an
        /// exception.
        /// </summary>
        internal delegate void CalculateHashMethod(byte[] fileData, string digestMethod, out byte[] digestValue);

        private SigReferenceInfo sigReference;
        private List<DataObjectReference> dataObjectReferences;

        /// <summary>
        /// Holds the serialized manifest from construction. For a parsed manifest these are the
        /// caller's original bytes, not a regenerated document.
        /// </summary>
        private byte[] asicManifestData;

        /// <summary>
        /// Létező AsicManifest objektum.
        /// </summary>
        /// <param name="asicManifestData"></param>
        public AsicManifest(byte[] asicManifestData)
        {
            this.asicManifestData = asicManifestData;

            // The element lookups below use the asic and ds prefixes, which depend on the
            // namespace manager that Tools.CreateXmlNamespaceManager builds from this document.
            XmlDocument asicManifestDoc = Tools.CreateXmlDocument(asicManifestData);
            XmlNamespaceManager namespaceManager = Tools.CreateXmlNamespaceManager(asicManifestDoc);

            // If the manifest has no SigReference element, this node is null and building
            // SigReferenceInfo from it fails on the attribute lookup.
            XmlNode sigReferenceNode = asicManifestDoc.SelectSingleNode("asic:ASiCManifest/asic:SigReference", namespaceManager);
            sigReference = new SigReferenceInfo(sigReferenceNode);

            dataObjectReferences = new List<DataObjectReference>();

            XmlNodeList dataObjectReferenceNodes = asicManifestDoc.SelectNodes("asic:ASiCManifest/asic:DataObjectReference", namespaceManager);
            foreach (XmlNode dataObjectReferenceNode in dataObjectReferenceNodes)
            {
                // URI, the DigestMethod Algorithm and DigestValue are required: when one is
                // missing, the attribute indexer or SelectSingleNode yields null and the following
                // member access throws. MimeType and Rootfile are optional and become null when
                // absent.
                string uri = dataObjectReferenceNode.Attributes["URI"].Value;
                string mimeType = dataObjectReferenceNode.Attributes["MimeType"] != null ? dataObjectReferenceNode.Attributes["MimeType"].Value : null;
                // Convert.ToBoolean accepts "true" or "false" in any letter case, so
                // Rootfile="true" becomes true; other text, such as "1", throws FormatException.
                bool? rootFile = dataObjectReferenceNode.Attributes["Rootfile"] != null ? (bool?)Convert.ToBoolean(dataObjectReferenceNode.Attributes["Rootfile"].Value) : null;
                string digestMethod = dataObjectReferenceNode.SelectSingleNode("ds:DigestMethod", namespaceManager).Attributes["Algorithm"].Value;
                string digestValue = dataObjectReferenceNode.SelectSingleNode("ds:DigestValue", namespaceManager).InnerText;

                DataObjectReference dataObjectReference = new DataObjectReference(uri, mimeType, rootFile, digestMethod, digestValue);
                dataObjectReferences.Add(dataObjectReference);
            }
        }

        /// <summary>
        /// Builds a new manifest by hashing each DataObject in list order; an empty list gives a
        /// manifest that holds only the SigReference. Each reference takes the object's FileName
        /// and ContentType, the algorithm URI from Tools.GetDigestAlgorithmUri and the digest as
        /// Base64. Rootfile is left unset, so it is not written. isTimestampToken chooses between
        /// the PKCS#7 signature MIME type and the ETSI timestamp-token MIME type.
        /// </summary>
        internal AsicManifest(string cmsUri, List<DataObject> dataObjects, string digestAlgName, bool isTimestampToken, CalculateHashMethod calculateHash)
        {
            const string signatureFileMimeType = "application/x-pkcs7-signature"; // Kötelező erre állítani!
            const string timeStampTokenFileMimeType = "application/vnd.etsi.timestamp-token"; // Kötelező erre állítani!
			
            string mimeType = signatureFileMimeType;
			if (isTimestampToken)
				mimeType = timeStampTokenFileMimeType;
            // Adatobjektumok (azonosítók)
            sigReference = new SigReferenceInfo(cmsUri, mimeType);

            // Aláírt objektumok (tartalom)
            dataObjectReferences = new List<DataObjectReference>();
            foreach (DataObject sourceDataObject in dataObjects)
            {
                byte[] digestValue;
                calculateHash(sourceDataObject.FileData, digestAlgName, out digestValue);
                // A null digest is the delegate's failure signal, so construction stops here
                // instead of writing a reference without a digest value.
                if (digestValue == null)
                {
                    // Valamilyen hiba volt
                    throw new Exception("AsicManifest 1: Calculating digest error. More info in DSignerSvrCades log.");
                }
                DataObjectReference dataObjectReference = new DataObjectReference(sourceDataObject.FileName, sourceDataObject.ContentType, null, Tools.GetDigestAlgorithmUri(digestAlgName), Convert.ToBase64String(digestValue));
                dataObjectReferences.Add(dataObjectReference);
            }

            // Serialization runs only after every reference exists, because the bytes are produced
            // once and never refreshed.
            this.asicManifestData = createAsicManifest();
        }

        /// <summary>
        /// Stores the caller's list object itself, not a copy, so its order becomes the order of
        /// the DataObjectReference elements. The MIME type is chosen the same way as in the hashing
        /// constructor.
        /// </summary>
        internal AsicManifest(string cmsUri, List<DataObjectReference> dataObjectReferences, bool isTimestampToken)
        {
            const string signatureFileMimeType = "application/x-pkcs7-signature"; // Kötelező erre állítani!
            const string timeStampTokenFileMimeType = "application/vnd.etsi.timestamp-token"; // Kötelező erre állítani!
			
            string mimeType = signatureFileMimeType;
			if (isTimestampToken)
				mimeType = timeStampTokenFileMimeType;

            // Adatobjektumok (azonosítók)
            sigReference = new SigReferenceInfo(cmsUri, mimeType);

            // Aláírt objektumok (tartalom)
            this.dataObjectReferences = dataObjectReferences;

            asicManifestData = createAsicManifest();
        }

        public SigReferenceInfo SigReference
        {
            get { return sigReference; }
        }

        public List<DataObjectReference> DataObjectReferences
        {
            get { return dataObjectReferences; }
        }

        /// <summary>
        /// Returns the stored bytes after Tools.RemoveBOM. Encoding.UTF8, which createAsicManifest
        /// writes with, carries a byte-order-mark preamble that the writer can put at the start of
        /// the stream.
        /// </summary>
        internal byte[] GetAsicManifest()
        {
            return Tools.RemoveBOM(asicManifestData);
        }

        #region private 
        private byte[] createAsicManifest()
        {
            // The writer emits prefixed names literally and declares the asic and ds namespaces as
            // plain xmlns attributes on the root. No XML declaration is written, because
            // WriteStartDocument is never called.
            MemoryStream ms = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8);
            writer.WriteStartElement("asic:ASiCManifest");
            writer.WriteAttributeString("xmlns:asic", AsicFactoryBase.AsicNs);
            writer.WriteAttributeString("xmlns:ds", AsicFactoryBase.DsNs);

            writer.WriteStartElement("asic:SigReference");
            writer.WriteAttributeString("MimeType", sigReference.MimeType);
            // URIs are passed through Tools.UriEncode only when written, so the Uri properties
            // keep the value from before encoding.
            writer.WriteAttributeString("URI", Tools.UriEncode(sigReference.Uri));
            writer.WriteEndElement();

            foreach (DataObjectReference dataObjectReference in dataObjectReferences)
            {
                writer.WriteStartElement("asic:DataObjectReference");
                writer.WriteAttributeString("URI", Tools.UriEncode(dataObjectReference.Uri));

                // A blank or whitespace MIME type is left out instead of being written as an empty
                // attribute.
                if (!string.IsNullOrWhiteSpace(dataObjectReference.MimeType))
                    writer.WriteAttributeString("MimeType", dataObjectReference.MimeType);

                // bool.ToString gives "True" or "False", and ToLower turns these into "true" or
                // "false", which the parsing constructor reads back with Convert.ToBoolean.
                if (dataObjectReference.RootFile.HasValue)
                    writer.WriteAttributeString("Rootfile", dataObjectReference.RootFile.Value.ToString().ToLower());

                writer.WriteStartElement("ds:DigestMethod");
                writer.WriteAttributeString("Algorithm", dataObjectReference.DigestMethod);
                writer.WriteEndElement();

                writer.WriteElementString("ds:DigestValue", dataObjectReference.DigestValue);

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // Closing the writer flushes its buffer into the stream; calling ms.ToArray before
            // this would miss the end of the document.
            writer.Close();
            byte[] asicManifestData = ms.ToArray();
            ms.Close();
            return asicManifestData;
        }
        #endregion

        /// <summary>
        /// SigReference egy asicManifest fileban.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public class SigReferenceInfo
        {
            /// <summary>
            /// Az adat aláírt objektumot a kiterjesztéssel együtt kell ide rakni.
            /// </summary>
            private string uri;

            /// <summary>
            /// CAdES aláírás Mime neve.
            /// </summary>
            private string mimeType;

            /// <summary>
            /// The URI passes through Tools.NormalizeUri with false, whereas DataObject and
            /// OdfManifest.FileEntry pass true.
            /// </summary>
            internal SigReferenceInfo(string uri, string mimeType)
            {
                this.uri = Tools.NormalizeUri(uri, false);
                this.mimeType = mimeType;
            }

            internal SigReferenceInfo(XmlNode sigReferenceNode)
            {
                uri = Tools.NormalizeUri(sigReferenceNode.Attributes["URI"].InnerText, false);
                mimeType = sigReferenceNode.Attributes["MimeType"] != null ? sigReferenceNode.Attributes["MimeType"].InnerText : null;
            }

            /// <summary>
            /// Az aláírás fájl neve az Asic fileban.
            /// Ez az adat aláírt objektum (rajta kívül csak dataObjectReference-k vannak!)
            /// </summary>
            public string Uri
            {
                get { return uri; }
            }

            /// <summary>
            /// Aláírás típusú elem Mime típusa. Másnak nem szabad lennie mint ezzel
            /// </summary>
            public string MimeType
            {
                get { return mimeType; }
            }
        }

        /// <summary>
        /// DataObjectReference egy asicManifest fileban.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public class DataObjectReference
        {
            /// <summary>
            /// Az aláírt objektumot a kiterjesztéssel együtt kell ide rakni.
            /// </summary>
            private string uri;

            /// <summary>
            /// Aláírt objektum típusa (Pl: image/jpeg)
            /// </summary>
            private string mimeType;

            /// <summary>
            /// Digest algoritmus URI-ja
            /// </summary>
            private string digestMethod;

            /// <summary>
            /// Digest érték.
            /// </summary>
            private string digestValue;

            /// <summary>
            /// Root file.
            /// </summary>
            private bool? rootFile;

            /// <summary>
            /// Stores the values as given, except the URI. The hashing constructor supplies an
            /// algorithm URI and a Base64 string; the parsing constructor supplies the raw text
            /// taken from the XML.
            /// </summary>
            internal DataObjectReference(string uri, string mimeType, bool? rootFile, string digestMethod, string digestValue)
            {
                this.uri = Tools.NormalizeUri(uri, false);
                this.mimeType = mimeType;
                this.rootFile = rootFile;
                this.digestMethod = digestMethod;
                this.digestValue = digestValue;
            }

            /// <summary>
            /// Az aláírt objektum fájl neve (relatív elérési útja) az Asic fileban (memóriában)
            /// Pl.: objektum.pdf
            /// </summary>
            public string Uri
            {
                get { return uri; }
            }

            /// <summary>
            /// Aláírt objektum mimeType-ja.
            /// </summary>
            public string MimeType
            {
                get { return mimeType; }
            }

            /// <summary>
            /// Digest algoritmus URI-ja
            /// </summary>
            public string DigestMethod
            {
                get { return digestMethod; }
            }

            /// <summary>
            /// Digest érték.
            /// </summary>
            public string DigestValue
            {
                get { return digestValue; }
            }

            /// <summary>
            /// Root file.
            /// </summary>
            public bool? RootFile
            {
                get { return rootFile; }
            }
        }
    }
}

/*
 * Serializable descriptions of an ASiC container's contents. Each SignatureInfo holds one
 * signature's identifier, version, product list, path, Base64 signer certificate, optional time
 * and the SignedObjectInfo entries it covers; UnsignedObjectInfo describes files outside any
 * signature. Internal constructors fill the objects in one step, and public parameterless
 * constructors with setters let serializers rebuild them. Object contents travel as Base64
 * strings, and each list count is stored separately from its list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Web.Script.Serialization;

namespace Lorbenia.Beldebex.AsicFactory
{
    public class SignatureInfo
    {
        /// <summary>
        /// Null when either raw-certificate constructor was used.
        /// </summary>
        private string signatureId;
        private string signatureVersion;
		private List<ProductInfo> productInfos;

		/// <summary>
		/// Stored exactly as passed in; no normalization is applied here, unlike the URIs in
		/// AsicManifest.
		/// </summary>
		private string signaturePathName;

        private int signedObjectInfoListCount;
        private List<SignedObjectInfo> signedObjectInfoList;
        private string x509CertificateDataBase64;

        private DateTime? time;

        /// <summary>
        /// Needed by XmlSerializer, which creates instances through a public parameterless
        /// constructor and then fills them through the setters.
        /// </summary>
        public SignatureInfo()
        {
        }

        /// <summary>
        /// Takes raw certificate bytes and Base64-encodes them, so a null array throws
        /// ArgumentNullException. The id, version, product list and time stay null. A null
        /// signedObjectInfoList throws when its Count is read.
        /// </summary>
        internal SignatureInfo(string signaturePathName, List<SignedObjectInfo> signedObjectInfoList, byte[] x509CertificateData)
        {
            signatureId = null;
	        this.signaturePathName = signaturePathName;
            signedObjectInfoListCount = signedObjectInfoList.Count;
            this.signedObjectInfoList = signedObjectInfoList;
            x509CertificateDataBase64 = Convert.ToBase64String(x509CertificateData);
            time = null;
        }

        /// <summary>
        /// The only constructor that sets signatureVersion and productInfos. The certificate
        /// arrives already Base64-encoded and is stored unchanged, and time stays null.
        /// </summary>
        internal SignatureInfo(string signatureId, string signatureVersion, List<ProductInfo> productInfos, string signaturePathName, List<SignedObjectInfo> signedObjectInfoList, string x509CertificateDataBase64)
        {
            this.signatureId = signatureId;
            this.signatureVersion = signatureVersion;
            this.productInfos = productInfos;
	        this.signaturePathName = signaturePathName;
            signedObjectInfoListCount = signedObjectInfoList.Count;
            this.signedObjectInfoList = signedObjectInfoList;
            this.x509CertificateDataBase64 = x509CertificateDataBase64;
            time = null;
        }

        /// <summary>
        /// Same as the first raw-certificate constructor, but it also records generalizedTime;
        /// apart from the setter, this is the only way Time gets a value.
        /// </summary>
        internal SignatureInfo(string signaturePathName, List<SignedObjectInfo> signedObjectInfoList, byte[] x509CertificateData, DateTime generalizedTime)
        {
            signatureId = null;
            this.signaturePathName = signaturePathName;
            signedObjectInfoListCount = signedObjectInfoList.Count;
            this.signedObjectInfoList = signedObjectInfoList;
            x509CertificateDataBase64 = Convert.ToBase64String(x509CertificateData);
            time = generalizedTime;
        }

        public string SignatureId
        {
            get { return signatureId; }
            set { signatureId = value; }
        }

        public string SignatureVersion
        {
            get { return signatureVersion; }
            set { signatureVersion = value; }
        }

		public List<ProductInfo> ProductInfos
		{
			get { return productInfos; }
			set { productInfos = value; }
		}

		public string SignaturePathName
		{
			get { return signaturePathName; }
			set { signaturePathName = value; }
		}

        /// <summary>
        /// SignedObjectInfoList.Length/SignedObjectInfoList.Count. Összesen hány aláírt objektum van.
        /// </summary>
        public int SignedObjectInfoListCount
        {
            // Stored separately, from the constructor or this setter; replacing
            // SignedObjectInfoList leaves it unchanged.
            get { return signedObjectInfoListCount; }
            set { signedObjectInfoListCount = value; }
        }

        /// <summary>
        /// Az aláírt asic objektumok.
        /// </summary>
        public List<SignedObjectInfo> SignedObjectInfoList
        {
            // Returns the list object itself, so changes made through it are visible in this
            // instance, but SignedObjectInfoListCount does not follow them.
            get { return signedObjectInfoList; }
            set { signedObjectInfoList = value; }
        }
        /// <summary>
        /// Holds the signer certificate as Base64 text; with the raw-bytes constructors, a 3-byte
        /// certificate, for example, becomes a 4-character string.
        /// </summary>
        public string X509CertificateDataBase64
        {
            get { return x509CertificateDataBase64; }
            set { x509CertificateDataBase64 = value; }
        }

        /// <summary>
        /// Null unless the time-taking constructor or the setter supplied a value.
        /// </summary>
        public DateTime? Time
        {
            get { return time; }
            set { time = value; }
        }
    }

	/// <summary>
	/// Tartalmazza egy ASiC aláírt objektum adatait.
	/// </summary>
	public class SignedObjectInfo
	{
        private string objectPathName;			// Aláírt objektum elérési útja.

        private string objectIdentifier;        // Adatobjektum azonosító.
        private string description;
        private string mimeType;
        private string dataB64;                 // Adatobjektum (Base64-esített, Encoding attribútum szerint kodolt) tartalma.
        private string encoding;                // Adatobjektum tartalmának kódolása (lehet null).

        public SignedObjectInfo()
        {
        }

        /// <summary>
        /// Short form for objects known only by path, MIME type and data; the identifier,
        /// description and encoding stay null.
        /// </summary>
        internal SignedObjectInfo(string objectPathName, string mimeType, string dataB64)
        {
            objectIdentifier = null;
            this.objectPathName = objectPathName;
            description = null;
            this.mimeType = mimeType;
            this.dataB64 = dataB64;
            encoding = null;
        }

        /// <summary>
        /// Full form that stores every field exactly as given, nulls included.
        /// </summary>
        internal SignedObjectInfo(string objectIdentifier, string objectPathName, string description, string mimeType, string dataB64, string encoding)
        {
            this.objectIdentifier = objectIdentifier;
            this.objectPathName = objectPathName;
            this.description = description;
            this.mimeType = mimeType;
            this.dataB64 = dataB64;
            this.encoding = encoding;
        }

        /// <summary>
        /// Az aláírt objektum elérési útja.
        /// </summary>
        public string ObjectPathName
		{
            get { return objectPathName; }
            set { objectPathName = value; }
		}

        /// <summary>
        /// Aláírt objektum azonosító.
        /// </summary>
        public string ObjectIdentifier
        {
            get { return objectIdentifier; }
            set { objectIdentifier = value; }
        }

        /// <summary>
        /// Adatobjektum leírása.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Adatobjektum MimeType-ja (lehet null)
        /// </summary>
        public string MimeType
		{
			get { return mimeType; }
			set { mimeType = value; }
		}

        /// <summary>
        /// Adatobjektum (Base64-esített, Encoding szerint kodolt) tartalma.
        /// </summary>
        public string DataB64
        {
            get { return dataB64; }
            set { dataB64 = value; }
        }

        /// <summary>
        /// Adatobjektum tartalmának kódolása (lehet null)
        /// </summary>
        public string Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }
    }

	/// <summary>
	/// Describes a container file outside the signed objects by path, MIME type and Base64 content;
	/// it has no identifier, description or encoding.
	/// </summary>
	public class UnsignedObjectInfo
	{
		private string objectPathName;			// Objektum elérési útja.

		private string mimeType;				// Elérési úthoz tartozó Mime-es típusa.
		private string dataB64;					// Objektum (Base64-esített) tartalma.

		public UnsignedObjectInfo()
		{
		}

		/// <summary>
		/// Stores the three values as given; nothing is decoded or validated here.
		/// </summary>
		internal UnsignedObjectInfo(string objectPathName, string mimeType, string dataB64)
		{
			this.objectPathName = objectPathName;
			this.mimeType = mimeType;
			this.dataB64 = dataB64;
		}

		/// <summary>
		/// Az objektum elérési útja.
		/// </summary>
		public string ObjectPathName
		{
			get { return objectPathName; }
			set { objectPathName = value; }
		}

		/// <summary>
		/// Objektum (Base64-esített) tartalma.
		/// </summary>
		public string DataB64
		{
			get { return dataB64; }
			set { dataB64 = value; }
		}

		/// <summary>
		/// Objektumhoz tartozó MimeType.
		/// </summary>
		public string MimeType
		{
			get { return mimeType; }
			set { mimeType = value; }
		}

	}
}

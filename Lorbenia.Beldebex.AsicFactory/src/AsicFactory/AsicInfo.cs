/*
 * Describes one ASiC container in a form that serializers can handle: its AsicType, its file name,
 * the number of signature files, and the lists of signatures and unsigned objects, each with a
 * count. The internal constructor fills every field at once and takes both counts from the lists'
 * Count at that moment. The public parameterless constructor and the setters let XmlSerializer and
 * JavaScriptSerializer rebuild an instance. In XML the type is written as a plain integer through
 * TypeAsInt, while JSON output uses Type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lorbenia.Beldebex.AsicFactory
{
	/// <summary>
	/// Tartalmazza egy asic file leíró információit.
	/// </summary>
	[Serializable]
	public class AsicInfo
	{
        private AsicType type;
		private string fileName;
        private int signatureFileCount;
        private int signatureInfoListCount;
        private List<SignatureInfo> signatureInfoList;
        private int unsignedObjectInfoListCount;
        private List<UnsignedObjectInfo> unsignedObjectInfoList;

		public AsicInfo()
		{
		}

		/// <summary>
		/// Both lists must be non-null, because their Count is read here. The counts are stored as
		/// separate values, so later changes to a list, or replacing it through a setter, leave the
		/// count fields as they were.
		/// </summary>
		internal AsicInfo(AsicType type, string fileName, int signatureFileCount, List<SignatureInfo> signatureInfoList, List<UnsignedObjectInfo> unsignedObjectInfoList)
		{
            this.type = type;
			this.fileName = fileName;
            this.signatureFileCount = signatureFileCount;
            signatureInfoListCount = signatureInfoList.Count;
            this.signatureInfoList = signatureInfoList;
            unsignedObjectInfoListCount = unsignedObjectInfoList.Count;
			this.unsignedObjectInfoList = unsignedObjectInfoList;
		}

		/// <summary>
		/// Az aszikon alapszintű tipusinformáció.
		/// </summary>
        [XmlIgnore]
        public AsicType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// JavaScriptSerializer skips this property and XML writes it as the "Type" element, so
        /// each format carries the type once. The setter casts any int back to AsicType, including
        /// values that no enum member names.
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        [XmlElement("Type")]
        public int TypeAsInt
        {
            get { return (int)type; }
            set { type = (AsicType)value; }
        }

		/// <summary>
		/// Az aszikon foglalt file neve.
		/// </summary>
		public string FileName
		{
            get { return fileName; }
            set { fileName = value; }
		}

        /// <summary>
        /// A különböző signatureN.* elnevezésű aláírás "helyettesítő" fileok száma.
		/// </summary>
		public int SignatureFileCount
		{
            get { return signatureFileCount; }
            set { signatureFileCount = value; }
		}

        /// <summary>
        /// SignatureInfoList.Length/SignatureInfoList.Count.
        /// </summary>
        public int SignatureInfoListCount
        {
            get { return signatureInfoListCount; }
            set { signatureInfoListCount = value; }
        }

        /// <summary>
        /// Aláírások.
        /// </summary>
        public List<SignatureInfo> SignatureInfoList
        {
            get { return signatureInfoList; }
            set { signatureInfoList = value; }
        }
        /// <summary>
        /// UnsignedObjectInfoList.Length/UnsignedObjectInfoList.Count.
        /// </summary>
        public int UnsignedObjectInfoListCount
        {
            get { return unsignedObjectInfoListCount; }
            set { unsignedObjectInfoListCount = value; }
        }

		/// <summary>
		/// A nemaláírt asic objektumok.
		/// </summary>
		public List<UnsignedObjectInfo> UnsignedObjectInfoList
		{
			get { return unsignedObjectInfoList; }
            set { unsignedObjectInfoList = value; }
        }

	}
}

/*
 * Holds the summary of one ASiC container (its type, signature-file count, per-signature details
 * and unsigned objects) as a serializable record. Values come in either through the internal
 * constructor or through the paired Get/Set methods. The read-only properties at the end expose
 * the same fields a second time. The stored counts sit beside their lists, so readers can get a
 * size without touching the list.
 */
using System.Collections.Generic;


namespace Lorbenia.Beldebex.DViewerCore.Utils
{
	[System.Serializable()]
	sealed class AsicInfo
	{
		AsicType _Type;
		int _SignatureFileCount;
		int _SignatureInfoListCount;
		List<SignatureInfoAsic> _SignatureInfoList;
		int _UnsignedObjectInfoListCount;
		List<UnsignedObjectInfo> _UnsignedObjectInfoList;

		public AsicInfo()
		{ }

		/// <summary>
		/// The two count fields are copied from the list sizes only here. Replacing or changing a
		/// list later through the setters leaves them unchanged until the matching Set...Count
		/// method is called. A null list argument throws a NullReferenceException when its Count is
		/// read.
		/// </summary>
		internal AsicInfo(AsicType asicType, int signatureFileCount, List<SignatureInfoAsic> signatureInfoList, List<UnsignedObjectInfo> unsignedObjectInfoList)
		{
			_Type = asicType;
			_SignatureFileCount = signatureFileCount;
			_SignatureInfoListCount = signatureInfoList.Count;
			_SignatureInfoList = signatureInfoList;
			_UnsignedObjectInfoListCount = unsignedObjectInfoList.Count;
			_UnsignedObjectInfoList = unsignedObjectInfoList;
		}

		public AsicType GetAsicType() { return _Type; }
		public void SetAsicType(AsicType value) { _Type = value; }
		public int GetAsicTypeValue() { return (int)_Type; }
		/// <summary>
		/// The int is cast to AsicType without a range check, so a number that matches no member is
		/// stored as it is and returned unchanged by GetAsicType.
		/// </summary>
		public void SetAsicTypeValue(int value) { _Type = (AsicType)value; }
		public int GetSignatureFileCount() { return _SignatureFileCount; }
		public void SetSignatureFileCount(int value) { _SignatureFileCount = value; }
		public int GetSignatureInfoListCount() { return _SignatureInfoListCount; }
		public void SetSignatureInfoListCount(int value) { _SignatureInfoListCount = value; }
		public List<SignatureInfoAsic> GetSignatureInfoList() { return _SignatureInfoList; }
		public void SetSignatureInfoList(List<SignatureInfoAsic> value) { _SignatureInfoList = value; }
		public int GetUnsignedObjectInfoListCount() { return _UnsignedObjectInfoListCount; }
		public void SetUnsignedObjectInfoListCount(int value) { _UnsignedObjectInfoListCount = value; }
		public List<UnsignedObjectInfo> GetUnsignedObjectInfoList() { return _UnsignedObjectInfoList; }
		public void SetUnsignedObjectInfoList(List<UnsignedObjectInfo> value) { _UnsignedObjectInfoList = value; }

		// Property names under which ucMain reads the container info.
		public AsicType Type { get { return _Type; } }
		public int SignatureFileCount { get { return _SignatureFileCount; } }
		public List<SignatureInfoAsic> SignatureInfoList { get { return _SignatureInfoList; } }
		public int UnsignedObjectInfoListCount { get { return _UnsignedObjectInfoListCount; } }
		public List<UnsignedObjectInfo> UnsignedObjectInfoList { get { return _UnsignedObjectInfoList; } }
	}
}

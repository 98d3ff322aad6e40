/*
 * Holds one signature's details from an ASiC container in a serializable record. The three
 * internal constructors fill different subsets of fields, and the Get/Set pairs expose them under
 * names that differ from the field names. The reference count is stored beside its list.
 */
using System;
using System.Collections.Generic;


namespace Lorbenia.Beldebex.DViewerCore.Utils
{
	[System.Serializable()]
	sealed class SignatureInfoAsic
	{
		string _Data;
		string _KeyUsage;
		List<NameValuePair> _ParametersList;
		string _ParametersValidationMessage;
		int _TableCount;
		List<SignatureFields> _Table;
		string _SignatureValue;
		DateTime? _SigningDateTime;

		public SignatureInfoAsic()
		{ }

		/// <summary>
		/// The data argument goes into the field that GetSignatureId returns, and GetSignedInfo
		/// stays null. The raw signature bytes are stored Base64-encoded. Key usage and the
		/// parameter list are left null. A null table or byte array throws.
		/// </summary>
		internal SignatureInfoAsic(string data, List<SignatureFields> table, byte[] signedRaw)
		{
			_Data = null;
			_ParametersValidationMessage = data;
			_TableCount = table.Count;
			_Table = table;
			_SignatureValue = Convert.ToBase64String(signedRaw);
			_SigningDateTime = null;
		}

		/// <summary>
		/// Stores every argument as given. The signature value must already be text, because no
		/// Base64 encoding happens here.
		/// </summary>
		internal SignatureInfoAsic(string data, string keyUsage, List<NameValuePair> paramsList, string prmsValidMsg, List<SignatureFields> table, string sigValue)
		{
			this._Data = data;
			this._KeyUsage = keyUsage;
			this._ParametersList = paramsList;
			this._ParametersValidationMessage = prmsValidMsg;
			this._TableCount = table.Count;
			this._Table = table;
			this._SignatureValue = sigValue;
			this._SigningDateTime = null;
		}

		/// <summary>
		/// Same field layout as the byte-array constructor above, plus a signing time that
		/// GetSigningTime returns. The other two constructors leave that time null.
		/// </summary>
		internal SignatureInfoAsic(string data, List<SignatureFields> table, byte[] signedRaw, DateTime signingDateTime)
		{
			this._Data = null;
			this._ParametersValidationMessage = data;
			this._TableCount = table.Count;
			this._Table = table;
			this._SignatureValue = Convert.ToBase64String(signedRaw);
			this._SigningDateTime = signingDateTime;
		}

		public string GetSignedInfo() { return this._Data; }
		public void SetSignedInfo(string value) { this._Data = value; }
		public string GetSignatureMethod() { return this._KeyUsage; }
		public void SetSignatureMethod(string value) { this._KeyUsage = value; }
		public List<NameValuePair> GetCertificates() { return this._ParametersList; }
		public void SetCertificates(List<NameValuePair> value) { this._ParametersList = value; }
		public string GetSignatureId() { return this._ParametersValidationMessage; }
		public void SetSignatureId(string value) { this._ParametersValidationMessage = value; }
		/// <summary>
		/// The count is copied from the table size at construction and is not recomputed when
		/// SetReferences replaces the list.
		/// </summary>
		public int GetReferenceCount() { return this._TableCount; }
		public void SetReferenceCount(int value) { this._TableCount = value; }
		public List<SignatureFields> GetReferences() { return this._Table; }
		public void SetReferences(List<SignatureFields> value) { this._Table = value; }
		public string GetSignatureValue() { return this._SignatureValue; }
		public void SetSignatureValue(string value) { this._SignatureValue = value; }
		public DateTime? GetSigningTime() { return this._SigningDateTime; }
		public void SetSigningTime(DateTime? value) { this._SigningDateTime = value; }

		/// <summary>
		/// Path of the signature or time stamp file in the container, and the objects it covers.
		/// </summary>
		public string SignaturePathName { get; set; }
		public List<SignedObjectInfo> SignedObjectInfoList { get; set; }
	}
}

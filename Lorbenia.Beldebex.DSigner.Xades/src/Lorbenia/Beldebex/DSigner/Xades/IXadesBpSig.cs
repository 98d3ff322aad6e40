/*
 * Declares the dispatch interface through which COM and script clients configure a signer, add
 * content, sign, and read back the signature, its time, signer and certificate. A second set of
 * members builds timestamp requests, either over the signature or over chosen object ids, and
 * takes the authority's response and certificate to extend the result. Several outputs come both
 * as byte arrays and as strings, and several inputs as raw bytes or Base64 text. Every member
 * carries a fixed DispId, which is what late-bound callers bind to.
 */
using Lorbenia.Beldebex.DSigner.Common.Conversions;
using System;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigner.Xades
{
	/// <summary>
	/// ComVisible(true) exports this interface even where the assembly default hides types from
	/// COM, and the Guid is its interface ID, so changing it breaks clients built against the
	/// registered type.
	/// </summary>
	[Guid("21B19EC6-DD29-41A1-87DF-AB61030DD541")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IXadesBpSig
	{
		[DispId(1)]
		int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier);

		[DispId(2)]
		int AddObject(Object obj);

		[DispId(3)]
		string ErrorMessage { get; }

		/// <summary>
		/// A byte array crosses a dispatch interface as a SAFEARRAY of bytes, which scripts often
		/// cannot use; the string property beside it gives them a text form.
		/// </summary>
		[DispId(4)]
		byte[] SignatureWithASiCEnvelope { get; }

		[DispId(5)]
		string SignatureWithASiCEnvelopeBase64 { get; }

		[DispId(7)]
		string SetLanguage(string langCode);

		[DispId(8)]
		void SetCertificateFilter(string filterID);

		[DispId(9)]
		void SetWindowSize(int width, int height);

		[DispId(10)]
		int LoadConfiguration(string configsZipBase64);

		/// <summary>
		/// A DateTime crosses COM as an OLE Automation DATE, which holds no time zone, so UTC is
		/// known only from the name; SigningTimeUtcString offers a text form.
		/// </summary>
		[DispId(11)]
		DateTime SigningTimeUtc { get; }

		[DispId(12)]
		string SigningTimeUtcString { get; }

		[DispId(13)]
		string SignerIdentification { get; }

		[DispId(14)]
		string GetVersion();

		[DispId(15)]
		string SigningCertificate { get; }

		// GetSignatureTimeStampRequest - variant 1

		[DispId(16)]
		byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri);

		// GetSignatureTimeStampRequest - variant 2

		[DispId(17)]
		byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions);

		// GetSignatureTimeStampRequest - variant 3

		[DispId(18)]
		byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions);

		// GetSignatureTimeStampRequestBase64 - variant 1

		[DispId(19)]
		string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri);

		// GetSignatureTimeStampRequestBase64 - variant 2

		[DispId(20)]
		string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions);

		/// <summary>
		/// Two overloads accept the timestamp response and TSA certificate either as Base64 text or
		/// as raw bytes; each needs its own DispId because dispatch callers cannot pick an overload
		/// by parameter types.
		/// </summary>
		[DispId(21)]
		int CreateXAdESBeldebexBpT(string tsResponseB64, string tsCertB64);

		[DispId(22)]
		int CreateXAdESBeldebexBpT(byte[] tsResponse, byte[] tsCert);

		/// <summary>
		/// Filled only after CreateXAdESBeldebexBpT has attached the timestamp.
		/// </summary>
		[DispId(23)]
		byte[] SignatureAndTimeStampWithASiCEnvelope { get; }

		[DispId(24)]
		string SignatureAndTimeStampWithASiCEnvelopeBase64 { get; }

		[DispId(26)]
		byte[] SignatureTimeStampToken { get; }

		[DispId(27)]
		string SignatureTimeStampCert { get; }

		[DispId(28)]
		DateTime SignatureTimeStampTimeUtc { get; }

		[DispId(29)]
		string SignatureTimeStampTimeUtcString { get; }

		[DispId(30)]
		string TSAIdentification { get; }

		[DispId(31)]
		string SignatureTimeStampTokenBase64 { get; }

		[DispId(32)]
		void SetRevocationChecking(Boolean ocspCheck, Boolean crlCheck, String ocspCertIDhashAlgorithm);

		#region TimestampIndividualDataObjects

		// GetIndividualDataObjectsTimeStampRequest - variant 1

		[DispId(33)]
		byte[] GetIndividualDataObjectsTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions, string[] objectIds);

		// GetIndividualDataObjectsTimeStampRequest - variant 2

		[DispId(34)]
		byte[] GetIndividualDataObjectsTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions, string[] objectIds);

		// GetIndividualDataObjectsTimeStampRequest - variant 3

		[DispId(35)]
		byte[] GetIndividualDataObjectsTimeStampRequest(string reqPolicy, string digestAlgUri, string[] objectIds);

		// GetIndividualDataObjectsTimeStampRequestBase64 - variant 1

		[DispId(36)]
		string GetIndividualDataObjectsTimeStampRequestBase64(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions, string[] objectIds);

		// GetIndividualDataObjectsTimeStampRequestBase64 - variant 2

		[DispId(37)]
		string GetIndividualDataObjectsTimeStampRequestBase64(string reqPolicy, string digestAlgUri, string[] objectIds);

		// SubmitIndividualDataObjectsTimeStampResponse - variant 1

		[DispId(38)]
		int SubmitIndividualDataObjectsTimeStampResponse(byte[] tsResponse, byte[] tsCert);

		// SubmitIndividualDataObjectsTimeStampResponse - variant 2

		[DispId(39)]
		int SubmitIndividualDataObjectsTimeStampResponse(string tsResponseB64, string tsCertB64);

		#endregion TimestampIndividualDataObjects

		/// <summary>
		/// DispId 40 is the highest used here; a new member needs an unused DispId so existing
		/// late-bound callers keep binding to the same methods.
		/// </summary>
		[DispId(40)]
		void DisableMobileSigning();
	}
}

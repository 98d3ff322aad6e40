/*
 * Declares a second dispatch interface whose signing calls produce signed XML wrapped in an
 * envelope, returned as a string, as Base64 text and as gzip-named Base64. Besides plain Sign it
 * offers two variants that also take an envelope id, URI and description, plus a timestamp request
 * and response flow ending in a timestamped XML result. Several same-named members here and in
 * IXadesBpSig carry different DispIds, so a client must bind to the interface it actually holds.
 */
using Lorbenia.Beldebex.DSigner.Common.Conversions;
using System;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigner.Xades
{
	/// <summary>
	/// Unlike IXadesBpSig this interface has no ComVisible attribute, so whether COM sees it
	/// depends on the assembly's ComVisible default.
	/// </summary>
	[Guid("31EA47C9-9541-422E-9048-A7683E66804F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IXadesSig
	{
		// Sign
		//==========

		[DispId(1)]
		int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier);

		[DispId(2)]
		int AddObject(Object obj);

		[DispId(3)]
		string ErrorMessage { get; }

		[DispId(4)]
		string SignedXmlWithEnvelope { get; }

		// nastavenia
		[DispId(5)]
		string SetLanguage(string langCode);
		[DispId(6)]
		void SetCertificateFilter(string filterID);

		[DispId(7)]
		void SetWindowSize(int width, int height);

        [DispId(8)]
		void SetSigningTimeProcessing(bool displayGui, bool includeSigningTime);

        [DispId(9)]
		int Sign11(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, string dataEnvelopeId, string dataEnvelopeUri, string dataEnvelopeDescr);

		[DispId(10)]
		int Sign20(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, string dataEnvelopeId, string dataEnvelopeUri, string dataEnvelopeDescr);

		[DispId(11)]
		string SignedXmlWithEnvelopeBase64 { get; }

		[DispId(12)]
		string SignedXmlWithEnvelopeGZipBase64 { get; }

		[DispId(13)]
		DateTime SigningTimeUtc { get; }

		[DispId(14)]
		string SigningTimeUtcString { get; }

		[DispId(15)]
		string SignerIdentification { get; }

		[DispId(16)]
		int LoadConfiguration(string configsZipBase64);

		[DispId(17)]
		string GetVersion();

		[DispId(18)]
		string SigningCertificate { get; }

		// GetSignatureTimeStampRequest - variant 1

		[DispId(19)]
		byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri);

		// GetSignatureTimeStampRequest - variant 2

		[DispId(20)]
		byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, String extensions);

		// GetSignatureTimeStampRequest - variant 3
		
		[DispId(21)]
		byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions);

		// GetSignatureTimeStampRequestBase64 - variant 1

		[DispId(22)]
		string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri);

		// GetSignatureTimeStampRequestBase64 - variant 2

		[DispId(23)]
		string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions);

		/// <summary>
		/// As with the signature timestamp in IXadesBpSig, two overloads take the TSA response and
		/// certificate as Base64 text or raw bytes, each under its own DispId so dispatch callers
		/// can reach both.
		/// </summary>
		[DispId(24)]
		int CreateXAdESBeldebexT(string tsResponseB64, string tsCertB64);

		[DispId(25)]
		int CreateXAdESBeldebexT(byte[] tsResponse, byte[] tsCert);

		[DispId(26)]
		string SignedXmlWithEnvelopeAndTimeStamp { get; }

		[DispId(27)]
		string SignedXmlWithEnvelopeAndTimeStampBase64 { get; }

		[DispId(28)]
		string SignedXmlWithEnvelopeAndTimeStampGZipBase64 { get; }

		[DispId(29)]
		byte[] SignatureTimeStampToken { get; }

		[DispId(30)]
		string SignatureTimeStampCert { get; }

		[DispId(31)]
		DateTime SignatureTimeStampTimeUtc { get; }

		[DispId(32)]
		string SignatureTimeStampTimeUtcString { get; }

		[DispId(33)]
		string TSAIdentification { get; }

		[DispId(34)]
		string SignatureTimeStampTokenBase64 { get; }

		/// <summary>
		/// Same parameter list as in IXadesBpSig but at DispId 35 rather than 32, so scripts
		/// written for one interface cannot reuse numeric ids with the other.
		/// </summary>
		[DispId(35)]
		void SetRevocationChecking(Boolean ocspCheck, Boolean crlCheck, String ocspCertIDhashAlgorithm);

		[DispId(36)]
		void DisableMobileSigning();
	}
}

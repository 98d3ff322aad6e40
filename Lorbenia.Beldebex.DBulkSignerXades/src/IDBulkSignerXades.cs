/*
 * Declares the COM-visible contract for an XML signer: three signing variants, adding and clearing
 * objects, error text, signing results, time-stamp request builders, and a call that takes a
 * time-stamp response and certificate, with getters for the time-stamped result.
 */
using Lorbenia.Beldebex.DSignerCorePkcs11;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// COM clients bind by this GUID and by member order, which sets the vtable layout, so changing
    /// the GUID or reordering or inserting members breaks existing callers.
    /// </summary>
    [ComVisible(true)]
    [Guid("84FEE584-E908-45D3-9A94-38AE9ABB0F55")]
    public interface IDBulkSignerXades
    {
        int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier);

        int Sign11(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, string dataEnvelopeId, string dataEnvelopeURI, string dataEnvelopeDescr);

        int Sign20(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, string dataEnvelopeId, string dataEnvelopeURI, string dataEnvelopeDescr);

        int AddObject(object obj);

        void ClearObjects();

        void SetSigningTimeProcessing(bool includeSigningTime);

        string GetLastErrorMessage();

        string GetErrorDescription();

        /// <summary>
        /// C# long is 64-bit, so COM callers must pass a 64-bit integer here, not the 32-bit COM
        /// long.
        /// </summary>
        string GetErrorMessage(long n);

        string GetSignedXmlWithEnvelope();

        DateTime GetSigningTimeUtc();

        string GetSignerIdentification();

        byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri);

        /// <summary>
        /// COM has no overloads, so type-library export gives the later overloads numeric suffixes,
        /// and COM clients call them by those names.
        /// </summary>
        byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions);

        byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions);

        int CreateXAdESBeldebexT(byte[] tsResponse, byte[] tsCert);

        /// <summary>
        /// Returns the XML including the timestamp, so it needs CreateXAdESBeldebexT to have succeeded
        /// first.
        /// </summary>
        string GetSignedXmlWithEnvelopeAndTimeStamp();

        byte[] GetSignatureTimeStampToken();

        string GetSignatureTimeStampCert();

        DateTime GetSignatureTimeStampTimeUtc();

        string GetTSAIdentification();

        void Configure();
    }
}

/*
 * Declares the COM-visible contract for a signer variant that returns ASiC container bytes instead
 * of XML text, with a single signing call and the same error, time-stamp request and time-stamp
 * result members.
 */
using Lorbenia.Beldebex.DSignerCorePkcs11;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// Its own GUID keeps this interface distinct from the XML variant for COM, and member order
    /// fixes the vtable layout here too.
    /// </summary>
    [ComVisible(true)]
    [Guid("04179E8E-B7E3-40C3-994C-A1DF15524C47")]
    public interface IDBulkSignerXadesBp
    {
        int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier);

        int AddObject(object obj);

        void ClearObjects();

        string GetLastErrorMessage();

        string GetErrorDescription();

        string GetErrorMessage(long n);

        /// <summary>
        /// Byte arrays marshal to COM as a SAFEARRAY of bytes.
        /// </summary>
        byte[] GetSignatureWithASiCEnvelope();

        DateTime GetSigningTimeUtc();

        string GetSignerIdentification();

        byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri);

        byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions);

        byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions);

        int CreateXAdESBeldebexBpT(byte[] tsResponse, byte[] tsCert);

        /// <summary>
        /// Returns the container with the timestamp added, so it depends on CreateXAdESBeldebexBpT
        /// succeeding.
        /// </summary>
        byte[] GetSignatureAndTimeStampWithASiCEnvelope();

        byte[] GetSignatureTimeStampToken();

        string GetSignatureTimeStampCert();

        DateTime GetSignatureTimeStampTimeUtc();

        string GetTSAIdentification();

        void Configure();
    }
}

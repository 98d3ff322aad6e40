using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Lorbenia.Beldebex.BCCrypto;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Esf;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ess;
using Lorbenia.Beldebex.BCCrypto.Asn1.Nist;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ocsp;
using Lorbenia.Beldebex.BCCrypto.Asn1.Oiw;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Asn1.Tsp;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Digests;
using Lorbenia.Beldebex.BCCrypto.Ocsp;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.BCCrypto.X509.Store;
using BcAttribute = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute;
using OtherCertID = Lorbenia.Beldebex.BCCrypto.Asn1.Esf.OtherCertID;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// The CAdESParser class provides all CAdES implementation.
    /// </summary>
    internal class CAdESParser : ICloneable
    {
        /// <summary>
        /// The CadesBeldebexType enum.
        /// </summary>
        public enum CadesBeldebexType
        {
            Unknown,		// default value = unknown signature (not propriate CadES)
            CAdES_BES,		// basic ES /BES/ (Basic Electronic Signature)
            CAdES_EPES,		// ES with policy /EPES/
            CAdES_T,		// ES with time /T/
            CAdES_C,		// ES with complete validation data /C/
            CAdES_X1,		// Complete ES complete validation data and a time-stamp on the ES and the complete validation data /X1/
            CAdES_X2,		// Complete ES complete validation data and a time-stamp on the ES and the complete validation data /X2/
            CAdES_XL,		// Complete ES with an indication of the certificate and revocation status information /XL/
            CAdES_XL1,		// ES with an indication of the certificate and revocation status information,  a time-stamp on the ES and the complete validation data /XL1/
            CAdES_XL2,		// ES with an indication of the certificate and revocation status information, a time-stamp on the ES and the complete validation data /XL2/
            CAdES_A			// ES with an indication of the certificate and revocation status information and with an archival time-stamp /A/
        }

        /// <summary>
        /// The CadesBaselineProfileConfLevel enum.
        /// </summary>
        public enum CadesBaselineProfileConfLevel
        {
            Non_Conformance,
            CAdES_BpB,
            CAdES_BpT,
            CAdES_BpLT,
            CAdES_BpLTA
        } ;

        private bool isInitialized;
        private CmsSignedData signedData;
        private String errorMessage;

        /// <summary>
        /// Get error message from CAdES parser.
        /// </summary>
        /// <returns>error message</returns>
        public String ErrorMessage { 
            get { return errorMessage; } 
        }

        private enum LogType {Message = 0, Warning = 1, Error = 2, Test = 3};

        //Definition if ETSI.EN.319122-1.V127 (Baseline CAdES signatures)
        //0.4.0.1733.2.2 => id-aa-ets-longTermValidation

        private readonly String idAaEtsLongTermValidation = "0.4.0.1733.2.2";

        //0.4.0.1733.2.4 => id-aa-ets-archiveTimestampV3 OBJECT IDENTIFIER :: { itu-t(0) identified-organization(4) etsi(0) 
        //                   electronic-signature-standard (1733) id-aa (2) ets-archiveTimestampV3(4) }
        private readonly String idAaEtsArchiveTimeStampV3 = "0.4.0.1733.2.4";

        //0.4.0.1733.2.5 => id-aa-ATSHashIndex OBJECT IDENTIFIER :: { itu-t(0) identified-organization(4) etsi(0)
        //                    electronic-signature-standard (1733) id-aa(2) 5 }
        private readonly String idAaATSHashIndex = "0.4.0.1733.2.5";

        //Definition of ETSI.EN.319122-1.V127 (Additional Attributes)
        //1.2.840.113549.1.9.16.2.44 =>    id-aa-ets-attrCertificateRefs OBJECT IDENTIFIER ::= { iso(1) member–body(2)
        //                                  us(840) rsadsi(113549) pkcs(1) pkcs9(9) smime(16) id-aa(2) 44 }
        private readonly String idAaEtsAttrCertificateRefs = "1.2.840.113549.1.9.16.2.44";

        //1.2.840.113549.1.9.16.2.45 => id-aa-ets-attrRevocationRefs OBJECT IDENTIFIER ::= { iso(1) member–body(2)
        //                               us(840) rsadsi(113549) pkcs(1) pkcs9(9) smime(16) id-aa(2) 45 }
        private readonly String idAaEtsAttrRevocationRefs = "1.2.840.113549.1.9.16.2.45";
       
        #region Helper methods
        /// <summary>
        /// The constructor takes an array of bytes and returns an instance of CAdESParser class.
        /// </summary>
        /// <param name="cms">array of bytes that contains signed CMS structure</param>
        /// <returns>CAdESParser object</returns>
        public CAdESParser(byte[] cms)
		{
            try
            {
                // A null input leaves the parser uninitialised with a message, and no exception
                // escapes the constructor. Callers must check IsInitialized() before anything
                // else.
                if (cms == null)
                    throw new Exception("missing input signed document");
               
                // signedData is set only when the outer ContentInfo is SignedData. For any other
                // content type, isInitialized still becomes true and signedData stays null, so
                // later calls go to their own catch blocks and report through errorMessage.
                if (CmsUtilities.ReadContentInfo(cms).ContentType.Id == PkcsObjectIdentifiers.SignedData.Id)
                    signedData = new CmsSignedData(CmsUtilities.ReadContentInfo(cms));
                
                isInitialized = true;
            }
            catch (Exception ex)
            {
                // Every public method follows this pattern: errors are caught, the text goes into
                // errorMessage and a sentinel (null, -1, Unknown or false) is returned.
                // errorMessage keeps only the latest failure and is never cleared on success.
                errorMessage = "CAdESParser.CAdESParser: " + ex.ToString();
                isInitialized = false;
            }
		}

        /// <summary>
        /// Indication of parser status.
        /// </summary>
        /// <returns>True, if parser is initialized, otherwise returns false.</returns>
        public bool IsInitialized()
        {
            return isInitialized;
        }

        /// <summary>
        /// Create a clone of the parser.
        /// </summary>
        /// <returns>An copy of the object.</returns>
        object ICloneable.Clone()
        {
            // A shallow copy, so the clone and the original share the same CmsSignedData instance
            // and the same initialisation state.
            return this.MemberwiseClone();
        } 

        /// <summary>
        /// Get the number of signatures.
        /// </summary>
        /// <returns>The number of SigantureInfo elements contained in the signed data.</returns>
        public long GetSignerInfoCount()
        {
            // -1 means "could not count". A signed data with no signers gives 0.
            long count = -1;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                count = signedData.GetSignerInfos().Count;
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetSignerInfoCount: " + ex.ToString();
                count = -1;
            }

            return count;
        }

        /// <summary>
        /// Get SignedData info parameters.
        /// </summary>
        /// <param name="version">Version of the signature.</param>
        /// <param name="hashAlgorithmOid">Digest algorithm, that was used by signer.</param>
        /// <param name="contentType">Type of content in SignedData.ContentInfo.</param>
        /// <param name="encapsulatedContentType">Type of content in SignedData.EncapsulatedContentInfo</param>
        public void GetSignedDataInfoParameters(out int? version, out String hashAlgorithmOid, out String contentType, out string encapsulatedContentType)
        {
            try
            {
                version = signedData.Version;
                // Only the first entry of the SignedData digestAlgorithms set is reported, even
                // when signers use different digests.
                hashAlgorithmOid = AlgorithmIdentifier.GetInstance(BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).DigestAlgorithms.ToArray()[0]).ObjectID.Id;
                contentType = signedData.ContentInfo.ContentType.Id;
                // Read through the CMS SignedData view so the eContentType of the encapsulated
                // content is returned, not the outer ContentInfo type.
                encapsulatedContentType = BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).EncapContentInfo.ContentType.Id;
            }
            catch(Exception ex)
            {
                errorMessage = "CAdESParser.GetSignedDataInfoParameters: " + ex.ToString();
                version = null;
                hashAlgorithmOid = null;
                contentType = null;
                encapsulatedContentType = null;
            }
        }

        /// <summary>
        /// Get SignerInfo parameters .
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <param name="version">Version of the signerInfo</param>
        /// <param name="hashAlgorithmOid">Digest algorithm, that was used by signer.</param>
        /// <param name="signatureAlgOid">Signature algorithm, that was used by signer.</param>
        /// <param name="signingTime">Time of signing.</param>
        /// <param name="messageDigestB64">Message digest - base64 string.</param>
        /// <param name="signaturePolicyOid">Signature policy identifier.</param>
        /// <param name="sigPolicyHashAlgorithm">Signature policy hash algorithm.</param>
        /// <param name="sigPolicyHashValue">Signature policy hash value.</param>
        /// <param name="contentType">Content type.</param>
        /// <param name="signatureValueB64">Signature value - base64 string.</param>
        public void GetSignerInfoParameters(long n, out int version, 
                                                    out String hashAlgorithmOid, 
                                                    out String signatureAlgOid, 
                                                    out DateTime? signingTime, 
                                                    out String messageDigestB64, 
                                                    out String signaturePolicyOid,
                                                    out String sigPolicyHashAlgorithm,
                                                    out String sigPolicyHashValue,
                                                    out String contentType, 
                                                    out String signatureValueB64)
        {
            try
            {
                SignerInformation currSignerInfo;
                // Any missing mandatory signed attribute below (signing time, message digest,
                // content type) throws. All out values are then reset together, so callers get
                // either a full set or nulls.
                retrieveCurrentSignerInfo(n, out currSignerInfo);

                version = currSignerInfo.Version;
                hashAlgorithmOid = currSignerInfo.DigestAlgOid;
                signatureAlgOid = currSignerInfo.EncryptionAlgOid;

                // This expects UTCTime. A signing time encoded as GeneralizedTime fails here and
                // takes the whole call to the error path.
                signingTime = DerUtcTime.GetInstance(currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime].AttrValues[0]).ToDateTime();
                messageDigestB64 = Convert.ToBase64String(Asn1OctetString.GetInstance(currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtMessageDigest].AttrValues[0]).GetOctets());
                
                // A missing or unreadable policy attribute is not an error for this call. A fixed
                // placeholder text is reported in all three policy fields instead.
                if (!getSignaturePolicyID(currSignerInfo, out signaturePolicyOid, out sigPolicyHashAlgorithm, out sigPolicyHashValue))
                {
                    signaturePolicyOid = "Neuvedené";
                    sigPolicyHashAlgorithm = "Neuvedené";
                    sigPolicyHashValue = "Neuvedené";
                }

                // The AttrValues set is cast explicitly so its first element can be indexed. A
                // content-type attribute with several values reports only the first.
                contentType = DerObjectIdentifier.GetInstance(((Asn1Set)(currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtContentType].AttrValues))[0]).Id;
                signatureValueB64 = Convert.ToBase64String(currSignerInfo.GetSignature());
            }
            catch(Exception ex)
            {
                    errorMessage = "CAdESParser.GetSignerInfoParameters: " + ex.ToString();
                    version = -1;
                    hashAlgorithmOid = null;
                    signatureAlgOid = null;
                    signingTime = null;
                    messageDigestB64 = null;
                    signaturePolicyOid = null;
                    sigPolicyHashAlgorithm = null;
                    sigPolicyHashValue = null;
                    contentType = null;
                    signatureValueB64 = null; 
            }
        }

        /// <summary>
        /// Get signing certificate.
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Byte[] which contains signing certificate</returns>
        public byte[] GetSigningCertificate(long n)
        {
            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                SignerInformation currSignerInfo;
                retrieveCurrentSignerInfo(n, out currSignerInfo);
                X509Certificate sigCert;
                // Throws when no embedded certificate matches the signing-certificate attribute,
                // so a null return here always comes with a message.
                getSigningCertificate(currSignerInfo, out sigCert);

                return sigCert.GetEncoded();
            }
            catch(Exception ex)
            {
                errorMessage = "CAdESParser.GetSigningCertificate: " + ex.ToString();
                return null;
            }
        }

        
        /// <summary>
        /// RFC3852. Get certificates from the signature.
        /// </summary>
        /// <returns>The list of byte arrays which contain certificates.</returns>
        public List<byte[]> GetCertificates()
        {
            List<byte[]> certList=null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                certList = getCertificates();
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetCertificates: " + ex.ToString();
                certList = null;
            }

            return certList;
        }

        /// <summary>
        /// RFC3852. Get CRLs (Certificate revocation list).
        /// </summary>
        /// <returns>The list of byte arrays which point to first elements of CRLs.</returns>
        public List<byte[]> GetCrls()
        {
            List<byte[]> crlList = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                crlList = getCrls();
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetCrls: " + ex.ToString();
                crlList = null;
            }

            return crlList;   
        }

        /// <summary>
        /// RFC3852. Get OCSPResponses.
        /// </summary>
        /// <returns>The list of byte arrays which methods point to first elements of OCSPResponse.</returns>
        public List<byte[]> GetOcsprs()
        {
            List<byte[]> ocsPrsList = null;

           try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                ocsPrsList = getOcsprs();
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetOcsprs: " + ex.ToString();
                ocsPrsList = null;
            }

            return ocsPrsList; 
        }

        /// <summary>
        /// Get Certificates from the signature.
        /// </summary>
        /// <returns>The list of byte arrays which contain certificates.</returns>
        private List<byte[]> getCertificates()
        {
            // "COLLECTION" is the Bouncy Castle store type. GetMatches(null) returns every
            // certificate in the SignedData set, in store order.
            IX509Store certs = signedData.GetCertificates("COLLECTION");
            List<byte[]> certList = new List<byte[]>();

            foreach (X509Certificate cert in certs.GetMatches(null))
            {
                certList.Add(cert.GetEncoded());
            }

            return certList;
        }

        /// <summary>
        /// Get CRLs (Certificate revocation list).
        /// </summary>
        /// <returns>The list of byte arrays which point to first elements of encoded CRLs.</returns>
        private List<byte[]> getCrls()
        {
            List<byte[]> crlList = new List<byte[]>();

            Asn1Set crls = BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).CRLs;
            if (crls != null)
            {
                // The revocationInfoChoices set mixes plain CRLs (an untagged SEQUENCE) with
                // tagged other-format entries. Only the plain CRLs are taken here; getOcsprs
                // handles the tagged ones.
                foreach (Object crl in crls)
                {
                    if (crl is DerSequence)
                    {
                        crlList.Add(CertificateList.GetInstance(crl).GetEncoded());
                    }
                }
            }

            return crlList;
        }

        /// <summary>
        /// Get OCSPResponses.
        /// </summary>
        /// <returns>The list of byte arrays which point to first elements of encoded OCSPResponse.</returns>
        private List<byte[]> getOcsprs()
        {
            List<byte[]> ocsPrsList = new List<byte[]>();

            Asn1Set crls = BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).CRLs;
            if (crls != null)
            {
                foreach (Object crl in crls)
                {
                    // Untagged entries are CRLs and belong to getCrls, so they are skipped here.
                    // Only tagged entries are examined.
                    if (crl is DerTaggedObject)
                    {
                        // Tag 1 is the otherRevocationInfoFormat choice in the CMS revocation set.
                        // Any other tag aborts the whole list, so one odd entry empties the result
                        // for the caller.
                        if (((DerTaggedObject)crl).TagNo != 1)
                            throw new Exception("OtherRevocationInfoFormat has unknown Tag number.");

                        if (((DerTaggedObject)crl).GetObject() is DerSequence)
                        {
                            Asn1Sequence asn1Seq = Asn1Sequence.GetInstance(((DerTaggedObject)crl).GetObject());

                            if (asn1Seq[0] is DerObjectIdentifier)
                            {
                                // This OID wraps a complete OCSPResponse. The response is
                                // unwrapped, and only basic responses are kept. Other response
                                // types are dropped silently, without an error.
                                if (DerObjectIdentifier.GetInstance(asn1Seq[0]).Equals(new DerObjectIdentifier("1.3.6.1.5.5.7.16.2")))
                                {
                                    OcspResp ocspResp = new OcspResp(asn1Seq[1].GetEncoded());
                                    if (ocspResp.GetResponseObject() is BasicOcspResp)
                                    {
                                        BasicOcspResp basicResp = (BasicOcspResp)ocspResp.GetResponseObject();
                                        ocsPrsList.Add(basicResp.GetEncoded());
                                    }
                                }
                                else if (DerObjectIdentifier.GetInstance(asn1Seq[0]).Equals((DerObjectIdentifier)(OcspObjectIdentifiers.PkixOcspBasic)))
                                {
                                    ocsPrsList.Add(asn1Seq[1].GetEncoded());
                                }
                                else
                                    throw new Exception("OtherRevocationInfoFormat is not OCSP response.");
                            }
                            else
                                throw new Exception("OtherRevocationInfoFormat has invalid format.");
                        }
                        else
                            throw new Exception("OtherRevocationInfoFormat has invalid format.");
                    }
                }
            }

            return ocsPrsList;
        }

        /// <summary>
        /// Collects the ESS certificate IDs after the first one. Index 0 identifies the signer's
        /// own certificate, and the rest restrict the certification path. Both attribute versions
        /// are converted to OtherCertID so callers see one shape.
        /// </summary>
        private void getCertPathRestriction(long n, out List<OtherCertID> allowedCerts)
        {
            allowedCerts = new List<OtherCertID>();

            SignerInformation currSignerInfo = null;
            retrieveCurrentSignerInfo(n, out currSignerInfo);
            IX509Store certAndCerls = signedData.GetCertificates("COLLECTION");

            // Version 1 is checked first. When both attributes are present, the version 2 list is
            // ignored.
            if (currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate] != null)
            {
                SigningCertificate signingCertificates = SigningCertificate.GetInstance(currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate].AttrValues[0].ToAsn1Object());
                if (signingCertificates.GetCerts().Length > 1)
                {
                    for (int i = 1; i < signingCertificates.GetCerts().Length; i++)
                    {
                        // A version 1 ESSCertID carries a SHA-1 hash with no algorithm field, so
                        // OtherHash is built from the bare hash.
                        allowedCerts.Add(new OtherCertID(new OtherHash(signingCertificates.GetCerts()[i].GetCertHash()), signingCertificates.GetCerts()[i].IssuerSerial));
                    }
                }
            }
            else if (currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2] != null)
            {
                SigningCertificateV2 signingCertificatesV2 = SigningCertificateV2.GetInstance(currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2].AttrValues[0].ToAsn1Object());
                if (signingCertificatesV2.GetCerts().Length > 1)
                {
                    for (int i = 1; i < signingCertificatesV2.GetCerts().Length; i++)
                    {
                        // A version 2 entry names its own hash algorithm, which is kept alongside
                        // the value.
                        allowedCerts.Add(new OtherCertID(new OtherHash(new OtherHashAlgAndValue(signingCertificatesV2.GetCerts()[i].HashAlgorithm, signingCertificatesV2.GetCerts()[i].GetCertHash())), signingCertificatesV2.GetCerts()[i].IssuerSerial));
                    }
                }
            }
        }

        /// <summary>
        /// Get sigantureTimeStampToken count.
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>sigantureTimeStampToken count</returns>
        public long GetSignatureTimeStampCount(long n)
        {
            long count = -1;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                SignerInformation currSignerInfo;
                retrieveCurrentSignerInfo(n, out currSignerInfo);
                // Throws, and so returns -1, when the signer has no unsigned attributes at all,
                // rather than returning 0.
                count = currSignerInfo.UnsignedAttributes.GetAll(PkcsObjectIdentifiers.IdAASignatureTimeStampToken).Count;

                return count;
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetSignatureTimeStampCount: " + ex.ToString();
                count = -1;
            }

            return count;
        }

        /// <summary>
        /// Get signature time-stamp token from the CMS (if exist).
        /// </summary>
        /// <param name="ts">Number of timestamp.</param>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Signature TimeStampToken.</returns>
        public byte[] GetSignatureTimeStampToken(long ts, long n)
        {
            byte[] sigTsToken = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                getSignatureTimeStampToken(ts, n, out sigTsToken);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetSignatureTimeStampToken: " + ex.ToString();
                sigTsToken = null;
            }

            return sigTsToken;
        }

        /// <summary>
        /// Get signature time-stamp token from the CMS (if exist).
        /// </summary>
        /// <param name="ts">Number of timestamp.</param>
        /// <param name="n">Index of signer (0..n).</param>
        /// <param name="tsToken">Signature TimeStampToken.</param>
        private void getSignatureTimeStampToken(long ts, long n, out byte[] tsToken)
        {
            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);
            tsToken = null;

            // The count check guards the list index below. For example, with 2 time-stamps, ts = 2
            // throws "not found" and 0 and 1 succeed.
            if (currSignerInfo.UnsignedAttributes == null || currSignerInfo.UnsignedAttributes.GetAll(PkcsObjectIdentifiers.IdAASignatureTimeStampToken).Count <= ts)
                throw new Exception("timestamp not found");

            BcAttribute timestampAttrib = (BCCrypto.Asn1.Cms.Attribute)currSignerInfo.UnsignedAttributes.GetAll(PkcsObjectIdentifiers.IdAASignatureTimeStampToken)[(int)ts];
            // Only the first value of the attribute is returned. It is the encoded TimeStampToken
            // ContentInfo, which the constructor of this class can parse again.
            tsToken = timestampAttrib.AttrValues[0].GetEncoded();
        }

        /// <summary>
        /// Get signing certificate of signatureTimeStampToken.
        /// </summary>
        /// <param name="ts">Number of timestamp.</param>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>signing certificate of signatureTimeStampToken</returns>
        public byte[] GetSignatureTimeStampSigningCertificate(long ts, long n)
        {
            byte[] sigTsTokenCert = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                byte[] tsToken;
                getSignatureTimeStampToken(ts, n, out tsToken);
                // A time-stamp token is itself CMS SignedData, so a nested parser is reused to
                // locate the time-stamping authority's certificate.
                CAdESParser tsParser = new CAdESParser(tsToken);
                if (!tsParser.IsInitialized())
                    throw new Exception("invalid timestamp");
                // Index 0 is used because the token is read as having a single signer.
                sigTsTokenCert = tsParser.GetSigningCertificate(0);
                if (sigTsTokenCert == null)
                    throw new Exception(tsParser.ErrorMessage);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetSignatureTimeStampSigningCertificate: " + ex.ToString();
                sigTsTokenCert = null;
            }

            return sigTsTokenCert;
        }  
        #endregion

        #region EscTimeStamp Methods
        /// <summary>
        /// The Get EscTimeStamp Count parameter display count of esc time stamps.
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Count esc time-stamps</returns>
        public long GetEscTimeStampCount(long n)
        {
            long count = -1;
            try
            {
                // The count is returned directly on success. The assignments below only cover the
                // failure path.
                return getEscTimeStampCount(n);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetEscTimeStampCount: " + ex.ToString();
                count = -1;
            }

            return count;
        }

        /// <summary>
        /// The Get EscTimeStamp Count parameter display count of esc time stamps.
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Count esc time-stamps</returns>
        private long getEscTimeStampCount(long n)
        {
            if (!isInitialized)
                throw new Exception("not initialized");

            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);
            
            // As with the signature time-stamp count, missing unsigned attributes throw and the
            // count becomes -1.
            return (long)currSignerInfo.UnsignedAttributes.GetAll(EsfAttributes.EscTimeStamp).Count;
        }

        /// <summary>
        /// The Get EscTimeStamp Certificate parameter display esc time-stamp certificate.
        /// </summary>
        /// <param name="tsx">Index of tsx (0..tsx).</param>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Array of bytes that contains esc time-stamp certificate</returns>
        public byte[] GetEscTimeStampCertificate(long tsx, long n)
        {
            byte[] escTsTokenCert = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                byte[] escTsToken;
                getEscTimeStampToken(tsx, n, out escTsToken);

                CAdESParser escTsParser = new CAdESParser(escTsToken);
                if (!escTsParser.IsInitialized())
                    throw new Exception("invalid timestamp");

                escTsTokenCert = escTsParser.GetSigningCertificate(0);
                if (escTsTokenCert == null)
                    throw new Exception(escTsParser.ErrorMessage);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetEscTimeStampCertificate: " + ex.ToString();
                escTsTokenCert = null;
            }

            return escTsTokenCert;
        }

        /// <summary>
        /// The Get EscTimeStamp Token parameter display esc time-stamp token.
        /// </summary>
        /// <param name="tsx">Index of tsx (0..tsx).</param>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Array of bytes that contains esc time-stamp token</returns>
        public byte[] GetEscTimeStampToken(long tsx, long n)
        {
            byte[] escTsToken = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                getEscTimeStampToken(tsx, n, out escTsToken); 
            }
            catch (Exception ex)
            {
                escTsToken = null;
                errorMessage = "CAdESParser.GetEscTimeStampToken: " + ex.ToString();
            }

            return escTsToken;
        }

        /// <summary>
        /// The Get EscTimeStamp Token wotks like GetEscTimeStampCertificate, but it returns esc time-stamp token.
        /// </summary>
        /// <param name="tsx">Index of tsx (0..tsx).</param>
        /// <param name="n">Index of signer (0..n).</param>
        /// <param name="escTsToken">Esc time-stamp token (out).</param>
        private void getEscTimeStampToken(long tsx, long n, out byte[] escTsToken)
        {
            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);
            escTsToken = null;

            // Both bounds are checked before the long index is cast to int for the list lookup.
            if (currSignerInfo.UnsignedAttributes == null || currSignerInfo.UnsignedAttributes.GetAll(EsfAttributes.EscTimeStamp).Count <= tsx || tsx < 0)
                throw new Exception("ESC timestamp not found");

            BcAttribute timestampAttrib = (BCCrypto.Asn1.Cms.Attribute)currSignerInfo.UnsignedAttributes.GetAll(EsfAttributes.EscTimeStamp)[(int)tsx];
            escTsToken = timestampAttrib.AttrValues[0].GetEncoded();
        }
        #endregion

        #region ValidationDataRefsTS Methods
        /// <summary>
        /// The Get ValidationDataRefsTS Count parameter display count of esc time stamps.
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Count validation data refs timestamps</returns>
        public long GetValidationDataRefsTimestampCount(long n)
        {
            long count = -1;
            try
            {
                return getValidationDataRefsTimestampCount(n);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetValidationDataRefsTimestampCount: " + ex.ToString();
                count = -1;
            }

            return count;
        }

        /// <summary>
        /// The Get ValidationDataRefsTS Count parameter display count of validation data refs timestamps.
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Count validation data refs timestamps</returns>
        private long getValidationDataRefsTimestampCount(long n)
        {
            if (!isInitialized)
                throw new Exception("not initialized");

            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);

            // CertCrlTimestamp is the time-stamp over the validation data references only (the X2
            // kind); EscTimeStamp is the X1 kind.
            return (long)currSignerInfo.UnsignedAttributes.GetAll(EsfAttributes.CertCrlTimestamp).Count;
        }

        /// <summary>
        /// The Get ValidationDataRefsTS Certificate parameter display validation data refs timestamp certificate.
        /// </summary>
        /// <param name="tsx">Index of tsx (0..tsx).</param>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Array of bytes that contains validation data refs timestamp certificate</returns>
        public byte[] GetValidationDataRefsTimestampCertificate(long tsx, long n)
        {
            byte[] validDataRefTsTokenCert = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                byte[] validDataRefTsToken;
                getValidationDataRefsTimestampToken(tsx, n, out validDataRefTsToken);

                CAdESParser validDataRefTsParser = new CAdESParser(validDataRefTsToken);
                if (!validDataRefTsParser.IsInitialized())
                    throw new Exception("invalid timestamp");

                validDataRefTsTokenCert = validDataRefTsParser.GetSigningCertificate(0);
                if (validDataRefTsTokenCert == null)
                    throw new Exception(validDataRefTsParser.ErrorMessage);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetValidationDataRefsTimestampCertificate: " + ex.ToString();
                validDataRefTsTokenCert = null;
            }

            return validDataRefTsTokenCert;
        }

        /// <summary>
        /// The Get ValidationDataRefsTSToken parameter display validation data refs timestamp token.
        /// </summary>
        /// <param name="tsx">Index of tsx (0..tsx).</param>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Array of bytes that contains validation data refs timestamp token</returns>
        public byte[] GetValidationDataRefsTimestampToken(long tsx, long n)
        {
            byte[] validDataRefTsToken = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                getValidationDataRefsTimestampToken(tsx, n, out validDataRefTsToken);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetValidationDataRefsTimestampToken: " + ex.ToString();
                validDataRefTsToken = null;
            }

            return validDataRefTsToken;
        }

        /// <summary>
        /// The Get ValidationDataRefsTSToken works like GetValidationDataRefsTimestampCertificate, but it returns validation data refs timestamp token.
        /// </summary>
        /// <param name="tsx">Index of tsx (0..tsx).</param>
        /// <param name="n">Index of signer (0..n).</param>
        /// <param name="vdrTsToken">Validation data refs timestamp token (out).</param>
        private void getValidationDataRefsTimestampToken(long tsx, long n, out byte[] vdrTsToken)
        {
            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);
            vdrTsToken = null;

            // The same bounds rule as for the ESC time-stamps: 0 <= tsx < count.
            if (currSignerInfo.UnsignedAttributes == null || currSignerInfo.UnsignedAttributes.GetAll(EsfAttributes.CertCrlTimestamp).Count <= tsx || tsx < 0)
                throw new Exception("Validation data references TimestampToken not found");

            BcAttribute timestampAttrib = (BCCrypto.Asn1.Cms.Attribute)currSignerInfo.UnsignedAttributes.GetAll(EsfAttributes.CertCrlTimestamp)[(int)tsx];
            vdrTsToken = timestampAttrib.AttrValues[0].GetEncoded();
        }

        #endregion

        #region ArchiveTimeStampV2 & V3 Method
        /// <summary>
        /// The Get ArchiveTimeStampV2 & V3 Count parameter display count of archive time stamps.
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Count archive time-stamps</returns>
        public long GetArchiveTimeStampCount(long n)
        {
            long count = -1;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                SignerInformation currSignerInfo;
                retrieveCurrentSignerInfo(n, out currSignerInfo);

                // V2 and V3 archive time-stamps are counted together. The index accepted by
                // GetArchiveTimeStampToken runs over this combined total.
                count = currSignerInfo.UnsignedAttributes.GetAll(EsfAttributes.ArchiveTimestampV2).Count
                        + currSignerInfo.UnsignedAttributes.GetAll(new DerObjectIdentifier(this.idAaEtsArchiveTimeStampV3)).Count;

                return count;
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetArchiveTimeStampCount: " + ex.ToString();
                count = -1;
            }

            return count;
        }

        /// <summary>
        /// The Get ArchiveTimeStampV2 & V3 Token display the time-stamp which is the TimeStampToken objekt as defined in RFC 3161.
        /// </summary>
        /// <param name="ats">The number of time-stamps (ArchiveTimeStampV2).</param>
        /// <param name="n">The number of signer info.</param>
        /// <param name="tsOid">The outputvariable providing the type of the time-stamp /ets-ArchiveTimestampV2 OR id-aa-ets-archiveTimestampV3/.</param>
        /// <returns>Signature ArchiveTimeStampV2/V3 token</returns>
        public byte[] GetArchiveTimeStampToken(long ats, long n, out String tsOid)
        {
            byte[] archiveTsToken = null;
            tsOid = "";

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                archiveTsToken = getArchiveTimeStampToken(ats, n, out tsOid);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetArchiveTimeStampToken: " + ex.ToString();
                archiveTsToken = null;
            }

            return archiveTsToken;
        }

        /// <summary>
        /// The Get ArchiveTimeStampV2 & V3 Token display the time-stamp which is the TimeStampToken objekt as defined in RFC 3161.
        /// </summary>
        /// <param name="ats">The number of time-stamps (ArchiveTimeStampV2 & V3).</param>
        /// <param name="n">The number of signer info.</param>
        /// <param name="tsOid">The outputvariable providing the type of the time-stamp /ets-ArchiveTimestampV2 OR id-aa-ets-archiveTimestampV3/.</param>
        /// <returns>Signature ArchiveTimeStampV2/V3 token</returns>
        private byte[] getArchiveTimeStampToken(long ats, long n, out String tsOid)
        {
            // Left empty unless a matching attribute is found, so callers can tell the V2 and V3
            // kinds apart only on success.
            tsOid = "";
            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);

            if (currSignerInfo.UnsignedAttributes == null)
                throw new Exception("timestamp not found");

            long atsCounter = 0;
            BCCrypto.Asn1.Cms.Attribute a = null;

            // The raw unauthenticated attribute sequence is walked instead of the attribute table,
            // so V2 and V3 stamps are numbered in their encoded order. For example, with V2, V3,
            // V2 in the file, ats = 1 returns the V3 stamp.
            foreach (Asn1Encodable attrib in currSignerInfo.ToSignerInfo().UnauthenticatedAttributes)
            {
                var atrApp = BCCrypto.Asn1.Cms.Attribute.GetInstance(attrib);
                // Other unsigned attributes do not advance the counter; only archive time-stamps
                // are numbered.
                if (atrApp.AttrType.Equals(EsfAttributes.ArchiveTimestampV2) || atrApp.AttrType.Equals(new DerObjectIdentifier(idAaEtsArchiveTimeStampV3)))
                {
                    if (atsCounter == ats)
                    {
                        tsOid = atrApp.AttrType.Id;
                        a = atrApp;
                        break;
                    }
                    atsCounter++;
                }
            }
            // An ats outside the combined count ends here, including negative values, since no
            // counter value ever matches them.
            if(a == null)
                throw new Exception("timestamp not found");
            return a.AttrValues[0].GetEncoded();
        }

        /// <summary>
        /// The Get ArchiveTimeStampV2 & V3 Certificate display certificate of time-stamp server (if exist).
        /// </summary>
        /// <param name="ats">The number of time-stamps (ArchiveTimeStampV2).</param>
        /// <param name="n">The number of signer info.</param>
        /// <returns>Array of bytes that contains ArchiveTimeStampV2 & V3 certificate.</returns>
        public byte[] GetArchiveTimeStampSigningCertificate(long ats, long n)
        {
            byte[] archiveTsCert = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                // The stamp type is not needed here; only the token bytes are parsed.
                String dummyString = "";
                CAdESParser archiveTsParser = new CAdESParser(getArchiveTimeStampToken(ats, n, out dummyString));
                if (!archiveTsParser.IsInitialized())
                    throw new Exception("invalid timestamp");
                archiveTsCert = archiveTsParser.GetSigningCertificate(0);
                if (archiveTsCert == null)
                    throw new Exception(archiveTsParser.ErrorMessage);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetArchiveTimeStampSigningCertificate: " + ex.ToString();
                archiveTsCert = null;
            }

            return archiveTsCert;
        }
        
        /// <summary>
        /// Get last archive time-stamp token from the CMS (if exist).
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>Archive TimeStampToken.</returns>
        private byte[] getLastArchiveTimeStampToken(long n)
        {
            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);

            // Only the attribute encoded last among the unsigned attributes is examined, on the
            // assumption that the newest archive stamp is appended at the end.
            var atrApp = new BCCrypto.Asn1.Cms.Attribute((DerSequence)currSignerInfo.ToSignerInfo().UnauthenticatedAttributes[currSignerInfo.ToSignerInfo().UnauthenticatedAttributes.Count - 1]);

            // This path accepts only the V2 archive type. A last attribute of any other type
            // reports "no valid timestamp".
            if (atrApp == null || !atrApp.AttrType.Equals(EsfAttributes.ArchiveTimestampV2))
                throw new Exception("no valid timestamp");

            // The attribute value is parsed as a TimeStampToken before it is re-encoded, so a
            // malformed token fails here rather than in the nested parser.
            TimeStampToken tst = new TimeStampToken(BCCrypto.Asn1.Cms.ContentInfo.GetInstance(atrApp.AttrValues[0]));
            return tst.GetEncoded();
        } 
        #endregion
        
        /// <summary>
        /// Get signing certificate of LastArchiveTimeStamp token from the CMS (if exist).
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>signing certificate of LastArchiveTimeStampToken</returns>
        public byte[] GetLastArchiveTimeStampSigningCertificate(long n)
        {
            byte[] archiveTsCert = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                CAdESParser archiveTsParser = new CAdESParser(getLastArchiveTimeStampToken(n));
                if (!archiveTsParser.IsInitialized())
                    throw new Exception("invalid timestamp");
                // Unlike the other certificate getters, a null from the nested parser is passed
                // through without copying its message.
                archiveTsCert = archiveTsParser.GetSigningCertificate(0);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetLastArchiveTimeStampSigningCertificate: " + ex.ToString();
                archiveTsCert = null;
            }

            return archiveTsCert;
        }

        /// <summary>
        /// Get Certificate and Revocation Values from unsigned CAdES attributes (CAdES_C).
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <param name="certs">Certificates from CAdES signature.</param>
        /// <param name="crls">CRLs from CAdES signature.</param>
        /// <param name="ocsprs">OCSPResponses from CAdES signature.</param>
        /// <param name="digestAlgOids">Digest algorithm OIDs used for hash of certificates and revocation values.</param>
        /// <returns>true in the case of success, otherwise false</returns>
        public bool GetCertificateAndRevocationValues(long n, out List<byte[]> certs, out List<byte[]> crls, out List<byte[]> ocsprs, out List<String> digestAlgOids)
        {
            certs = new List<byte[]>();
            crls = new List<byte[]>();
            ocsprs = new List<byte[]>();
            digestAlgOids = new List<String>();

            try
            {
                SignerInformationStore sis = signedData.GetSignerInfos();
                // This repeats retrieveCurrentSignerInfo, because this method does not check
                // isInitialized. A parser with a null signedData fails here and is caught.
                if (n >= sis.Count)
                    throw new Exception("SignerInfo (parameter n) is out of range.");

                System.Collections.IEnumerator sEnum = sis.GetSigners().GetEnumerator();
                sEnum.Reset();
                // The loop moves n + 1 times so that Current is the zero-based n-th signer. For
                // example, n = 2 calls MoveNext three times.
                for (int i = 0; i <= n; i++)
                {
                    sEnum.MoveNext();
                }
                SignerInformation currSignerInfo = (SignerInformation)sEnum.Current;
                if (currSignerInfo.UnsignedAttributes == null)
                    throw new Exception("signature does not contain verification data");

                //get attributes
                BCCrypto.Asn1.Cms.Attribute complCertRefsAttr = currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsCertificateRefs];
                BCCrypto.Asn1.Cms.Attribute complRevRefsAttr = currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsRevocationRefs];
                BCCrypto.Asn1.Cms.Attribute certValsAttr = currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsCertValues];
                BCCrypto.Asn1.Cms.Attribute revValsAttr = currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsRevocationValues];

                if (complCertRefsAttr == null || complRevRefsAttr == null || complCertRefsAttr == null || revValsAttr == null)
                    throw new Exception("signature does not contain verification data");


                //store attributes members into lists
                CompleteCertificateRefs complCertRefs = CompleteCertificateRefs.GetInstance(complCertRefsAttr.AttrValues[0]);
                CompleteRevocationRefs complRevRefs = CompleteRevocationRefs.GetInstance(complRevRefsAttr.AttrValues[0]);
                CertificateValues certificateValues = CertificateValues.GetInstance(certValsAttr.AttrValues[0]);
                RevocationValues revocationValues = RevocationValues.GetInstance(revValsAttr.AttrValues[0]);

                // Every complete-certificate reference must resolve to one of the certificate
                // values by hash. One unmatched reference makes the whole call return false.
                foreach (OtherCertID listIt in complCertRefs.GetOtherCertIDs())
                {
                    //store digest algorithms OIDs
                    if (!digestAlgOids.Contains(listIt.OtherCertHash.HashAlgorithm.ObjectID.Id))
                        digestAlgOids.Add(listIt.OtherCertHash.HashAlgorithm.ObjectID.Id);

                    // Throws for MD5 and for unknown algorithms, which also ends the call with
                    // false.
                    IDigest messageDigest = getHashProvider(listIt.OtherCertHash.HashAlgorithm.ObjectID.Id);

                    bool certIsFound = false;
                    foreach (X509CertificateStructure listIt2 in certificateValues.GetCertificates())
                    {
                        byte[] certByte = listIt2.GetEncoded();
                     
                        // A fresh output buffer is sized to the algorithm. In Bouncy Castle,
                        // DoFinal resets the digest, so one instance is reused for every candidate
                        // in the inner loop.
                        byte[] digest = new byte[messageDigest.GetDigestSize()];
                        messageDigest.BlockUpdate(certByte, 0, certByte.Length);
                        messageDigest.DoFinal(digest, 0);
                     
                        // Base64 strings are compared as a simple byte-for-byte equality of the
                        // two hashes.
                        if (Convert.ToBase64String(listIt.OtherCertHash.GetHashValue()) == Convert.ToBase64String(digest))
                        {
                            // certs follows the order of the references, not the order of the
                            // certificate values. A value matched by two references is added
                            // twice.
                            certs.Add(certByte);
                            certIsFound = true;
                            break;
                        }
                    }

                    if (!certIsFound)
                        throw new Exception("invalid certificate");
                }
                // Each reference holds either CRL identifiers or OCSP identifiers. A reference
                // with neither is skipped without error.
                foreach (CrlOcspRef listIt in complRevRefs.GetCrlOcspRefs())
                {
                    if (listIt.CrlIDs != null)
                    {
                        //store digest algorithms OIDs
                        if (!digestAlgOids.Contains(listIt.CrlIDs.GetCrls()[0].CrlHash.HashAlgorithm.ObjectID.Id))
                            digestAlgOids.Add(listIt.CrlIDs.GetCrls()[0].CrlHash.HashAlgorithm.ObjectID.Id);

                        IDigest messageDigest = getHashProvider(listIt.CrlIDs.GetCrls()[0].CrlHash.HashAlgorithm);
                        bool crlIsFound = false;
                        foreach (CertificateList listIt2 in revocationValues.GetCrlVals())
                        {
                            byte[] crlBytes = listIt2.GetEncoded();

                            byte[] digest = new byte[messageDigest.GetDigestSize()];
                            messageDigest.BlockUpdate(crlBytes, 0, crlBytes.Length);
                            messageDigest.DoFinal(digest, 0);
                            
                            // As for certificates, the first CRL value whose hash matches is
                            // taken, and the search stops there.
                            if (Convert.ToBase64String(listIt.CrlIDs.GetCrls()[0].CrlHash.GetHashValue()) == Convert.ToBase64String(digest))
                            {
                                crls.Add(crlBytes);
                                crlIsFound = true;
                                break;
                            }
                        }

                        if (!crlIsFound)
                            throw new Exception("invalid CRL");
                    }
                    else if (listIt.OcspIDs != null)
                    {
                        //store digest algorithms OIDs
                        if (!digestAlgOids.Contains(listIt.OcspIDs.GetOcspResponses()[0].OcspRepHash.HashAlgorithm.ObjectID.Id))
                            digestAlgOids.Add(listIt.OcspIDs.GetOcspResponses()[0].OcspRepHash.HashAlgorithm.ObjectID.Id);

                        IDigest messageDigest = getHashProvider(listIt.OcspIDs.GetOcspResponses()[0].OcspRepHash.HashAlgorithm);
                        bool ocspIsFound = false;
                        // The OCSP values are BasicOCSPResponse structures, so the hash is taken
                        // over the basic response encoding.
                        foreach (BasicOcspResponse listIt2 in revocationValues.GetOcspVals())
                        {
                            byte[] ocspBytes = listIt2.GetEncoded();

                            byte[] digest = new byte[messageDigest.GetDigestSize()];
                            messageDigest.BlockUpdate(ocspBytes, 0, ocspBytes.Length);
                            messageDigest.DoFinal(digest, 0);
                           
                            if (Convert.ToBase64String(listIt.OcspIDs.GetOcspResponses()[0].OcspRepHash.GetHashValue()) == Convert.ToBase64String(digest))
                            {
                                ocsprs.Add(ocspBytes);
                                ocspIsFound = true;
                                break;
                            }
                        }

                        if (!ocspIsFound)
                            throw new Exception("invalid OCSP response");
                    }
                }     

                return true;
            }
            catch 
            {
                // Every failure, including a parser that is not initialised, returns false here
                // without setting errorMessage. The out lists may then be partly filled.
                return false;
            }
        }
        #region CMS method

        /// <summary>
        /// Get whole CMS.
        /// </summary>
        /// <returns>Array of bytes which contains whole CMS.</returns>
        public byte[] GetCMS()
        {
            byte[] cms = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                // DER re-encoding, so the bytes can differ from the input when the original was
                // BER or indefinite-length.
                cms = signedData.ContentInfo.GetDerEncoded();
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetCMS: " + ex.ToString();
                cms = null;
            }

            return cms;
        }


        /// <summary>
        /// Get EncapsulatedContentInfo in the CMS.
        /// </summary>
        /// <returns>The byte[] object which contains content data</returns>
        public byte[] GetData()
        {
            byte[] content = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                // Detached content has no eContent, and null is returned then without an error.
                if (Lorbenia.Beldebex.BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).EncapContentInfo.Content != null)
                {
                    // The eContent is expected as a DER OCTET STRING. Another encoding fails the
                    // cast and is reported through errorMessage.
                    content = ((DerOctetString)Lorbenia.Beldebex.BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).EncapContentInfo.Content).GetOctets();
                }
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetData: " + ex.ToString();
                content = null;
            }

            return content;
        }
        #endregion
        /// <summary>
        /// Reads the MIME type from a content-hints attribute in the signed, then the unsigned
        /// attributes. An empty string means "not found".
        /// </summary>
        public string GetContentMimeType(long n)
        {
            string mimeType = "";

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                SignerInformation currSignerInfo;
                retrieveCurrentSignerInfo(n, out currSignerInfo);
                var atrApp = currSignerInfo.SignedAttributes != null ? currSignerInfo.SignedAttributes[BCCrypto.Asn1.Cms.CmsAttributes.ContentHint] : null;
                if (atrApp == null && currSignerInfo.UnsignedAttributes != null)
                    atrApp = currSignerInfo.UnsignedAttributes[BCCrypto.Asn1.Cms.CmsAttributes.ContentHint];

                if (atrApp == null || !atrApp.AttrType.Equals(BCCrypto.Asn1.Cms.CmsAttributes.ContentHint))
                    throw new Exception("MIME type unresolved");
                if (BCCrypto.Asn1.Ess.ContentHints.GetInstance(atrApp.AttrValues[0]).ContentDescription == null)
                    throw new Exception("MIME type unresolved");

                // The content description is treated as header-like lines. The first line
                // containing "Content-Type: " wins.
                string[] hints = BCCrypto.Asn1.Ess.ContentHints.GetInstance(atrApp.AttrValues[0]).ContentDescription.GetString().Split('\n');
                foreach(String i in hints)
                {
                    if (i.Contains("Content-Type: "))
                    {
                        // Substring starts at the label and Replace then removes it. For example,
                        // "x Content-Type: text/plain" becomes "text/plain". A trailing '\r' from
                        // CRLF text stays in the result.
                        mimeType = i.Substring(i.IndexOf("Content-Type: ")).Replace("Content-Type: ", "");
                        break;
                    }
                }

                // A hint without a Content-Type line is treated as an error, so callers always get
                // either a type or "".
                if (mimeType == "")
                    throw new Exception("MIME type unresolved");       
            }
            catch(Exception ex)
            {
                errorMessage = "CAdESParser.GetContentMimeType: " + ex.ToString();
                mimeType = "";
            }

            return mimeType;
        }
        
        /// <summary>
        /// The SigningTime parameter display time of signing (attribute signingTime).
        /// </summary>
        /// <param name="n">Index of signer (0..n).</param>
        /// <returns>signingTime attribute</returns>
        public DateTime? GetSigningTime(long n)
        {
            DateTime? signingTime = null;
            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                SignerInformation currSignerInfo;
                retrieveCurrentSignerInfo(n, out currSignerInfo);

                // An absent attribute is reported explicitly. A GeneralizedTime value fails the
                // DerUtcTime cast below and is reported through the catch.
                if (currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime] == null)
                    throw new Exception("signature does not contains required attributes");

                signingTime = ((DerUtcTime)currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime].AttrValues[0]).ToDateTime();
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetSigningTime: " + ex.ToString();
                signingTime = null;
            }

            return signingTime;
        }

        #region SignaturePolicy

        /// <summary>
        /// Get signature policy informations.
        /// </summary>
        /// <param name="signaturePolicyFileData">Encoded signature policy document.</param>
        /// <param name="signPolicyIdentifier">Signature policy identifier.</param>
        /// <param name="signPolicyHashAlg">Signature policy hash algorithm.</param>
        /// <param name="signPolicyHash">Signature policy hash - base64 string.</param>
        /// <param name="notBefore">Start of the policy validity.</param>
        /// <param name="notAfter">End of the policy validity.</param>
        /// <returns>true in case of success.</returns>
        public static bool GetSignaturePolicyInfo(byte[] signaturePolicyFileData, out String signPolicyIdentifier, out String signPolicyHashAlg, out String signPolicyHash, out DateTime notBefore, out DateTime? notAfter)
        {
            signPolicyIdentifier = "";
            signPolicyHashAlg = "";
            signPolicyHash = "";
            // On failure notBefore stays at DateTime.MaxValue, which callers must not read as a
            // real validity start.
            notBefore = System.DateTime.MaxValue;
            notAfter = null;

            try
            {
                // The policy document is read as a SEQUENCE of the hash algorithm identifier, the
                // policy info and an optional hash. Fixed indexes are used, so any other layout
                // fails and returns false.
                DerSequence helpElement = (DerSequence)Asn1Sequence.GetInstance(Asn1Object.FromByteArray(signaturePolicyFileData));
                signPolicyHashAlg = DerObjectIdentifier.GetInstance(((DerSequence)helpElement[0])[0]).Id;
                DerSequence signPolicyInfo = (DerSequence)helpElement[1];
                // The third element, the policy hash, is optional. Without it signPolicyHash stays
                // "".
                if (helpElement.Count > 2)
                    signPolicyHash = Convert.ToBase64String(((DerOctetString)Asn1OctetString.GetInstance(helpElement[2])).GetOctets());
                signPolicyIdentifier = DerObjectIdentifier.GetInstance(signPolicyInfo[0]).Id;
                // Element 4 of the policy info is used as the validity structure. Its first
                // element is notBefore; notAfter is present only when there is a second element.
                DerSequence notBeforeAfter = (DerSequence)((DerSequence)signPolicyInfo[4])[0];
                notBefore = (DerGeneralizedTime.GetInstance(notBeforeAfter[0])).ToDateTime();
                if (notBeforeAfter.Count > 1)
                    notAfter = (DerGeneralizedTime.GetInstance(notBeforeAfter[1])).ToDateTime();

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Get Signature type.
        /// </summary>
        /// <param name="n">Index of signer info (0..n).</param>
        /// <returns>The CadesBeldebexType of signature</returns>
        public CadesBeldebexType GetSignatureType(long n)
        {
            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");  

                return getSignatureType(n);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetSignatureType: " + ex.ToString();
                return CadesBeldebexType.Unknown;
            }
        }

        /// <summary>
        /// Get Signature type.
        /// </summary>
        /// <param name="n">Index of signer info (0..n).</param>
        /// <returns>The CadesBeldebexType of signature</returns>
        private CadesBeldebexType getSignatureType(long n)
        {
            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);

            return getSignatureType(currSignerInfo);
        }

        /// <summary>
        /// Get Signature type.
        /// </summary>
        /// <param name="currSignerInfo">The SignerInformation object.</param>
        /// <returns>The CadesBeldebexType of signature</returns>
        private CadesBeldebexType getSignatureType(SignerInformation currSignerInfo)
        {
            // The order of these tests matters. Each later branch assumes the earlier attributes
            // are present, so the checks build up from BES/EPES through T, C and X to XL and A.
            if (currSignerInfo.UnsignedAttributes == null || //not contains unsigned attributes
                    currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAASignatureTimeStampToken] == null)//BES or EPES
            {
                String dummyString;
                // The policy attribute alone separates EPES from BES. An unreadable policy
                // attribute also yields BES.
                if (!getSignaturePolicyID(currSignerInfo, out dummyString, out dummyString, out dummyString))
                    return CadesBeldebexType.CAdES_BES;
                else
                    return CadesBeldebexType.CAdES_EPES;
            }

            else if (currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsCertificateRefs] == null ||
                        currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsRevocationRefs] == null)
            {
                // V3 archive stamps are allowed to lift a signature to A even without the C or XL
                // attributes. V2 stamps count only in the final branch.
                if (currSignerInfo.UnsignedAttributes[new DerObjectIdentifier(this.idAaEtsArchiveTimeStampV3)] != null)
                    return CadesBeldebexType.CAdES_A;
                else
                    return CadesBeldebexType.CAdES_T;
            }
            else if (currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsCertValues] == null ||
                        currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsRevocationValues] == null)
            {
                if (currSignerInfo.UnsignedAttributes[new DerObjectIdentifier(this.idAaEtsArchiveTimeStampV3)] != null)
                    return CadesBeldebexType.CAdES_A;
                else if (currSignerInfo.UnsignedAttributes[EsfAttributes.EscTimeStamp] != null)
                    return CadesBeldebexType.CAdES_X1;
                else if (currSignerInfo.UnsignedAttributes[EsfAttributes.CertCrlTimestamp] != null)
                    return CadesBeldebexType.CAdES_X2;
                else
                    return CadesBeldebexType.CAdES_C;
            }
            else if (currSignerInfo.UnsignedAttributes[EsfAttributes.ArchiveTimestampV2] == null && currSignerInfo.UnsignedAttributes[new DerObjectIdentifier(this.idAaEtsArchiveTimeStampV3)] == null)
            {
                if (currSignerInfo.UnsignedAttributes[EsfAttributes.EscTimeStamp] != null)
                    return CadesBeldebexType.CAdES_XL1;
                else if (currSignerInfo.UnsignedAttributes[EsfAttributes.CertCrlTimestamp] != null)
                    return CadesBeldebexType.CAdES_XL2;
                else
                    return CadesBeldebexType.CAdES_XL;
            }
            else
                return CadesBeldebexType.CAdES_A;
        }

        /// <summary>
        /// Get Signature Conformance Level.
        /// </summary>
        /// <param name="n">Index of signer info (0..n).</param>
        /// <returns>The CadesBaselineProfileConfLevel of signature</returns>
        public CadesBaselineProfileConfLevel GetSignatureConformanceLevel(long n)
        {
            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                return getSignatureConformanceLevel(n);
            }
            catch (Exception ex)
            {
                // The message prefix names GetSignatureType, so errors from this method can be
                // mistaken for the other.
                errorMessage = "CAdESParser.GetSignatureType: " + ex.ToString();
                return CadesBaselineProfileConfLevel.Non_Conformance;
            }
        }

        /// <summary>
        /// Get Signature Conformance Level according the ETSI TS 103 173.
        /// </summary>
        /// <param name="n">Index of signer info (0..n).</param>
        /// <returns>The CadesBaselineProfileConfLevel of signature</returns>
        private CadesBaselineProfileConfLevel getSignatureConformanceLevel(long n)
        {
            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);

            return getSignatureConformanceLevel(currSignerInfo);
        }

        /// <summary>
        /// Get Signature Conformance Level according the ETSI TS 103 173.
        /// </summary>
        /// <param name="currSignerInfo">The SignerInformation object.</param>
        /// <returns>The CadesBaselineProfileConfLevel of signature</returns>
        private CadesBaselineProfileConfLevel getSignatureConformanceLevel(SignerInformation currSignerInfo)
        {
            //B profile
            try
            {
                // The four B-level checks throw on failure. A single failing check makes the
                // signature non-conformant regardless of its unsigned attributes.
                checkContentTypeAttribute(currSignerInfo, null);
                checkMessageDigestAttribute(currSignerInfo);
                // false: a signature here may not carry both signing-certificate attributes.
                checkSigningCertificateAttribute(currSignerInfo, false);
                checkSigningTimeAttribute(currSignerInfo);
            }
            catch
            {
                return CadesBaselineProfileConfLevel.Non_Conformance;
            }

            //T Profile
            if (currSignerInfo.UnsignedAttributes == null || currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAASignatureTimeStampToken] == null)
                return CadesBaselineProfileConfLevel.CAdES_BpB; //BESv2
    
            // Revocation data is looked for in the SignedData-wide revocation set, not in each
            // signer's attributes. With several signers, all share this result. getOcsprs can
            // throw on an unexpected entry, which reaches the public wrapper as Non_Conformance.
            if (this.getCrls().Count == 0 && this.getOcsprs().Count == 0) //LT Profile
                return CadesBaselineProfileConfLevel.CAdES_BpT; //BESv2 + SignatureTimeStampToken

            // Checked only once LT is reached. For example, a B or T signature carrying CAdES-C
            // attributes is still reported as B or T.
            if (containsUnauthorizedAttributes(currSignerInfo))
                return CadesBaselineProfileConfLevel.Non_Conformance;

            //LTA profile
            if (currSignerInfo.UnsignedAttributes[new DerObjectIdentifier(this.idAaEtsArchiveTimeStampV3)] == null)
                return CadesBaselineProfileConfLevel.CAdES_BpLT; //BESv2 + SignatureTimeStampToken + CertificateAndRevocationValues + DSS-dictionary
 
            //LTA
            return CadesBaselineProfileConfLevel.CAdES_BpLTA; //BESv2 + SignatureTimeStampToken + CertificateAndRevocationValues + DSS-dictionary + ArchiveTimeStamp
        }

        /// <summary>
        /// Get signature policy identifier and hash algorithm and value.
        /// </summary>
        /// <param name="n">Index of signer info (0..n).</param>
        /// <param name="sigPolicyId">Output string which represents the signature policy identifier,</param>
        /// <param name="sigPolicyHashAlgorithm">Output string which represents the signature policy hash algorithm,</param>
        /// <param name="sigPolicyHashValue">Output string which represents the signature policy hash value.</param>
        /// <returns>true in case of success.</returns>
        public bool GetSignaturePolicyID(long n, out String sigPolicyId, out String sigPolicyHashAlgorithm, out String sigPolicyHashValue)
        {
            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                return getSignaturePolicyID(n, out sigPolicyId, out sigPolicyHashAlgorithm, out sigPolicyHashValue);
            }
            catch (Exception ex)
            {
                errorMessage = "CAdESParser.GetSignaturePolicyID: " + ex.ToString();
                sigPolicyId = null;
                sigPolicyHashAlgorithm = null;
                sigPolicyHashValue = null;
                return false;
            }
        }

        /// <summary>
        /// Get signature policy identifier and hash algorithm and value.
        /// </summary>
        /// <param name="n">Index of signer info (0..n).</param>
        /// <param name="sigPolicyId">Output string which represents the signature policy identifier,</param>
        /// <param name="sigPolicyHashAlgorithm">Output string which represents the signature policy hash algorithm,</param>
        /// <param name="sigPolicyHashValue">Output string which represents the signature policy hash value.</param>
        /// <returns>true in case of success.</returns>
        private bool getSignaturePolicyID(long n, out String sigPolicyId, out String sigPolicyHashAlgorithm, out String sigPolicyHashValue)
        {
            SignerInformation currSignerInfo;
            retrieveCurrentSignerInfo(n, out currSignerInfo);

            return getSignaturePolicyID(currSignerInfo, out sigPolicyId, out  sigPolicyHashAlgorithm, out sigPolicyHashValue);
        }

        /// <summary>
        /// Get signature policy identifier and hash algorithm and value.
        /// </summary>
        /// <param name="currSignerInfo">The SignerInformation object.</param>
        /// <param name="sigPolicyId">Output string which represents the signature policy identifier,</param>
        /// <param name="sigPolicyHashAlgorithm">Output string which represents the signature policy hash algorithm,</param>
        /// <param name="sigPolicyHashValue">Output string which represents the signature policy hash value.</param>
        /// <returns>true in case of success.</returns>
        private bool getSignaturePolicyID(SignerInformation currSignerInfo, out String sigPolicyId, out String sigPolicyHashAlgorithm, out String sigPolicyHashValue)
        {
            sigPolicyId = "";
            sigPolicyHashAlgorithm = "";
            sigPolicyHashValue = "";

            try
            {
                // The attribute must be present and non-empty. Parsing errors are caught, so an
                // unreadable policy reads as "no policy", not as an error.
                if (currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAAEtsSigPolicyID] != null && currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAAEtsSigPolicyID].AttrValues.Count > 0)
                {
                    SignaturePolicyId sPId = SignaturePolicyId.GetInstance((DerSequence)currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAAEtsSigPolicyID].AttrValues[0]);
                    sigPolicyId = sPId.SigPolicyIdentifier.Id;
                    sigPolicyHashAlgorithm = sPId.SigPolicyHash.HashAlgorithm.ObjectID.Id;
                    // The policy hash is returned as base64 text for display.
                    sigPolicyHashValue = Convert.ToBase64String(sPId.SigPolicyHash.GetHashValue());

                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion


        #region Check Signature
        /// <summary>
        /// Get hash provider according the algorithm identifier.
        /// </summary>
        /// <param name="digestAlgorithmId">Hash algorithm identifier.</param>
        /// <returns>Hash algorithm object</returns>
        private static IDigest getHashProvider(AlgorithmIdentifier digestAlgorithmId)
        {
            // Delegates to the OID overload so that both entry points share one list of accepted
            // algorithms.
            return getHashProvider(digestAlgorithmId.ObjectID.Id);
        }
        /// <summary>
        /// Get hash provider according the algorithm ID.
        /// </summary>
        /// <param name="digestAlgorithmOid">Hash algorithm OID.</param>
        /// <returns>Hash algorithm object</returns>
        private static IDigest getHashProvider(String digestAlgorithmOid)
        {
            IDigest hashProvider = null;

            // SHA-1 and the SHA-2 family are the only digests this accepts. MD5 is rejected with
            // its own message, and any other OID throws.
            if (digestAlgorithmOid == OiwObjectIdentifiers.IdSha1.Id)
                hashProvider = new Sha1Digest();
            else if (digestAlgorithmOid == PkcsObjectIdentifiers.MD5.Id)
                throw new Exception("Not accepted hash algorithm MD5.");
            else if (digestAlgorithmOid == NistObjectIdentifiers.IdSha224.Id)
                hashProvider = new Sha224Digest();
            else if (digestAlgorithmOid == NistObjectIdentifiers.IdSha256.Id)
                hashProvider = new Sha256Digest();
            else if (digestAlgorithmOid == NistObjectIdentifiers.IdSha384.Id)
                hashProvider = new Sha384Digest();
            else if (digestAlgorithmOid == NistObjectIdentifiers.IdSha512.Id)
                hashProvider = new Sha512Digest();
            else
                throw new Exception("Unsupported algorithm OID=" + digestAlgorithmOid);

            return hashProvider;
        }

        /// <summary>
        /// Get begining of signing certificate.
        /// </summary>
        /// <param name="currentSignerInfo">The SignerInformation object.</param>
        /// <param name="sigCert">Output SigningCertificate (first).</param>
        private void getSigningCertificate(SignerInformation currentSignerInfo, out X509Certificate sigCert)
        {
            // When neither signing-certificate attribute is present, nothing is searched and the
            // method throws below.
            sigCert = null;
            IX509Store certs = signedData.GetCertificates("COLLECTION");

            String digestValue = "";

            if (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate] != null)
            {
                SigningCertificate signingCertificates = SigningCertificate.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate].AttrValues[0].ToAsn1Object());

                //minimum one certificate (signing) is required
                foreach (X509Certificate listIt in certs.GetMatches(null))
                {
                    // The issuer and serial are optional in the attribute. When they are absent,
                    // any embedded certificate whose hash matches is accepted.
                    if (signingCertificates.GetCerts()[0].IssuerSerial != null)
                    {
                        // Only the first GeneralName of the issuer is compared, and it is cast to
                        // X509Name, so a directory name is expected there.
                        if (listIt.IssuerDN.Equivalent((X509Name)signingCertificates.GetCerts()[0].IssuerSerial.Issuer.GetNames()[0].Name) == false ||
                                signingCertificates.GetCerts()[0].IssuerSerial.Serial.Value.Equals(listIt.SerialNumber) == false)
                            continue;
                    }

                    //certificate hash comparison 
                    IDigest messageDigestHash = new Sha1Digest();
                    byte[] certByte = listIt.GetEncoded();

                    byte[] digestForALG = new byte[messageDigestHash.GetDigestSize()];
                    messageDigestHash.BlockUpdate(certByte, 0, certByte.Length);
                    messageDigestHash.DoFinal(digestForALG, 0);
                    digestValue = Convert.ToBase64String(signingCertificates.GetCerts()[0].GetCertHash());

                    if (Convert.ToBase64String(digestForALG) == digestValue)
                    {
                        sigCert = listIt;
                        break;
                    }
                }
            }

            else if (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2] != null)
            {
                SigningCertificateV2 signingCertificatesV2 = SigningCertificateV2.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2].AttrValues[0].ToAsn1Object());

                //minimum one certificate (signing) is required
                foreach (X509Certificate listIt in certs.GetMatches(null))
                {
                    if (signingCertificatesV2.GetCerts()[0].IssuerSerial != null)
                    {
                        if (listIt.IssuerDN.Equivalent((X509Name)signingCertificatesV2.GetCerts()[0].IssuerSerial.Issuer.GetNames()[0].Name) == false ||
                                signingCertificatesV2.GetCerts()[0].IssuerSerial.Serial.Value.Equals(listIt.SerialNumber) == false)
                            continue;
                    }

                    //certificate hash comparison 
                    IDigest messageDigestHash2 = getHashProvider(signingCertificatesV2.GetCerts()[0].HashAlgorithm);
                    byte[] certByte = listIt.GetEncoded();

                    byte[] digestForALG = new byte[messageDigestHash2.GetDigestSize()];
                    messageDigestHash2.BlockUpdate(certByte, 0, certByte.Length);
                    messageDigestHash2.DoFinal(digestForALG, 0);
                    digestValue = Convert.ToBase64String(signingCertificatesV2.GetCerts()[0].GetCertHash());

                    if (Convert.ToBase64String(digestForALG) == digestValue)
                    {
                        sigCert = listIt;
                        break;
                    }
                }
            }

            if (sigCert == null)
                throw new Exception("The signature does not contains a certificate of the signer.");
        }
        /// <summary>
        /// Retrieve current signer info.
        /// </summary>
        /// <param name="n">Index of signer info (0..n).</param>
        /// <param name="currentSignerInfo">SignerInfo (out).</param>
        private void retrieveCurrentSignerInfo(long n, out SignerInformation currentSignerInfo)
        {
            currentSignerInfo = null;
            SignerInformationStore sis = signedData.GetSignerInfos();
            // Negative n passes this check. The loop below then does not move, and reading Current
            // before any MoveNext fails.
            if (n >= sis.Count)
                throw new Exception("SignerInfo (parameter n) is out of range.");
            
            //find current signer
            System.Collections.IEnumerator sEnum = sis.GetSigners().GetEnumerator();
            sEnum.Reset();
            // The same rule as above: n + 1 moves select the zero-based n-th signer in the store's
            // enumeration order.
            for (int i = 0; i <= n; i++)
            {
                sEnum.MoveNext();
            }
            currentSignerInfo = (SignerInformation)sEnum.Current;
        }
        /// <summary>
        /// Check SignedData Version according the ETSI TS 103 173.
        /// </summary>
        private void checkSignedDataVersion()
        {
            // 1, 3, 4 and 5 are the SignedData versions that CMS defines.
            if (signedData.Version != 1 && signedData.Version != 3 && signedData.Version != 4 && signedData.Version != 5)                   
                throw new Exception("Unsupported version of the signature.");
        }
        /// <summary>
        /// ether v1 if certificate is v1 and no attribute certificates are included in the signature, or v3 if the signed-data includes a version 2 attribute certificate.
        /// </summary>
        /// <param name="currentSignerInfo">SignerInfo.</param>
        private void checkSignatureVersion(SignerInformation currentSignerInfo)
        {
            // SignerInfo version 1 identifies the signer by issuer and serial; version 3 uses the
            // subject key identifier.
            if (currentSignerInfo.Version != 1 && currentSignerInfo.Version != 3)
                throw new Exception("Unsupported version of the signature."); 
        }

        /// <summary>
        /// Check Supported Digest Algorithm according the ETSI TS 103 173.
        /// </summary>
        /// <param name="digestAlgorithmId">AlgorithmIdentifier of hash algorithm.</param>
        private void checkSupportedDigestAlgorithm(AlgorithmIdentifier digestAlgorithmId)
        {
            if (digestAlgorithmId.ObjectID.Id == PkcsObjectIdentifiers.MD5.Id)
                throw new Exception("Not accepted hash algorithm MD5.");

            // DigestUtilities returns null for an OID it has no name for, which is treated as
            // unsupported.
            if (DigestUtilities.GetAlgorithmName(digestAlgorithmId.ObjectID) == null)
                throw new Exception("Unsupported algorithm: " + digestAlgorithmId.ObjectID.Id);
        }

        /// <summary>
        /// General check about supported signature algorithm according the ETSI TS 103 173.
        /// </summary>
        /// <param name="currentSignerInfo">The SignerInformation object.</param>
        /// <param name="sigCert">Verification certificate.</param>
        private void checkSupportedSignatureAlgorithm(SignerInformation currentSignerInfo, X509Certificate sigCert)
        {
            // The signature algorithm OID in the SignerInfo must equal the key algorithm OID of
            // the certificate. For example, rsaEncryption in both passes.
            if (sigCert.CertificateStructure.SubjectPublicKeyInfo.AlgorithmID.ObjectID.Id != currentSignerInfo.EncryptionAlgOid)
                throw new Exception("Incorrect digital signature.");

            try
            {
                CmsSignedHelper cmsHelper = new CmsSignedHelper();
                // The name is built in Bouncy Castle's "<digest>with<encryption>" form, for
                // example "SHA256withRSA". Only the creation of a signer instance matters; the
                // object itself is not used.
                String alg = cmsHelper.GetDigestAlgName(currentSignerInfo.DigestAlgOid) + "with" + cmsHelper.GetEncryptionAlgName(currentSignerInfo.EncryptionAlgOid);
                var sigAlgObj = cmsHelper.GetSignatureInstance(alg);
            }
            catch
            {
                // Any lookup failure is folded into one "unsupported" message naming the
                // encryption OID.
                throw new Exception("Unsupported algorithm: " + currentSignerInfo.EncryptionAlgOid);
            }
        }
        /// <summary>
        /// Check ContentType attribute according the ETSI TS 103 173.
        /// The attribute must be OID id-data ({ pkcs-7 1 }) for CAdES-BES signatures and
        /// and id-alt-v2-combined-data-content for CAdES-E-C-V signatures unless the ‘canonicalized_XML’ enhancement is used.
        /// </summary>
        /// <param name="currentSignerInfo">The SignerInformation object.</param>
        /// <param name="requiredContentTypeOid">Required Content type.</param>
        private void checkContentTypeAttribute(SignerInformation currentSignerInfo, DerObjectIdentifier requiredContentTypeOid)
        {
            // There must be exactly one content-type value, and it must equal the SignerInfo's
            // eContentType.
            if ((currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtContentType] != null) && (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtContentType].AttrValues.Count == 1) &&
                (((DerObjectIdentifier)currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtContentType].AttrValues[0]).Equals(currentSignerInfo.ContentType)) &&
                (requiredContentTypeOid == null || currentSignerInfo.ContentType.Equals(requiredContentTypeOid)))
                return;

            throw new Exception("Signature does not contains required attributes.");
        }

        /// <summary>
        /// Check MessageDigest attribute according the ETSI TS 103 173.
        /// </summary>
        /// <param name="currentSignerInfo">The SignerInformation object.</param>
        private void checkMessageDigestAttribute(SignerInformation currentSignerInfo)
        {
            // Exactly one message-digest value is required; its content is not compared with the
            // data here.
            if (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtMessageDigest] == null || currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtMessageDigest].AttrValues.Count != 1)
                throw new Exception("signature does not contains required attributes");
        }

        /// <summary>
        /// Check SigningCertificate attribute according the ETSI TS 103 173.
        /// The max number of attribute values is one.
        /// </summary>
        /// <param name="currentSignerInfo">The SignerInformation object.</param>
        /// <param name="isTimeStampToken">True, if the signer info belongs to a time-stamp token.</param>
        private void checkSigningCertificateAttribute(SignerInformation currentSignerInfo, bool isTimeStampToken)
        {
            Asn1Encodable signingCertificates = null;

            if ((currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate] != null) &&
                (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate].AttrValues.Count == 1))
                signingCertificates = SigningCertificate.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate].AttrValues[0].ToAsn1Object());

            if ((currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2] != null) &&
                (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2].AttrValues.Count == 1))
            {
                // it is not possible to have both attributes in the same signature
                if (signingCertificates == null || isTimeStampToken)
                {
                    signingCertificates = SigningCertificateV2.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2].AttrValues[0].ToAsn1Object());                    
                }
                else
                    throw new Exception("Signature does not contains required attributes.");
            }
            if(signingCertificates == null)
                throw new Exception("Signature does not contains required attributes.");

            // The chosen attribute must list at least one certificate ID, which is the signer's
            // own.
            if ((signingCertificates is SigningCertificate && ((SigningCertificate)signingCertificates).GetCerts().Length < 1) ||
                    (signingCertificates is SigningCertificateV2 && ((SigningCertificateV2)signingCertificates).GetCerts().Length < 1))
                throw new Exception("Signature does not contains required attributes.");
        }
        /// <summary>
        /// Check SigningTime attribute according the ETSI TS 103 173.
        /// </summary>
        /// <param name="currentSignerInfo">The SignerInformation object.</param>
        private void checkSigningTimeAttribute(SignerInformation currentSignerInfo)
        {
            if ((currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime] != null) && (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime].AttrValues.Count == 1))
            {
                String signTimeAttr;

                // Only UTCTime is accepted. GeneralizedTime signing times fail as a bad format.
                if (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime].AttrValues[0] is DerUtcTime)
                    signTimeAttr = ((DerUtcTime)currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime].AttrValues[0]).ToString();
                else
                    throw new Exception("bad format of SigningTime");

                // The pattern matches UTCTime text as YYMMDDhhmmss with optional milliseconds and
                // a trailing Z, checking month 01–12, day 01–31, hour 00–23 and minute and second
                // 00–59. It is not anchored, so it only needs to occur somewhere in the string.
                Regex timeRegex = new Regex(@"\d{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])([01]\d|2[0-3])([0-5]\d){2}(\.\d{3})?Z");
                if (timeRegex.IsMatch(signTimeAttr))
                    return;
            }

            throw new Exception("Signature does not contains required attributes.");
        }

        /// <summary>
        /// Check whether a signature contains document timestamp, complete-certificate-references, complete-revocation-reference or validation-data-refs-only-timestamps.
        /// </summary>
        /// <param name="currSignerInfo">The SignerInformation object.</param>
        /// <returns>True in the case of invalid attributes wwase found.</returns>
        private bool containsUnauthorizedAttributes(SignerInformation currSignerInfo)
        {
            // These are the CAdES-C/X/XL and earlier archive attributes. Any one of them excludes
            // the baseline LT and LTA levels.
            if (currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsCertificateRefs] != null ||
                currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsRevocationRefs] != null ||
                currSignerInfo.UnsignedAttributes[new DerObjectIdentifier(this.idAaEtsAttrCertificateRefs)] != null ||
                currSignerInfo.UnsignedAttributes[new DerObjectIdentifier(this.idAaEtsAttrRevocationRefs)] != null ||
                currSignerInfo.UnsignedAttributes[EsfAttributes.EscTimeStamp] != null ||
                currSignerInfo.UnsignedAttributes[EsfAttributes.CertCrlTimestamp] != null ||
                currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsCertValues] != null ||
                currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsRevocationValues] != null ||
                currSignerInfo.UnsignedAttributes[EsfAttributes.ArchiveTimestamp] != null ||
                currSignerInfo.UnsignedAttributes[EsfAttributes.ArchiveTimestampV2] != null ||
                currSignerInfo.UnsignedAttributes[new DerObjectIdentifier(this.idAaEtsLongTermValidation)] != null)
                return true;

            return false;
        }
        /// <summary>
        /// Validate the content of Signature. According the CMS standard RFC 3852.
        /// </summary>
        /// <param name="currentSignerInfo">The SignerInformation object.</param>
        private void validateSignatureValue(SignerInformation currentSignerInfo)
        {
            X509Certificate sigCert;
            // The order matters: the certificate must be found first, because the algorithm check
            // compares against its key, and only then is the signature value verified.
            getSigningCertificate(currentSignerInfo, out sigCert);

            checkSupportedDigestAlgorithm(currentSignerInfo.DigestAlgorithmID);

            checkSupportedSignatureAlgorithm(currentSignerInfo, sigCert);

            try
            {
                if (!currentSignerInfo.Verify(sigCert))
                {
                   throw new Exception("Incorrect digital signature.");
                }
            }
            catch (Exception ex)
            {
                // A false result and a thrown error are both reported as an incorrect signature,
                // with the inner message appended.
                throw new Exception("Incorrect digital signature: " + ex.Message);
            }

        }
    #endregion


        /// <summary>
        /// Validate the presence of verification data (certificates and revocation values) according the ETSI TS 103 173.
        /// </summary>
        /// <param name="certs">Certificates.</param>
        /// <param name="crls">CRLs.</param>
        /// <param name="ocsprs">OCSPResponces.</param>
        /// <returns>True in the case of success</returns>
        private bool validateVerificationData(List<byte[]> certs, List<byte[]> crls, List<byte[]> ocsprs)
        {
            // At least one certificate and at least one CRL or OCSP response are required for the
            // data to count as present.
            if (certs == null || certs.Count == 0)
                return false;
            if (crls == null && ocsprs == null)
                return false;
            if (crls.Count == 0 && ocsprs.Count == 0)
                return false;

            return true;
        }   

        /// <summary>
        /// Replace Signature TimeStamp Token.
        /// </summary>
        /// <param name="unsignedAttr">Unsigned attribures with timestamp token.</param>
        /// <param name="ts">Number of timestamp to replace.</param>
        /// <param name="tsToken">New timestamp token.</param>
        /// <returns>Asn1Set with all attributes and replaced timestamp token.</returns>
        private Asn1Set replaceTimeStampToken(Asn1Set unsignedAttr, long ts, byte[] tsToken)
        {
            Asn1EncodableVector ASN1EncUnsignedAttr = new Asn1EncodableVector();
            Asn1EncodableVector ASN1TMPvector;

            // Null input yields an empty set, so the caller never receives null.
            if (unsignedAttr == null)
            {
                unsignedAttr = new DerSet();
                return unsignedAttr;
            }

            // The index ts counts only signature time-stamp attributes. For example, ts = 1
            // selects the second such attribute, whatever else lies between.
            ASN1TMPvector = new Asn1EncodableVector(unsignedAttr.ToArray());

            //search desired timestamp
            long tsCounter = 0;
            BCCrypto.Asn1.Cms.Attribute attrToRemove = null; //find attribute to remove
            for (int i = 0; i < ASN1TMPvector.Count; i++)
            {
                if (BCCrypto.Asn1.Cms.Attribute.GetInstance(ASN1TMPvector[i]).AttrType.Equals(PkcsObjectIdentifiers.IdAASignatureTimeStampToken))
                {
                    if (tsCounter == ts)
                    {
                        attrToRemove = BCCrypto.Asn1.Cms.Attribute.GetInstance(ASN1TMPvector[i]);
                        break;
                    }
                    tsCounter++;
                }
            }
            // An index with no matching time-stamp returns the input set unchanged, with no error.
            if (attrToRemove == null)
                return unsignedAttr;

            //create new attribute
            BCCrypto.Asn1.Cms.Attribute newAttrToInsert = new BCCrypto.Asn1.Cms.Attribute(PkcsObjectIdentifiers.IdAASignatureTimeStampToken,new DerSet( Asn1Object.FromByteArray(tsToken)));

            //Merge attributes with timestamp attribute replaing
            foreach (Asn1Encodable attrib in ASN1TMPvector)
            {
                // Matching is by structural equality. Other attributes keep their positions, and
                // the new attribute takes the old one's place; DerSet encoding may then sort the
                // set elements.
                if (attrToRemove.Equals(attrib))
                    ASN1EncUnsignedAttr.Add(newAttrToInsert);
                else
                    ASN1EncUnsignedAttr.Add(attrib);
            }

            unsignedAttr = new DerSet(ASN1EncUnsignedAttr);
            return unsignedAttr;
        }

        /// <summary>
        /// List to String.
        /// </summary>
        /// <param name="arrayList ">List of Strings</param>
        /// <returns>String from items from list</returns>
        private string listToString(List<string> arrayList)
        {
            String result = "";

            foreach (string line in arrayList)
            {
                result += line + ", ";
            }

            // Trims the final ", " separator. For example, ["a", "b"] gives "a, b", and an empty
            // list gives "".
            if (result.Length > 2)
                result = result.Substring(0, result.Length - 2);

            return result;
        }
    }
}

/*
 * Produces CAdES signatures as DER-encoded CMS SignedData and can later extend them with a
 * signature time-stamp. Sign builds a new SignedData, while AddSign parses an existing one and
 * appends another SignerInfo. Both run testInputParamaters, the optional S/MIME object validation,
 * createSignerInfo and createSignedData in that order, and hand the private-key operation to the
 * ISigner given through SetSigner. The loaded certificates, the content bytes and the base64
 * signature value stay in fields for later calls: GetSignatureTimeStampRequest hashes the latest
 * signature value, and CreateCAdESSignatureWithTimeStamp checks the returned token against that
 * value and the stored nonce. The time-stamp getters read tokenInfo, which stays null until a
 * token has been accepted.
 */
using Lorbenia.Kep.DSigner.Cades.Envelopes.SMIME;
using Lorbenia.Kep.DSigner.Cades.Utils;
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Signers;
using Lorbenia.Kep.DSigner.Tsp;
using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ess;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Attribute = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute;
using ContentInfo = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.ContentInfo;
using SignedData = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.SignedData;
using SignerInfo = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.SignerInfo;
using Time = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Time;
using ISigner = Lorbenia.Kep.DSigner.Signers.ISigner;
using SignatureException = Lorbenia.Kep.DSigner.Error.SignatureException;
using AttributeTable = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.AttributeTable;

namespace Lorbenia.Kep.DSigner.Cades
{
    public class CadesSignature
    {
        #region Static data

        /// <summary>
        /// Base64 of the raw signature bytes from the latest createSignerInfo. It is reset at the
        /// start of each Sign or AddSign, and it is the value a signature time-stamp is computed
        /// over.
        /// </summary>
        private string signatureValue = "";
        /// <summary>
        /// Signing time read back from the signing-time attribute, or MinValue when no such
        /// attribute was included.
        /// </summary>
        private DateTime signingTimeUtc = DateTime.MinValue;
        private DateTime signatureCreatedAt = DateTime.MinValue;
        /// <summary>
        /// Certificates parsed from the caller's list with duplicates removed; element 0 is treated
        /// as the signing certificate everywhere in this class.
        /// </summary>
        private List<X509Certificate> certificates;
        /// <summary>
        /// Extra certificates whose ESS identifiers go into the signing-certificate attribute; null
        /// unless the caller passed more than one.
        /// </summary>
        private List<X509Certificate> certPathRestrictions;
        /// <summary>
        /// DER ContentInfo of the last successful signature; in AddSign it first holds the caller's
        /// input signature.
        /// </summary>
        private byte[] cadesSignature = null;
        /// <summary>
        /// Content being signed. In AddSign with no detached data it is filled from the content
        /// encapsulated in the input signature.
        /// </summary>
        private byte[] data = null;
        private ISigner signer;
        /// <summary>
        /// Result of the latest accepted time-stamp; cleared at the start of each attempt, so a
        /// failed attempt leaves it null.
        /// </summary>
        private byte[] cadesSignatureWithTimeStamp = null;
        private TimeStampTokenInfo tokenInfo = null;
        /// <summary>
        /// Nonce passed to the latest time-stamp request; it is compared with the token's nonce
        /// only when it is greater than zero.
        /// </summary>
        private long nonce;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Loads configuration before any signing. DSigner exceptions pass through unchanged, and
        /// any other failure is wrapped as an INIT_FAILED error.
        /// </summary>
        public CadesSignature()
        {
            try
            {
                ConfigReader.Initialize();
            }
            catch (DSignerException) { throw; }
            catch (Exception ex) { throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "CadesSignature.Initialize 1: " + ex.ToString()); }
        
        }

        ~CadesSignature()
        {
        }
        #endregion

        #region Public methods

        public void SetSigner(ISigner signer)
        {
            // Must be set before Sign or AddSign, both of which fail with SIGNER_NOT_SET
            // otherwise.
            this.signer = signer;
        }

        /// <summary>
        /// Creates a new single-signer CAdES signature over data; when detached is true the content
        /// is left out of the SignedData. A non-empty signaturePolicyIdentifier adds the policy
        /// attribute and the policy's algorithm checks. A dataObjectsValidationLevel above zero
        /// requires data to be an S/MIME envelope whose objects pass validation first.
        /// </summary>
        public void Sign(string digestAlgName, string signaturePolicyIdentifier, List<byte[]> certificates, List<byte[]> certPathRestrictions, byte[] data, bool detached, bool presentSigningTime, int dataObjectsValidationLevel, string dataObjectsValidationSet)
        {
            // Stored before the try so that testInputParamaters can reject null data, and so that
            // createSignerInfo and createSignedData can read it.
            this.data = data;

            try
            {
                if (signer == null)
                {
                    throw new SignatureException(ErrorCode.SIGNER_NOT_SET, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNER_NOT_SET), "CadesSignature.Sign 1: Signer is not configured.");
                }
                // Cleared so that logging a failed attempt does not report the previous
                // signature's value.
                signatureValue = "";
                signatureCreatedAt = DateTime.MinValue;

                // Must run first: it loads this.certificates and this.certPathRestrictions,
                // activates the configured policy and may replace an empty digestAlgName with the
                // configured default.
                testInputParamaters(signaturePolicyIdentifier, certificates, certPathRestrictions, ref digestAlgName);

                if (dataObjectsValidationLevel > 0)
                {
                    if (!SMimeObjects.IsSMimeEnvelope(data))
                    {
                        throw new SignatureException(ErrorCode.UNSUPPORTED_DATA_OBJECTS, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNSUPPORTED_DATA_OBJECTS), "CadesSignature.Sign 2: Unsupported validation of data objects.");
                    }
                    SMimeObjects smimeObjects = new SMimeObjects(data);
                    if (!smimeObjects.ValidateSMimeObjects(dataObjectsValidationLevel, dataObjectsValidationSet))
                    {
                        throw new SignatureException(ErrorCode.OBJECTS_VALIDATION_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECTS_VALIDATION_FAILED), "CadesSignature.Sign 3: Unsuccessful validation of data objects: SMimeObjects: \"" + smimeObjects.ErrorMessage + "\"");
                    }
                }

                // Without a policy identifier the signer info gets no policy attribute.
                SignaturePolicy sigPolicy = string.IsNullOrEmpty(signaturePolicyIdentifier) ? (SignaturePolicy)null : ConfigReader.SigPolicy;

                SignerInfo signerInfo = createSignerInfo(this.certificates[0], digestAlgName, sigPolicy, this.certPathRestrictions, presentSigningTime);

                CmsSignedData cmsSignedData = null;
                // Passing null makes createSignedData start a fresh SignedData instead of merging
                // into an existing one.
                createSignedData(this.certificates, signerInfo, detached, ref cmsSignedData);
                if (cmsSignedData == null)
                {
                    throw new SignatureException(ErrorCode.OBJECT_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_PROCESSING_ERROR), "CadesSignature.Sign 4: Error occured during of SignedData creation.");
                }

                this.cadesSignature = cmsSignedData.ContentInfo.GetDerEncoded();

                logSign(true);
            }
            catch (DSignerException)
            {
                // Every failure is logged before it is rethrown; library exceptions keep their
                // code, and anything else becomes UNKNOWN_ERROR below.
                logSign(false);
                throw;
            }
            catch (Exception ex)
            {
                logSign(false);
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "CadesSignature.Sign 10: " + ex.ToString());
            }
        }

        /// <summary>
        /// Adds one more SignerInfo to an existing CAdES signature, keeping its signers, digest
        /// algorithms, certificates and CRLs. If data is supplied, the existing signature is
        /// treated as detached and data as its content; otherwise the content is taken from the
        /// signature itself.
        /// </summary>
        public void AddSign(byte[] cadesSignature, byte[] data, string digestAlgName, string signaturePolicyIdentifier, List<byte[]> certificates, List<byte[]> certPathRestrictions, bool presentSigningTime, int dataObjectsValidationLevel, string dataObjectsValidationSet)
        {
            this.cadesSignature = cadesSignature;
            this.data = data;

            try
            {
                if (signer == null)
                {
                    throw new SignatureException(ErrorCode.SIGNER_NOT_SET, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNER_NOT_SET), "CadesSignature.AddSign 1: Signer is not configured.");
                }
                signatureValue = "";
                signatureCreatedAt = DateTime.MinValue;

                // Parses the caller's DER ContentInfo; malformed input throws here and ends up as
                // UNKNOWN_ERROR.
                CmsSignedData cmsSignedData = new CmsSignedData(CmsUtilities.ReadContentInfo(cadesSignature));

                if (cmsSignedData == null)
                {
                    throw new Exception("unable to read CMS structure");
                }

                bool detached;
                if (this.data != null)
                    detached = true;
                else
                {
                    detached = false;
                    // The content is the octet string encapsulated in the SignedData. Because
                    // detached stays false, the rebuilt signature keeps it encapsulated.
                    this.data = Asn1OctetString.GetInstance(SignedData.GetInstance(cmsSignedData.ContentInfo.Content).EncapContentInfo.Content).GetOctets();
                }
                signatureValue = "";
                signatureCreatedAt = DateTime.MinValue;

                // Runs only after this.data is settled, so the null-data check sees the extracted
                // content.
                testInputParamaters(signaturePolicyIdentifier, certificates, certPathRestrictions, ref digestAlgName);

                if (dataObjectsValidationLevel > 0)
                {
                    if (!SMimeObjects.IsSMimeEnvelope(this.data))
                    {
                        throw new SignatureException(ErrorCode.UNSUPPORTED_DATA_OBJECTS, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNSUPPORTED_DATA_OBJECTS), "CadesSignature.AddSign 2: Unsupported validation of data objects.");
                    }
                    SMimeObjects smimeObjects = new SMimeObjects(this.data);
                    if (!smimeObjects.ValidateSMimeObjects(dataObjectsValidationLevel, dataObjectsValidationSet))
                    {
                        throw new SignatureException(ErrorCode.OBJECTS_VALIDATION_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECTS_VALIDATION_FAILED), "CadesSignature.AddSign 3: Unsuccessful validation of data objects: SMimeObjects: \"" + smimeObjects.ErrorMessage + "\"");
                    }
                }

                SignaturePolicy sigPolicy = string.IsNullOrEmpty(signaturePolicyIdentifier) ? (SignaturePolicy)null : ConfigReader.SigPolicy;

                // No path restrictions are passed here, so the added signer's signing-certificate
                // attribute lists only its own certificate.
                SignerInfo signerInfo = createSignerInfo(this.certificates[0], digestAlgName, sigPolicy, null, presentSigningTime);

                // cmsSignedData still holds the parsed input, so createSignedData merges the new
                // signer into it rather than starting over.
                createSignedData(this.certificates, signerInfo, detached, ref cmsSignedData);
                if (cmsSignedData == null)
                {
                    throw new SignatureException(ErrorCode.OBJECT_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_PROCESSING_ERROR), "CadesSignature.AddSign 4: Error occured during of SignedData creation.");
                }

                this.cadesSignature = cmsSignedData.ContentInfo.GetDerEncoded();

                logSign(true);
            }
            catch (DSignerException)
            {
                logSign(false);
                throw;
            }
            catch (Exception ex)
            {
                logSign(false);
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "CadesSignature.Sign 10: " + ex.ToString());
            }
        }

        public byte[] GetCAdESSignature()
        {
            // Null until a Sign or AddSign has succeeded in this instance.
            return cadesSignature;
        }

        public string GetSMimeObjectsValidationRules(int dataObjectsValidationLevel, string dataObjectsValidationSet)
        {
            try
            {
                // Any failure from SMimeObjects is rethrown as UNKNOWN_ERROR.
                return SMimeObjects.GetSMimeObjectsValidationRules(dataObjectsValidationLevel, dataObjectsValidationSet);
            }
            catch (Exception ex) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "CadesSignature.GetSMimeObjectsValidationRules 10: " + ex.ToString()); }
        }

        public void CalculateHash(byte[] fileData, string digestMethod, out byte[] digestValue)
        {
            digestValue = null;
            try
            {
                // Hashes fileData with the algorithm parsed from digestMethod; this does not
                // depend on any signature state held by the instance.
                digestValue = DigestHelper.ComputeDigest(fileData, DigestHelper.ParseDigestAlgName(digestMethod));
            }
            catch (Exception ex) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "CadesSignature.CalculateHash 10: " + ex.ToString()); }
        }

        public DateTime GetSigningTimeUtc()
        {
            try
            {
                // Gives MinValue-based output when no signing-time attribute was included or no
                // signature has been made, and MinValue itself if the conversion throws.
                return signingTimeUtc.ToUniversalTime();
            }
            catch { return DateTime.MinValue; }
        }

        public string GetSignerIdentification()
        {
            try
            {
                // Subject of the signing certificate; an empty string before any certificates have
                // been loaded.
                return certificates[0].SubjectDN.ToString();
            }
            catch { return ""; }
        }

        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
        {
            // Default request: nonce -1 turns off the later nonce comparison, certReq asks for the
            // TSA certificate, and no extensions are sent.
            return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null);
        }

        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
        }

        /// <summary>
        /// Turns the extension objects into the XML string form that the string overload takes.
        /// Each entry becomes one Extension element with ExtnID, Critical and ExtnValue, all inside
        /// an Extensions element in the Ext10Ns namespace. Null extensions send none.
        /// </summary>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions)
        {
            try
            {
                string extensionsStr = null;
                if (extensions != null)
                {
                    extensionsStr = "<Extensions xmlns=\"" + Extension.Ext10Ns + "\">";
                    foreach (Tsp.Extension extension in extensions)
                    {
                        extensionsStr += "<Extension>";
                        extensionsStr += ("<ExtnID>" + extension.ExtnID + "</ExtnID>");
                        extensionsStr += ("<Critical>" + extension.Critical.ToString() + "</Critical>");
                        extensionsStr += ("<ExtnValue>" + extension.ExtnValue + "</ExtnValue>");
                        extensionsStr += "</Extension>";
                    }
                    extensionsStr += "</Extensions>";
                }

                return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensionsStr);
            }
            catch (DSignerException) { throw; }
            catch (Exception ex) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "CadesSignature.GetSignatureTimeStampRequest 10: " + ex.ToString()); }
        }

        /// <summary>
        /// Builds a time-stamp request whose imprint covers the raw bytes of the latest signature
        /// value, not the whole CMS structure, and records the nonce for checking the response.
        /// </summary>
        private byte[] getSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                if (cadesSignature == null)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.getSignatureTimeStampRequest 1: Unable to create TS request before succesfully Sign operation.");
                }

                if (string.IsNullOrWhiteSpace(digestAlgUri))
                {
                    // An empty algorithm falls back to the no-policy default from configuration.
                    digestAlgUri = ConfigReader.NoSigPolicy.DefaultDigestAlg;
                }

                // Overwritten by every request, so a response must be applied to the latest
                // request this instance made, or its nonce check fails.
                this.nonce = nonce;

                DigestAlgs digestAlg = DigestHelper.ParseDigestAlgName(digestAlgUri);
                string errorMessage;
                // Extensions are passed with any byte order mark removed; a null result carries
                // the reason in errorMessage.
                byte[] tsRequest = TspHelper.CreateTimeStampRequest(getSignatureTimeStampOctetStream(), reqPolicy, digestAlg, nonce, certReq, extensions == null ? null : XmlHelper.RemoveBOM(extensions), out errorMessage);
                if (tsRequest == null)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.getSignatureTimeStampRequest 4: " + errorMessage);
                }
                return tsRequest;
            }
            catch (DSignerException) { throw; }
            catch (Exception ex) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "CadesSignature.getSignatureTimeStampRequest 10: " + ex.ToString()); }
        }

        public void CreateCAdESSignatureWithTimeStamp(byte[] tsResponse, byte[] tsCert)
        {
            // Must follow a successful Sign or AddSign and the request created from it, since the
            // token is checked against the current signature value.
            createCAdESSignatureWithTimeStamp(tsResponse, tsCert);
        }

        private void createCAdESSignatureWithTimeStamp(byte[] tsResponse, byte[] tsCert)
        {
            try
            {
                // Cleared first so that the getters show nothing if this attempt fails.
                cadesSignatureWithTimeStamp = null;
                tokenInfo = null;

                if (tsResponse == null || tsResponse.Length == 0)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.createCAdESSignatureWithTimeStamp 1: tsResponse is null or empty");
                }
                if (cadesSignature == null)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.createCAdESSignatureWithTimeStamp 2: Unable to create CAdES with timestamp before succesfully Sign operation.");
                }

                addSignatureTimestamp(tsResponse, tsCert);
                // The nonce is compared only when a positive nonce was requested; with the default
                // overload's -1, any token nonce is accepted. On a mismatch the extended signature
                // and the token info are both discarded.
                if (nonce > 0 && tokenInfo.Nonce != nonce)
                {
                    cadesSignatureWithTimeStamp = null;
                    tokenInfo = null;
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.createCAdESSignatureWithTimeStamp 3: nonce from tsRequest is not match with nonce from tsResponse.");
                }
            }
            catch (DSignerException) { throw; }
            catch (Exception ex) { throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "CadesSignature.createCAdESSignatureWithTimeStamp 10: " + ex.ToString()); }
        }

        public byte[] GetCAdESSignatureWithTimeStamp()
        {
            // Null until CreateCAdESSignatureWithTimeStamp has succeeded; GetCAdESSignature still
            // returns the signature without the time-stamp.
            return cadesSignatureWithTimeStamp;
        }

        public byte[] GetSignatureTimeStampToken()
        {
            if (tokenInfo == null)
            {
                return null;
            }
            return tokenInfo.TsToken;
        }
        public string GetSignatureTimeStampTokenBase64()
        {
            // An empty string rather than null when no token has been accepted.
            if (tokenInfo == null)
            {
                return "";
            }
            return Convert.ToBase64String(tokenInfo.TsToken);
        }

        public string GetSignatureTimeStampCert()
        {
            // Empty when no token has been accepted or the token info holds no TSA certificate.
            if (tokenInfo == null || tokenInfo.TsCertificate == null || tokenInfo.TsCertificate.Length == 0)
            {
                return "";
            }
            return Convert.ToBase64String(tokenInfo.TsCertificate);
        }

        public DateTime GetSignatureTimeStampTimeUtc()
        {
            if (tokenInfo == null)
            {
                // MinValue when no token has been accepted.
                return DateTime.MinValue;
            }
            return tokenInfo.TsTime;
        }

        public string GetTSAIdentification()
        {
            if (tokenInfo == null)
            {
                return "";
            }
            return tokenInfo.TsaIdentification;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Assembles the SignedData. When cmsSignedData is non-null, its digest algorithms, signer
        /// infos, certificates and CRLs are copied first, so the new signer is appended as a
        /// parallel signature. Digest algorithms and certificates are added only when no equal
        /// entry is present, while the signer info is always appended. The result replaces
        /// cmsSignedData through the ref parameter.
        /// </summary>
        private void createSignedData(List<X509Certificate> certs, SignerInfo sigInfo, bool detached, ref CmsSignedData cmsSignedData)
        {
            List<Asn1Encodable> digestAlgs = new List<Asn1Encodable>();
            List<Asn1Encodable> certificates = new List<Asn1Encodable>();
            Asn1Set crls = null;
            List<Asn1Encodable> signerInfos = new List<Asn1Encodable>();

            if (cmsSignedData != null)
            {
                SignedData sd = SignedData.GetInstance(cmsSignedData.ContentInfo.Content);

                digestAlgs.AddRange(((DerSet)sd.DigestAlgorithms).ToArray());
                signerInfos.AddRange(((DerSet)sd.SignerInfos).ToArray());
                certificates.AddRange(((DerSet)sd.Certificates).ToArray());
                crls = sd.CRLs;
            }

            // Uses the same NULL-parameter form as createSignerInfo, so an algorithm that is
            // already listed compares equal and is not added twice.
            AlgorithmIdentifier digAlgId = new AlgorithmIdentifier(sigInfo.DigestAlgorithm.Algorithm, DerNull.Instance);
            if (!digestAlgs.Contains(digAlgId))
            {
                digestAlgs.Add(digAlgId);
            }
            signerInfos.Add(sigInfo.ToAsn1Object());

            Asn1Set certsAndCrls = null;
            // certs is never empty here because testInputParamaters rejects an empty list. The
            // merged existing and new certificates are written as a single BER set.
            if (certs.Count > 0)
            {
                foreach (Asn1Encodable certStruct in certs.ConvertAll(getX509CertificateStructure))
                {
                    if (!certificates.Contains(certStruct))
                    {
                        certificates.Add(certStruct);
                    }
                }
                certsAndCrls = CmsUtilities.CreateBerSetFromList(certificates.ToArray());
            }

            Asn1OctetString octs = null;
            CmsProcessable cmsProc = new CmsProcessableByteArray(data);
            // For a detached signature octs stays null, which gives an encapsulated content info
            // with the data type and no content.
            if (!detached)
            {
                MemoryStream bOut = new MemoryStream();
                if (cmsProc != null)
                {
                    try
                    {
                        cmsProc.Write(bOut);
                    }
                    catch (IOException e)
                    {
                        throw new CmsException("encapsulation error.", e);
                    }
                }
                octs = new BerOctetString(bOut.ToArray());
            }

            ContentInfo encInfo = new ContentInfo(CmsObjectIdentifiers.Data, octs);
            // The signer-info set is built without sorting, so signers keep the order in which
            // they were added.
            SignedData signedData = new SignedData(new DerSet(digestAlgs.ToArray()), encInfo, certsAndCrls, crls, new DerSet(new Asn1EncodableVector(signerInfos.ToArray()), false));
            ContentInfo contentInfo = new ContentInfo(CmsObjectIdentifiers.SignedData, signedData);

            cmsSignedData = new CmsSignedData(cmsProc, contentInfo);
        }

        /// <summary>
        /// Produces one signer info over data. It hashes the content, builds the signed attributes
        /// with that hash as the message digest, DER-encodes the attribute set and hashes that
        /// encoding again. The prepared digest goes to the ISigner, and the returned signature is
        /// verified against the certificate before it is stored in signatureValue.
        /// </summary>
        private SignerInfo createSignerInfo(X509Certificate signingCertificate, string digestAlgName, SignaturePolicy signaturePolicy, List<X509Certificate> certPathRestrictions, bool presentSigningTime)
        {
            DerObjectIdentifier contentType = CmsObjectIdentifiers.Data;
            CmsSignedHelper helper = CmsSignedHelper.Instance;

            SubjectPublicKeyInfo subjPubKeyInfo = signingCertificate.CertificateStructure.SubjectPublicKeyInfo;
            AlgorithmIdentifier digAlgId = new AlgorithmIdentifier(DigestUtilities.GetObjectIdentifier(digestAlgName), DerNull.Instance);

            IDigest digest = helper.GetDigestInstance(digestAlgName);
            // For example, digest name SHA-256 with an RSA key gives SHA-256withRSA, the same name
            // that testInputParamaters checked against the policy.
            string signatureAlgorithm = digestAlgName + "with" + helper.GetEncryptionAlgName(subjPubKeyInfo.AlgorithmID.Algorithm.Id);
            helper.GetSignatureInstance(signatureAlgorithm);

            CmsProcessable content = new CmsProcessableByteArray(data);
            if (content != null)
            {
                // Streams the content through the digest; this hash becomes the message-digest
                // attribute.
                content.Write(new DigOutputStream(digest));
            }

            byte[] hash = DigestUtilities.DoFinal(digest);

            MemoryStream bOut = new System.IO.MemoryStream();
            // The buffered stream must be closed before bOut.ToArray; otherwise encoded bytes
            // still held in the buffer would be missing from toBeSigned.
            Stream dataOut = new BufferedStream(bOut);
            Asn1Set signedAttr = null;
            CmsAttributeTableGenerator signed_attr_gen = createSignedAttributes(digestAlgName, signingCertificate, signaturePolicy, certPathRestrictions, presentSigningTime);
            if (signed_attr_gen != null)
            {
                IDictionary parameters = new Hashtable();
                if (contentType != null)
                {
                    parameters[CmsAttributeTableParameter.ContentType] = contentType;
                }
                parameters[CmsAttributeTableParameter.DigestAlgorithmIdentifier] = digAlgId;
                parameters[CmsAttributeTableParameter.Digest] = hash.Clone();
                AttributeTable attrTable = signed_attr_gen.GetAttributes(parameters);
                // Only the generator chosen for presentSigningTime adds a signing-time attribute,
                // so the attribute is read back only in that case.
                if (presentSigningTime)
                {
                    //This is UTC / GMT time!
                    signingTimeUtc = ((Time)attrTable[CmsAttributes.SigningTime].AttrValues[0]).Date;
                }
                else
                {
                    signingTimeUtc = DateTime.MinValue;
                }
                // When signed attributes are present, the bytes to be signed are the DER encoding
                // of the attribute SET, not the content.
                signedAttr = new DerSet(attrTable.ToAsn1EncodableVector());
                new DerOutputStream(dataOut).WriteObject(signedAttr);
            }
            else if (content != null)
            {
                content.Write(dataOut);
            }
            dataOut.Close();

            byte[] toBeSigned = bOut.ToArray();

            DigestAlgs digestAlg = DigestHelper.ParseDigestAlgName(digestAlgName);
            // The hash of toBeSigned is computed here with DigestHelper and prepared in the form
            // the signer expects; the signer receives only this digest, never the data.
            byte[] preparedDigest = DigestHelper.PrepareDigest(DigestHelper.ComputeDigest(toBeSigned, digestAlg), digestAlg);

            byte[] finalSignature = null;
            
            signer.SignHash(signingCertificate.GetEncoded(), preparedDigest, out finalSignature);
            // Checks the returned signature against the certificate's public key and toBeSigned
            // before the signature is used.
            SignatureVerifier.VerifySign(signingCertificate.GetEncoded(), finalSignature, toBeSigned, digestAlg);

            // Kept as base64; getSignatureTimeStampOctetStream decodes it again for the time-stamp
            // imprint.
            signatureValue = Convert.ToBase64String(finalSignature);
            Asn1Encodable parameter = SignerUtilities.GetDefaultX509Parameters(signatureAlgorithm);
            AlgorithmIdentifier encAlgId = CmsSignedHelper.Instance.GetEncAlgorithmIdentifier(SignerUtilities.GetObjectIdentifier(signatureAlgorithm), parameter);

            return new SignerInfo(
                new SignerIdentifier(CmsUtilities.GetIssuerAndSerialNumber(signingCertificate)),
                digAlgId, signedAttr, encAlgId,
                new DerOctetString(finalSignature), null);
        }

        /// <summary>
        /// Builds the signing-certificate-v2 attribute, which holds an ESS certificate ID (digest
        /// of the encoding, issuer and serial) for the signing certificate and optionally for path
        /// certificates. When a policy is given, it also builds the policy identifier attribute
        /// with the policy hash and qualifiers. The returned generator adds the standard attributes
        /// from the parameters that createSignerInfo supplies.
        /// </summary>
        private CmsAttributeTableGenerator createSignedAttributes(string digestAlgName, X509Certificate signingCert, SignaturePolicy sigPolicy, List<X509Certificate> certPathRestrictions, bool presentSigningTime)
        {
            IDictionary signedAttrs = new Hashtable();

            List<EssCertIDv2> certIDsV2 = new List<EssCertIDv2>();
            certIDsV2.Add(new EssCertIDv2(new AlgorithmIdentifier(DigestUtilities.GetObjectIdentifier(digestAlgName)),
                DigestUtilities.CalculateDigest(digestAlgName, signingCert.GetEncoded()),
                new IssuerSerial(new GeneralNames(new GeneralName(signingCert.IssuerDN)), new DerInteger(signingCert.SerialNumber))));

            if (certPathRestrictions != null)
            {
                // Starts at index 1, so the first restriction certificate is never listed. For
                // restrictions [A, B, C] the IDs are the signing certificate, then B and C, and
                // any ID equal to one already in the list is skipped.
                for (int i = 1; i < certPathRestrictions.Count; i++)
                {
                    EssCertIDv2 certIDv2 = new EssCertIDv2(new AlgorithmIdentifier(DigestUtilities.GetObjectIdentifier(digestAlgName)),
                        DigestUtilities.CalculateDigest(digestAlgName, certPathRestrictions[i].GetEncoded()),
                        new IssuerSerial(new GeneralNames(new GeneralName(certPathRestrictions[i].IssuerDN)), new DerInteger(certPathRestrictions[i].SerialNumber)));

                    if (!certIDsV2.Contains(certIDv2))
                        certIDsV2.Add(certIDv2);
                }
            }
            Attribute attSigningCertificateV2 = new Attribute(PkcsObjectIdentifiers.IdAASigningCertificateV2,
                new DerSet(new SigningCertificateV2(certIDsV2.ToArray())));
            signedAttrs[attSigningCertificateV2.AttrType] = attSigningCertificateV2;

            if (sigPolicy != null)
            {
                // The configuration must hold a policy hash for the chosen digest algorithm, keyed
                // by that algorithm's OID string; otherwise signing stops here.
                if (!sigPolicy.SignaturePolicyDigestValues.ContainsKey(DigestUtilities.GetObjectIdentifier(digestAlgName).Id))
                {
                    throw new Exception("Configuration does not contain signature policy digest value for specified digestAlgName: " + digestAlgName);
                }

                DerOctetString policyHashValue = new DerOctetString(sigPolicy.SignaturePolicyDigestValues[DigestUtilities.GetObjectIdentifier(digestAlgName).Id]);
                AlgorithmIdentifier sigPolicyHashAlg = new AlgorithmIdentifier(DigestUtilities.GetObjectIdentifier(digestAlgName), DerNull.Instance);

                List<Asn1Encodable> sigPolicyVector = new List<Asn1Encodable>();
                sigPolicyVector.Add(new DerObjectIdentifier(sigPolicy.SignaturePolicyIdentifier));
                sigPolicyVector.Add(new DerSequence(sigPolicyHashAlg.ToAsn1Object(), policyHashValue));

                if (sigPolicy.SigPolQualifierInfo != null)
                {
                    List<Asn1Encodable> entityVector = new List<Asn1Encodable>();
                    if (sigPolicy.SigPolQualifierInfo.SpUserNotice != null)
                    {
                        if (sigPolicy.SigPolQualifierInfo.SpUserNotice.NoticeReferenceOrganization != null && sigPolicy.SigPolQualifierInfo.SpUserNotice.NoticeReferenceNoticeNumbers != null)
                        {
                            // The notice reference is the organization plus a sequence holding one
                            // notice number converted to an integer from the configured value.
                            entityVector.Add(new DerSequence(new DerUtf8String(sigPolicy.SigPolQualifierInfo.SpUserNotice.NoticeReferenceOrganization),
                                new DerSequence(new DerInteger(Convert.ToInt32(sigPolicy.SigPolQualifierInfo.SpUserNotice.NoticeReferenceNoticeNumbers)))));
                        }
                        if (sigPolicy.SigPolQualifierInfo.SpUserNotice.ExplicitText != null)
                            entityVector.Add(new DerUtf8String(sigPolicy.SigPolQualifierInfo.SpUserNotice.ExplicitText));
                    }

                    List<Asn1Encodable> qualifierVector = new List<Asn1Encodable>();
                    // The user-notice qualifier is added only when it has at least one part; the
                    // URI qualifier is added independently of it.
                    if (entityVector.Count > 0)
                        qualifierVector.Add(new DerSequence(PkcsObjectIdentifiers.IdSpqEtsUNotice, new DerSequence(entityVector.ToArray())));

                    if (sigPolicy.SigPolQualifierInfo.SpUri != null)
                        qualifierVector.Add(new DerSequence(PkcsObjectIdentifiers.IdSpqEtsUri, new DerIA5String(sigPolicy.SigPolQualifierInfo.SpUri)));

                    DerSequence sigPolicyQualifiers = new DerSequence(qualifierVector.ToArray());
                    sigPolicyVector.Add(sigPolicyQualifiers);
                }

                // Stored under its own attribute type, so the table now holds both the
                // signing-certificate attribute and the policy attribute.
                attSigningCertificateV2 = new Attribute(PkcsObjectIdentifiers.IdAAEtsSigPolicyID, new DerSet(new DerSequence(sigPolicyVector.ToArray())));
                signedAttrs[attSigningCertificateV2.AttrType] = attSigningCertificateV2;
            }

            AttributeTable attributeTable = new AttributeTable(signedAttrs);

            // With presentSigningTime the signed-attribute generator also supplies a signing-time
            // attribute, which createSignerInfo then reads back.
            if (presentSigningTime)
            {
                return new DefaultSignedAttributeTableGenerator(attributeTable);
            }
            else
            {
                return new DefaultAuthenticatedAttributeTableGenerator(attributeTable);
            }
        }

        /// <summary>
        /// Builds a text summary of the outcome. It holds the result line, the signature value and
        /// creation time when set, the BES or EPES type with its policy, and the signing
        /// certificate's issuer, hex serial and subject.
        /// </summary>
        private void logSign(bool success)
        {
            string message = Environment.NewLine;
            if (success)
            {
                message = "Result: sign document OK" + Environment.NewLine;
            }
            else
            {
                message = "Result: sign document ERROR" + Environment.NewLine;
            }
            if (signatureValue.CompareTo("") != 0)
            {
                message += ("Signature value: " + signatureValue + Environment.NewLine);
            }
            if (signatureCreatedAt != DateTime.MinValue)
            {
                message += ("Signature created at: " + signatureCreatedAt.ToString() + Environment.NewLine);
            }
            // The type label depends on the policy currently held by ConfigReader, not on whether
            // this call passed a policy identifier.
            message += ("Signature type: " + (ConfigReader.SigPolicy == null ? "CAdES-BES" : "CAdES-EPES") + Environment.NewLine);
            if (ConfigReader.SigPolicy != null)
            {
                message += ("Signature policy: " + ConfigReader.SigPolicy.SignaturePolicyIdentifier + Environment.NewLine);
            }
            if (certificates != null && certificates.Count > 0 && certificates[0] != null)
            {
                message += "Certificate issuer: " + certificates[0].IssuerDN.ToString() + Environment.NewLine +
                    "Certificate serial number: " + certificates[0].SerialNumber.ToString(16) + Environment.NewLine +
                    "Certificate subject: " + certificates[0].SubjectDN.ToString();
            }
        }

        #region Input paramaters testing

        /// <summary>
        /// Validates all input and configuration before any signing, and loads the certificate
        /// fields as a side effect. The steps run in order: activate and date-check the policy,
        /// default the digest, load and check the certificates, check the data, then check the
        /// digest and signature algorithms against the policy.
        /// </summary>
        private void testInputParamaters(string signaturePolicyIdentifier, List<byte[]> certificates, List<byte[]> certPathRestrictions, ref string digestAlgName)
        {
            #region Test of data for signature policy (if necessary)
            if (!string.IsNullOrEmpty(signaturePolicyIdentifier))
            {
                if (!ConfigReader.SetSignaturePolicy(signaturePolicyIdentifier))
                {
                    throw new SignatureException(ErrorCode.SIGPOLICY_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGPOLICY_ERROR), "CadesSignature.testInputParameters 2.1: - ConfigReader.SetSignaturePolicy()=false, signaturePolicyIdentifier: " + signaturePolicyIdentifier);
                }

                DateTime now = DateTime.Now;
                // The policy's validity window is compared with local time.
                if ((now > ConfigReader.SigPolicy.SpNotAfter) || (now < ConfigReader.SigPolicy.SpNotBefore))
                {
                    throw new SignatureException(ErrorCode.SIGPOLICY_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGPOLICY_ERROR), "CadesSignature.testInputParameters 2.2: - policy is not valid for current DateTime: " + now.ToString() + "\nConfigReader.SPNotAfter: " + ConfigReader.SigPolicy.SpNotAfter.ToString() + "\nConfigReader.SPNotBefore: " + ConfigReader.SigPolicy.SpNotBefore.ToString());
                }
            }
            #endregion

            #region Test and set of digest alg. uri to use in hashing funcion.
            // The configured default is an OID and is turned into the algorithm name that the
            // later name-based lookups use.
            if (string.IsNullOrEmpty(digestAlgName))
            {
                if (!string.IsNullOrEmpty(signaturePolicyIdentifier))
                {
                    digestAlgName = ConfigReader.SigPolicy.DefaultDigestAlg;  //OIDs
                }
                else
                {
                    digestAlgName = ConfigReader.NoSigPolicy.DefaultDigestAlg; //OIDs
                }

                if (string.IsNullOrEmpty(digestAlgName))
                {
                    throw new SignatureException(ErrorCode.DEFDIGESTALG_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.DEFDIGESTALG_EMPTY), "CadesSignature.testInputParameters 3: - DefaultDigestAlg is not defined");
                }

                digestAlgName = DigestUtilities.GetAlgorithmName(new DerObjectIdentifier(digestAlgName));
            }
            #endregion

            #region Test signing certificates
            if (certificates == null || certificates.Count == 0) throw new SignatureException(ErrorCode.PARAM_CERT_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_CERT_EMPTY), "CadesSignature.testInputParameters 7: - incorrect input parameter: Certificates");
            loadCertificates(certificates);
            // Reset on each call so restrictions from an earlier call are not reused. With fewer
            // than two entries it stays null, since createSignedAttributes skips the first entry
            // anyway.
            this.certPathRestrictions = null;
            if (certPathRestrictions != null && certPathRestrictions.Count > 1)
            {
                loadCertificatePathRestrictions(certPathRestrictions);
            }

            // Every loaded certificate must be within its validity period now, and the signing
            // certificate must then pass the configured certificate rules.
            testCertificatesValidation();
            if (!CertificateRulesChecker.CheckCertificateRules(this.certificates[0].GetEncoded(), ConfigReader.CertRules, true)) throw new SignatureException(ErrorCode.CERT_RULES_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.CERT_RULES_EMPTY), "CadesSignature.testInputParameters 8: - incorrect input parameter: Signing certificate is not qualified.");
            #endregion

            if (data == null) throw new SignatureException(ErrorCode.NOTHING_TO_SIGN, ErrorMessagesReader.GetErrorMessage(ErrorCode.NOTHING_TO_SIGN), "CadesSignature.testInputParameters 9: nothing to sign.");
            if (string.IsNullOrEmpty(digestAlgName)) throw new SignatureException(ErrorCode.PARAM_DIGEST_EMPTY, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_DIGEST_EMPTY), "CadesSignature.testInputParameters 10: Null digestAlgName.");
            string digestAlgOid = DigestHelper.GetOidByDigestAlg(DigestHelper.ParseDigestAlgName(digestAlgName));
            if (!string.IsNullOrEmpty(signaturePolicyIdentifier) && !ConfigReader.SigPolicy.CheckAlgorithmConstraints(digestAlgOid))
            {
                throw new SignatureException(ErrorCode.DIGESTALG_SIGPOLICY_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.DIGESTALG_SIGPOLICY_ERROR), "CadesSignature.testInputParameters 11: Invalid digest algorithm (" + digestAlgOid + ") for specified signature policy.");
            }

            SubjectPublicKeyInfo subjPubKeyInfo = this.certificates[0].CertificateStructure.SubjectPublicKeyInfo;
            // The signature OID and the key length are checked together against the policy;
            // without a policy, neither algorithm check applies.
            string sigOid = SignerUtilities.GetObjectIdentifier(digestAlgName + "with" + CmsSignedHelper.Instance.GetEncryptionAlgName(subjPubKeyInfo.AlgorithmID.Algorithm.Id)).Id;
            int keyStrength = CertHelper.GetAlgorithmKeyLength(this.certificates[0].GetPublicKey());
            if (!string.IsNullOrEmpty(signaturePolicyIdentifier) && !ConfigReader.SigPolicy.CheckAlgorithmConstraints(sigOid, keyStrength))
            {
                throw new SignatureException(ErrorCode.SIGALG_SIGPOLICY_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGALG_SIGPOLICY_ERROR), "CadesSignature.testInputParameters 12: Invalid signature algorithm (" + sigOid + ") or key length (" + keyStrength + ") for specified signature policy.");
            }
        }

        /// <summary>
        /// Parses each DER certificate and drops duplicates, keeping first occurrences in order so
        /// that entry 0 stays the signing certificate. Any parse error becomes CERT_INIT_ERROR.
        /// </summary>
        private void loadCertificates(List<byte[]> certs)
        {
            try
            {
                certificates = new List<X509Certificate>();

                foreach (byte[] cert in certs)
                {
                    X509Certificate tmpCert = new X509Certificate(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(cert)));
                    if (tmpCert.CertificateStructure.SubjectPublicKeyInfo == null || tmpCert.CertificateStructure.SubjectPublicKeyInfo.AlgorithmID == null)
                    {
                        throw new Exception("Unable to retrieve encryption algorithm name.");
                    }
                    if (!certificates.Contains(tmpCert))
                        certificates.Add(tmpCert);
                }
            }
            catch (Exception ex)
            { throw new SignatureException(ErrorCode.CERT_INIT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.CERT_INIT_ERROR), "CadesSignature.loadCertificates 1: " + ex.ToString()); }
        }

        /// <summary>
        /// Parses every entry, including the first, without removing duplicates.
        /// </summary>
        private void loadCertificatePathRestrictions(List<byte[]> certs)
        {
            try
            {
                certPathRestrictions = new List<X509Certificate>();

                foreach (byte[] cert in certs)
                {
                    X509Certificate tmpCert = new X509Certificate(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(cert)));
                    certPathRestrictions.Add(tmpCert);
                }
            }
            catch (Exception ex)
            { throw new SignatureException(ErrorCode.CERT_INIT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.CERT_INIT_ERROR), "CadesSignature.loadRestrictionsCertificates 1: " + ex.ToString()); }
        }

        /// <summary>
        /// Compares each certificate's validity window with local DateTime.Now.
        /// </summary>
        private void testCertificatesValidation()
        {
            try
            {
                foreach (X509Certificate cert in certificates)
                {
                    DateTime notBefore = cert.NotBefore;
                    DateTime notAfter = cert.NotAfter;
                    if (notBefore > DateTime.Now || notAfter < DateTime.Now)
                    {
                        throw new SignatureException(ErrorCode.PARAM_INVALID_CERT, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_INVALID_CERT), "CadesSignature.testCertificates 1: Invalid certificate '" + cert.SubjectDN.ToString() + "'");
                    }
                }
            }
            catch (DSignerException) { throw; }
            catch (Exception ex) { throw new SignatureException(ErrorCode.PARAM_INVALID_CERT, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_INVALID_CERT), "CadesSignature.testCertificates 10: " + ex.ToString()); }
        }
        #endregion

        /// <summary>
        /// Used by createSignedData through ConvertAll to turn loaded certificates into ASN.1
        /// structures.
        /// </summary>
        private X509CertificateStructure getX509CertificateStructure(X509Certificate cert)
        {
            if (cert == null)
            {
                return null;
            }
            return cert.CertificateStructure;
        }

        /// <summary>
        /// Raw signature bytes used for time-stamping; null when no signature value is available.
        /// </summary>
        private byte[] getSignatureTimeStampOctetStream()
        {
            if (!string.IsNullOrWhiteSpace(signatureValue))
            {
                return Convert.FromBase64String(signatureValue);
            }
            return null;
        }

        /// <summary>
        /// Accepts a TSA token in four steps: parse the token info, validate the token, and require
        /// its message imprint to equal the digest of the current signature value under the token's
        /// own imprint algorithm. It then embeds the token into cadesSignature as a signature
        /// time-stamp. The digests are compared as base64 strings.
        /// </summary>
        private void addSignatureTimestamp(byte[] tsToken, byte[] tsCert)
        {
            try
            {
                string errorMessage = "";
                if (cadesSignature == null)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.addSignatureTimestamp 1: signature is null or empty");
                }

                tokenInfo = TspHelper.GetTimeStampTokenInfo(tsToken, tsCert, out errorMessage);
                if (tokenInfo == null)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.addSignatureTimestamp 2: " + errorMessage);
                }

                if (!TspHelper.ValidateTimeStampToken(tokenInfo.TsToken, out errorMessage))
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.addSignatureTimestamp 3: " + errorMessage);
                }

                string digestOctetStream = Convert.ToBase64String(DigestHelper.ComputeDigest(getSignatureTimeStampOctetStream(), tokenInfo.MessageImprintDigestAlg));
                string tsresMessageImprint = Convert.ToBase64String(tokenInfo.MessageImprint);
                if (digestOctetStream != tsresMessageImprint)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.addSignatureTimestamp 6: different hash value='" + digestOctetStream + "' != '" + tsresMessageImprint + "'.");
                }

                // The extended result is stored in its own field; the cadesSignature field is not
                // reassigned.
                cadesSignatureWithTimeStamp = CmsExtender.ExtendEPES2T(cadesSignature, tokenInfo.TsToken, out errorMessage);
                if (cadesSignatureWithTimeStamp == null)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.addSignatureTimestamp 7: " + errorMessage);
                }
            }
            catch (DSignerException) { throw; }
            catch (Exception ex) { throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.addSignatureTimestamp 10: " + ex.ToString()); }
        }
        #endregion
    }
}

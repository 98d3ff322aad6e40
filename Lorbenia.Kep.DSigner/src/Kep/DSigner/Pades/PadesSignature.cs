using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Pades.Utils;
using Lorbenia.Kep.DSigner.Pdf;
using Lorbenia.Kep.DSigner.Signers;
using Lorbenia.Kep.DSigner.Tsp;
using pdftron.Common;
using pdftron.Crypto;
using pdftron.PDF;
using pdftron.PDF.Annots;
using pdftron.PDF.PDFA;
using pdftron.SDF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace Lorbenia.Kep.DSigner.Pades
{
    public class PadesSignature
    {
        private const string pdfVersion1_3 = "%PDF-1.3";
        private const string pdfVersion1_4 = "%PDF-1.4";
        private string signaturePolicyIdentifier;
        private byte[] pdfData;
        private string pdfPassword;
        private PDFDoc pdfdoc;
        private SignatureAppearance sigAppearance = new SignatureAppearance();
        private byte[] padesSignature;
        private byte[] padesSignatureWithTimestamp;
        private string signatureValue;
        private string pdfSigningTimeValue;
        private DateTime signatureCreatedAt = DateTime.MinValue;
        private string sigFieldName;
        private String reason;
        private String location;
        private String contactInfo;
        private bool isInitialized;
        private bool isPdfLoaded;
        private CadesSignatureHandler cadesSigHandler;
        private TimeStampTokenInfo tokenInfo;

        public PadesSignature()
        {
            cadesSigHandler = new CadesSignatureHandler();
        }

        /// <summary>
        /// Sets signer
        /// </summary>
        /// <param name="signer">The signer</param>
        /// <exception cref="ArgumentException">If signer is not following strong signer interface (ISignerStrong)</exception>
        public void SetSigner(ISigner signer)
        {
            cadesSigHandler.SetSigner(signer);
        }

        /// <summary>
        /// Initializes pdf signing. This method must be called prior to a call of the method loadPdf.
        /// </summary>
        /// <exception cref="SignatureException">If the initialization fails.</exception>
        public void Initialize()
        {
            // clearVars runs before the isInitialized check, so every call drops the loaded PDF
            // and all results, even when PDFNet is already initialised.
            try
            {
                clearVars();

                // PDFNet is initialised only once per instance. The configuration is re-read on
                // every call.
                if (isInitialized)
                {
                    ConfigReader.Initialize();
                    return;
                }

                ConfigReader.Initialize();

                string errorMessage;
                if (!initPDFtron(out errorMessage))
                {
                    throw new Exception("Initialization failed: " + errorMessage);
                }

                isInitialized = true;
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.Initialize 1: " + e.ToString());
            }
        }

        /// <summary>
        /// Loads PDF for signing. This method must be called prior to a call of the methods sign and/or verify.
        /// </summary>
        /// <param name="pdfData">The PDF data</param>
        /// <param name="pdfPassword">The password to PDF if required.</param>
        /// <exception cref="SignatureException">If the loading fails.</exception>
        public void LoadPdf(byte[] pdfData, string pdfPassword)
        {
            try
            {
                if (!isInitialized)
                {
                    throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.LoadPdf 1: PadesSignature is not initialized or PDF document loaded.");
                }

                // Loading a new PDF resets appearance settings made for a previous document.
                // Reason, location and contact info are kept.
                sigAppearance = new SignatureAppearance();

                this.pdfData = pdfData;
                this.pdfPassword = pdfPassword;
                this.isPdfLoaded = false;

                if (this.pdfData == null)
                {
                    throw new SignatureException(ErrorCode.NOTHING_TO_SIGN, ErrorMessagesReader.GetErrorMessage(ErrorCode.NOTHING_TO_SIGN), "PadesSignature.LoadPdf 2: empty input parameter: pdfData");
                }

                pdfdoc = new PDFDoc(this.pdfData, this.pdfData.Length);
                // The password is applied only when it is non-empty. An encrypted PDF opened
                // without one fails later, when it is accessed.
                if (!string.IsNullOrEmpty(this.pdfPassword) && !pdfdoc.InitStdSecurityHandler(this.pdfPassword))
                {
                    throw new SignatureException(ErrorCode.INVALID_PASSWORD, ErrorMessagesReader.GetErrorMessage(ErrorCode.INVALID_PASSWORD), "PadesSignature.LoadPdf 3: InitStdSecurityHandler with password failed.");
                }

                isPdfLoaded = true;
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.LoadPdf 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Signs PDF: creates PAdES signature
        /// </summary>
        /// <param name="digestAlgName">The digest algorithm name. One of "SHA-1", "SHA-256", "SHA-384", SHA-512" or null. If null, the Algorithm URI from the signing certificate is used.</param>
        /// <param name="signaturePolicyIdentifier">Identity of the signature policy of OID form (e.g., "1.2.203.7064.1.1.2.0"), identity of the signature policy of URI form or null. If null, BES signature is computed.</param>
        /// <param name="certificates">The chain of certificates for signer verification. Only the first one - signer certificate - is used for signature for now.</param>
        /// <param name="certPathRestrictions">The chain of certificates for CA restriction. It is written to the signature.</param>
        /// <param name="reqLevel">Desired conformance level of resulting PDF.</param>
        /// <param name="convert">If true PDF is converted to the output level.</param>
        /// <exception cref="SignatureException">If the signing fails.</exception>
        public void Sign(string digestAlgName, string signaturePolicyIdentifier, List<byte[]> certificates, List<byte[]> certPathRestrictions, RequiredConformanceLevel reqLevel, bool convert)
        {
            int errorCode = 0;
            try
            {
                if (!isInitialized || !isPdfLoaded)
                {
                    throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.Sign 1: PadesSignature is not initialized or PDF document loaded.");
                }

                this.signaturePolicyIdentifier = signaturePolicyIdentifier;
                signatureValue = "";
                // Reset first, so a failed Sign never leaves values from an earlier call for the
                // timestamp step to use.
                signatureCreatedAt = DateTime.MinValue;

                string errorMessage;
                // Conversion can replace both pdfData and pdfdoc. It has to happen before the
                // signature field is created, because that field is created on pdfdoc.
                if (!convertPdf(reqLevel, convert, out errorCode, out errorMessage))
                {
                    throw new SignatureException(ErrorCode.PDFCONVERT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.PDFCONVERT_ERROR), "PadesSignature.Sign 2: " + errorMessage);
                }

                // Prepare signature field and add a custom signature appearance handler. This has
                // to happen prior to calling PDFDoc.Save() because the appearance content
                // stream and the signature dictionary have to be written at the same time.
                pdftron.PDF.DigitalSignatureField sigField = prepareDigitalSignatureField();
                sigField.SetDocumentPermissions(DigitalSignatureField.DocumentPermissions.e_annotating_formfilling_signing_allowed);
                // Must run before the save below. The handler computes the CAdES signature while
                // PDFNet writes the file, and it needs the digest, policy, certificates and
                // reserved extra space by then.
                cadesSigHandler.InitInputParameters(digestAlgName, signaturePolicyIdentifier, certificates, certPathRestrictions, ConfigReader.SignatureExtraSpace);

                // Add signature handler for the custom PAdES signature handler. We need to
                // keep the SignatureHandlerId  to later locate the signature handler for signing
                // the PDF file.
                SignatureHandlerId sigHandlerId = pdfdoc.AddSignatureHandler(cadesSigHandler);
                // Signing happens only inside the next Save call, so every change to the field
                // must be made before it.
                sigField.SignOnNextSaveWithCustomHandler(sigHandlerId);

                // Get signing time
                storeAndFixSigningTime(sigField.GetSDFObj(), out pdfSigningTimeValue, out signatureCreatedAt);

                // Set signature reason, location and author
                if (!string.IsNullOrWhiteSpace(location))
                {
                    sigField.SetLocation(location);
                }

                if (!string.IsNullOrWhiteSpace(reason))
                {
                    sigField.SetReason(reason);
                }

                if (!string.IsNullOrWhiteSpace(contactInfo))
                {
                    sigField.SetContactInfo(contactInfo);
                }

                // Save pdf file and obtain plain data of PAdES-BES signature
                try
                {
                    // Incremental save keeps the original bytes unchanged, so earlier signatures
                    // in the document stay valid. The returned buffer is the complete signed PDF.
                    padesSignature = pdfdoc.Save(SDFDoc.SaveOptions.e_incremental);
                }
                catch (Exception)
                {
                    // If the handler failed during the save, its own exception is rethrown. It
                    // carries a more specific cause than the PDFNet wrapper exception.
                    if (cadesSigHandler.SigException != null)
                        throw cadesSigHandler.SigException;
                    throw;
                }

                // Base64 of the octets to be timestamped. CreatePAdESSignatureWithTimestamp checks
                // the TSA token against these bytes.
                signatureValue = Convert.ToBase64String(cadesSigHandler.GetSignatureTimestampOctetStream());
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.Sign 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Gets PAdES signature
        /// </summary>
        public byte[] GetPAdESSignature()
        {
            return padesSignature;
        }

        /// <summary>
        /// Gets signature time
        /// </summary>
        /// <returns>Signature time in UTC</returns>
        public DateTime GetSigningTimeUtc()
        {
            return signatureCreatedAt;
        }

        /// <summary>
        /// Gets signer's identification
        /// </summary>
        public string GetSignerIdentification()
        {
            try
            {
                // Any failure, including Sign not having run, yields an empty string instead of an
                // exception.
                return cadesSigHandler.GetSignerIdentification();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Gets count of signatures in verified PDF document
        /// </summary>
        /// <returns>Count of signatures in verified PDF document</returns>
        public int GetSignatureCount()
        {
            try
            {
                if (!isInitialized || !isPdfLoaded)
                {
                    throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.GetSignatureCount 1: PadesSignature is not initialized or PDF document loaded.");
                }

                int signatureCount = 0;
                // Only fields that actually carry a cryptographic signature are counted. Empty
                // signature frames are not.
                if (pdfdoc.HasSignatures())
                {
                    DigitalSignatureFieldIterator itr = pdfdoc.GetDigitalSignatureFieldIterator();
                    while (itr.HasNext())
                    {
                        if (itr.Current().HasCryptographicSignature())
                        {
                            signatureCount++;
                        }

                        itr.Next();
                    }

                    return signatureCount;
                }

                return 0;
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.GetSignatureCount 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Gets list of signature frame names
        /// </summary>
        /// <returns>List of names of predefined signature frames with no signatures</returns>
        public List<string> GetSignatureFrames()
        {
            try
            {
                if (!isInitialized || !isPdfLoaded)
                {
                    throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.GetSignatureFrames 1: PadesSignature is not initialized or PDF document loaded.");
                }

                List<string> resultList = new List<string>();
                if (pdfdoc.HasSignatures())
                {
                    DigitalSignatureFieldIterator itr = pdfdoc.GetDigitalSignatureFieldIterator();
                    while (itr.HasNext())
                    {
                        // Only unsigned frames with a T name are listed. Signed fields and unnamed
                        // fields are skipped.
                        if (!itr.Current().HasCryptographicSignature())
                        {
                            string fieldName = getSignatureFrameName(itr.Current().GetSDFObj());
                            if (fieldName != null)
                            {
                                resultList.Add(fieldName);
                            }
                        }

                        itr.Next();
                    }

                    return resultList;
                }

                return resultList;
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.GetSignatureFrames 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Sets position and frame of signature appearance
        /// </summary>
        /// <param name="frameId">The frame id - null for no frame, "<!first!>" for first frame, or name of frame from PDF document</param>
        /// <exception cref="SignatureException">If the chosen frame is not in the PDF document</exception>
        public void SetSignatureAppearancePosition(string frameId)
        {
            try
            {
                if (!isInitialized || !isPdfLoaded)
                {
                    throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.SetSignatureAppearancePosition 1: PadesSignature is not initialized or PDF document loaded.");
                }

                List<string> signFrames = GetSignatureFrames();
                if (signFrames.Count > 0)
                {
                    // When the document has empty frames and none was named, the first empty frame
                    // is used. If the document has no frames, the id is ignored and a new field is
                    // created.
                    if (frameId == null)
                    {
                        frameId = "<!first!>";
                    }
                    else if (!signFrames.Contains(frameId))
                    {
                        throw new SignatureException(ErrorCode.PARAM_SIGAPPEARANCE_INVALID, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_SIGAPPEARANCE_INVALID), "The PDF document does not contain frame with ID: " + frameId);
                    }

                    sigAppearance.SetFrameId(frameId);
                }
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.SetSignatureAppearancePosition 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Sets position of signature appearance
        /// </summary>
        /// <param name="pageNumber">Page number</param>
        /// <param name="topLeftX">Rectangle x coordinate of top left vertex</param>
        /// <param name="topLeftY">Rectangle y coordinate of topleft vertex</param>
        /// <param name="bottomRightX">Rectangle x coordinate of bottom right vertex</param>
        /// <param name="bottomRightY">Rectangle y coordinate of bottom right vertex</param>
        /// <exception cref="SignatureException">If the chosen position is out of the PDF document</exception>
        public void SetSignatureAppearancePosition(int pageNumber, double topLeftX, double topLeftY, double bottomRightX, double bottomRightY)
        {
            try
            {
                if (!isInitialized || !isPdfLoaded)
                {
                    throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.SetSignatureAppearancePosition 1a: PadesSignature is not initialized or PDF document loaded.");
                }

                if (pageNumber > pdfdoc.GetPageCount() || pageNumber <= 0)
                {
                    throw new SignatureException(ErrorCode.PARAM_SIGAPPEARANCE_INVALID, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_SIGAPPEARANCE_INVALID), "Required pageNumber is out of range.");
                }

                Page page = pdfdoc.GetPage(pageNumber);
                // The rectangle must lie inside the page, with every coordinate between 0 and the
                // page width or height.
                if (page.GetPageWidth() < topLeftX || page.GetPageWidth() < bottomRightX || page.GetPageHeight() < topLeftY || page.GetPageHeight() < bottomRightY || topLeftX < 0 || topLeftY < 0 || bottomRightX < 0 || bottomRightY < 0)
                {
                    throw new SignatureException(ErrorCode.PARAM_SIGAPPEARANCE_INVALID, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_SIGAPPEARANCE_INVALID), "Signature field is out of the page.");
                }

                sigAppearance.SetPosition(pageNumber, topLeftX, topLeftY, bottomRightX, bottomRightY);
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.SetSignatureAppearancePosition 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Sets text of signature appearance
        /// </summary>
        /// <param name="text">Sets text of signature appearance</param>
        /// <exception cref="SignatureException">If the chosen field is not in the PDF document</exception>
        public void SetSignatureAppearanceText(string text)
        {
            try
            {
                if (!isInitialized || !isPdfLoaded)
                {
                    throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.SetSignatureAppearanceText 1: PadesSignature is not initialized or PDF document loaded.");
                }

                this.sigAppearance.Text = text;
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.SetSignatureAppearanceText 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Sets picture of signature appearance
        /// </summary>
        /// <param name="picture">PNG or JPEG picture of signature appearance</param>
        /// <exception cref="SignatureException">If the chosen field is not in the PDF document</exception>
        public void SetSignatureAppearancePicture(byte[] picture)
        {
            try
            {
                if (!isInitialized || !isPdfLoaded)
                {
                    throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.SetSignatureAppearancePicture 1: PadesSignature is not initialized or PDF document loaded.");
                }

                sigAppearance.Picture = picture;
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.SetSignatureAppearancePicture 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Sets reason for PAdES signature
        /// </summary>
        /// <param name="reason">Reason why PDF is signed</param>
        public void SetReason(string reason)
        {
            this.reason = reason;
        }

        /// <summary>
        /// Sets location for PAdES signature
        /// </summary>
        /// <param name="location">Location when PDF is signed</param>
        public void SetLocation(string location)
        {
            this.location = location;
        }

        /// <summary>
        /// Sets contact information for PAdES signature
        /// </summary>
        /// <param name="contactInfo">Contact information of signatory</param>
        public void SetContactInfo(string contactInfo)
        {
            this.contactInfo = contactInfo;
        }

        /// <summary>
        /// Gets ASN.1 encoded time stamp request for the signed PAdES signature.
        /// </summary>
        /// <param name="reqPolicy">Optional requested policy OID or null if not known.</param>
        /// <param name="digestAlgUri">Digest algorithm URI.</param>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
        {
            return cadesSigHandler.GetSignatureTimeStampRequest(reqPolicy, digestAlgUri);
        }

        /// <summary>
        /// Gets ASN.1 encoded time stamp request for the signed PAdES signature.
        /// </summary>
        /// <param name="reqPolicy">Optional requested policy OID or null if not known.</param>
        /// <param name="digestAlgUri">Digest algorithm URI.</param>
        /// <param name="nonce">The nonce that should be returned in the response.</param>
        /// <param name="certReq">If true, returns the TSA certificate in the response.</param>
        /// <param name="extensions">The extensions to add in the request.</param>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            return cadesSigHandler.GetSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
        }

        /// <summary>
        /// Gets ASN.1 encoded time stamp request for the signed PAdES signature.
        /// </summary>
        /// <param name="reqPolicy">Optional requested policy OID or null if not known.</param>
        /// <param name="digestAlgUri">Digest algorithm URI.</param>
        /// <param name="nonce">The nonce that should be returned in the response.</param>
        /// <param name="certReq">If true, returns the TSA certificate in the response.</param>
        /// <param name="extensions">The extensions to add in the request.</param>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions)
        {
            return cadesSigHandler.GetSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
        }

        /// <summary>
        /// Creates PAdES signature with timestamp
        /// </summary>
        /// <param name="tsToken">Timestamp token obtained from TSA server</param>
        /// <param name="tsCert">Timestamp certificate obtained from TSA server</param>
        public void CreatePAdESSignatureWithTimestamp(byte[] tsToken, byte[] tsCert)
        {
            try
            {
                if (!isInitialized || !isPdfLoaded)
                {
                    throw new SignatureException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "PadesSignature.CreatePAdESSignatureWithTimestamp 1: PadesSignature is not initialized or PDF document loaded.");
                }

                // Sign must have run successfully first. signatureValue holds the bytes the TSA
                // was asked to timestamp, and the imprint check below needs them.
                if (string.IsNullOrWhiteSpace(this.signatureValue))
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.CreatePAdESSignatureWithTimestamp 2: signatureValue is null or empty");
                }

                string errorMessage;
                this.tokenInfo = TspHelper.GetTimeStampTokenInfo(tsToken, tsCert, out errorMessage);
                if (this.tokenInfo == null)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.CreatePAdESSignatureWithTimestamp 3: GetTimeStampTokenInfo: " + errorMessage);
                }

                if (!TspHelper.ValidateTimeStampToken(tokenInfo.TsToken, out errorMessage))
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.CreatePAdESSignatureWithTimestamp 4: ValidateTimeStampToken: " + errorMessage);
                }

                // check messageImprint
                string computedMessageImprint = Convert.ToBase64String(DigestHelper.ComputeDigest(Convert.FromBase64String(this.signatureValue), tokenInfo.MessageImprintDigestAlg));
                string gotMessageImprint = Convert.ToBase64String(tokenInfo.MessageImprint);
                if (computedMessageImprint != gotMessageImprint)
                {
                    throw new SignatureException(ErrorCode.TS_PROCESSING_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR), "CadesSignature.CreatePAdESSignatureWithTimestamp 7: different hash value='" + computedMessageImprint + "' != '" + gotMessageImprint + "'.");
                }

                addTimestamp(tokenInfo.TsToken);
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.CreatePAdESSignatureWithTimestamp 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Builds the timestamped output from scratch: the document is reloaded from pdfData (the
        /// converted data when Sign converted it), not from the output of Sign. A second signature
        /// field is then prepared exactly as in Sign, and the stored CAdES SignedData is signed
        /// again together with the token. The visible appearance, field name and signing time
        /// therefore have to match the first pass.
        /// </summary>
        private void addTimestamp(byte[] tsToken)
        {
            // ****** INIT PDF ******
            pdfdoc = new PDFDoc(pdfData, pdfData.Length);
            if (!string.IsNullOrEmpty(pdfPassword) && !pdfdoc.InitStdSecurityHandler(pdfPassword))
            {
                throw new SignatureException(ErrorCode.INVALID_PASSWORD, ErrorMessagesReader.GetErrorMessage(ErrorCode.INVALID_PASSWORD), "PadesSignature.addTimestamp 3: InitStdSecurityHandler with password failed.");
            }

            // ****** INIT PDF ******

            // Prepare signature field and add a custom signature appearance handler. This has
            // to happen prior to calling PDFDoc.Save() because the appearance content
            // stream and the signature dictionary have to be written at the same time.
            DigitalSignatureField sigField = prepareDigitalSignatureField();
            sigField.SetDocumentPermissions(DigitalSignatureField.DocumentPermissions.e_annotating_formfilling_signing_allowed);

            // new signature handler for timestamp
            CadesSignatureHandlerWithTimestamp sigHandler = new CadesSignatureHandlerWithTimestamp(cadesSigHandler.GetSignedData(), tsToken);

            // Add signature handler for the custom PAdES signature handler. We need to
            // keep the SignatureHandlerId  to later locate the signature handler for signing the PDF file.
            SignatureHandlerId sigHandlerId = pdfdoc.AddSignatureHandler(sigHandler);
            sigField.SignOnNextSaveWithCustomHandler(sigHandlerId);

            pdftron.SDF.Obj sigFieldSdfObj = sigField.GetSDFObj();
            // The SubFilter has to be ETSI.CAdES.detached on this second save too. Otherwise the
            // signature dictionary written here would differ from the PAdES one produced by Sign.
            sigFieldSdfObj.FindObj("V").PutName("SubFilter", "ETSI.CAdES.detached");

            // Retrieve signing time
            sigFieldSdfObj.Erase("M");
            // Writes back the exact signing time string stored by Sign. The timestamped signature
            // then carries the same M value as the signature the token was requested for, instead
            // of a new time taken from this second save.
            sigFieldSdfObj.FindObj("V").PutString("M", pdfSigningTimeValue);

            // Set signature reason, location and author
            if (!string.IsNullOrWhiteSpace(location))
            {
                sigField.SetLocation(location);
            }

            if (!string.IsNullOrWhiteSpace(reason))
            {
                sigField.SetReason(reason);
            }

            if (!string.IsNullOrWhiteSpace(contactInfo))
            {
                sigField.SetContactInfo(contactInfo);
            }

            // Save pdf file and obtain plain data of PAdES-T signature
            padesSignatureWithTimestamp = pdfdoc.Save(SDFDoc.SaveOptions.e_incremental);
        }

        /// <summary>
        /// Gets PAdES signature with timestamp
        /// </summary>
        /// <returns>PAdES signature with timestamp</returns>
        public byte[] GetPAdESSignatureWithTimestamp()
        {
            return padesSignatureWithTimestamp;
        }

        /// <summary>
        /// Gets time stamp token (TS_RESP)
        /// </summary>
        public byte[] GetSignatureTimeStampToken()
        {
            if (this.tokenInfo == null)
                return null;
            return tokenInfo.TsToken;
        }

        /// <summary>
        /// Gets time stamp token (TS_RESP) encoded as Base64 string
        /// </summary>
        public string GetSignatureTimeStampTokenBase64()
        {
            try
            {
                if (this.tokenInfo == null)
                    return "";
                return Convert.ToBase64String(tokenInfo.TsToken);
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.GetSignatureTimeStampTokenBase64 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Gets time stamp token certificate encoded as Base64 string
        /// </summary>
        public string GetSignatureTimeStampCert()
        {
            try
            {
                // Returns an empty string when no token has been processed or it carried no
                // certificate.
                if (this.tokenInfo == null || this.tokenInfo.TsCertificate == null || this.tokenInfo.TsCertificate.Length == 0)
                    return "";
                return Convert.ToBase64String(tokenInfo.TsCertificate);
            }
            catch (Exception e)
            {
                throw new SignatureException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "PadesSignature.GetSignatureTimeStampCert 10: " + e.ToString());
            }
        }

        /// <summary>
        /// Gets time stamp generation time in UTC
        /// </summary>
        public DateTime GetSignatureTimeStampTimeUtc()
        {
            // DateTime.MinValue means no token has been processed.
            if (this.tokenInfo == null)
                return DateTime.MinValue;
            return tokenInfo.TsTime;
        }

        /// <summary>
        /// Gets TSA identification
        /// </summary>
        /// <returns></returns>
        public string GetTSAIdentification()
        {
            if (this.tokenInfo == null)
                return "";
            return tokenInfo.TsaIdentification;
        }

        /// <summary>
        /// Clears member variables
        /// </summary>
        private void clearVars()
        {
            signaturePolicyIdentifier = null;
            pdfData = null;
            pdfPassword = null;
            pdfdoc = null;

            sigAppearance = new SignatureAppearance();

            padesSignature = null;
            padesSignatureWithTimestamp = null;
            signatureValue = null;
            pdfSigningTimeValue = null;
            signatureCreatedAt = DateTime.MinValue;
            sigFieldName = null;

            reason = null;
            location = null;
            contactInfo = null;

            isPdfLoaded = false;
        }

        /// <summary>
        /// Initializes PDFTRon library
        /// </summary>
        private bool initPDFtron(out string errorMessage)
        {
            errorMessage = "";

            // Initialize PDFNet
            try
            {
                pdftron.PDFNet.Initialize(PdfHelper.GetLK());
            }
            catch (Exception e)
            {
                errorMessage = "DBulkSignerPades.initPDFtron 1: " + e.ToString();
                return false;
            }

            // Colour management has to be set after Initialize, so PDF/A conversion and validation
            // use LCMS.
            pdftron.PDFNet.SetColorManagement(pdftron.PDFNet.CMSType.e_lcms);

            return true;
        }

        /// <summary>
        /// Forces the PAdES SubFilter and normalises the M signing time on the signature
        /// dictionary. It returns the PDF date string, which addTimestamp reuses verbatim, and the
        /// same instant as a UTC DateTime.
        /// </summary>
        private void storeAndFixSigningTime(pdftron.SDF.Obj signatureFieldSdfObj, out string pdfSigningTimeValue, out DateTime signatureCreatedAt)
        {
            signatureFieldSdfObj.FindObj("V").PutName("SubFilter", "ETSI.CAdES.detached");
            pdftron.SDF.Obj pdfSigningTimeObj = signatureFieldSdfObj.FindObj("M");
            // With no M entry, the current UTC time is written in PDF date form, for example
            // "D:20240131120000+00'00'".
            if (pdfSigningTimeObj == null)
            {
                // set signing time in PDF format with UTC time
                pdfSigningTimeValue = "D:" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + "+00'00'";
                signatureFieldSdfObj.FindObj("V").PutString("M", pdfSigningTimeValue);
            }
            else
            {
                pdfSigningTimeValue = pdfSigningTimeObj.GetAsPDFText();
                signatureFieldSdfObj.Erase("M");
                // A trailing Z is rewritten as the explicit +00'00' offset, so the stored string
                // always uses the same offset form as the branch above.
                pdfSigningTimeValue = pdfSigningTimeValue.Replace("Z", "+00'00'");
                signatureFieldSdfObj.FindObj("V").PutString("M", pdfSigningTimeValue);
            }

            // The time is read back from V/M after rewriting, so the returned DateTime always
            // matches the string that will be saved.
            pdfSigningTimeObj = signatureFieldSdfObj.FindObj("V").FindObj("M");
            signatureCreatedAt = convertToDateTimeUtc(new pdftron.PDF.Date(pdfSigningTimeObj));
        }

        /// <summary>
        /// Converts a PDF date to UTC by applying its offset. For example, 10:00 with "+02'00'"
        /// becomes 08:00 UTC. With Z or an unrecognised sign character the offset is zero.
        /// </summary>
        private DateTime convertToDateTimeUtc(pdftron.PDF.Date dt)
        {
            char utSign = (char)dt.UT;
            TimeSpan delta = TimeSpan.Zero;
            switch (utSign)
            {
                case '+':
                    delta = new TimeSpan((int)dt.UT_hour, (int)dt.UT_minutes, 0);
                    break;
                case '-':
                    delta = -new TimeSpan((int)dt.UT_hour, (int)dt.UT_minutes, 0);
                    break;
                case 'Z':
                    break;
            }

            DateTimeOffset o = new DateTimeOffset((int)dt.year, (int)dt.month, (int)dt.day, (int)dt.hour, (int)dt.minute, (int)dt.second, delta);
            return o.UtcDateTime;
        }

        private static string getSignatureFrameName(pdftron.SDF.Obj sdfObj)
        {
            // Returns the field's T name, or null when the object or the entry is missing.
            pdftron.SDF.Obj nameObj = sdfObj?.FindObj("T");
            return nameObj?.GetAsPDFText();
        }

        private static Rect getSignatureFrameRect(pdftron.SDF.Obj sdfObj)
        {
            pdftron.SDF.Obj rectObj = sdfObj?.FindObj("Rect");
            return rectObj == null ? null : new Rect(rectObj);
        }

        /// <summary>
        /// Returns false with a message when the data does not conform to the requested PDF/A
        /// level. With convert set, the data is first converted and pdfdoc is reloaded from the
        /// result. The check always runs afterwards on the current pdfData. A level mapping to the
        /// default conformance value skips both steps.
        /// </summary>
        private bool convertPdf(RequiredConformanceLevel reqLevel, bool convert, out int errorCode, out string errorMessage)
        {
            try
            {
                errorCode = 0;
                errorMessage = string.Empty;
                // get PDFNet conformance level from reqLevel
                PDFACompliance.Conformance pdfFileLevel = PdfHelper.GetPdfNetConformanceLevel(reqLevel);

                // check whether the PDF conforms to PDF/A
                if (pdfFileLevel != default(PDFACompliance.Conformance))
                {
                    PDFACompliance pdfaComplianceMonitor = null;
                    if (convert)
                    {
                        pdfaComplianceMonitor =
                            new PDFACompliance(true, pdfData, pdfPassword, pdfFileLevel, null, 0, false);

                        // The converted bytes replace pdfData, so a later reload (in addTimestamp)
                        // starts from the converted document.
                        pdfData = pdfaComplianceMonitor.SaveAs(true);
                        pdfaComplianceMonitor.Dispose();
                        pdfdoc = new PDFDoc(pdfData, pdfData.Length);
                    }

                    // Validation runs even after conversion, so a conversion that does not reach
                    // the level is still reported as a failure.
                    pdfaComplianceMonitor =
                        new PDFACompliance(false, pdfData, pdfPassword, pdfFileLevel, null, 0, false);
                    int errCnt = pdfaComplianceMonitor.GetErrorCount();
                    if (errCnt != 0)
                    {
                        StringBuilder a = new StringBuilder();
                        a.Append("Invalid pdf data according to PdfACompliance level " + pdfFileLevel.ToString());
                        a.Append(Environment.NewLine);
                        for (int i = 0; i < errCnt; ++i)
                        {
                            PDFACompliance.ErrorCode errorCode1 = pdfaComplianceMonitor.GetError(i);
                            a.AppendFormat(" - e_PDFA{0}: {1}.", errorCode1, PDFACompliance.GetPDFAErrorMessage(errorCode1));
                            a.Append(Environment.NewLine);
                        }

                        errorMessage = "PdfMain.parsePdf 1: " + a.ToString();
                    }

                    pdfaComplianceMonitor.Dispose();
                    if (errCnt != 0)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported as code 504. Validation failures leave errorCode at 0
                // and set only the message.
                errorCode = 504;
                errorMessage = "PdfMain.parsePdf 20: " + e.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// A simple pdf signature verification without any dialogs with signature details; it would be better to use verifyAllAndPrint () if details are needed.
        /// </summary>
        private static bool verifySimple(byte[] pdfData, byte[] signingCertificate)
        {
            // Only checks signature structure against the given certificate. Digest, modification,
            // trust and online revocation checks are all turned off.
            using (PDFDoc doc = new PDFDoc(pdfData, pdfData.Length))
            {

                Console.WriteLine("==========");

                // create verification options - at least one trusted certificate must be provided
                VerificationOptions opts = new VerificationOptions(VerificationOptions.SignatureVerificationSecurityLevel.e_compatibility_and_archiving);
                opts.AddTrustedCertificate(signingCertificate);

                opts.EnableDigestVerification(false);
                opts.EnableModificationVerification(false);
                opts.EnableOnlineCRLRevocationChecking(false);
                opts.EnableOnlineOCSPRevocationChecking(false);
                opts.EnableOnlineRevocationChecking(false);
                opts.EnableTrustVerification(false);

                // verify all signed signature fields in the document using the options from above
                switch (doc.VerifySignedDigitalSignatures(opts))
                {
                    case PDFDoc.SignaturesVerificationStatus.e_unsigned:
                        Console.WriteLine("Document has no signed signature fields.");
                        return false;

                    case PDFDoc.SignaturesVerificationStatus.e_failure:
                        Console.WriteLine("Hard failure in verification on at least one signature.");
                        return false;

                    case PDFDoc.SignaturesVerificationStatus.e_untrusted:
                        Console.WriteLine("Could not verify trust for at least one signature.");
                        return false;

                    case PDFDoc.SignaturesVerificationStatus.e_unsupported:
                        Console.WriteLine("At least one signature contains unsupported features.");
                        return false;

                    case PDFDoc.SignaturesVerificationStatus.e_verified:
                        Console.WriteLine("All signed signatures in document verified.");
                        return true;

                    default:
                        throw new Exception("unrecognized document verification status");
                }
            }
        }

        /// <summary>
        /// A simple pdf signature verification with basic signature info
        /// </summary>
        private bool verifyAllAndPrint(byte[] pdfData, byte[] signingCertificate)
        {
            using (PDFDoc doc = new PDFDoc(pdfData, pdfData.Length))
            {
                // The CAdES handler is registered, so the custom signatures can be processed
                // during field verification.
                doc.AddSignatureHandler(cadesSigHandler);

                Console.WriteLine("==========");

                // create verification options - at least one trusted certificate must be provided

                VerificationOptions opts = new VerificationOptions(VerificationOptions.SignatureVerificationSecurityLevel.e_compatibility_and_archiving);
                opts.AddTrustedCertificate(signingCertificate);

                // iterate over the signatures in the document
                // log summary about each signature then log whether
                // the signature verified successfully, failed to verify, or failed to verify trust

                bool verificationResult = true;

                DigitalSignatureFieldIterator itr = doc.GetDigitalSignatureFieldIterator();
                while (itr.HasNext())
                {
                    DigitalSignatureField field = itr.Current();
                    VerificationResult result = field.Verify(opts);
                    if (result.GetVerificationStatus() == true)
                    {
                        Console.Write("Signature verified, ");
                    }
                    else
                    {
                        Console.Write("Signature verification failed, ");
                        verificationResult = false;
                    }

                    Console.WriteLine("objnum: {0}", field.GetSDFObj().GetObjNum());

                    switch (result.GetDigestAlgorithm())
                    {
                        case DigestAlgorithm.Type.e_SHA1:
                            Console.WriteLine("Digest algorithm: SHA-1");
                            break;
                        case DigestAlgorithm.Type.e_SHA256:
                            Console.WriteLine("Digest algorithm: SHA-256");
                            break;
                        case DigestAlgorithm.Type.e_SHA384:
                            Console.WriteLine("Digest algorithm: SHA-384");
                            break;
                        case DigestAlgorithm.Type.e_SHA512:
                            Console.WriteLine("Digest algorithm: SHA-512");
                            break;
                        case DigestAlgorithm.Type.e_RIPEMD160:
                            Console.WriteLine("Digest algorithm: RIPEMD-160");
                            break;
                        case DigestAlgorithm.Type.e_unknown_digest_algorithm:
                            Console.WriteLine("Digest algorithm: unknown");
                            break;
                        default:
                            throw new Exception("unrecognized digest algorithm");
                    }

                    Console.WriteLine("Detailed verification result: \n\t{0}\n\t{1}\n\t{2}\n\t{3}", result.GetDocumentStatusAsString(), result.GetDigestStatusAsString(), result.GetTrustStatusAsString(), result.GetPermissionsStatusAsString());

                    foreach (DisallowedChange change in result.GetDisallowedChanges())
                    {
                        Console.WriteLine("\tDisallowed change: {0}, objnum: {1}", change.GetTypeAsString(), change.GetObjNum());
                    }

                    // if there is a trust verification result, log the extra information returned by the trust verification
                    if (result.HasTrustVerificationResult())
                    {
                        TrustVerificationResult trust = result.GetTrustVerificationResult();
                        Console.WriteLine(trust.WasSuccessful() ? "Trust verified." : "Trust not verifiable.");
                        Console.WriteLine(trust.GetResultString());

                        long time = trust.GetTimeOfTrustVerification();
                        switch (trust.GetTimeOfTrustVerificationEnum())
                        {
                            case VerificationOptions.TimeMode.e_current:
                                Console.WriteLine("Trust verification attempted with respect to current time (as epoch time): {0}", time);
                                break;
                            case VerificationOptions.TimeMode.e_signing:
                                Console.WriteLine("Trust verification attempted with respect to signing time (as epoch time): {0}", time);
                                break;
                            case VerificationOptions.TimeMode.e_timestamp:
                                Console.WriteLine("Trust verification attempted with respect to secure embedded timestamp (as epoch time): {0}", time);
                                break;
                            default:
                                throw new Exception("unrecognized time enum value");
                        }

                        // print the certificate path used to build the trust chain
                        // the list starts with the signer's certificate and ends with a CA prior to the CA root

                        if (trust.GetCertPath().Length == 0)
                        {
                            Console.WriteLine("Could not print certificate path.");
                        }
                        else
                        {
                            Console.WriteLine("Certificate path:");
                            X509Certificate[] path = trust.GetCertPath();
                            for (int j = 0; j < path.Length; ++j)
                            {
                                Console.WriteLine("\tCertificate:");
                                X509Certificate cert = path[j];
                                Console.WriteLine("\t\tIssuer names:");
                                foreach (X501AttributeTypeAndValue attr in cert.GetIssuerField().GetAllAttributesAndValues())
                                {
                                    Console.WriteLine("\t\t\t" + attr.GetStringValue());
                                }

                                Console.WriteLine("\t\tSubject names:");
                                foreach (X501AttributeTypeAndValue attr in cert.GetSubjectField().GetAllAttributesAndValues())
                                {
                                    Console.WriteLine("\t\t\t" + attr.GetStringValue());
                                }

                                Console.WriteLine("\t\tExtensions:");
                                for (int k = 0; k < cert.GetExtensions().Length; ++k)
                                {
                                    Console.WriteLine("\t\t\t" + cert.GetExtensions()[k].ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("No detailed trust verification result available.");
                    }

                    string[] unsupported = result.GetUnsupportedFeatures();
                    if (unsupported.Length != 0)
                    {
                        Console.WriteLine("Unsupported features:");
                        for (int k = 0; k < unsupported.Length; ++k)
                        {
                            Console.WriteLine("\t" + unsupported[k]);
                        }
                    }

                    Console.WriteLine("==========");
                    itr.Next();
                }

                return verificationResult;
            }
        }

        /// <summary>
        /// Creates and prepares digital signature field
        /// </summary>
        /// <returns>Digital signature field</returns>
        private DigitalSignatureField prepareDigitalSignatureField()
        {
            // Reuses a predefined, still unsigned frame when one was chosen. Otherwise a new field
            // with a unique name is created, either with the requested rectangle or as an
            // invisible zero-size widget on page 1.
            DigitalSignatureField sigField = null;
            SignatureWidget widgetAnnot = null;
            Page page = null;

            if (sigAppearance.RequiredFrameId != null)
            {
                // Locate the predefined signature field
                if (sigAppearance.RequiredFrameId == "<!first!>")
                {
                    // Finds the first field without a cryptographic signature, which matches the
                    // frames listed by GetSignatureFrames.
                    sigField = findFirstDigitalSignatureField(out sigFieldName);
                }
                else
                {
                    sigFieldName = sigAppearance.RequiredFrameId;
                    sigField = findDigitalSignatureFieldByName(sigAppearance.RequiredFrameId);
                }

                if (sigField == null)
                {
                    throw new SignatureException(ErrorCode.PARAM_SIGAPPEARANCE_INVALID, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_SIGAPPEARANCE_INVALID), "Required RequiredFrameId='" + sigAppearance.RequiredFrameId + "' does not exist in the PDF document.");
                }

                widgetAnnot = new SignatureWidget(sigField.GetSDFObj());
            }
            else
            {
                sigFieldName = createSignatureName();
                sigField = pdfdoc.CreateDigitalSignatureField(sigFieldName);

                if (sigAppearance.IsFullyDefined())
                {
                    // Prepare a new signature widget to be placed in the given square shaped
                    // on the chosen page in the PDF.
                    if (sigAppearance.PageNumber > pdfdoc.GetPageCount() || sigAppearance.PageNumber <= 0)
                    {
                        throw new SignatureException(ErrorCode.PARAM_SIGAPPEARANCE_INVALID, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_SIGAPPEARANCE_INVALID), "Required pageNumber is out of range.");
                    }

                    page = pdfdoc.GetPage(sigAppearance.PageNumber);
                    // Only the upper bounds are checked here. Negative coordinates are rejected
                    // earlier, in SetSignatureAppearancePosition.
                    if (page.GetPageWidth() < sigAppearance.Rect.x1 || page.GetPageWidth() < sigAppearance.Rect.x2 || page.GetPageHeight() < sigAppearance.Rect.y1 || page.GetPageHeight() < sigAppearance.Rect.y2)
                    {
                        throw new SignatureException(ErrorCode.PARAM_SIGAPPEARANCE_INVALID, ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_SIGAPPEARANCE_INVALID), "Signature field is out of the page.");
                    }

                    widgetAnnot = SignatureWidget.Create(pdfdoc, sigAppearance.Rect, sigField);
                }
                else
                {
                    // Prepare a new signature widget of zero size to be added to the first page.
                    page = pdfdoc.GetPage(1);
                    // A zero-size rectangle gives an invisible signature. It still needs a widget
                    // on a page to be a valid signature field.
                    widgetAnnot = SignatureWidget.Create(pdfdoc, new Rect(0, 0, 0, 0), sigField);
                }
            }

            // The custom appearance is drawn only when page and rectangle were both set. Otherwise
            // a predefined frame keeps its existing appearance.
            if (sigAppearance.IsFullyDefined())
            {
                widgetAnnot.SetAppearance(
                    createCustomAppearance(pdfdoc,
                        widgetAnnot.GetRect().Width(),
                        widgetAnnot.GetRect().Height(),
                        sigAppearance.Text,
                        sigAppearance.Picture));
            }

            // Add the widget annotation to the page. The widget will inherit default
            // APPERANCE, F, and other properties from the signature field if
            // such properties are not set explicitly on the widget.
            if (sigAppearance.RequiredFrameId == null)
            {
                page.AnnotPushBack(widgetAnnot);
            }

            return sigField;
        }

        /// <summary>
        /// Creates a custom signature appearance directly in pdf
        /// </summary>
        /// <param name="doc">The pdf document</param>
        /// <param name="width">The recatngle width</param>
        /// <param name="height">The rectangle height</param>
        /// <param name="text">The text to be written here</param>
        /// <param name="picture">The picture to be written here</param>
        /// <returns>The signature appearance</returns>
        private static pdftron.SDF.Obj createCustomAppearance(PDFDoc doc, double width, double height, string text, byte[] picture)
        {
            const double textMargin = 6;
            const double fontMargin = 1;

            // Prepare font
            Font font = Font.Create(doc, pdftron.PDF.Font.StandardType1Font.e_helvetica, true);
            // Embeds a subset with these accented characters, so that text using them renders with
            // the standard Helvetica font.
            Font font2 = pdftron.PDF.Font.Create(doc, font, "áÁäčČďĎéíĺĽňŇóÓôöŕšŠťŤúÚüûůýžŽ");

            // Prepare graphical content of appearance stream
            ElementBuilder bld = new ElementBuilder();
            ElementWriter writer = new ElementWriter();

            writer.Begin(doc);

            // Add text to the appearance stream
            // Begin with white rectangle
            Element element = bld.CreateRect(0, 0, width, height);
            element.SetPathFill(true);
            element.SetPathStroke(false);

            element.GetGState().SetFillColorSpace(ColorSpace.CreateDeviceRGB());
            element.GetGState().SetFillColor(new ColorPt(1, 1, 1));
            writer.WriteElement(element);

            // compute image parameters according to particular text and picture
            double fontSize = 12;
            const double minFontSize = 6;
            double lineHeight = fontSize * 1.3;
            // The text starts to the right of the picture area. When the picture, scaled to the
            // full height, is narrower than its slot, the text moves left to sit next to the
            // actual image width. Example: a 100x50 image in a 200x60 box gives a scale of 1.2, so
            // the text starts at 120+6.
            double textLeft = picture == null ? textMargin : width / 2 + textMargin;
            if (picture != null)
            {
                Image image = Image.Create(doc, picture);
                double w = (String.IsNullOrWhiteSpace(text) ? width : width / 2) / image.GetImageWidth();
                double h = height / image.GetImageHeight();
                if (w >= h)
                {
                    textLeft = (height / image.GetImageHeight()) * image.GetImageWidth() + textMargin;
                }
            }

            if (!string.IsNullOrWhiteSpace(text))
            {
                // compute text font according to text
                var lines = text.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
                var n = 0;
                double maxLen = 0.0;
                for (int i = 0; i < lines.Length; i++)
                {
                    element = bld.CreateUnicodeTextRun(lines[i], font2, fontSize);
                    if (element.GetTextLength() > maxLen)
                    {
                        n = i;
                        maxLen = element.GetTextLength();
                    }
                }

                // The font shrinks one point at a time, down to 6, until the widest line fits.
                // Lines that are still too wide are then wrapped below.
                while (maxLen > width - textLeft && fontSize > minFontSize)
                {
                    fontSize--;
                    element = bld.CreateUnicodeTextRun(lines[n], font2, fontSize);
                    maxLen = element.GetTextLength();
                }

                // split long lines to fit width
                lineHeight = fontSize * 1.3;
                List<string> textLines = new List<string>();
                // Wrapping starts from the first input line. Later input lines are appended only
                // once the current line fits, or cannot be split, keeping their order.
                textLines.Add(lines[0]);
                int ndx = 0;
                for (int i = 0; i < textLines.Count; i++)
                {
                    element = bld.CreateUnicodeTextRun(textLines[i], font2, fontSize);
                    double len = element.GetTextLength();
                    if (len > width - textLeft)
                    {
                        // Searches backwards for ", " positions until the prefix fits. The comma
                        // stays on the upper line and the space is dropped.
                        int index = textLines[i].Length - 3;
                        while (len > width - textLeft && index >= 0)
                        {
                            index = textLines[i].LastIndexOf(", ", index);
                            if (index > 0)
                            {
                                string s0 = textLines[i].Substring(0, index + 1);
                                element = bld.CreateUnicodeTextRun(s0, font2, fontSize);
                                len = element.GetTextLength();
                            }
                        }

                        if (index > 0)
                        {
                            string s1 = textLines[i].Substring(0, index + 1);
                            string s2 = textLines[i].Substring(index + 2);
                            textLines[i] = s1;
                            if (!string.IsNullOrWhiteSpace(s2))
                            {
                                textLines.Add(s2);
                            }
                        }
                        else
                        {
                            // When no split makes the line fit, it is broken at the first ", "
                            // anyway. A line with no comma at all is left too wide.
                            int ind = textLines[i].IndexOf(", ");
                            if (ind > 0)
                            {
                                string s1 = textLines[i].Substring(0, ind + 1);
                                string s2 = textLines[i].Substring(ind + 2);
                                textLines[i] = s1;
                                if (!string.IsNullOrWhiteSpace(s2))
                                {
                                    textLines.Add(s2);
                                }
                            }
                            else if (++ndx < lines.Length)
                            {
                                textLines.Add(lines[ndx]);
                            }
                        }
                    }
                    else
                    {
                        if (++ndx < lines.Length)
                        {
                            textLines.Add(lines[ndx]);
                        }
                    }
                }

                lines = textLines.ToArray();

                // write text
                double top = height - fontMargin - fontSize;
                element = bld.CreateTextBegin(font2, fontSize);
                writer.WriteElement(element);
                foreach (string line in lines)
                {
                    element = bld.CreateUnicodeTextRun(line);
                    element.GetGState().SetFillColor(new ColorPt(0, 0, 0));
                    element.SetTextMatrix(1, 0, 0, 1, textLeft, top);
                    writer.WriteElement(element);
                    top -= lineHeight;
                    // Lines that would start below the bottom of the box are not drawn.
                    if (top < 0)
                    {
                        break;
                    }
                }

                writer.WriteElement(bld.CreateTextEnd());
            }

            // Add picture to the appearance stream
            if (picture != null)
            {
                Image image = Image.Create(doc, picture);

                double maxWidth = string.IsNullOrWhiteSpace(text) ? width : width / 2;
                double wMult = maxWidth / image.GetImageWidth();
                double hMult = height / image.GetImageHeight();

                double imageWidth;
                double imageHeight;
                double left;
                double top;
                // The scale is set by whichever side is tighter. When width limits, the image is
                // centred vertically; otherwise it fills the full height from the left edge.
                if (wMult < hMult)
                {
                    imageWidth = maxWidth;
                    imageHeight = (maxWidth / image.GetImageWidth()) * image.GetImageHeight();
                    left = 0;
                    top = (height - imageHeight) / 2;
                }
                else
                {
                    imageWidth = (height / image.GetImageHeight()) * image.GetImageWidth();
                    imageHeight = height;
                    left = 0;
                    top = 0;
                }

                element = bld.CreateImage(image, left, top, imageWidth, imageHeight);
                writer.WriteElement(element);
            }

            // Finish writing graphical content of the appearance stream.
            // Resulting XObject is our custom signature appearance.
            pdftron.SDF.Obj appearance = writer.End();

            // Set size of the XObject (interpreted as page-coordinate system rectangle).
            appearance.PutRect("BBox", 0, 0, width, height);

            return appearance;
        }

        /// <summary>
        /// Creates name for new signature frame
        /// </summary>
        /// <returns>New name for a signature frame</returns>
        private string createSignatureName()
        {
            if (pdfdoc.HasSignatures())
            {
                int sigFields = 0;
                List<string> fieldList = new List<string>();
                DigitalSignatureFieldIterator itr = pdfdoc.GetDigitalSignatureFieldIterator();
                while (itr.HasNext())
                {
                    string fieldName = getSignatureFrameName(itr.Current().GetSDFObj());
                    fieldList.Add(fieldName);
                    ++sigFields;
                    itr.Next();
                }

                string sigFieldName = "Signature" + (++sigFields);
                while (fieldList.Contains(sigFieldName))
                {
                    sigFieldName = "Signature" + (++sigFields);
                }

                return sigFieldName;
            }

            return "Signature1";
        }

        /// <summary>
        /// Finds signature frame by its name
        /// </summary>
        /// <param name="fieldName">Name of searched frame</param>
        /// <returns>Found signature frame or null</returns>
        private DigitalSignatureField findDigitalSignatureFieldByName(string fieldName)
        {
            DigitalSignatureFieldIterator itr = pdfdoc.GetDigitalSignatureFieldIterator();
            while (itr.HasNext())
            {
                // Compares against the required frame id in sigAppearance, not the fieldName
                // parameter. Callers pass the same value.
                if (getSignatureFrameName(itr.Current().GetSDFObj()) == sigAppearance.RequiredFrameId)
                {
                    return itr.Current();
                }

                itr.Next();
            }

            return null;
        }

        /// <summary>
        /// Finds first signature frame
        /// </summary>
        /// <param name="sigFieldName">Returns name of the frame</param>
        /// <returns>The signature frame of null</returns>
        private DigitalSignatureField findFirstDigitalSignatureField(out string sigFieldName)
        {
            DigitalSignatureFieldIterator itr = pdfdoc.GetDigitalSignatureFieldIterator();
            while (itr.HasNext())
            {
                if (!itr.Current().HasCryptographicSignature())
                {
                    sigFieldName = getSignatureFrameName(itr.Current().GetSDFObj());
                    return itr.Current();
                }

                itr.Next();
            }

            sigFieldName = null;
            return null;
        }

        /// <summary>
        /// Loggs sign process
        /// </summary>
        /// <param name="errorCode">Error code of process</param>
        private void logSign(int errorCode)
        {
            string res = Environment.NewLine;
            if (errorCode == 0)
            {
                res = "Result: sign document OK" + Environment.NewLine;
            }
            else
            {
                res = "Result: sign document ERROR" + Environment.NewLine;
            }

            if (signatureValue.CompareTo("") != 0)
            {
                res = res + "Signature value: " + signatureValue + Environment.NewLine;
            }

            if (signatureCreatedAt != DateTime.MinValue)
            {
                res = res + "Signature created at: " + signatureCreatedAt.ToString() + Environment.NewLine;
            }

            // A non-empty policy identifier makes the signature EPES; without one it is BES.
            res = res + "Signature type: " + (string.IsNullOrWhiteSpace(signaturePolicyIdentifier) ? "PAdES-BES" : "PAdES-EPES") + Environment.NewLine;
            if (!string.IsNullOrWhiteSpace(this.signaturePolicyIdentifier))
            {
                res = res + "Signature policy: " + this.signaturePolicyIdentifier + Environment.NewLine;
            }
        }
    }
}

/*
 * Parses a DER-encoded CMS SignedData structure once in the constructor and then answers queries
 * about it: signer attributes, embedded certificates and CRLs, signature and archive timestamp
 * tokens, the signer's own certificate, content hints and a CAdES level. Most public queries first
 * test isInitialized, then pick a signer by zero-based position through retrieveCurrentSignerInfo.
 * They turn any exception into a sentinel return (null, -1, false, an empty string or Unknown) and
 * store the exception text in errorMessage, which ErrorMessage exposes. A timestamp's signing
 * certificate is found by parsing the token with a second CAdESParser and asking that parser for
 * signer 0. Matches against hash references recompute digests through getHashProvider and compare
 * the results as Base64 strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Asn1.Nist;
using Lorbenia.Beldebex.BCCrypto.Asn1.TeleTrust;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ess;
using Lorbenia.Beldebex.BCCrypto.Asn1.Esf;
using Lorbenia.Beldebex.BCCrypto.Asn1.Oiw;
using Lorbenia.Beldebex.BCCrypto.Crypto.Digests;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Operators;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.BCCrypto.Utilities.Collections;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ocsp;

namespace Lorbenia.Beldebex.AsicFactory.Utils
{
    /// <summary>
    /// The CAdES validator.
    /// </summary>
    internal class CAdESParser : ICloneable
    {
        #region Enums
        /// <summary>
        /// Logs modes.
        /// </summary>
        private enum LogType
        {
            Message,
            Warning,
            Error,
            Test
        }

        /// <summary>
        /// Levels assigned by getSignatureType; Unknown is never assigned by the classifier itself
        /// and appears only when GetSignatureType catches a failure.
        /// </summary>
        public enum CadesBeldebexType
        {
            Unknown,
            CAdES_BES,
            CAdES_EPES,
            CAdES_T,
            /// <summary>
            /// Chosen when either archive timestamp attribute type is present, regardless of which
            /// other attributes exist.
            /// </summary>
            CAdES_A
        }

        #endregion

        #region Attributes

        /// <summary>
        /// CmsSignedData.
        /// </summary>
        private CmsSignedData signedData;

        /// <summary>
        /// Properly constructed CAdESValidator?
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// The last error message.
        /// </summary>
        private string errorMessage;
        /// <summary>
        /// Holds the text of the last failure, prefixed with the class and method name and followed
        /// by the full exception string. Successful calls leave it unchanged, so it can still
        /// describe an earlier failure; check the return value first.
        /// </summary>
        public string ErrorMessage { get { return errorMessage; } }

        #region CAdES-A
        /// <summary>
        /// Dotted attribute type OID for the archive timestamp v3 attribute.
        /// GetArchiveTimeStampCount, getArchiveTimeStampToken and getSignatureType each build a new
        /// DerObjectIdentifier from it and check it alongside the library's
        /// EsfAttributes.ArchiveTimestampV2.
        /// </summary>
        private readonly string idAaEtsArchiveTimeStampV3 = "0.4.0.1733.2.4";
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Creates an initialized validator with SignedData structure from the given input stream.
        /// </summary>
        /// <param name="cms">the DER encoded content</param>
        public CAdESParser(byte[] cms)
        {
            // No exception escapes the constructor: null input, malformed DER or an unparsable
            // SignedData all land in the catch, which records the text and leaves isInitialized
            // false. Callers must therefore check IsInitialized after construction.
            try
            {
                if (cms == null)
                {
                    throw new Exception("missing input signed document");
                }

                // The bytes are parsed here only to read the outer content type; the SignedData
                // branch below parses them a second time to build CmsSignedData.
                BCCrypto.Asn1.Cms.ContentInfo ci = CmsUtilities.ReadContentInfo(cms);
                // Only a SignedData content type fills signedData. Any other content type still
                // reaches the next line, so the parser reports itself initialized with signedData
                // null, and later queries then fail inside their own try blocks.
                if (ci.ContentType.Id == PkcsObjectIdentifiers.SignedData.Id)
                {
                    signedData = new CmsSignedData(CmsUtilities.ReadContentInfo(cms));
                }

                // Reached only when no exception was thrown above, so a false isInitialized always
                // comes with errorMessage set.
                isInitialized = true;

            }
            catch (Exception e)
            {
                // e.ToString() includes the exception type, message and stack trace, so this text
                // can run long.
                errorMessage = "CAdESParser.CAdESParser: " + e.ToString();
                isInitialized = false;
            }
        }
        #endregion

        /// <summary>
        /// Is valid CAdESValidator initialized?
        /// </summary>
        /// <returns>true if this validator is properly initialized (input stream contains valid SignedData structure), false otherwise</returns>
        public bool IsInitialized()
        {
            return isInitialized;
        }

        /// <summary>
        /// Overrides Object.Clone().
        /// </summary>
        /// <returns>new CAdESValidator structure</returns>
        object ICloneable.Clone()
        {
            // MemberwiseClone makes a shallow copy: the clone shares the same CmsSignedData object
            // and copies isInitialized and errorMessage as they are at the moment of cloning.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Gets the number of SignerInfos.
        /// </summary>
        /// <returns>the length of the current SignerInformationStore, -1 in case of failure</returns>
        public long GetSignerInfoCount()
        {
            // -1 is the failure sentinel; a successful call returns zero or more.
            long result = -1;

            try
            {
                if (!isInitialized)
                {
                    throw new Exception("not initialized");
                }

                // This count is the bound every signer index n is checked against; valid positions
                // run from 0 to Count - 1.
                result = signedData.GetSignerInfos().Count;
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSignerInfoCount: " + e.ToString();
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Gets a SignedData structure parameter.
        /// </summary>
        /// <param name="version">version</param>
        /// <param name="hashAlgorithmOid">hashAlgorithmOID</param>
        /// <param name="contentType">contentType of the document</param>
        /// <param name="encapsulatedContentType">contentType of the eContent</param>
        public void GetSignedDataInfoParameters(out int? version, out String hashAlgorithmOid, out String contentType, out string encapsulatedContentType)
        {
            // This query does not test isInitialized. A null signedData throws inside the try
            // instead, and every out value then becomes null.
            try
            {
                // The digest algorithm set is read from the raw SignedData, and only its first
                // entry is reported. An empty set makes the index throw, so all outputs become
                // null.
                Asn1Set asn1setDigalgs = BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).DigestAlgorithms;
                DerObjectIdentifier hOid = AlgorithmIdentifier.GetInstance(asn1setDigalgs.ToArray()[0]).Algorithm;

                // return parameters
                version = signedData.Version;
                hashAlgorithmOid = hOid.Id;
                // contentType is the type of the outer ContentInfo, while encapsulatedContentType
                // on the next line is the type held in EncapContentInfo, that is, the type of the
                // signed payload.
                contentType = signedData.ContentInfo.ContentType.Id;
                encapsulatedContentType = BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).EncapContentInfo.ContentType.Id;
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSignedDataInfoParameters: " + e.ToString();

                version = null;
                hashAlgorithmOid = null;
                contentType = null;
                encapsulatedContentType = null;
            }
        }

        /// <summary>
        /// Gets a SigerInfo parameter.
        /// </summary>
        /// <param name="n">SignerInfo index</param>
        /// <param name="version"></param>
        /// <param name="hashAlgorithmOid"></param>
        /// <param name="signatureAlgOid"></param>
        /// <param name="signingTime"></param>
        /// <param name="messageDigestB64"></param>
        /// <param name="signaturePolicyOid"></param>
        /// <param name="sigPolicyHashAlgorithm"></param>
        /// <param name="sigPolicyHashValue"></param>
        /// <param name="contentType"></param>
        /// <param name="signatureValueB64"></param>
        public void GetSignerInfoParameters(long n, out int version, out String hashAlgorithmOid, out String signatureAlgOid, out DateTime? signingTime,
            out String messageDigestB64, out String signaturePolicyOid, out string sigPolicyHashAlgorithm, out string sigPolicyHashValue,
            out String contentType, out String signatureValueB64)
        {
            // The whole extraction shares one try. If the signing-time, message-digest or
            // content-type signed attribute is missing, the indexer yields null and the
            // dereference throws; all outputs then fall back to -1 or null, even those already
            // read.
            try
            {
                SignerInformation currentSignerInfo;

                // Throws when n is at or past the signer count, which sends control to the catch
                // below.
                retrieveCurrentSignerInfo(n, out currentSignerInfo);

                version = currentSignerInfo.Version;
                hashAlgorithmOid = currentSignerInfo.DigestAlgOid;
                signatureAlgOid = currentSignerInfo.EncryptionAlgOid;
                // The signing time is decoded as UTCTime and converted with ToDateTime.
                signingTime = Asn1UtcTime.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime].AttrValues[0]).ToDateTime();
                // The message-digest attribute's octets are returned Base64-encoded.
                messageDigestB64 = Convert.ToBase64String(Asn1OctetString.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtMessageDigest].AttrValues[0]).GetOctets());
                // A false return covers both an absent policy attribute and one that failed to
                // decode. In either case, the three policy outputs get the fixed text below rather
                // than empty strings.
                if (!getSignaturePolicyID(currentSignerInfo, out signaturePolicyOid, out sigPolicyHashAlgorithm, out sigPolicyHashValue))
                {
                    signaturePolicyOid = "Neuvedené";
                    sigPolicyHashAlgorithm = "Neuvedené";
                    sigPolicyHashValue = "Neuvedené";
                }
                // The content-type signed attribute is returned as dotted OID text.
                contentType = DerObjectIdentifier.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtContentType].AttrValues[0]).Id;
                // GetSignature yields the raw signature value bytes of this SignerInfo.
                signatureValueB64 = Convert.ToBase64String(currentSignerInfo.GetSignature());
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSignerInfoParameters: " + e.ToString();

                // version is a non-nullable int, so -1 serves as its failure marker while the
                // other outputs become null.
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
        /// Gets a certificate listed in signing-certificate attribute of CAdES sig.
        /// </summary>
        /// <param name="n">SignerInfo index</param>
        /// <returns></returns>
        public byte[] GetSigningCertificate(long n)
        {           
            // The signing-certificate attribute of signer n decides which embedded certificate is
            // returned. The result is that certificate's DER encoding, or null with errorMessage
            // set when the index is bad or no embedded certificate matches.
            try
            {
                if (!isInitialized)
                {
                    throw new Exception("not initialized");
                }

                SignerInformation currentSignerInfo;
                X509Certificate sigCert;

                retrieveCurrentSignerInfo(n, out currentSignerInfo);
                // Throws when no certificate in this SignedData matches entry 0 of the signer's
                // signing-certificate attribute.
                getSigningCertificate(currentSignerInfo, out sigCert);
                return sigCert.GetEncoded();
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSigningCertificate: " + e.ToString();
                return null;
            }
        }

        /// <summary>
        /// Gets a list of certificates from the current CAdES sig.
        /// </summary>
        /// <returns></returns>
        public List<byte[]> GetCertificates()
        {
            // Returns the DER encodings of every certificate in the SignedData certificate set.
            // The list is empty when there are none and null only on failure.
            List<byte[]> certificates = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                certificates = getCertificates();
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetCertificates: " + e.ToString();
                certificates = null;
            }

            return certificates;      
        }

        /// <summary>
        /// Gets a list revocation info from the current CAdES sig.
        /// </summary>
        /// <returns></returns>
        public List<byte[]> GetCrls()
        {
            // Returns the DER encodings of every CRL in the SignedData, empty when there are none
            // and null only on failure.
            List<byte[]> crls = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                crls = getCrls();
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetCrls: " + e.ToString();
                crls = null;
            }

            return crls;
        }

        /// <summary>
        /// Gets a list of certificates from the current CAdES sig.
        /// </summary>
        /// <returns></returns>
        private List<byte[]> getCertificates()
        {
            // EnumerateMatches(null) applies no selector, so every stored certificate is yielded.
            IStore<X509Certificate> certs = signedData.GetCertificates();
            List<byte[]> result = new List<byte[]>();

            foreach (X509Certificate cert in certs.EnumerateMatches(null))
            {
                result.Add(cert.GetEncoded());
            }

            return result;
        }

        /// <summary>
        /// Gets a list revocation info from the current CAdES sig.
        /// </summary>
        /// <returns></returns>
        private List<byte[]> getCrls()
        {
            IStore<X509Crl> crls = signedData.GetCrls();
            List<byte[]> result = new List<byte[]>();

            // Each X509Crl is added as its own DER encoding.
            foreach (X509Crl cert in crls.EnumerateMatches(null))
            {
                result.Add(cert.GetEncoded());
            }

            return result;
        }

        /// <summary>
        ///  If there is a certificate-path restriction, then the relevant certificates will be returned.
        /// </summary>
        /// <param name="n"></param>
        /// <param name="allowedCerts"></param>
        private void getCertPathRestriction(long n, out List<OtherCertID> allowedCerts)
        {
            // Collects the ESS certificate IDs after entry 0, which is the entry
            // getSigningCertificate matches as the signer's certificate. The list stays empty when
            // neither signing-certificate attribute exists or the attribute holds a single entry.
            // When both v1 and v2 are present, only v1 is read.
            allowedCerts = new List<OtherCertID>();
            SignerInformation currentSignerInfo = null;

            // Being private with no try, any out-of-range n exception passes straight to the
            // caller.
            retrieveCurrentSignerInfo(n, out currentSignerInfo);

            // look for signing-certificate attribute
            if (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate] != null)
            {
                // An ESS v1 ID carries only a hash, so the OtherHash is built from the bare hash
                // bytes with no algorithm identifier.
                SigningCertificate sigCertAttr = SigningCertificate.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate].AttrValues[0].ToAsn1Object());
                if (sigCertAttr.GetCerts().Length > 1)
                {
                    // Starts at 1 to skip the signer's own entry; for example, three ESS entries
                    // yield two OtherCertIDs.
                    for (int i = 1; i < sigCertAttr.GetCerts().Length; i++)
                    {
                        allowedCerts.Add(new OtherCertID(new OtherHash(sigCertAttr.GetCerts()[i].GetCertHash()), sigCertAttr.GetCerts()[i].IssuerSerial));
                    }
                }
            }
            // look for signing-certificate-v2 attribute
            else if (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2] != null)
            {
                // An ESS v2 ID carries its own hash algorithm, so OtherHashAlgAndValue keeps that
                // algorithm next to the hash.
                SigningCertificateV2 sigCertAttr = SigningCertificateV2.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2].AttrValues[0].ToAsn1Object());
                if (sigCertAttr.GetCerts().Length > 1)
                {
                    for (int i = 1; i < sigCertAttr.GetCerts().Length; i++)
                    {
                        allowedCerts.Add(new OtherCertID(new OtherHash(
                            new OtherHashAlgAndValue(sigCertAttr.GetCerts()[i].HashAlgorithm, sigCertAttr.GetCerts()[i].GetCertHash())), sigCertAttr.GetCerts()[i].IssuerSerial));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number of signature timestamps attached to the current SignerInformation.
        /// </summary>
        /// <param name="n">index of SignerInformation</param>
        /// <returns>the number of signature timestamps attached to the given SignerInformation, -1 in case of failure</returns>
        public long GetSignatureTimeStampCount(long n)
        {
            // Counts the signer's unsigned attributes of the signature-timestamp type. Each
            // attribute counts once, however many values it holds.
            long result = -1;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                SignerInformation currentSignerInfo;

                // A signer with no unsigned attributes yields -1 rather than 0, because the next
                // step dereferences the unsigned attribute table.
                retrieveCurrentSignerInfo(n, out currentSignerInfo);

                // get signature timestamps
                return currentSignerInfo.UnsignedAttributes.GetAll(PkcsObjectIdentifiers.IdAASignatureTimeStampToken).Count;
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSignatureTimeStampCount: " + e.ToString();
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Gets a signature timestamp token.
        /// </summary>
        /// <param name="ts">timestamp index</param>
        /// <param name="n">SignerInfo index</param>
        /// <returns>byte array containing the requested timestamp token, null in case of failure</returns>
        public byte[] GetSignatureTimeStampToken(long ts, long n)
        {
            // ts is a zero-based index among the signer's signature-timestamp attributes. The
            // returned bytes are the DER of that attribute's first value, which holds the
            // timestamp token.
            byte[] result = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                // get signature timestamp token
                getSignatureTimeStampToken(ts, n, out result);
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSignatureTimeStampToken: " + e.ToString();
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Gets signature timestamp. If signature does not contain a timestamp with the specified index (out of range),
        /// an exception is thrown.
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="n"></param>
        /// <param name="tsToken"></param>
        private void getSignatureTimeStampToken(long ts, long n, out byte[] tsToken)
        {
            SignerInformation currentSignerInfo;

            retrieveCurrentSignerInfo(n, out currentSignerInfo);

            // Assigned before any check so the out parameter is defined even when an exception
            // leaves the method.
            tsToken = null;

            // ts must be below the number of timestamp attributes; for example, with two
            // attributes, ts 0 and 1 pass and ts 2 throws. A signer with no unsigned attributes
            // throws the same message.
            if (currentSignerInfo.UnsignedAttributes == null || currentSignerInfo.UnsignedAttributes.GetAll(PkcsObjectIdentifiers.IdAASignatureTimeStampToken).Count <= ts)
                throw new Exception("timestamp not found");

            // GetAll returns a vector of Asn1Encodable, so the element is cast through object to
            // Attribute; the int cast narrows the long index.
            BCCrypto.Asn1.Cms.Attribute timeStampAttr = (BCCrypto.Asn1.Cms.Attribute)(object)currentSignerInfo.UnsignedAttributes.GetAll(PkcsObjectIdentifiers.IdAASignatureTimeStampToken)[(int)ts];

            // Only AttrValues[0] is used; any further values in the same attribute are ignored.
            tsToken = timeStampAttr.AttrValues[0].GetEncoded();
        }

        /// <summary>
        /// If the signing-certificate is available in timestamp then it will be returned.
        /// </summary>
        /// <param name="ts">timestamp index</param>
        /// <param name="n">SignerInfo index</param>
        /// <returns>byte array containing the signing certificate, null in case of failure</returns>
        public byte[] GetSignatureTimeStampSigningCertificate(long ts, long n)
        {
            // The timestamp token is itself a CMS SignedData, so a nested parser reads it. That
            // parser's signer 0 and its signing-certificate attribute select the returned
            // certificate from the token's own certificate set.
            byte[] result = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                byte[] tsToken;
                // get signature timestamp token
                getSignatureTimeStampToken(ts, n, out tsToken);

                // get signing certificate
                CAdESParser validator = new CAdESParser(tsToken);
                if (!validator.IsInitialized())
                    throw new Exception("invalid timestamp");

                result = validator.GetSigningCertificate(0);
                // A null result means the nested lookup failed, so its ErrorMessage is rethrown
                // and ends up inside this parser's errorMessage.
                if (result == null)
                    throw new Exception(validator.ErrorMessage);
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSignatureTimeStampSigningCertificate: " + e.ToString();
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns the number of archive timestamps attached to the current SignerInformation.
        /// </summary>
        /// <param name="n">index of SignerInformation</param>
        /// <returns>the number of archive timestamps attached to the given SignerInformation, -1 in case of failure</returns>
        public long GetArchiveTimeStampCount(long n)
        {
            // Adds the counts of both archive timestamp types, v2 from EsfAttributes and v3 from
            // idAaEtsArchiveTimeStampV3. The ats index accepted by GetArchiveTimeStampToken ranges
            // over this combined count.
            long result = -1;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                SignerInformation currentSignerInfo;

                retrieveCurrentSignerInfo(n, out currentSignerInfo);

                // get archive timestamps
                return currentSignerInfo.UnsignedAttributes.GetAll(EsfAttributes.ArchiveTimestampV2).Count
                    + currentSignerInfo.UnsignedAttributes.GetAll(new DerObjectIdentifier(idAaEtsArchiveTimeStampV3)).Count;
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetArchiveTimeStampCount: " + e.ToString();
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Gets an archive timestamp token.
        /// </summary>
        /// <param name="ats">timestamp index</param>
        /// <param name="n">SignerInfo index</param>
        /// <param name="tsOid">timestamp OID is passed as a reference</param>
        /// <returns>byte array containing the requested timestamp token, null in case of failure</returns>
        public byte[] GetArchiveTimeStampToken(long ats, long n, out string tsOid)
        {
            // tsOid starts empty so the out parameter is assigned even when the call fails. On
            // success, it reports which archive timestamp type was found, letting the caller tell
            // v2 from v3.
            byte[] result = null;
            tsOid = "";

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                // get archive timestamp token
                result = getArchiveTimeStampToken(ats, n, out tsOid);
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetArchiveTimeStampToken: " + e.ToString();
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Gets archive timestamp token.
        /// </summary>
        /// <param name="ats">timestamp index</param>
        /// <param name="n">SignerInfo index</param>
        /// <param name="tsOid"></param>
        private byte[] getArchiveTimeStampToken(long ats, long n, out string tsOid)
        {
            // Kept empty unless a matching archive timestamp is found below.
            tsOid = "";
            SignerInformation currentSignerInfo;
            retrieveCurrentSignerInfo(n, out currentSignerInfo);

            // A signer with no unsigned attributes fails early with the same message as an index
            // miss.
            if (currentSignerInfo.UnsignedAttributes == null)
                throw new Exception("timestamp not found");

            // index counts only archive timestamp attributes, in encoded order, whatever other
            // attributes lie between them. Example: for unsigned attributes [v2,
            // signatureTimeStamp, v3] and ats 1, the v2 entry moves index to 1, the signature
            // timestamp is skipped and the v3 entry matches.
            long index = 0;
            BCCrypto.Asn1.Cms.Attribute timeStampAttr = null;

            // Search for a correct ETSI archive timestamp
            foreach (Asn1Encodable testAttr in currentSignerInfo.ToSignerInfo().UnauthenticatedAttributes)
            {
                // The raw SignerInfo unauthenticated attributes are walked instead of the
                // attribute table, so v2 and v3 entries form one sequence in their encoded order.
                BCCrypto.Asn1.Cms.Attribute archiveTimeStampAttr = BCCrypto.Asn1.Cms.Attribute.GetInstance(testAttr);
                // A new DerObjectIdentifier is built for each attribute; Equals compares OID
                // values.
                if (archiveTimeStampAttr.AttrType.Equals(EsfAttributes.ArchiveTimestampV2) || archiveTimeStampAttr.AttrType.Equals(new DerObjectIdentifier(idAaEtsArchiveTimeStampV3)))
                {
                    if (index == ats)
                    {
                        tsOid = archiveTimeStampAttr.AttrType.Id;
                        timeStampAttr = archiveTimeStampAttr;
                        break;
                    }

                    index++;
                }
            }

            // An ats at or beyond the combined count, or a negative one, never equals index, so
            // timeStampAttr stays null.
            if (timeStampAttr == null)
                throw new Exception("timestamp not found");

            // Returns the DER of the attribute's first value, the token itself.
            return timeStampAttr.AttrValues[0].GetEncoded();
        }

        /// <summary>
        /// If the signing-certificate is available in the archive timestamp with the given index, then it will be returned.
        /// </summary>
        /// <param name="ats">timestamp index</param>
        /// <param name="n">SignerInfo index</param>
        /// <returns>byte array containing the signing certificate, null in case of failure</returns>
        public byte[] GetArchiveTimeStampSigningCertificate(long ats, long n)
        {
            byte[] result = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                // get archive timestamp token
                string tsOid = "";
                // The token bytes are fed straight into a nested parser, whose signer 0 identifies
                // the timestamp's signing certificate within the token.
                CAdESParser validator = new CAdESParser(getArchiveTimeStampToken(ats, n, out tsOid));
                if (!validator.IsInitialized())
                    throw new Exception("invalid timestamp");

                result = validator.GetSigningCertificate(0);
                // The nested parser's error text is rethrown so it reaches this parser's
                // errorMessage.
                if (result == null)
                    throw new Exception(validator.ErrorMessage);
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetArchiveTimeStampSigningCertificate: " + e.ToString();
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Gets the last archive timestamp token.
        /// </summary>
        /// <param name="n">SignerInfo index</param>
        /// <returns>byte array containing the requested timestamp token, null in case of failure</returns>
        private byte[] getLastArchiveTimeStampToken(long n)
        {
            SignerInformation currentSignerInfo;
            retrieveCurrentSignerInfo(n, out currentSignerInfo);
            // Takes the very last unauthenticated attribute of signer n, whatever its type, and
            // reads it as an Attribute. A signer without unauthenticated attributes fails on the
            // missing collection or the -1 index.
            BCCrypto.Asn1.Cms.Attribute timeStampAttr = BCCrypto.Asn1.Cms.Attribute.GetInstance((DerSequence)(object)currentSignerInfo.ToSignerInfo().UnauthenticatedAttributes[currentSignerInfo.ToSignerInfo().UnauthenticatedAttributes.Count - 1]);

            // Only an ArchiveTimestampV2 in last position is accepted; a v3 archive timestamp or
            // any other attribute there throws.
            if (timeStampAttr == null || !timeStampAttr.AttrType.Equals(EsfAttributes.ArchiveTimestampV2))
                throw new Exception("no valid timestamp");

            // Wrapping the first value in TimeStampToken parses it as a timestamp token, so a
            // value that is not one throws before any bytes are returned. The token is then
            // re-encoded for the nested parser.
            TimeStampToken timeStampToken = new TimeStampToken(BCCrypto.Asn1.Cms.ContentInfo.GetInstance(timeStampAttr.AttrValues[0]));
            return timeStampToken.GetEncoded();
        }

        /// <summary>
        /// If the signing-certificate is available in the last archive timestamp, then it will be returned.
        /// </summary>
        /// <param name="n">SignerInfo index</param>
        /// <returns>byte array containing the signing certificate, null in case of failure</returns>
        public byte[] GetLastArchiveTimeStampSigningCertificate(long n)
        {
            // Differs from GetArchiveTimeStampSigningCertificate in two ways. The token must be
            // the last unauthenticated attribute and must be v2, and a null result from the nested
            // parser is returned as null without copying its error text.
            byte[] result = null;

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                CAdESParser validator = new CAdESParser(getLastArchiveTimeStampToken(n));
                if (!validator.IsInitialized())
                    throw new Exception("invalid timestamp");

                result = validator.GetSigningCertificate(0);
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetLastArchiveTimeStampSigningCertificate: " + e.ToString();
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Extracts CertificateAndRevocationValues property. 
        /// If it is successful, means that all certs and crls/ocsp response data are correctly retrieved.
        /// The refs are present only for these data, so we have: certs.Count == CertRefs.Count, crls.Count + ocspRsp.Count == CrlRefs.Count.
        /// </summary>
        /// <param name="n">SignerInfo index</param>
        /// <param name="certs">X509 certificates in DER encoding</param>
        /// <param name="crls">X509 CRLs in DER encoding</param>
        /// <param name="ocsprs">OCSP responses in DER encoding</param>
        /// <param name="digestAlgOids">OIDs of the digest algorithms used in the refs</param>
        public bool GetCertificateAndRevocationValues(long n, out List<byte[]> certs, out List<byte[]> crls, out List<byte[]> ocsprs, out List<string> digestAlgOids)
        {
            // All four lists are created before the try. On failure, the caller receives whatever
            // was collected before the failing reference, together with false. This method neither
            // tests isInitialized nor writes errorMessage.
            certs = new List<byte[]>();
            crls = new List<byte[]>();
            ocsprs = new List<byte[]>();
            digestAlgOids = new List<string>();

            try
            {
                SignerInformationStore signers = signedData.GetSignerInfos();

                // n must be below the signer count; this is the same positional rule
                // retrieveCurrentSignerInfo applies.
                if (n >= signers.Count)
                    throw new Exception("SignerInfo (parameter n) is out of range.");

                // collect verification data for the certs from the restriction
                System.Collections.IEnumerator enumerator = signers.GetSigners().GetEnumerator();
                // The signers are reached by advancing an enumerator n + 1 times; for example, n =
                // 1 calls MoveNext twice and takes the second signer.
                enumerator.Reset();
                for (int i = 0; i <= n; i++)
                {
                    enumerator.MoveNext();
                }
                SignerInformation currentSignerInfo = (SignerInformation)enumerator.Current;

              
                // Without unsigned attributes, none of the four ETS attributes can exist, so the
                // method stops here with false.
                if (currentSignerInfo.UnsignedAttributes == null)
                    throw new Exception("signature does not contain verification data");

                // get attributes
                BCCrypto.Asn1.Cms.Attribute certRefsAttribute = currentSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsCertificateRefs];
                // Revocation refs, certificate values and revocation values are read by OID in the
                // same way as the certificate refs above.
                BCCrypto.Asn1.Cms.Attribute revRefsAttribute = currentSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsRevocationRefs];
                BCCrypto.Asn1.Cms.Attribute certValsAttribute = currentSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsCertValues];
                BCCrypto.Asn1.Cms.Attribute revValsAttribute = currentSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAAEtsRevocationValues];
                if (certRefsAttribute == null || revRefsAttribute == null || certRefsAttribute == null || revValsAttribute == null)
                    throw new Exception("signature does not contain verification data");

                // Only the first value of each attribute is decoded. The refs drive the matching,
                // and the values are the pool the refs are matched against.
                CompleteCertificateRefs certRefs = CompleteCertificateRefs.GetInstance(certRefsAttribute.AttrValues[0]);
                CompleteRevocationRefs revRefs = CompleteRevocationRefs.GetInstance(revRefsAttribute.AttrValues[0]);

                CertificateValues certVals = CertificateValues.GetInstance(certValsAttribute.AttrValues[0]);
                RevocationValues revVals = RevocationValues.GetInstance(revValsAttribute.AttrValues[0]);

                IDigest certHashValue;
                byte[] certValueBytes, recalcCertHash;

                // Every certificate ref must match some certificate value by recomputed hash,
                // using that ref's own algorithm. The first match is added, so certs ends in ref
                // order with one entry per ref. A ref that matches nothing throws, and the method
                // returns false.
                foreach (OtherCertID otherCertId in certRefs.GetOtherCertIDs())
                {
                    // digestAlgOids records each distinct algorithm OID once, in first-seen order,
                    // across certificate, CRL and OCSP refs.
                    if (!digestAlgOids.Contains(otherCertId.OtherCertHash.HashAlgorithm.Algorithm.Id))
                    {
                        digestAlgOids.Add(otherCertId.OtherCertHash.HashAlgorithm.Algorithm.Id);
                    }

                    // getHashProvider throws for MD5 or for any OID it does not map, which ends
                    // the method with false.
                    certHashValue = getHashProvider(otherCertId.OtherCertHash.HashAlgorithm.Algorithm.Id);

                    bool certFound = false;
                    foreach (X509CertificateStructure cert in certVals.GetCertificates())
                    {
                        // recalculate the certificate's hash and compare it with the value in the certIdv1
                        certValueBytes = cert.GetEncoded();
                        // One digest object is reused for every candidate; DoFinal resets it, so
                        // each candidate is hashed from a fresh state.
                        recalcCertHash = new byte[certHashValue.GetDigestSize()];
                        certHashValue.BlockUpdate(certValueBytes, 0, certValueBytes.Length);
                        certHashValue.DoFinal(recalcCertHash, 0);

                        // Hashes are compared as Base64 text, which is equal exactly when the
                        // bytes are equal.
                        if (Convert.ToBase64String(otherCertId.OtherCertHash.GetHashValue()) == Convert.ToBase64String(recalcCertHash))
                        {
                            // The added bytes are the encoding that was just hashed, so each
                            // stored certificate agrees with its ref.
                            certs.Add(certValueBytes); // cert is valid
                            certFound = true;
                            break;
                        }
                    }

                    if (!certFound)
                        throw new Exception("invalid certificate");
                }

                IDigest crlOcspHashValue;
                byte[] crlOcspValueBytes, recalcCrlOcspHash;

                // Certificates and corresponding revocation informations should be all
                foreach (CrlOcspRef crlOcspRef in revRefs.GetCrlOcspRefs())
                {
                    // Find the matching crl/ocsp, compare, that the ref exists
                    if (crlOcspRef.CrlIDs != null)
                    {
                        // For a CRL ref, only the first CrlValidatedID is examined; further IDs in
                        // the same ref are not matched.
                        if (!digestAlgOids.Contains(crlOcspRef.CrlIDs.GetCrls()[0].CrlHash.HashAlgorithm.Algorithm.Id))
                        {
                            digestAlgOids.Add(crlOcspRef.CrlIDs.GetCrls()[0].CrlHash.HashAlgorithm.Algorithm.Id);
                        }

                        // This overload takes the AlgorithmIdentifier and forwards its OID to the
                        // string overload.
                        crlOcspHashValue = getHashProvider(crlOcspRef.CrlIDs.GetCrls()[0].CrlHash.HashAlgorithm);

                        bool crlFound = false;
                        // CRL refs are matched only against the CRL values, and OCSP refs below
                        // only against the OCSP values.
                        foreach (CertificateList crlVal in revVals.GetCrlVals())
                        {
                            crlOcspValueBytes = crlVal.GetEncoded();
                            // recalculate the crl's hash and compare it with the one in the crl ref
                            recalcCrlOcspHash = new byte[crlOcspHashValue.GetDigestSize()];
                            crlOcspHashValue.BlockUpdate(crlOcspValueBytes, 0, crlOcspValueBytes.Length);
                            crlOcspHashValue.DoFinal(recalcCrlOcspHash, 0);
                            if (Convert.ToBase64String(crlOcspRef.CrlIDs.GetCrls()[0].CrlHash.GetHashValue()) == Convert.ToBase64String(recalcCrlOcspHash))
                            {
                                crls.Add(crlOcspValueBytes); // crl is valid
                                crlFound = true;
                                break;
                            }
                        }

                        // A CRL ref with no matching CRL value aborts the whole call with false.
                        if (!crlFound)
                            throw new Exception("invalid CRL");
                    }
                    else if (crlOcspRef.OcspIDs != null)
                    {
                        // Same pattern for OCSP: only the first OcspResponsesID of the ref is
                        // used, and each BasicOcspResponse is hashed in its encoded form.
                        if (!digestAlgOids.Contains(crlOcspRef.OcspIDs.GetOcspResponses()[0].OcspRepHash.HashAlgorithm.Algorithm.Id))
                        {
                            digestAlgOids.Add(crlOcspRef.OcspIDs.GetOcspResponses()[0].OcspRepHash.HashAlgorithm.Algorithm.Id);
                        }

                        crlOcspHashValue = getHashProvider(crlOcspRef.OcspIDs.GetOcspResponses()[0].OcspRepHash.HashAlgorithm);

                        bool ocspRspFound = false;
                        foreach (BasicOcspResponse ocspRsp in revVals.GetOcspVals())
                        {
                            crlOcspValueBytes = ocspRsp.GetEncoded();
                            // recalculate the response's hash and compare it with the one in the ocsp ref
                            recalcCrlOcspHash = new byte[crlOcspHashValue.GetDigestSize()];
                            crlOcspHashValue.BlockUpdate(crlOcspValueBytes, 0, crlOcspValueBytes.Length);
                            crlOcspHashValue.DoFinal(recalcCrlOcspHash, 0);

                            if (Convert.ToBase64String(crlOcspRef.OcspIDs.GetOcspResponses()[0].OcspRepHash.GetHashValue()) == Convert.ToBase64String(recalcCrlOcspHash))
                            {
                                ocsprs.Add(crlOcspValueBytes); // ocsp response is valid
                                ocspRspFound = true;
                                break;
                            }
                        }

                        // An OCSP ref with no matching response aborts the whole call with false.
                        if (!ocspRspFound)
                            throw new Exception("invalid OCSP response");
                    }
                }
                // Reaching here means every certificate ref and every CRL or OCSP ref found its
                // value. A revocation ref holding neither CrlIDs nor OcspIDs adds nothing and does
                // not fail.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the the CAdES sig with all enclosures.
        /// </summary>
        /// <returns>Beldebex CMS signature - the DER encoded ContentInfo structure</returns>
        public byte[] GetCMS()
        {
            byte[] result = null;

            try
            {
                if (!isInitialized)
                {
                    throw new Exception("not initialized");
                }

                // GetDerEncoded re-encodes the parsed ContentInfo in DER, so input supplied in
                // another valid encoding such as BER comes back as different bytes.
                result = signedData.ContentInfo.GetDerEncoded();
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetCMS: " + e.ToString();
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Gets the the CAdES signed document.
        /// </summary>
        /// <returns>eContent or null</returns>
        public byte[] GetData()
        {
            // A null result means either a failure or a SignedData whose EncapContentInfo holds no
            // content; errorMessage is written only in the failure case.
            byte[] result = null;

            try
            {
                if (!isInitialized)
                {
                    throw new Exception("not initialized");
                }

                if (BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).EncapContentInfo.Content != null)
                {
                    // The eContent octets are returned as they are, without unwrapping any inner
                    // structure.
                    result = ((DerOctetString)(object)BCCrypto.Asn1.Cms.SignedData.GetInstance(signedData.ContentInfo.Content).EncapContentInfo.Content).GetOctets();
                }
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetData: " + e.ToString();
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Gets a Mime type from Content-Hints attribute of the current SignerInformation.
        /// </summary>
        /// <returns></returns>
        public string GetContentMimeType(long n)
        {
            // Looks for a content-hints attribute, first among signed and then among unsigned
            // attributes, and pulls the Content-Type value out of its description text. Failure
            // returns an empty string rather than null.
            string result = "";
            try
            {
                if (!isInitialized)
                {
                    throw new Exception("not initialized");
                }

                SignerInformation currentSignerInfo;

                retrieveCurrentSignerInfo(n, out currentSignerInfo);

                // get content hints
                BCCrypto.Asn1.Cms.Attribute hintsAttribute = currentSignerInfo.SignedAttributes != null ? currentSignerInfo.SignedAttributes[CmsAttributes.ContentHint] : null;
                // Unsigned attributes are consulted only when no signed content-hints attribute
                // exists.
                if (hintsAttribute == null && currentSignerInfo.UnsignedAttributes != null)
                    hintsAttribute = currentSignerInfo.UnsignedAttributes[CmsAttributes.ContentHint];
                if (hintsAttribute == null || !hintsAttribute.AttrType.Equals(CmsAttributes.ContentHint))
                    throw new Exception("MIME type unresolved");
                // Content hints may carry only a content type; without a description there is no
                // text to search.
                if (ContentHints.GetInstance(hintsAttribute.AttrValues[0]).ContentDescription == null)
                    throw new Exception("MIME type unresolved");

                string content = ContentHints.GetInstance(hintsAttribute.AttrValues[0]).ContentDescription.GetString();

                // The description is split on line feeds, and the first line containing the marker
                // wins. Example: lines "Name: a" and "Content-Type: text/plain" yield
                // "text/plain". Substring drops any text before the marker, and Replace then
                // removes the marker itself.
                foreach (string contentPart in content.Split('\n'))
                {
                    if (contentPart.Contains("Content-Type: "))
                    {
                        result = contentPart.Substring(contentPart.IndexOf("Content-Type: ")).Replace("Content-Type: ", "");
                        break;
                    }
                }

                // Empty here means no line held the marker, or nothing followed it on its line.
                if (result == "")
                    throw new Exception("MIME type unresolved");
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetContentMimeType: " + e.ToString();
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Returns the signing-time signed attribute of signer n, read as UTCTime. The result is
        /// null, with errorMessage set, when the parser is not initialized, n is out of range or
        /// the attribute is absent.
        /// </summary>
        public DateTime? GetSigningTime(long n)
        {
            DateTime? result = null;

            try
            {
                if (!isInitialized)
                {
                    throw new Exception("not initialized");
                }

                SignerInformation currentSignerInfo;

                retrieveCurrentSignerInfo(n, out currentSignerInfo);

                if (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime] == null)
                    throw new Exception("signature does not contains required attributes");

                result = Asn1UtcTime.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime].AttrValues[0]).ToDateTime();
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSigningTime: " + e.ToString();
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Static: parses a signature policy document given as raw DER, independent of any parser
        /// instance. Element 0 holds the hash algorithm OID as its own first element, element 1 is
        /// the policy body and an optional element 2 is the hash value. In the body, element 0 is
        /// the policy OID, and element 4's first element is a sequence of notBefore and an optional
        /// notAfter.
        /// </summary>
        public static bool GetSignaturePolicyInfo(byte[] signaturePolicyFileData, out string signPolicyIdentifier,
            out string signPolicyHashAlg, out string signPolicyHash, out DateTime notBefore, out DateTime? notAfter)
        {
            signPolicyIdentifier = "";
            signPolicyHashAlg = "";
            signPolicyHash = "";
            // These defaults remain when parsing fails early. Assignments made before a failure
            // point are not rolled back, so a false return can still come with some outputs
            // filled.
            notBefore = DateTime.MaxValue;
            notAfter = null;

            try
            {
                DerSequence derSpseq = (DerSequence)(object)Asn1Sequence.GetInstance(Asn1Object.FromByteArray(signaturePolicyFileData));
                signPolicyHashAlg = DerObjectIdentifier.GetInstance(((DerSequence)(object)derSpseq[0])[0]).Id;  // hashAlgorithm
                DerSequence spseq = (DerSequence)(object)derSpseq[1];       // signPolicy
                // The hash value is optional: with only two top-level elements, signPolicyHash
                // stays empty and the call can still succeed.
                if (derSpseq.Count > 2)
                    signPolicyHash = Convert.ToBase64String(((DerOctetString)(object)Asn1OctetString.GetInstance(derSpseq[2])).GetOctets());        // hashValue
                signPolicyIdentifier = DerObjectIdentifier.GetInstance(spseq[0]).Id;       // policyIdName
                // Positional read: a body with fewer than five elements, or a different nesting,
                // throws and the method returns false.
                DerSequence dates = (DerSequence)(object)((DerSequence)(object)spseq[4])[0];                 // notBefore
                notBefore = Asn1GeneralizedTime.GetInstance(dates[0]).ToDateTime();
                // notAfter stays null when the date sequence holds only notBefore.
                if (dates.Count > 1)
                    notAfter = Asn1GeneralizedTime.GetInstance(dates[1]).ToDateTime();                  // notAfter

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Classifies signer n; Unknown signals a failure such as an uninitialized parser or a bad
        /// index, with errorMessage set.
        /// </summary>
        public CadesBeldebexType GetSignatureType(long n)
        {
            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                return getSignatureType(n);
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSignatureType: " + e.ToString();
                return CadesBeldebexType.Unknown;
            }
        }

        /// <summary>
        /// Resolves position n to a SignerInformation, throwing on a bad index, and delegates to
        /// the classifying overload.
        /// </summary>
        private CadesBeldebexType getSignatureType(long n)
        {
            SignerInformation currentSignerInfo;
            retrieveCurrentSignerInfo(n, out currentSignerInfo);

            return getSignatureType(currentSignerInfo);
        }

        /// <summary>
        /// Checks levels in order of precedence: an archive timestamp (v2 or v3) gives CAdES_A,
        /// else a signature timestamp gives CAdES_T, else a decodable signature-policy attribute
        /// gives CAdES_EPES and its absence gives CAdES_BES. Example: a signer with both a
        /// signature timestamp and a policy is reported as CAdES_T.
        /// </summary>
        private CadesBeldebexType getSignatureType(SignerInformation currSignerInfo)
        {
            if (currSignerInfo.UnsignedAttributes != null)
            {
                // CAdES-A
                if (currSignerInfo.UnsignedAttributes[EsfAttributes.ArchiveTimestampV2] != null
                    || currSignerInfo.UnsignedAttributes[new DerObjectIdentifier(idAaEtsArchiveTimeStampV3)] != null)
                    return CadesBeldebexType.CAdES_A;
            }

            // CAdES-T
            if (currSignerInfo.UnsignedAttributes != null
                && currSignerInfo.UnsignedAttributes[PkcsObjectIdentifiers.IdAASignatureTimeStampToken] != null)
                return CadesBeldebexType.CAdES_T;

            // CAdES-BES
            string someString;
            // One string receives all three outputs, because only the boolean matters here.
            if (!getSignaturePolicyID(currSignerInfo, out someString, out someString, out someString))
                return CadesBeldebexType.CAdES_BES;

            // CAdES-EPES
            return CadesBeldebexType.CAdES_EPES;
        }

        /// <summary>
        /// On success, the outputs are the policy OID, the policy hash algorithm OID and the Base64
        /// policy hash. A false result with strings comes from the attribute check itself, while a
        /// false result with nulls comes from this wrapper's catch, for example on a bad index.
        /// </summary>
        public bool GetSignaturePolicyID(long n, out string sigPolicyId, out string sigPolicyHashAlgorithm, out string sigPolicyHashValue)
        {

            try
            {
                if (!isInitialized)
                    throw new Exception("not initialized");

                return getSignaturePolicyID(n, out sigPolicyId, out sigPolicyHashAlgorithm, out sigPolicyHashValue);
            }
            catch (Exception e)
            {
                errorMessage = "CAdESParser.GetSignaturePolicyID: " + e.ToString();
                sigPolicyId = null;
                sigPolicyHashAlgorithm = null;
                sigPolicyHashValue = null;
                return false;
            }
        }

        /// <summary>
        /// Looks up signer n by position and hands it to the SignerInformation overload; a bad
        /// index throws to the caller.
        /// </summary>
        private bool getSignaturePolicyID(long n, out string sigPolicyId, out string sigPolicyHashAlgorithm, out string sigPolicyHashValue)
        {
            SignerInformation currSignerInfo;

            retrieveCurrentSignerInfo(n, out currSignerInfo);

            return getSignaturePolicyID(currSignerInfo, out sigPolicyId, out sigPolicyHashAlgorithm, out sigPolicyHashValue);
        }

        /// <summary>
        /// Returns true only when a sig-policy-id signed attribute with at least one value decodes
        /// as SignaturePolicyId. An absent attribute or a decoding error gives false without
        /// touching errorMessage, and outputs assigned before the failing step keep their values.
        /// </summary>
        private bool getSignaturePolicyID(SignerInformation currSignerInfo, out string sigPolicyId, out string sigPolicyHashAlgorithm, out string sigPolicyHashValue)
        {
            // Outputs start empty so they are assigned on every path, including the catch.
            sigPolicyId = "";
            sigPolicyHashAlgorithm = "";
            sigPolicyHashValue = "";

            try
            {
                // A signer with no signed attributes makes this dereference throw, which the catch
                // turns into false.
                if (currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAAEtsSigPolicyID] != null
                    && currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAAEtsSigPolicyID].AttrValues.Count > 0)
                {
                    SignaturePolicyId sigPolicyIdAttr = SignaturePolicyId.GetInstance((DerSequence)(object)currSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAAEtsSigPolicyID].AttrValues[0]);
                    sigPolicyId = sigPolicyIdAttr.SigPolicyIdentifier.Id;
                    sigPolicyHashAlgorithm = sigPolicyIdAttr.SigPolicyHash.HashAlgorithm.Algorithm.Id;
                    // The policy hash is returned Base64-encoded.
                    sigPolicyHashValue = Convert.ToBase64String(sigPolicyIdAttr.SigPolicyHash.GetHashValue());

                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adapter for callers that hold an AlgorithmIdentifier rather than a dotted OID.
        /// </summary>
        private static IDigest getHashProvider(AlgorithmIdentifier digestAlgorithmId)
        {
            return getHashProvider(digestAlgorithmId.Algorithm.Id);
        }

        /// <summary>
        /// Maps a digest OID to a new digest instance: SHA-1 under the OIW OID, and SHA-224,
        /// SHA-256, SHA-384 and SHA-512 under the NIST OIDs. MD5 is refused with its own message,
        /// and any other OID throws as unsupported. Each call creates a fresh instance that the
        /// caller owns.
        /// </summary>
        private static IDigest getHashProvider(string digestAlgorithmOid)
        {
            IDigest hashProvider = null;

            if (digestAlgorithmOid == OiwObjectIdentifiers.IdSha1.Id)
            {
                hashProvider = new Sha1Digest();
            }
            else if (digestAlgorithmOid == PkcsObjectIdentifiers.MD5.Id)
            {
                throw new Exception("Not accepted hash algorithm MD5.");
            }
            else if (digestAlgorithmOid == NistObjectIdentifiers.IdSha224.Id)
            {
                hashProvider = new Sha224Digest();
            }
            else if (digestAlgorithmOid == NistObjectIdentifiers.IdSha256.Id)
            {
                hashProvider = new Sha256Digest();
            }
            else if (digestAlgorithmOid == NistObjectIdentifiers.IdSha384.Id)
            {
                hashProvider = new Sha384Digest();
            }
            else if (digestAlgorithmOid == NistObjectIdentifiers.IdSha512.Id)
            {
                hashProvider = new Sha512Digest();
            }
            else
            {
                throw new Exception("Unsupported algorithm OID=" + digestAlgorithmOid);
            }
            return hashProvider;
        }

        /// <summary>
        /// Finds the signer's certificate among this SignedData's certificates using entry 0 of
        /// signing-certificate v1, or of v2 when v1 is absent. With an IssuerSerial, issuer and
        /// serial must match before the hash is compared; without it, the hash alone decides. The
        /// first certificate passing wins, and no match throws.
        /// </summary>
        private void getSigningCertificate(SignerInformation currentSignerInfo, out X509Certificate sigCert)
        {
            sigCert = null;

            // Candidates are only the certificates embedded in this SignedData; in a nested
            // parser, these are the timestamp token's own certificates.
            IStore<X509Certificate> certs = signedData.GetCertificates();
            string certHash = "";

            // look for signing-certificate attribute
            if (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate] != null)
            {
                SigningCertificate sigCertAttr = SigningCertificate.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificate].AttrValues[0].ToAsn1Object());

                // find certificate with the same hash and issuer+serial
                foreach (X509Certificate cert in certs.EnumerateMatches(null))
                {
                    // Only ESS entry 0 is examined, and its IssuerSerial chooses the same path for
                    // every candidate. Only the first GeneralName of the issuer is compared, cast
                    // to X509Name, using Equivalent, which compares name content rather than
                    // encoding.
                    if (sigCertAttr.GetCerts()[0].IssuerSerial != null)
                    {
                        // first compare issuer+serial:
                        if (!cert.IssuerDN.Equivalent((X509Name)(object)sigCertAttr.GetCerts()[0].IssuerSerial.Issuer.GetNames()[0].Name)
                            || !sigCertAttr.GetCerts()[0].IssuerSerial.Serial.Value.Equals(cert.SerialNumber))
                            continue;

                        // now check the hash
                        Sha1Digest recalcCertHash = new Sha1Digest();
                        // The v1 path hashes every candidate with SHA-1; no algorithm is read from
                        // the attribute.
                        byte[] certValueBytes = cert.GetEncoded();
                        byte[] recalcCertHashBytes = new byte[recalcCertHash.GetDigestSize()];
                        recalcCertHash.BlockUpdate(certValueBytes, 0, certValueBytes.Length);
                        recalcCertHash.DoFinal(recalcCertHashBytes, 0);
                        certHash = Convert.ToBase64String(sigCertAttr.GetCerts()[0].GetCertHash());
                        if (Convert.ToBase64String(recalcCertHashBytes) != certHash)
                            continue;

                        // Issuer, serial and hash all matched, so this certificate is taken and
                        // the search stops.
                        sigCert = cert;
                        break;
                    }
                    else
                    {
                        // no explicit mention of the issuer and serial, just compare the hash
                        Sha1Digest recalcCertHash = new Sha1Digest();
                        byte[] certValueBytes = cert.GetEncoded();
                        byte[] recalcCertHashBytes = new byte[recalcCertHash.GetDigestSize()];
                        recalcCertHash.BlockUpdate(certValueBytes, 0, certValueBytes.Length);
                        recalcCertHash.DoFinal(recalcCertHashBytes, 0);
                        certHash = Convert.ToBase64String(sigCertAttr.GetCerts()[0].GetCertHash());
                        if (Convert.ToBase64String(recalcCertHashBytes) != certHash)
                            continue;

                        // Hash-only path: the first certificate with a matching hash is taken,
                        // whatever its issuer.
                        sigCert = cert;
                        break;
                    }
                }
            }
            // look for signing-certificate-v2 attribute
            else if (currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2] != null)
            {
                SigningCertificateV2 sigCertAttr = SigningCertificateV2.GetInstance(currentSignerInfo.SignedAttributes[PkcsObjectIdentifiers.IdAASigningCertificateV2].AttrValues[0].ToAsn1Object());

                foreach (X509Certificate cert in certs.EnumerateMatches(null))
                {
                    // Same two paths as v1, but the digest comes from the entry's HashAlgorithm
                    // through getHashProvider. An MD5 or unmapped algorithm therefore throws out
                    // of the lookup instead of skipping the candidate.
                    if (sigCertAttr.GetCerts()[0].IssuerSerial != null)
                    {
                        // first compare issuer+serial:
                        if (!cert.IssuerDN.Equivalent((X509Name)(object)sigCertAttr.GetCerts()[0].IssuerSerial.Issuer.GetNames()[0].Name)
                            || !sigCertAttr.GetCerts()[0].IssuerSerial.Serial.Value.Equals(cert.SerialNumber))
                            continue;

                        // now check the hash
                        IDigest certHashValue = getHashProvider(sigCertAttr.GetCerts()[0].HashAlgorithm);
                        byte[] certValueBytes = cert.GetEncoded();
                        byte[] recalcCertHash = new byte[certHashValue.GetDigestSize()];
                        certHashValue.BlockUpdate(certValueBytes, 0, certValueBytes.Length);
                        certHashValue.DoFinal(recalcCertHash, 0);
                        certHash = Convert.ToBase64String(sigCertAttr.GetCerts()[0].GetCertHash());
                        if (Convert.ToBase64String(recalcCertHash) != certHash)
                            continue;

                        sigCert = cert;
                        break;
                    }
                    else
                    {
                        // no explicit mention of the issuer and serial, just compare the hash
                        IDigest certHashValue = getHashProvider(sigCertAttr.GetCerts()[0].HashAlgorithm);
                        byte[] certValueBytes = cert.GetEncoded();
                        byte[] recalcCertHash = new byte[certHashValue.GetDigestSize()];
                        certHashValue.BlockUpdate(certValueBytes, 0, certValueBytes.Length);
                        certHashValue.DoFinal(recalcCertHash, 0);
                        certHash = Convert.ToBase64String(sigCertAttr.GetCerts()[0].GetCertHash());
                        if (Convert.ToBase64String(recalcCertHash) != certHash)
                            continue;

                        sigCert = cert;
                        break;
                    }
                }
            }

            // Also reached when the signer carries neither signing-certificate attribute, since
            // sigCert then stays null.
            if (sigCert == null)
                throw new Exception("The signature does not contains a certificate of the signer.");
        }

        /// <summary>
        /// Returns the signer at zero-based position n, in the order GetSigners enumerates them, by
        /// advancing an enumerator n + 1 times. For example, n = 0 calls MoveNext once and yields
        /// the first signer. An n at or past Count throws, and signedData must be non-null.
        /// </summary>
        private void retrieveCurrentSignerInfo(long n, out SignerInformation currentSignerInfo)
        {
            currentSignerInfo = null;
            SignerInformationStore signers = signedData.GetSignerInfos();

            if (n >= signers.Count)
                throw new Exception("SignerInfo (parameter n) is out of range.");

            System.Collections.IEnumerator enumerator = signers.GetSigners().GetEnumerator();
            enumerator.Reset();
            for (int i = 0; i <= n; i++)
            {
                enumerator.MoveNext();
            }

            // Current is typed as object by the non-generic enumerator, hence the cast.
            currentSignerInfo = (SignerInformation)enumerator.Current;
        }

        /// <summary>
        /// Signals rejection by throwing, so a caller must run it inside a try; for example,
        /// version 2 throws.
        /// </summary>
        private void checkSignedDataVersion()
        {
            // first step in the verification is to check, whether the version of the SigedData (input parameter)
            // is supported by the verification algorithm, supported versions are: 1, 3, 4 and 5
            if (signedData.Version != 1 && signedData.Version != 3 && signedData.Version != 4 && signedData.Version != 5)
                throw new Exception("Unsupported version of the signature.");
        }

        private void checkSignatureVersion(SignerInformation currentSignerInfo)
        {
            // supported versions of the signature are 1 and 3
            if (currentSignerInfo.Version != 1 && currentSignerInfo.Version != 3)
                throw new Exception("Unsupported version of the signature.");
        }

        private void checkSupportedDigestAlgorithm(AlgorithmIdentifier digestAlgorithmId)
        {
            // MD5 not accepted
            if (digestAlgorithmId.Algorithm.Id == PkcsObjectIdentifiers.MD5.Id)
                throw new Exception("Not accepted hash algorithm MD5.");

            // find in BC
            if (DigestUtilities.GetAlgorithmName(digestAlgorithmId.Algorithm) == null)
                throw new Exception("Unsupported algorithm: " + digestAlgorithmId.Algorithm.Id); // OID
        }

        /// <summary>
        /// Two checks are made. The certificate's public key algorithm OID must equal the signer's
        /// encryption algorithm OID exactly, and the library must be able to build a signer from
        /// the digest name joined to the encryption name by "with".
        /// </summary>
        private void checkSupportedSignatureAlgorithm(SignerInformation currentSignerInfo, X509Certificate sigCert)
        {
            // check signature or RSA type algorithms support
            // it also checks the sufficiency of mixing digests and algorithms for instance digest sha-256 and RSA algorithm.. if the BouncyCastle provider provides it
            if (sigCert.CertificateStructure.SubjectPublicKeyInfo.Algorithm.Algorithm.Id != currentSignerInfo.EncryptionAlgOid)
                throw new Exception("Incorrect digital signature.");

            try
            {
                SignerUtilities.GetSigner(DigestUtilities.GetAlgorithmName(currentSignerInfo.DigestAlgorithmID.Algorithm) + "with" + CmsSignedHelper.GetEncryptionAlgName(currentSignerInfo.EncryptionAlgorithmID.Algorithm));
            }
            catch
            {
                // Any failure to build the signer is reported as an unsupported encryption
                // algorithm OID.
                throw new Exception("Unsupported algorithm: " + currentSignerInfo.EncryptionAlgOid);
            }
        }

        /// <summary>
        /// The signing certificate is located first because both the algorithm check and Verify
        /// need it; digest and signature algorithm support are checked next, and the cryptographic
        /// check comes last. Every failure leaves as an exception, and the catch around Verify also
        /// rewraps the false-result message with the prefix.
        /// </summary>
        private void validateSignatureValue(SignerInformation currentSignerInfo)
        {
            X509Certificate sigCert;
            getSigningCertificate(currentSignerInfo, out sigCert);

            checkSupportedDigestAlgorithm(currentSignerInfo.DigestAlgorithmID);
            this.checkSupportedSignatureAlgorithm(currentSignerInfo, sigCert);

            try
            {
                if (!currentSignerInfo.Verify(sigCert))
                    throw new Exception("Incorrect digital signature.");
            }
            catch (Exception e)
            {
                throw new Exception("Incorrect digital signature: " + e.Message);
            }
        }

        /// <summary>
        /// Accepts the lists only when there is at least one certificate and at least one CRL or
        /// OCSP response. Example: 2 certificates, 0 CRLs and 1 OCSP response give true, while 2
        /// certificates with both revocation lists empty give false.
        /// </summary>
        private bool validateVerificationData(List<byte[]> certs, List<byte[]> crls, List<byte[]> ocsprs)
        {
            if (certs == null || certs.Count == 0)
                return false;
            if (crls == null && ocsprs == null)
                return false;
            if (crls.Count == 0 && ocsprs.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Builds a new unsigned attribute set in which the ts-th signature timestamp attribute,
        /// zero-based and counting only that type, is swapped for one holding tsToken. Other
        /// attributes are carried over. A null input yields an empty DerSet, and an index with no
        /// matching attribute returns the input unchanged.
        /// </summary>
        private Asn1Set replaceTimeStampToken(Asn1Set unsignedAttr, long ts, byte[] tsToken)
        {
            Asn1EncodableVector vector;
            Asn1EncodableVector v = new Asn1EncodableVector();
            if (unsignedAttr == null)
            {
                return new DerSet();
            }
            vector = new Asn1EncodableVector(unsignedAttr.ToArray());
            long result = 0;
            BCCrypto.Asn1.Cms.Attribute attributeToDelete = null;

            for (int i = 0; i < vector.Count; i++)
            {
                // Example: for attributes [TS_a, other, TS_b] and ts 1, TS_a moves the count to 1,
                // the other attribute is skipped and TS_b is chosen.
                if (BCCrypto.Asn1.Cms.Attribute.GetInstance(vector[i]).AttrType.Equals(PkcsObjectIdentifiers.IdAASignatureTimeStampToken))
                {
                    if (result == ts)
                    {
                        attributeToDelete = BCCrypto.Asn1.Cms.Attribute.GetInstance(vector[i]);
                        break;
                    }
                    else result++;
                }
            }

            if (attributeToDelete == null)
                return unsignedAttr;

            // The replacement's value is a one-element set holding the parsed token; tsToken that
            // is not valid DER throws from FromByteArray.
            BCCrypto.Asn1.Cms.Attribute attribute = new BCCrypto.Asn1.Cms.Attribute(PkcsObjectIdentifiers.IdAASignatureTimeStampToken,
                new DerSet(Asn1Object.FromByteArray(tsToken)));

            foreach (Asn1Encodable a in vector)
            {
                // Matching uses Equals, so any attribute equal to the chosen one is replaced,
                // including identical duplicates.
                if (attributeToDelete.Equals(a))
                {
                    v.Add(attribute);
                }
                else v.Add(a);
            }

            unsignedAttr = new DerSet(v);
            return unsignedAttr;
        }

        /// <summary>
        /// Joins items with ", " and trims the trailing separator; for example, ["a", "b"] gives
        /// "a, b", and an empty list gives "".
        /// </summary>
        private string listToString(List<string> arrayList)
        {
            string content = "";

            foreach (string s in arrayList)
            {
                content += s + ", ";
            }

            if (content.Length > 2)
                content = content.Substring(0, content.Length - 2);

            return content;
        }
    }

}

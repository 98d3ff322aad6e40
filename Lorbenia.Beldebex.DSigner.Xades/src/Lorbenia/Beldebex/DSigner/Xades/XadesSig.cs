/*
 * Exposes a COM-visible signing object. Callers first register data objects with AddObject. They
 * then call one of the Sign entry points, which checks the signature policy, digest algorithm and
 * identifiers, runs a modal signing window, and stores the signed XML and signer details for the
 * properties to return. After a successful Sign, the same instance can build a time-stamp request
 * over the signed content and then accept the time-stamp response, which produces time-stamped
 * XML. The frmMain instance kept in frm links these steps. Failures are reported through numeric
 * codes or null/empty returns, with the reason in errorMessage.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using Lorbenia.Beldebex.DSigXades.Plugin;
using static Lorbenia.Beldebex.DSigner.Core;
using Lorbenia.Beldebex.DSigner.Xades.ASN1;
using Lorbenia.Beldebex.DSigner.Xades.Utils;
using Lorbenia.Beldebex.DSigner.Xades.FormsWPF;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using Lorbenia.Beldebex.DSigner.Common.FormsWPF;
using S = System.Xml;

namespace Lorbenia.Beldebex.DSigner.Xades
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("6DD38733-5D4D-41D0-83C9-F0E1269BDE8A")]
    [ProgId("DSig.XadesSig")]
    public class XadesSig : ISafetyOptions, IXadesSig
    {
        #region Members
        public const string LANG_SK = "SK";
        public const string LANG_EN = "EN";
        public const string LANG_DE = "DE";

        /// <summary>
        /// Plugin hosts loaded in the constructor. They stay null if construction failed before
        /// loading, and AddObject then returns -3. Each host is matched to an object by its
        /// TypeName.
        /// </summary>
        private List<PluginHost> plugins = null;
        /// <summary>
        /// Parallel lists: AddObject appends an id and its object together, so index i in one list
        /// matches index i in the other. Sign empties both in its finally block, so each Sign call
        /// uses only the objects added since the previous call.
        /// </summary>
        private List<string> objectIds = new List<string>();
        private List<object> objects = new List<object>();

        // MAIN DIALOG
        private Lorbenia.Beldebex.DSigner.Xades.FormsWPF.frmMain frm = null;

        // SIGNED XML WITH ENVELOPE
        private string signedXmlWithEnvelope = String.Empty;

        // SIGNED XML WITH ENVELOPE AND TIME-STAMP
        private string signedXmlWithEnvelopeAndTimeStamp = String.Empty;
        /// <summary>
        /// Nonce of the last time-stamp request. The response check compares against it only when
        /// it is greater than zero, so -1 (the initial and reset value) and 0 both skip the
        /// comparison.
        /// </summary>
        private long nonce = -1;

        // TIME-STAMP TOKEN INFO
        private TimeStampTokenInfo tokenInfo = null;

        // ERROR MESSAGE 
        private string errorMessage = String.Empty;
        /// <summary>
        /// Revocation settings start from configuration in the constructor and can be replaced by
        /// SetRevocationChecking; Sign passes them to both frmMain and MainWindow.
        /// </summary>
        private bool ocspCheck = false;
        private bool crlCheck = false;
        /// <summary>
        /// Parsed by Sign only when OCSP checking is on and the settings came from
        /// SetRevocationChecking; otherwise the configured algorithm is used.
        /// </summary>
        private string ocspCertIDhashAlgorithm;

        /// <summary>
        /// -2 is kept until SetWindowSize is called; MainWindow receives whatever value is stored.
        /// </summary>
        private int width = -2;
        private int height = -2;

        /// <summary>
        /// Set only by DisableMobileSigning and never cleared on this instance; Sign forwards it to
        /// frmMain.
        /// </summary>
        private bool disabledMobileSigning = false;

        // ------------------ non-config ---------------------

        private bool revocationCheckingFromApi = false;
        /// <summary>
        /// True once SetLanguage has been called. The constructor leaves it false, and Sign passes
        /// it to MainWindow.
        /// </summary>
        private bool languageFromApi = false;

        // ------------------ config        ---------------------
        private bool displayGui = false;
        /// <summary>
        /// Set through SetSigningTimeProcessing together with displayGui, and both are passed
        /// unchanged to frmMain.
        /// </summary>
        private bool includeSigningTime = false;
        /// <summary>
        /// Certificate filter id from SetCertificateFilter; null means none was chosen and is
        /// passed to frmMain as is.
        /// </summary>
        private string defaultFilterID = null;

        // ------------------- results --------------------------
        private Core.DigestAlgs digAlg;

        /// <summary>
        /// Result fields filled from frm only after a successful signing dialog; MinValue and empty
        /// strings mean no result.
        /// </summary>
        private DateTime signingTimeUtc = DateTime.MinValue;
        private string signerIdentification = string.Empty;
        private string signingCertificateB64 = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Any exception is caught and stored in errorMessage instead of thrown, so a COM client
        /// still gets an object when setup fails and must read ErrorMessage to notice. Steps that
        /// did not run leave their fields at defaults; for example, plugins stays null.
        /// </summary>
        public XadesSig()
        {
            try
            {
                FloatingPointReset.Action();

                ConfigReader.Initialize();

                // The configured language is parsed and applied to this library's localization.
                // Its name is then parsed again by the shared localization reader so both readers
                // use the same language.
                LanguageReader.ParseLanguage(ConfigReader.CurrentLanguage, out LanguageReader.SupportedLanguages la);

                LanguageReader.SetLanguage(la);
                languageFromApi = false;
                global::Lorbenia.Commons.Localization.LanguageReader.ParseLanguage(la.ToString(), out Lorbenia.Commons.Localization.LanguageReader.SupportedLanguages langBeldebex);
                Lorbenia.Commons.Localization.LanguageReader.SetLanguage(langBeldebex);

                // Revocation defaults come from configuration. Setting revocationCheckingFromApi
                // to false marks them as such, which stops Sign from reading
                // ocspCertIDhashAlgorithm.
                ocspCheck = ConfigReader.OcspCheck;
                crlCheck = ConfigReader.CrlCheck;
                revocationCheckingFromApi = false;

                // Loaded last, after configuration and language, so a failure in those earlier
                // steps also leaves plugins null.
                plugins = PluginTools.LoadPluginHosts();
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671064946) + e.ToString();
            }
        }
        #endregion

        #region Interface impl.
        /// <summary>
        /// The public entry points differ only in what they pass on. This one has no data envelope
        /// id, URI or description and passes null for all three, plus its own envelopeNS value.
        /// </summary>
        public int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier)
        {
            return Sign(signatureId, digestAlgUri, signaturePolicyIdentifier, null, null, null, StringDecoder.DecodeString(-1671065861));
        }
        public int Sign11(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, string dataEnvelopeId, string dataEnvelopeUri, string dataEnvelopeDescr)
        {
            return Sign(signatureId, digestAlgUri, signaturePolicyIdentifier, dataEnvelopeId, dataEnvelopeUri, dataEnvelopeDescr, StringDecoder.DecodeString(-1671066311));
        }
        /// <summary>
        /// Same as Sign11 but with another envelopeNS value. The time-stamp step applies its
        /// signing-time check only for the values used by Sign and Sign11, not this one.
        /// </summary>
        public int Sign20(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, string dataEnvelopeId, string dataEnvelopeUri, string dataEnvelopeDescr)
        {
            return Sign(signatureId, digestAlgUri, signaturePolicyIdentifier, dataEnvelopeId, dataEnvelopeUri, dataEnvelopeDescr, StringDecoder.DecodeString(-1671066241));
        }
        /// <summary>
        /// Returns 0 on success and 1 when the window closes without success and without an error
        /// log. Otherwise it returns a negative code: -1 for policy or digest problems, -2 for no
        /// objects, -3 for an empty signatureId, -4 or -6 for a bad id format, -5 for an id already
        /// used by an object, -7 for a bad envelope URI, -8 for an internal id clash, and -10 for a
        /// dialog error or exception. Each early return closes the splash window opened here.
        /// </summary>
        private int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, string dataEnvelopeId, string dataEnvelopeUri, string dataEnvelopeDescr, string envelopeNS)
        {
            try
            {
                // Results of a previous call are cleared first, and frm is set to null, so the
                // time-stamp methods see no signed data until this call succeeds.
                errorMessage = String.Empty;
                signedXmlWithEnvelope = String.Empty;

                frm = null;

                signerIdentification = string.Empty;
                signingTimeUtc = DateTime.MinValue;

                Tools.ShowSplashWpf();

                //---------------------------------
                // Check: empty signature policy
                //---------------------------------
                if ((signaturePolicyIdentifier == null) || (signaturePolicyIdentifier == string.Empty))
                {
                    errorMessage = StringDecoder.DecodeString(-1671064851);
                    Tools.CloseSplashWpf();
                    return -1;
                }

                //---------------------------------
                // Check: incorrect signature policy
                //---------------------------------
                if (!ConfigReader.SetSignaturePolicy(signaturePolicyIdentifier))
                {
                    errorMessage = StringDecoder.DecodeString(-1671065299) + signaturePolicyIdentifier;
                    Tools.CloseSplashWpf();
                    return -1;
                }

                //---------------------------------
                // Check: empty digestAlgUri - set default
                //---------------------------------
                if ((digestAlgUri == null) || (digestAlgUri == string.Empty))
                {
                    // An empty argument falls back to the selected policy's default digest
                    // algorithm; the call fails only if that default is empty too.
                    digestAlgUri = ConfigReader.SigPolicy.SignaturePolicyDefaultDigestAlg;
                    if (String.IsNullOrEmpty(digestAlgUri))
                    {
                        errorMessage = StringDecoder.DecodeString(-1671065279);
                        Tools.CloseSplashWpf();
                        return -1;
                    }
                }

                //---------------------------------
                // Check: empty or invalid digest alg
                //---------------------------------
                if (String.IsNullOrEmpty(digestAlgUri))
                {
                    errorMessage = StringDecoder.DecodeString(-1671065192);
                    Tools.CloseSplashWpf();
                    return -1;
                }
                // ParseDigestAlg fills the digAlg field, which is later handed to frmMain.
                if (!Core.ParseDigestAlg(digestAlgUri, out digAlg))
                {
                    errorMessage = StringDecoder.DecodeString(-1671065129) + digestAlgUri;
                    Tools.CloseSplashWpf();
                    return -1;
                }

                //---------------------------------
                // Check: check digAlgURI in constraints
                //---------------------------------
                string digAlgUri = Core.GetDigestAlgUri(digAlg);
                // The parsed algorithm is turned back into its URI, so both policy checks compare
                // a canonical form rather than the caller's text. The algorithm must be allowed by
                // the policy constraints and must also have an entry in the policy's digest
                // values.
                if (!ConfigReader.SigPolicy.CheckAlgorithmConstraints(digAlgUri))
                {
                    errorMessage = StringDecoder.DecodeString(-1671065561) + digAlgUri + StringDecoder.DecodeString(-1671069401);
                    Tools.CloseSplashWpf();
                    return -1;
                }
                if (!ConfigReader.SigPolicy.SignaturePolicyDigestValues.ContainsKey(digAlgUri))
                {
                    errorMessage = StringDecoder.DecodeString(-1671065485) + digAlgUri + StringDecoder.DecodeString(-1671069290);
                    Tools.CloseSplashWpf();
                    return -1;
                }


                // Starts as the configured OCSP CertID hash algorithm. It is replaced only when
                // OCSP checking is on and the settings came from SetRevocationChecking; a parse
                // failure there returns -1.
                Core.DigestAlgs ocspCertIDhashAlg = ConfigReader.OcspCertIDhashAlgorithm;
                //---------------------------------
                // Check: override OCSP hashing algorithm
                //---------------------------------
                if (ocspCheck && revocationCheckingFromApi)
                {
                    if (!Core.ParseDigestAlg(ocspCertIDhashAlgorithm, out ocspCertIDhashAlg))
                    {
                        errorMessage = StringDecoder.DecodeString(-1671065447) + ocspCertIDhashAlgorithm;
                        Tools.CloseSplashWpf();
                        return -1;
                    }
                }

                //---------------------------------
                // Check: empty objectIds, objects
                //---------------------------------
                if (objects.Count == 0)
                {
                    // Objects must be added with AddObject before each Sign, because the finally
                    // block clears them after every call.
                    errorMessage = StringDecoder.DecodeString(-1671065390);
                    Tools.CloseSplashWpf();
                    return -2;
                }

                //---------------------------------
                // Check: empty signatureId (profiles Z, T, C, X, XL, LT, LTA)
                //---------------------------------
                if ((signatureId == null) || (signatureId == string.Empty) || (signatureId.Trim() == string.Empty))
                {
                    // A whitespace-only id counts as empty here.
                    errorMessage = StringDecoder.DecodeString(-1671063750);
                    Tools.CloseSplashWpf();
                    return -3;
                }

                //---------------------------------
                // Check: incorrect format signatureId (profiles Z, T, C, X, XL, LT, LTA)
                //---------------------------------
                System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(StringDecoder.DecodeString(-1671069572));
                // The same pattern is reused below for dataEnvelopeId.
                if (!re.IsMatch(signatureId))
                {
                    errorMessage = StringDecoder.DecodeString(-1671063690) + signatureId + StringDecoder.DecodeString(-1671069530);
                    Tools.CloseSplashWpf();
                    return -4;
                }
                //---------------------------------
                // Check: already used signatureId (profiles Z, T, C, X, XL, LT, LTA)
                //---------------------------------
                foreach (string id in objectIds)
                {
                    // Comparison ignores case, so an object id of "sig1" blocks a signatureId of
                    // "SIG1".
                    if (id.ToLower() == signatureId.ToLower())
                    {
                        errorMessage = StringDecoder.DecodeString(-1671063726) + signatureId;
                        Tools.CloseSplashWpf();
                        return -5;
                    }
                }

                //---------------------------------
                // Check: dataEnvelopeId
                //  correct format (profiles Z, T, C, X, XL, LT, LTA)
                //---------------------------------
                if (!String.IsNullOrEmpty(dataEnvelopeId) && !re.IsMatch(dataEnvelopeId))
                {
                    // A null or empty dataEnvelopeId skips the format check and is allowed.
                    errorMessage = StringDecoder.DecodeString(-1671063677) + dataEnvelopeId + StringDecoder.DecodeString(-1671069530);
                    Tools.CloseSplashWpf();
                    return -6;
                }

                //---------------------------------
                // Check: dataEnvelopeUri
                // correct uri
                //---------------------------------
                if (!String.IsNullOrEmpty(dataEnvelopeUri))
                {
                    try
                    {
                        // The System.Uri constructor accepts only absolute URIs, so a relative
                        // reference is rejected here along with malformed text. The object is
                        // created only for this check.
                        Uri uriCheck = new System.Uri(dataEnvelopeUri);
                    }
                    catch (Exception e)
                    {
                        errorMessage = StringDecoder.DecodeString(-1671063576) + dataEnvelopeUri + StringDecoder.DecodeString(-1671064030) + e.ToString();
                        Tools.CloseSplashWpf();
                        return -7;
                    }
                }

                //---------------------------------
                // compute internal IDs
                //   all IDs - unique (objectIds, SignatureValue, SignerInfo, SignedPart, 
                //         SigningCertificate, SignedInfo, DataEnvelopeID must be unique)
                //---------------------------------
                Hashtable ids = computeIDs(signatureId, dataEnvelopeId);
                // computeIDs returns null when any derived id clashes with dataEnvelopeId or with
                // an object id.
                if (ids == null)
                {
                    errorMessage = StringDecoder.DecodeString(-1671064046);
                    Tools.CloseSplashWpf();
                    return -8;
                }

                // frm holds the signing state and stays assigned after this method returns; the
                // time-stamp methods read the signed content and results from it.
                frm = new frmMain(objects, plugins, digAlg, dataEnvelopeUri, dataEnvelopeDescr, displayGui, includeSigningTime, envelopeNS, ids, defaultFilterID);
                // Revocation options and the mobile-signing flag are set on frm before MainWindow
                // is built around it.
                frm.SetRevocationChecking(ocspCheck, crlCheck, ocspCertIDhashAlg);
                frm.SetMobileSigningBlocked(disabledMobileSigning);

                MainWindow ui = new MainWindow(frm, plugins, ocspCheck, crlCheck, ocspCertIDhashAlg, revocationCheckingFromApi, languageFromApi, width, height);
                // ShowDialog returns a nullable bool, so comparing with true treats both false and
                // null as not signed.
                if (ui.ShowDialog() == true)
                {
                    signedXmlWithEnvelope = frm.GetSignedData();
                    errorMessage = String.Empty;
                    signingTimeUtc = frm.GetSigningTimeUtc();
                    signerIdentification = frm.GetSubjectName();
                    signingCertificateB64 = frm.GetCertificateBase64();
                    return 0;
                }
                else
                {
                    signedXmlWithEnvelope = String.Empty;
                    errorMessage = frm.GetErrorLog();
                    // An empty error log separates closing without an error (1) from a failure
                    // reported by the dialog (-10).
                    if (frm.GetErrorLog() == String.Empty)
                    {
                        return 1;
                    }
                    else
                    {
                        return -10;
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671063996) + e.ToString();
                Tools.CloseSplashWpf();
                return -10;
            }
            finally
            {
                // Runs on every path, including early returns and exceptions, so added objects
                // never carry over into the next Sign.
                objectIds = new List<string>();
                objects = new List<object>();
            }
        }

        /// <summary>
        /// Returns 0 when stored, -1 for an id already present (case ignored), -2 when no plugin
        /// handles the object's type, -3 when plugins were not loaded, -4 for null and -10 on an
        /// exception. The -3 path leaves errorMessage unchanged.
        /// </summary>
        public int AddObject(object obj)
        {
            try
            {
                //---------------------------------
                // Check: plugins not loaded
                //---------------------------------
                if (plugins == null)
                {
                    return -3;
                }

                //---------------------------------
                // Check: obj not set
                //---------------------------------
                if (obj == null)
                {
                    errorMessage = StringDecoder.DecodeString(-1671063873);
                    return -4;
                }

                //---------------------------------
                // Check: (plugin == null), (IDs of objects are unique)
                //---------------------------------
                string objId;
                bool pluginFound = false;
                objId = String.Empty;
                errorMessage = String.Empty;
                foreach (PluginHost p in plugins)
                {
                    // Plugins are matched by the object's full runtime type name. The loop does
                    // not stop at the first match: if several plugins share a TypeName, each one's
                    // id is checked for duplicates and the id from the last one is kept.
                    if (p.TypeName == obj.GetType().ToString())
                    {
                        pluginFound = true;
                        objId = p.GetObjectId(obj);
                        foreach (string id in objectIds)
                        {
                            if (id.ToLower() == objId.ToLower())
                            {
                                errorMessage = StringDecoder.DecodeString(-1671063928) + p.GetObjectId(obj);
                                return -1;
                            }
                        }
                    }
                }

                //---------------------------------
                // Exec: ulozenie objektu
                //---------------------------------
                if (pluginFound)
                {
                    // Id and object are appended together to keep the two lists aligned.
                    objectIds.Add(objId);
                    objects.Add(obj);
                    return 0;
                }
                else
                {
                    errorMessage = StringDecoder.DecodeString(-1671063846) + obj.GetType().ToString();
                    return -2;
                }
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671064297) + e.ToString();
                return -10;
            }
        }
        /// <summary>
        /// Uses nonce -1, which turns off the nonce comparison in the time-stamp step. It asks for
        /// the TSA certificate and sends no extensions. Returns null on failure with the reason in
        /// errorMessage.
        /// </summary>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
        {
            try
            {
                return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1L, true, null);
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671064203) + e.ToString();
                return null;
            }
        }
        /// <summary>
        /// The extensions text is passed on to Tsp.CreateTimeStampRequest after its byte-order mark
        /// is removed.
        /// </summary>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671064251) + e.ToString();
                return null;
            }
        }

        /// <summary>
        /// Serializes each Extension into XML fragments using ExtnID, Critical and ExtnValue,
        /// wrapped in an outer element built with Tsp.Ext10Ns, then calls the string overload. A
        /// null array sends no extensions, while an empty array still sends the empty wrapper.
        /// </summary>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions)
        {
            try
            {
                string extensionsXml = null;
                if (extensions != null)
                {
                    extensionsXml = StringDecoder.DecodeString(-1671067980) + Tsp.Ext10Ns + StringDecoder.DecodeString(-1671054646);
                    foreach (Extension e in extensions)
                    {
                        extensionsXml += StringDecoder.DecodeString(-1671067986);
                        extensionsXml += StringDecoder.DecodeString(-1671068008) + e.ExtnID + StringDecoder.DecodeString(-1671068023);
                        extensionsXml += StringDecoder.DecodeString(-1671067911) + e.Critical.ToString() + StringDecoder.DecodeString(-1671067928);
                        // A null ExtnValue adds nothing between its fragments because of the
                        // null-conditional call.
                        extensionsXml += StringDecoder.DecodeString(-1671067942) + e.ExtnValue?.ToString() + StringDecoder.DecodeString(-1671068364);
                        extensionsXml += StringDecoder.DecodeString(-1671068383);
                    }
                    extensionsXml += StringDecoder.DecodeString(-1671068398);
                }

                return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensionsXml);
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671064171) + e.ToString();
                return null;
            }
        }

        /// <summary>
        /// Same defaults as the two-argument byte overload, but failures give an empty string
        /// instead of null.
        /// </summary>
        public string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri)
        {
            try
            {
                byte[] sigTimeStampReq = getSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1L, true, null);
                if (sigTimeStampReq == null)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(sigTimeStampReq);
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671064091) + e.ToString();
                return string.Empty;
            }
        }
        public string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                byte[] sigTimeStampReq = getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
                if (sigTimeStampReq == null)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(sigTimeStampReq);
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671064525) + e.ToString();
                return string.Empty;
            }
        }
        /// <summary>
        /// Requires a previous successful Sign on this instance, because the request covers
        /// frm.ExtractSignedContent(). Steps: select the TSA policy, replace a blank digest with
        /// the policy default, parse the digest and check its canonical URI against the policy's
        /// message imprint constraints, then build the request.
        /// </summary>
        private byte[] getSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            if ((frm == null) || (frm.GetSignedData() == string.Empty))
            {
                errorMessage = StringDecoder.DecodeString(-1671064567);
                return null;
            }

            if (!ConfigReader.SetTsaPolicy(reqPolicy))
            {
                // A blank policy is shown with a fixed placeholder instead of empty text.
                errorMessage = StringDecoder.DecodeString(-1671064423) + (string.IsNullOrWhiteSpace(reqPolicy) ? StringDecoder.DecodeString(-1671068464) : reqPolicy);
                return null;
            }

            if (String.IsNullOrWhiteSpace(digestAlgUri))
            {
                digestAlgUri = ConfigReader.TsaPolicy.DefaultTimeStampDigestAlg;
            }

            // The stored value is what the time-stamp step later compares against the response's
            // nonce.
            this.nonce = nonce;

            Core.DigestAlgs DigestAlg;
            if (!Core.ParseDigestAlg(digestAlgUri, out DigestAlg))
            {
                errorMessage = StringDecoder.DecodeString(-1671042243) + digestAlgUri;
                return null;
            }

            if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(DigestAlg)))
            {
                errorMessage = StringDecoder.DecodeString(-1671042181) + Core.GetDigestAlgUri(DigestAlg);
                return null;
            }

            byte[] requestID;
            string errMsg;
            // A null result means the builder failed, and errMsg holds its reason.
            byte[] result = Tsp.CreateTimeStampRequest(frm.ExtractSignedContent(), reqPolicy, DigestAlg, nonce, certReq, extensions==null ? null : Tools.RemoveBOM(extensions), out requestID, out errMsg);
            if (result == null)
            {
                errorMessage = StringDecoder.DecodeString(-1671042057) + errMsg;
                // Resetting to -1 makes the time-stamp step skip the nonce comparison.
                this.nonce = -1;
            }
            return result;
        }

        /// <summary>
        /// Decodes both Base64 arguments, and a blank certificate becomes null. If decoding throws,
        /// the private method is called with nulls, so a malformed response yields -1 with the
        /// empty-response message.
        /// </summary>
        public int CreateXAdESBeldebexT(string tsResponseB64, string tsCertB64)
        {
            try
            {
                byte[] tsResponse = Convert.FromBase64String(tsResponseB64);
                byte[] tsCert;
                if (String.IsNullOrWhiteSpace(tsCertB64))
                {
                    tsCert = null;
                }
                else
                {
                    tsCert = Convert.FromBase64String(tsCertB64);
                }
                return createXAdESBeldebexT(tsResponse, tsCert);
            }
            catch (Exception)
            {
                return createXAdESBeldebexT(null, null);
            }
        }
        public int CreateXAdESBeldebexT(byte[] tsResponse, byte[] tsCert)
        {
          return createXAdESBeldebexT(tsResponse, tsCert);
        }
        /// <summary>
        /// Returns 0 with the time-stamped XML and token info stored. Failure codes: -1 for an
        /// empty response, -2 when Sign has produced no signed data, -3 for a nonce mismatch, -4
        /// when frm rejects the time stamp, -5 when the signing time is not before the time-stamp
        /// time, and -10 on an exception. Earlier results are cleared first, so failures leave
        /// empty properties.
        /// </summary>
        private int createXAdESBeldebexT(byte[] tsResponse, byte[] tsCert)
        {
            try
            {
                signedXmlWithEnvelopeAndTimeStamp = String.Empty;
                errorMessage = String.Empty;
                tokenInfo = null;

                if ((tsResponse == null) || (tsResponse.Length == 0))
                {
                    errorMessage = StringDecoder.DecodeString(-1671042105);
                    return -1;
                }

                if ((frm == null) || (frm.GetSignedData() == string.Empty))
                {
                    errorMessage = StringDecoder.DecodeString(-1671042555);
                    return -2;
                }

                // On failure, frm's error log becomes errorMessage and -4 is returned.
                if (frm.ValidateTimeStamp(tsResponse, tsCert))
                {
                    // Only positive nonces are compared; the value comes from the last request
                    // built on this instance.
                    if (nonce > 0)
                    {
                        if (frm.GetTimeStampInfo().Nonce != nonce)
                        {
                            errorMessage = StringDecoder.DecodeString(-1671042488);
                            return -3;
                        }
                    }
                    // This check applies only when the form reported by frm equals one of the two
                    // values passed as envelopeNS by Sign and Sign11. Example: a signing time of
                    // 10:00:05 and a time-stamp time of 10:00:05 give -5, since equal times fail
                    // the strict ordering.
                    if ((frm.GetSignatureForm() == StringDecoder.DecodeString(-1671065861)) || (frm.GetSignatureForm() == StringDecoder.DecodeString(-1671066311)))
                    {
                        if (frm.GetSigningTimeUtc() >= frm.GetTimeStampInfo().TsTime)
                        {
                            errorMessage = StringDecoder.DecodeString(-1671042328);
                            return -5;
                        }
                    }

                    // Results are read from frm only after every check has passed.
                    signedXmlWithEnvelopeAndTimeStamp = frm.GetTimeStampedXml();
                    errorMessage = String.Empty;
                    tokenInfo = frm.GetTimeStampInfo();
                    return 0;
                }
                else
                {
                    signedXmlWithEnvelopeAndTimeStamp = String.Empty;
                    errorMessage = frm.GetErrorLog();
                    tokenInfo = null;
                    return -4;
                }
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671042587) + e.ToString();
                return -10;
            }
        }

        /// <summary>
        /// Joins fixed text, the executing assembly version and one entry per plugin with its
        /// TypeName and PluginVersion; a separator goes before every entry except the first. If
        /// plugins is null the loop throws, and the method returns null with errorMessage set.
        /// </summary>
        public string GetVersion()
        {
            StringBuilder str;
            try
            {
                str = new StringBuilder();
                str.Append(StringDecoder.DecodeString(-1671062442));
                str.Append(StringDecoder.DecodeString(-1671062434));
                str.Append(StringDecoder.DecodeString(-1671062340) + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + StringDecoder.DecodeString(-1671062354));
                str.Append(StringDecoder.DecodeString(-1671062383));
                bool first = true;
                foreach (PluginHost p in plugins)
                {
                    if (!first)
                    { 
                        str.Append(StringDecoder.DecodeString(-1671062397)); 
                    }
                    str.Append(StringDecoder.DecodeString(-1671062389) + p.TypeName + StringDecoder.DecodeString(-1671062277) + p.PluginVersion + StringDecoder.DecodeString(-1671062313));
                    first = false;
                }
                str.Append(StringDecoder.DecodeString(-1671062306));
                return str.ToString();
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671042623) + e.ToString();
                return null;
            }
        }

        /// <summary>
        /// Reads a Base64 ZIP archive and picks out up to seven known files by entry name, decoding
        /// each as UTF-8 and removing its byte-order mark. Other entries are ignored, and a later
        /// entry with the same name overwrites the earlier text. Blank input, or an archive with
        /// none of the known files, returns 0 without reinitializing configuration; -10 means an
        /// exception.
        /// </summary>
        public int LoadConfiguration(string configsZipBase64)
        {
            try
            {
                string xadesConfig = null;
                string serverConfig = null;
                string caBlacklist = null;
                string acceptedSignedClaimedAttributes = null;
                string acceptedIndeterminateStates = null;
                string acceptedLanguages = null;
                string lizVosConfig = null;

                if (string.IsNullOrWhiteSpace(configsZipBase64))
                {
                    return 0;
                }

                ZipStorer zip = ZipStorer.Open(new System.IO.MemoryStream(Convert.FromBase64String(configsZipBase64)), System.IO.FileAccess.Read);
                System.Collections.Generic.List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();
                foreach (ZipStorer.ZipFileEntry entry in dir)
                {
                    System.IO.MemoryStream data = new System.IO.MemoryStream();
                    zip.ExtractFile(entry, data);
                    data.Position = 0;
                    data.Flush();

                    // Names are lower-cased before comparison, so the stored name's case does not
                    // matter.
                    string fileName = entry.FilenameInZip.ToLower();
                    if (fileName == StringDecoder.DecodeString(-1671064800))
                    {
                        xadesConfig = Tools.RemoveBOM(Encoding.UTF8.GetString(data.ToArray()));
                    }
                    else if (fileName == StringDecoder.DecodeString(-1671064712))
                    {
                        serverConfig = Tools.RemoveBOM(Encoding.UTF8.GetString(data.ToArray()));
                    }
                    else if (fileName == StringDecoder.DecodeString(-1671064741))
                    {
                        caBlacklist = Tools.RemoveBOM(Encoding.UTF8.GetString(data.ToArray()));
                    }
                    else if (fileName == StringDecoder.DecodeString(-1671064828))
                    {
                        acceptedSignedClaimedAttributes = Tools.RemoveBOM(Encoding.UTF8.GetString(data.ToArray()));
                    }
                    else if (fileName == StringDecoder.DecodeString(-1671064657))
                    {
                        acceptedIndeterminateStates = Tools.RemoveBOM(Encoding.UTF8.GetString(data.ToArray()));
                    }
                    else if (fileName == StringDecoder.DecodeString(-1671064677))
                    {
                        acceptedLanguages = Tools.RemoveBOM(Encoding.UTF8.GetString(data.ToArray()));
                    }
                    else if (fileName == StringDecoder.DecodeString(-1671064655))
                    {
                        lizVosConfig = Tools.RemoveBOM(Encoding.UTF8.GetString(data.ToArray()));
                    }

                    data.Close();
                }
                zip.Close();

                if ((xadesConfig == null) && (serverConfig == null) && (caBlacklist == null) && (acceptedSignedClaimedAttributes == null) && (acceptedIndeterminateStates == null) && (acceptedLanguages == null) && (lizVosConfig == null))
                {
                    return 0;
                }

                // Files that were absent are passed as null.
                ConfigReader.Initialize(null, xadesConfig, serverConfig, caBlacklist, acceptedSignedClaimedAttributes, acceptedIndeterminateStates, acceptedLanguages, lizVosConfig);
                return 0;
            }
            catch (Exception e)
            {
                errorMessage = StringDecoder.DecodeString(-1671043034) + e.ToString();
                return -10;
            }
        }

        /// <summary>
        /// An unknown code falls back to the configured language rather than failing. The language
        /// actually applied is returned, so callers can compare it with what they asked for. Also
        /// sets languageFromApi, which Sign passes to MainWindow.
        /// </summary>
        public string SetLanguage(string langCode)
        {
            if (!LanguageReader.ParseLanguage(langCode, out LanguageReader.SupportedLanguages la))
            {
                LanguageReader.ParseLanguage(ConfigReader.CurrentLanguage, out la);
            }

            LanguageReader.SetLanguage(la);

            global::Lorbenia.Commons.Localization.LanguageReader.ParseLanguage(la.ToString(), out Lorbenia.Commons.Localization.LanguageReader.SupportedLanguages langBeldebex);
            Lorbenia.Commons.Localization.LanguageReader.SetLanguage(langBeldebex);

            languageFromApi = true;

            return la.ToString();
        }

        public void SetCertificateFilter(string filterID)
        {
            defaultFilterID = filterID;
        }

        /// <summary>
        /// Stored and passed to MainWindow on the next Sign; no range check is made here.
        /// </summary>
        public void SetWindowSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void SetSigningTimeProcessing(bool displayGui, bool includeSigningTime)
        {
            this.displayGui = displayGui;
            this.includeSigningTime = includeSigningTime;
        }

        /// <summary>
        /// Marks the settings as set by the caller. Sign then parses ocspCertIDhashAlgorithm when
        /// ocspCheck is true and returns -1 if it cannot be parsed.
        /// </summary>
        public void SetRevocationChecking(bool ocspCheck, bool crlCheck, string ocspCertIDhashAlgorithm)
        {
            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            this.ocspCertIDhashAlgorithm = ocspCertIDhashAlgorithm;
            revocationCheckingFromApi = true;
        }

        public void DisableMobileSigning()
        {
            disabledMobileSigning = true;
        }

        public string SignedXmlWithEnvelope => signedXmlWithEnvelope;

        /// <summary>
        /// Base64 of the UTF-8 bytes of the signed XML, or empty when Sign has not succeeded.
        /// </summary>
        public string SignedXmlWithEnvelopeBase64 => string.IsNullOrEmpty(signedXmlWithEnvelope) ? string.Empty : Convert.ToBase64String(Encoding.UTF8.GetBytes(signedXmlWithEnvelope));

        /// <summary>
        /// Compresses the UTF-8 signed XML with GZip and returns the result as Base64, or empty
        /// when there is no signed XML.
        /// </summary>
        public string SignedXmlWithEnvelopeGZipBase64
        {
            get
            {
                if (string.IsNullOrEmpty(signedXmlWithEnvelope))
                {
                    return string.Empty;
                }

                System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(signedXmlWithEnvelope));
                System.IO.MemoryStream zippedMS = new System.IO.MemoryStream();
                // The GZip stream is disposed before zippedMS is read because the final compressed
                // block is written on disposal; MemoryStream.ToArray still works after the stream
                // is closed.
                using (System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(zippedMS, System.IO.Compression.CompressionMode.Compress))
                {
                    byte[] buffer = new byte[4096];
                    int read;
                    while ((read = ms.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        zipStream.Write(buffer, 0, read);
                    }
                }

                return Convert.ToBase64String(zippedMS.ToArray());
            }
        }

        public DateTime SigningTimeUtc => signingTimeUtc;

        /// <summary>
        /// Uses a fixed format string; when Sign has not succeeded, DateTime.MinValue is what gets
        /// formatted.
        /// </summary>
        public string SigningTimeUtcString => signingTimeUtc.ToString(StringDecoder.DecodeString(-1671064612));

        public string SignerIdentification => signerIdentification;

        public string SigningCertificate => signingCertificateB64;

        public string SignedXmlWithEnvelopeAndTimeStamp => signedXmlWithEnvelopeAndTimeStamp;

        public string SignedXmlWithEnvelopeAndTimeStampBase64 => string.IsNullOrEmpty(signedXmlWithEnvelopeAndTimeStamp) ? string.Empty : Convert.ToBase64String(Encoding.UTF8.GetBytes(signedXmlWithEnvelopeAndTimeStamp));

        public string SignedXmlWithEnvelopeAndTimeStampGZipBase64
        {
            get
            {
                if (string.IsNullOrEmpty(signedXmlWithEnvelopeAndTimeStamp))
                {
                    return string.Empty;
                }

                // Same compression steps as SignedXmlWithEnvelopeGZipBase64, applied to the
                // time-stamped XML.
                System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(signedXmlWithEnvelopeAndTimeStamp));
                System.IO.MemoryStream zippedMS = new System.IO.MemoryStream();
                using (System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(zippedMS, System.IO.Compression.CompressionMode.Compress))
                {
                    byte[] buffer = new byte[4096];
                    int read;
                    while ((read = ms.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        zipStream.Write(buffer, 0, read);
                    }
                }

                return Convert.ToBase64String(zippedMS.ToArray());
            }
        }

        /// <summary>
        /// tokenInfo is set only by a successful time-stamp step, so these properties return null,
        /// empty or MinValue otherwise.
        /// </summary>
        public byte[] SignatureTimeStampToken => (tokenInfo == null ? null : tokenInfo.TsToken);

        public string SignatureTimeStampTokenBase64 => tokenInfo == null ? string.Empty : Convert.ToBase64String(tokenInfo.TsToken);

        /// <summary>
        /// Empty both when no token exists and when the token carries no TSA certificate.
        /// </summary>
        public string SignatureTimeStampCert => tokenInfo == null || tokenInfo.TsCertificate == null || tokenInfo.TsCertificate.Length == 0 ? string.Empty : Convert.ToBase64String(tokenInfo.TsCertificate);

        public DateTime SignatureTimeStampTimeUtc => tokenInfo == null ? DateTime.MinValue : tokenInfo.TsTime;

        public string SignatureTimeStampTimeUtcString => tokenInfo == null ? string.Empty : tokenInfo.TsTime.ToString(StringDecoder.DecodeString(-1671064612));

        public string TSAIdentification => tokenInfo == null ? string.Empty : tokenInfo.TsaIdentification;

        public string ErrorMessage => errorMessage;

        /// <summary>
        /// Called during COM registration with the class key. It removes a fixed substring from the
        /// key, opens the resulting key under HKEY_CLASSES_ROOT for writing, creates a subkey, and
        /// sets a value in a subkey to the assembly CodeBase.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            StringBuilder sk1 = new StringBuilder(key);

            sk1.Replace(StringDecoder.DecodeString(-1671065026), String.Empty);
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sk1.ToString(), true);
            regKey.CreateSubKey(StringDecoder.DecodeString(-1671065071)).Close();
            RegistryKey ctrl = regKey.OpenSubKey(StringDecoder.DecodeString(-1671065081), true);
            ctrl.SetValue(StringDecoder.DecodeString(-1671068757), System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            ctrl.Close();
            regKey.Close();
        }

        /// <summary>
        /// Deletes the subkey that RegisterClass created; a missing subkey is ignored because
        /// throwOnMissingSubKey is false.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            StringBuilder sk1 = new StringBuilder(key);

            sk1.Replace(StringDecoder.DecodeString(-1671065026), String.Empty);
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sk1.ToString(), true);
            regKey.DeleteSubKey(StringDecoder.DecodeString(-1671065071), false);
            regKey.OpenSubKey(StringDecoder.DecodeString(-1671065081), true);
            regKey.DeleteSubKey(StringDecoder.DecodeString(-1671068757), false);
            regKey.Close();
        }

        /// <summary>
        /// Reports the untrusted-caller and untrusted-data flags as both supported and enabled for
        /// any riid, and returns 0.
        /// </summary>
        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions = (int)(Constants.INTERFACESAFE_FOR_UNTRUSTED_CALLER | Constants.INTERFACESAFE_FOR_UNTRUSTED_DATA);
            pdwEnabledOptions = (int)(Constants.INTERFACESAFE_FOR_UNTRUSTED_CALLER | Constants.INTERFACESAFE_FOR_UNTRUSTED_DATA);
            return 0;
        }

        /// <summary>
        /// Accepts any request and returns 0 without storing the options.
        /// </summary>
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return 0;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Builds the internal id table: seven entries derived from signatureId by adding fixed
        /// prefixes and suffixes, plus dataEnvelopeId under its own key. Returns null if
        /// dataEnvelopeId equals a derived id, or if any object id equals a value in the table.
        /// These comparisons are case-sensitive, unlike the checks in Sign and AddObject.
        /// </summary>
        private Hashtable computeIDs(string signatureId, string dataEnvelopeId)
        {
            Hashtable ok = new Hashtable();
            ok.Add(StringDecoder.DecodeString(-1671053902), signatureId);
            ok.Add(StringDecoder.DecodeString(-1671053393), signatureId + StringDecoder.DecodeString(-1671064974));
            ok.Add(StringDecoder.DecodeString(-1671055237), signatureId + StringDecoder.DecodeString(-1671065004));
            ok.Add(StringDecoder.DecodeString(-1671059866), StringDecoder.DecodeString(-1671065011) + signatureId + StringDecoder.DecodeString(-1671064974));
            ok.Add(StringDecoder.DecodeString(-1671059917), StringDecoder.DecodeString(-1671065011) + signatureId + StringDecoder.DecodeString(-1671064899));
            ok.Add(StringDecoder.DecodeString(-1671054796), signatureId + StringDecoder.DecodeString(-1671064899));
            ok.Add(StringDecoder.DecodeString(-1671054889), StringDecoder.DecodeString(-1671065011) + signatureId + StringDecoder.DecodeString(-1671065004));

            // Checked before adding, so the envelope id is compared only with the derived ids. A
            // null dataEnvelopeId matches nothing here, since no derived id is null, and is then
            // stored as a null value.
            if (ok.ContainsValue(dataEnvelopeId))
            {
                return null;
            }
            ok.Add(StringDecoder.DecodeString(-1671066143), dataEnvelopeId);

            // Object ids are checked against the derived ids and dataEnvelopeId together. Example:
            // an object id equal to one of the derived ids makes Sign return -8.
            foreach (string objectId in objectIds)
            {
                if (ok.ContainsValue(objectId))
                {
                    return null;
                }
            }
            return ok;
        }
        #endregion
    }
}

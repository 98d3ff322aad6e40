/*
 * Runs a COM-callable signing session. It collects data objects, signs them through a modal WPF
 * dialog into an ASiC-E container, and can add data-object and signature timestamps from responses
 * the caller obtains from a time-stamp authority. Objects are accepted through plugin hosts
 * matched by runtime type name. A data-objects timestamp request and its response pass their
 * imprint and token text between calls through instance fields. Sign builds a frmMain form and
 * keeps it, so the later signature timestamp request and response work on that kept form; results
 * are then read through properties. The usual call order is AddObject, an optional data-objects
 * timestamp, Sign, an optional signature timestamp, then the result properties, and Sign drops the
 * collected objects on every exit.
 */
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.FormsWPF;
using Lorbenia.Beldebex.DSigner.Xades.FormsBpWPF;
using Lorbenia.Beldebex.DSigner.Xades.Utils;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using Lorbenia.Beldebex.DSigXades.Plugin;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using LanguageReader = Lorbenia.Beldebex.DSigner.Common.LanguageReader;

namespace Lorbenia.Beldebex.DSigner.Xades
{
    /// <summary>
    /// Exposed to COM under a fixed GUID and ProgId with an auto-dual class interface. Public
    /// members catch their own exceptions and report failures through return codes, null or empty
    /// results, and the ErrorMessage property rather than by throwing.
    /// </summary>
    [Guid("D156EEDD-4380-4C8D-8D2D-8140C91BB3DE")]
    [ProgId("DSig.XadesBpSig")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class XadesBpSig : ISafetyOptions, IXadesBpSig
    {
        public const string LANG_SK = "SK";
        public const string LANG_EN = "EN";
        public const string LANG_DE = "DE";

        /// <summary>
        /// Loaded once in the constructor, and each host is matched to objects by its TypeName. It
        /// stays null if the constructor failed before loading, and then AddObject returns -3 and
        /// GetVersion returns null.
        /// </summary>
        private List<PluginHostBp> pluginHosts;

        /// <summary>
        /// Parallel lists in which objectIds[i] is the plugin-supplied ID of objects[i]. Only
        /// AddObject extends them, and Sign replaces both with new empty lists when it exits,
        /// whether or not signing succeeded.
        /// </summary>
        private List<string> objectIds = new List<string>();
        private List<object> objects = new List<object>();
        /// <summary>
        /// Reference IDs of the objects taken into the last data-objects timestamp request, in
        /// object insertion order. ProcessDataObjectsTimeStampResponse writes them into
        /// extractedMimeType once it accepts a response.
        /// </summary>
        private List<string> extractedContentIds = new List<string>();
        /// <summary>
        /// Set through the out parameter of Tsp.CreateTimeStampRequest for the data objects.
        /// ProcessDataObjectsTimeStampResponse compares its Base64 form with the imprint in the
        /// returned token.
        /// </summary>
        private byte[] extractedContent;
        /// <summary>
        /// Text appended by ProcessDataObjectsTimeStampResponse from each reference ID and the
        /// accepted token. When it is non-empty, Sign passes it to frmMain and GetFileNames adds an
        /// extra entry for it.
        /// </summary>
        private string extractedMimeType = string.Empty;

        /// <summary>
        /// Form created by the last Sign call that got past its checks. It is kept after Sign
        /// returns because the signature timestamp methods read its signed and XAdES bytes and
        /// apply the token through it.
        /// </summary>
        private FormsBpWPF.frmMain form;

        /// <summary>
        /// Token details of the last applied signature timestamp. It is null until
        /// ApplySignatureTimeStamp succeeds, and while it is null the timestamp properties return
        /// empty strings, null or DateTime.MinValue.
        /// </summary>
        private TimeStampTokenInfo signatureTimeStampObject;

        // podpisovy AsicE signed a timestamped
        private byte[] signatureWithAsicSignedTimeStamped;
        // podpisovy AsicE
        private byte[] signatureWithAsiC;

        /// <summary>
        /// Start from ConfigReader in the constructor and are overwritten by SetRevocationChecking.
        /// That method also sets checkingSet, which makes Sign parse ocspCertIDhashAlgorithm
        /// instead of using the configured OCSP algorithm.
        /// </summary>
        private bool ocspCheck;
        private bool crlCheck;
        private string ocspCertIDhashAlgorithm = string.Empty;

        /// <summary>
        /// Set by DisableMobileSigning and handed to the form in Sign. Nothing on this instance
        /// sets it back to false.
        /// </summary>
        private bool dontShowMobileSignDialog = false;
        
        /// <summary>
        /// settingsChanged turns true after SetLanguage and checkingSet after
        /// SetRevocationChecking. Both are passed unchanged to MainWindow in Sign.
        /// </summary>
        private bool settingsChanged = false;
        private bool checkingSet = false;

        /// <summary>
        /// Stored by SetWindowSize and passed unchanged to MainWindow. -2 remains when the caller
        /// never set a size.
        /// </summary>
        private int windowWidth = -2;
        private int windowHeight = -2;

        /// <summary>
        /// Written by CreateDataObjectsTimeStampRequest and passed to frmMain in Sign, so the
        /// algorithm of the last data-objects request reaches the form. SHA256 is used when no such
        /// request was made.
        /// </summary>
        private Core.DigestAlgs tsReqDigestAlgorithm = Core.DigestAlgs.SHA256;
        /// <summary>
        /// Nonce of the last timestamp request built. A response nonce is compared with it only
        /// while it is positive, so -1, the value the short overloads pass, and any value of 0 or
        /// below skip the nonce check.
        /// </summary>
        private long tsNonce = -1;

        /// <summary>
        /// Last error text, read by COM callers through ErrorMessage after a non-zero code or a
        /// null or empty result.
        /// </summary>
        private string errorMessage = string.Empty;

        private string certificateFilterId;

        /// <summary>
        /// Signing results copied from the form after a successful Sign. Sign resets the time and
        /// the signer identification at its start but not signingCertificate, which keeps its last
        /// value.
        /// </summary>
        private DateTime signingTime = DateTime.MinValue;
        private string signerIdentification = string.Empty;
        private string signingCertificate = string.Empty;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public XadesBpSig()
        {
            // Startup failures are caught and stored in errorMessage instead of thrown, so a COM
            // client always gets an instance and must read ErrorMessage. Fields set after the
            // failing step keep their defaults.
            try
            {
                FloatingPointReset.Action();
                ConfigReader.Initialize();

                // The configured language is applied to this library's reader, and its name is
                // then parsed by the shared Commons reader so both localisation layers use the
                // same language. The ParseLanguage results are not checked here.
                Common.LanguageReader.SupportedLanguages lang;
                Common.LanguageReader.ParseLanguage(ConfigReader.CurrentLanguage, out lang);
                Common.LanguageReader.SetLanguage(lang);
                // Values read from configuration do not count as caller overrides, so both flags
                // stay false until the matching setter runs.
                settingsChanged = false;

                Lorbenia.Commons.Localization.LanguageReader.SupportedLanguages commonsLang;
                Lorbenia.Commons.Localization.LanguageReader.ParseLanguage(lang.ToString(), out commonsLang);
                Lorbenia.Commons.Localization.LanguageReader.SetLanguage(commonsLang);

                ocspCheck = ConfigReader.OcspCheck;
                crlCheck = ConfigReader.CrlCheck;
                checkingSet = false;

                // Loaded last, so any earlier exception in this block leaves pluginHosts null.
                pluginHosts = Utils.PluginTools.LoadPluginHostsBp();
            }
            catch (Exception ex)
            {
                this.errorMessage = "XadesBpSig: " + ex.ToString();
            }
        }

        /// <summary>
        /// Podpisanie objektov vloz. cez AddObject
        /// Volanie okno na prezentaciu vysledkov Sign!
        /// </summary>
        /// <param name="signatureId">sigID podpisu</param>
        /// <returns>0 - ok, 1 - cancel, zaporna hodnota - chyba</returns>
        public int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier)
        {
            // Return codes are 0 for signed, 1 when the dialog closes with an empty error log, -1
            // for policy or digest setup failures, -2 for no objects, -3 for a missing ID, -4 for
            // an invalid ID, -8 for missing file names, and -10 for a dialog error or an
            // exception. The finally block runs on every path, including success, so objects must
            // be added again before another Sign.
            try
            {
                // Earlier results are cleared first so a failed or cancelled call never leaves an
                // older signature readable. Setting form to null makes the signature timestamp
                // methods fail until a new signature exists.
                this.errorMessage = string.Empty;
                this.signatureWithAsiC = null;
                this.form = null;

                this.signingTime = DateTime.MinValue;
                this.signerIdentification = string.Empty;

                // The splash opens before validation, which is why each early return and the
                // exception path close it explicitly.
                Tools.ShowSplashWpf();

                // When configuration excludes the identifier from ASiC, the caller's policy is
                // dropped. SetSignaturePolicy then receives null, and the default digest below
                // comes from NoSigPolicy.
                if (!ConfigReader.PresentIdentifierInASiC)
                {
                    signaturePolicyIdentifier = null;
                }

                // nastavenie konkretnej signature policy
                if (!ConfigReader.SetSignaturePolicy(signaturePolicyIdentifier))
                {
                    this.errorMessage = "Policy from ID " + signaturePolicyIdentifier;
                    Tools.CloseSplashWpf();
                    return -1;
                }

                // ak nebol nastaveny digest alg uri, skus v nastavenych nastaveniach zratat tuto informaciu
                if (string.IsNullOrEmpty(digestAlgUri))
                {
                    // For example, digestAlgUri null with policy "" takes NoSigPolicy's default,
                    // and digestAlgUri null with a policy set takes SigPolicy's default. An empty
                    // default from either source returns -1.
                    if (string.IsNullOrEmpty(signaturePolicyIdentifier))
                    {
                        digestAlgUri = ConfigReader.NoSigPolicy.SignaturePolicyDefaultDigestAlg;
                    }
                    else
                    {
                        digestAlgUri = ConfigReader.SigPolicy.SignaturePolicyDefaultDigestAlg;
                    }

                    if (string.IsNullOrEmpty(digestAlgUri))
                    {
                        this.errorMessage = "No siganture policy default digest algorithm defined.";
                        Tools.CloseSplashWpf();
                        return -1;
                    }
                }

                // ak stale nebol nastaveny, skonci
                if (string.IsNullOrEmpty(digestAlgUri))
                {
                    this.errorMessage = "Digest algorithm uri was not set.";
                    Tools.CloseSplashWpf();
                    return -1;
                }

                // aky ma byt pouzity hashovaci algoritmus? zadaný accepted digest alg
                Core.DigestAlgs usedDigestAlg;
                // The URI is parsed into the enum and then regenerated by GetDigestAlgUri, so the
                // policy checks below use that regenerated URI and not the caller's exact string.
                if (!Core.ParseDigestAlg(digestAlgUri, out usedDigestAlg))
                {
                    this.errorMessage = "Used digest algorithm is not supported: " + digestAlgUri;
                    Tools.CloseSplashWpf();
                    return -1;
                }
                string usedDigestAlgUri = Core.GetDigestAlgUri(usedDigestAlg);

                // kontrola, ci sig policy povoli pouzit dany digest alg
                if (ConfigReader.SigPolicy != null)
                {
                    // kontrola, ci sig. policy pouzije dany digest alg v objectDigest
                    if (!ConfigReader.SigPolicy.CheckAlgorithmConstraints(usedDigestAlgUri))
                    {
                        // The policy has to accept the algorithm and also hold a precomputed
                        // digest value for it. Either failure returns -1 before any dialog is
                        // shown.
                        this.errorMessage = (StringDecoder.DecodeString(-1671068951) + usedDigestAlgUri +
                                             " is not supported by signature police ");
                        Tools.CloseSplashWpf();
                        return -1;
                    }

                    // kontrola, ci viem vytvorit object digest v sig. policy
                    if (!ConfigReader.SigPolicy.SignaturePolicyDigestValues.ContainsKey(usedDigestAlgUri))
                    {
                        this.errorMessage = string.Concat(StringDecoder.DecodeString(-1671069425), usedDigestAlgUri,
                                                          " is missing in Signature Policy SPDocSpecification/SigPolDocLocalURIs/SigPolDocLocalURI item.");
                        Tools.CloseSplashWpf();
                        return -1;
                    }
                }

                // parsovanie hashovaciho algoritmu pre ocsp certId
                Core.DigestAlgs usedOcspCertIDdigestAlg = ConfigReader.OcspCertIDhashAlgorithm;
                // Short-circuit evaluation decides the outcome here. If OCSP is off or
                // SetRevocationChecking was never called, ParseDigestAlg is not run and the
                // configured algorithm stays. Otherwise the caller's string must parse, or the
                // call returns -1.
                if (this.ocspCheck && this.checkingSet && !Core.ParseDigestAlg(this.ocspCertIDhashAlgorithm, out usedOcspCertIDdigestAlg))
                {
                    this.errorMessage = "Unsupported ocsp certID hash algorithm: " + this.ocspCertIDhashAlgorithm;
                    Tools.CloseSplashWpf();
                    return -1;
                }

                // kontroly pred podpisom
                if (objects.Count == 0)
                {
                    // This check comes after the policy and algorithm checks, so a call with no
                    // objects and an unsupported algorithm returns -1 rather than -2.
                    this.errorMessage = "No data to be signed.";
                    Tools.CloseSplashWpf();
                    return -2;
                }

                if (string.IsNullOrEmpty(signatureId) || signatureId.Trim() == string.Empty)
                {
                    this.errorMessage = "Signature ID (signatureId) not set.";
                    Tools.CloseSplashWpf();
                    return -3;
                }

                // The first character must be a letter or underscore, and the rest may be letters,
                // digits, '-', '.' or '_'. "Sig-1.a" passes, while "1Sig" and "Sig 1" return -4.
                Regex xmlIdPattern = new Regex("^[A-Za-z_][-A-Za-z0-9._]*$");
                if (!xmlIdPattern.IsMatch(signatureId))
                {
                    this.errorMessage = "Signature ID (signatureId) \"" + signatureId + "\" is not valid XML ID.";
                    Tools.CloseSplashWpf();
                    return -4;
                }

                // ostatne nastavenia
                var fileNames = GetFileNames(signatureId);
                // GetFileNames reads extractedMimeType, so a data-objects timestamp accepted
                // before Sign adds its extra file-name entry here.
                if (fileNames == null)
                {
                    this.errorMessage = "Unable to create signed file(s) names.";
                    Tools.CloseSplashWpf();
                    return -8;
                }

                // vytvorenie a ziskanie infa z dialogoveho okna 
                form = new FormsBpWPF.frmMain(
                    objects, pluginHosts, usedDigestAlg, true, fileNames, certificateFilterId, extractedMimeType,
                    this.tsReqDigestAlgorithm);
                // The revocation settings resolved above go to both the form and MainWindow, and
                // the same usedOcspCertIDdigestAlg is used for each.
                form.SetRevocationChecking(this.ocspCheck, this.crlCheck, usedOcspCertIDdigestAlg);
                form.SetMobileSigningDisabled(this.dontShowMobileSignDialog);

                MainWindow dlg = new MainWindow(form, pluginHosts, this.ocspCheck, this.crlCheck, usedOcspCertIDdigestAlg,
                                                this.checkingSet, this.settingsChanged, this.windowWidth, this.windowHeight);
                // ShowDialog returns a nullable bool, and GetValueOrDefault turns null into false,
                // so a dialog closed without a result follows the cancel or error branch.
                if (dlg.ShowDialog().GetValueOrDefault())
                {
                    // Signed bytes and signer details are copied out of the form, while the form
                    // itself stays in this.form for the signature timestamp step.
                    this.signatureWithAsiC = form.GetSignedBytes();

                    this.errorMessage = string.Empty;

                    // vysledok podpisu
                    this.signingTime = form.GetSigningTimeUtc();
                    this.signerIdentification = form.GetSignerSubject();
                    this.signingCertificate = form.GetSignerCertBase64();

                    return 0;
                }
                else
                {
                    this.signatureWithAsiC = null;

                    this.errorMessage = form.GetErrorLog();
                    // Cancel and error are told apart only by the form's error log: an empty log
                    // returns 1, and any text returns -10 with that text as ErrorMessage.
                    if (form.GetErrorLog() == string.Empty)
                    {
                        return 1;
                    }
                    else
                    {
                        return -10;
                    }
                }
            }
            catch (Exception ex)
            {
                this.errorMessage = string.Concat("Sign error: ", ex.ToString());
                Tools.CloseSplashWpf();
                return -10;
            }
            finally
            {
                // ak sa objekty nepodpisu, treba ich vymazat
                this.objectIds = new List<string>();
                this.objects = new List<object>();
                this.extractedContentIds = new List<string>();
                this.extractedContent = null;
                this.extractedMimeType = string.Empty;
            }
        }

        /// <summary>
        /// Pridanie objektu do zoznamu objektov. Skontroluje podporu typu a objekt pre podpis ulozi.
        /// </summary>
        /// <param name="obj">Objekt pre podpis</param>
        /// <returns>0 - OK, -1 - duplicate object ID, -2 - unregistered dataobject type, -3 - plugins not loaded, -4 - null object, -10 - exception</returns>
        public int AddObject(object obj)
        {
            // A plugin is matched when its TypeName equals the object's full runtime type name in
            // an exact, case-sensitive string compare. The -3 path leaves errorMessage unchanged.
            try
            {
                // ak nie su nacitane pluginy
                if (pluginHosts == null)
                {
                    return -3;
                }

                // kontrola objektu
                if (obj == null)
                {
                    this.errorMessage = "Object for signing was not supplied (is set to null).";
                    return -4;
                }

                // odchytava ci sa pokusame podpisat objekt typu, ktory nemame povoleny a skuska pridat objekt do zoznamu
                bool recognized = false;
                string id = string.Empty;
                this.errorMessage = string.Empty;
                // The loop does not stop at a match. If several hosts share the type name, each
                // one checks for duplicates, and id ends up as the last matching host's ID.
                foreach (PluginHostBp pluginHost in pluginHosts)
                {
                    // nasiel pridaneho plugina
                    if (pluginHost.TypeName == obj.GetType().ToString())
                    {
                        recognized = true;
                        id = pluginHost.GetObjectId(obj);

                        // kontrola, ci objekt s rovnakym ID uz nie je pridany
                        foreach (string addedId in this.objectIds)
                        {
                            // IDs are compared after ToLower, so with "Doc1" already added, adding
                            // an object whose ID is "doc1" returns -1.
                            if (addedId.ToLower() == id.ToLower())
                            {
                                this.errorMessage = "Object ID " + pluginHost.GetObjectId(obj);
                                return -1;
                            }
                        }                        
                    }
                }

                if (recognized)
                {
                    // Both lists grow together only here, which keeps each index aligned between
                    // IDs and objects.
                    this.objectIds.Add(id);
                    this.objects.Add(obj);

                    return 0;
                }
                else
                {
                    this.errorMessage = "Type " + obj.GetType().ToString();
                    return -2;
                }
            }
            catch (Exception ex)
            {
                this.errorMessage = "AddObject: " + ex.ToString();
                return -10;
            }
        }

        public byte[] GetIndividualDataObjectsTimeStampRequest(string reqPolicy, string digestAlgUri, string[] objectIds)
        {
            try
            {
                // Short overload with nonce -1 (so no nonce check on the response), certReq true
                // and no extensions. Any failure returns null with ErrorMessage set.
                return CreateDataObjectsTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null, objectIds);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671068112) + ex.ToString();
                return null;
            }
        }

        public byte[] GetIndividualDataObjectsTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions, string[] objectIds)
        {
            try
            {
                return CreateDataObjectsTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions, objectIds);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671068042) + ex.ToString();
                return null;
            }
        }

        public byte[] GetIndividualDataObjectsTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions, string[] objectIds)
        {
            try
            {
                // The Extension array is turned into XML text first. A null array gives null,
                // which behaves the same as passing null to the string overload.
                string extensionsXml = BuildExtensionsXml(extensions);
                return CreateDataObjectsTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensionsXml, objectIds);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671068402) + ex.ToString();
                return null;
            }
        }

        public string GetIndividualDataObjectsTimeStampRequestBase64(string reqPolicy, string digestAlgUri, string[] objectIds)
        {
            try
            {
                // In the Base64 variants a rejected request returns string.Empty, while an
                // exception returns null.
                byte[] request = CreateDataObjectsTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null, objectIds);
                if (request == null)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(request);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671068340) + ex.ToString();
                return null;
            }
        }

        public string GetIndividualDataObjectsTimeStampRequestBase64(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions, string[] objectIds)
        {
            try
            {
                byte[] request = CreateDataObjectsTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions, objectIds);
                if (request == null)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(request);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671068280) + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Zostavi XML s rozsireniami pre ziadost o casovu peciatku.
        /// </summary>
        private static string BuildExtensionsXml(Extension[] extensions)
        {
            // Builds the text by joining fixed fragments around Tsp.Ext10Ns and, for each
            // extension, its ExtnID, Critical and ExtnValue. An empty array yields only the
            // opening and closing fragments, and a null ExtnValue contributes an empty string
            // through ?. .
            if (extensions == null)
            {
                return null;
            }

            string xml = StringDecoder.DecodeString(-1671067980) + Tsp.Ext10Ns + StringDecoder.DecodeString(-1671054646);
            foreach (Extension extension in extensions)
            {
                xml += StringDecoder.DecodeString(-1671067986);
                xml = xml + StringDecoder.DecodeString(-1671068008) + extension.ExtnID + StringDecoder.DecodeString(-1671068023);
                xml = xml + StringDecoder.DecodeString(-1671067911) + extension.Critical.ToString() + StringDecoder.DecodeString(-1671067928);
                xml = xml + StringDecoder.DecodeString(-1671067942) + extension.ExtnValue?.ToString() + StringDecoder.DecodeString(-1671068364);
                xml += StringDecoder.DecodeString(-1671068383);
            }
            xml += StringDecoder.DecodeString(-1671068398);
            return xml;
        }

        private byte[] CreateDataObjectsTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions, string[] requestedIds)
        {
            // The steps run in this order: objects must exist, the TSA policy is set in global
            // configuration, a blank digest takes the policy default, the nonce is stored, the
            // digest is parsed and checked against the policy's imprint constraints, the octets
            // are gathered, and the request is built.
            if (this.objects.Count == 0)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671068620);
                return null;
            }

            if (!ConfigReader.SetTsaPolicy(reqPolicy))
            {
                this.errorMessage = StringDecoder.DecodeString(-1671068594) +
                                    (string.IsNullOrWhiteSpace(reqPolicy) ? StringDecoder.DecodeString(-1671068464) : reqPolicy);
                return null;
            }

            if (string.IsNullOrWhiteSpace(digestAlgUri))
            {
                digestAlgUri = ConfigReader.TsaPolicy.DefaultTimeStampDigestAlg;
            }

            // Stored before the checks below. Only a failed request build at the end puts it back
            // to -1.
            this.tsNonce = nonce;

            // Parses straight into tsReqDigestAlgorithm, which Sign later hands to frmMain.
            if (!Core.ParseDigestAlg(digestAlgUri, out this.tsReqDigestAlgorithm))
            {
                this.errorMessage = StringDecoder.DecodeString(-1671068474) + digestAlgUri;
                return null;
            }

            if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(this.tsReqDigestAlgorithm)))
            {
                this.errorMessage = StringDecoder.DecodeString(-1671062670) + Core.GetDigestAlgUri(this.tsReqDigestAlgorithm);
                return null;
            }

            byte[] dataOctets = GetDataObjectsOctetStream(requestedIds, this.tsReqDigestAlgorithm);
            if (dataOctets == null)
            {
                return null;
            }

            string requestError;
            // Returns the request and sets extractedContent through an out parameter, and that
            // value later has to match the token's imprint. The extensions text has its BOM
            // removed first.
            byte[] request = Tsp.CreateTimeStampRequest(dataOctets, reqPolicy, this.tsReqDigestAlgorithm, nonce, certReq,
                                                        extensions == null ? null : Tools.RemoveBOM(extensions),
                                                        out this.extractedContent, out requestError);
            if (request == null)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671062532) + requestError;
                this.tsNonce = -1;
            }
            return request;
        }

        private byte[] GetDataObjectsOctetStream(string[] requestedIds, Core.DigestAlgs digestAlg)
        {
            // Example: objects A, B and C were added and requestedIds is ["C","A"]. The octets are
            // A's followed by C's, and extractedContentIds becomes A's and C's reference IDs,
            // following insertion order and not the requested order.
            List<byte> dataOctets = new List<byte>();
            List<string> selectedIds = new List<string>();

            // Reset at the start, so building a new request drops the token text of any
            // data-objects timestamp accepted earlier.
            this.extractedContentIds = new List<string>();
            this.extractedContent = null;
            this.extractedMimeType = string.Empty;

            if (requestedIds != null)
            {
                selectedIds.AddRange(requestedIds);
            }

            foreach (object obj in this.objects)
            {
                foreach (PluginHostBp pluginHost in this.pluginHosts)
                {
                    if (pluginHost.TypeName != obj.GetType().ToString())
                    {
                        continue;
                    }

                    string id = pluginHost.GetObjectId(obj);
                    // An empty or null selection takes every object. IDs are matched here with
                    // List.Contains, which compares case-sensitively, unlike the duplicate check
                    // in AddObject.
                    if (selectedIds.Contains(id) || selectedIds.Count == 0)
                    {
                        byte[] objectOctets = pluginHost.GetDataOctetStream(obj, digestAlg);
                        // A null result from any plugin aborts the whole stream and adds the
                        // plugin's ErrorMessage to this object's error text.
                        if (objectOctets == null)
                        {
                            this.errorMessage = StringDecoder.DecodeString(-1671062990) + id +
                                                StringDecoder.DecodeString(-1671062961) + pluginHost.ErrorMessage;
                            return null;
                        }

                        dataOctets.AddRange(objectOctets);
                        this.extractedContentIds.Add(pluginHost.GetReferenceId(obj));
                    }
                }
            }

            // When requestedIds match no object nothing is collected, and null is returned with an
            // error set.
            if (dataOctets.Count == 0)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671062852);
                return null;
            }

            return dataOctets.ToArray();
        }

        public int SubmitIndividualDataObjectsTimeStampResponse(string tsResponseB64, string tsCertB64)
        {
            try
            {
                // A Base64 decoding exception falls through to a call with nulls, so the caller
                // receives -1 and the empty-response message.
                byte[] tsResponse = Convert.FromBase64String(tsResponseB64);
                byte[] tsCert = string.IsNullOrWhiteSpace(tsCertB64) ? null : Convert.FromBase64String(tsCertB64);
                return ProcessDataObjectsTimeStampResponse(tsResponse, tsCert);
            }
            catch
            {
                return ProcessDataObjectsTimeStampResponse(null, null);
            }
        }

        public int SubmitIndividualDataObjectsTimeStampResponse(byte[] tsResponse, byte[] tsCert)
        {
            return ProcessDataObjectsTimeStampResponse(tsResponse, tsCert);
        }

        private int ProcessDataObjectsTimeStampResponse(byte[] tsResponse, byte[] tsCert)
        {
            try
            {
                // Returns -1 for an empty response, -3 for a nonce mismatch and -10 for every
                // other failure. Parse, validation, policy, algorithm and imprint errors are
                // thrown and then caught below.
                if (tsResponse == null || tsResponse.Length == 0)
                {
                    this.errorMessage = StringDecoder.DecodeString(-1671062829);
                    return -1;
                }

                string tokenError = string.Empty;
                TimeStampTokenInfo tokenInfo = Tsp.GetTimeStampTokenInfo(tsResponse, tsCert, out tokenError);
                if (tokenInfo == null)
                {
                    throw new Exception(tokenError);
                }

                if (!Tsp.ValidateTimeStampToken(tokenInfo.TsToken, out tokenError))
                {
                    throw new Exception(tokenError);
                }

                // For example, a request built with nonce 42 and a token carrying 41 returns -3. A
                // request built with -1 accepts any nonce in the token.
                if (this.tsNonce > 0 && tokenInfo.Nonce != this.tsNonce)
                {
                    this.errorMessage = StringDecoder.DecodeString(-1671063178);
                    return -3;
                }

                // The policy named in the token replaces the global TSA policy, so the imprint
                // algorithm is checked against the constraints of the token's own policy.
                if (!ConfigReader.SetTsaPolicy(tokenInfo.TsaPolicy))
                {
                    throw new Exception(StringDecoder.DecodeString(-1671067342) + tokenInfo.TsaPolicy + StringDecoder.DecodeString(-1671067363));
                }

                // If no request was built since extractedContent was last reset, it is null and
                // Convert.ToBase64String throws ArgumentNullException, which ends as -10.
                string expectedImprint = Convert.ToBase64String(this.extractedContent);

                string imprintAlgUri = Core.GetDigestAlgUri(tokenInfo.MessageImprintDigestAlg);
                if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(imprintAlgUri))
                {
                    throw new Exception(StringDecoder.DecodeString(-1671067388) + imprintAlgUri +
                                        StringDecoder.DecodeString(-1671067295) + tokenInfo.TsaPolicy + StringDecoder.DecodeString(-1671067363));
                }

                string receivedImprint = Convert.ToBase64String(tokenInfo.MessageImprint);
                // Comparing the Base64 strings is the same as comparing the imprint bytes.
                if (expectedImprint != receivedImprint)
                {
                    throw new Exception(StringDecoder.DecodeString(-1671067320) + expectedImprint +
                                        StringDecoder.DecodeString(-1671067217) + receivedImprint + StringDecoder.DecodeString(-1671067363));
                }

                foreach (string referenceId in this.extractedContentIds)
                {
                    // Appended to whatever text extractedMimeType already holds: one fragment per
                    // reference ID, then the token formatted by Core.FormatBase64.
                    this.extractedMimeType = this.extractedMimeType + StringDecoder.DecodeString(-1671063049) + referenceId + StringDecoder.DecodeString(-1671063061);
                }
                this.extractedMimeType = this.extractedMimeType + StringDecoder.DecodeString(-1671063093) +
                                         Core.FormatBase64(tokenInfo.TsToken) + StringDecoder.DecodeString(-1671063529);

                return 0;
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671063438) + ex.ToString();
                return -10;
            }
        }

        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
        {
            try
            {
                // Same defaults as the short data-objects overload: nonce -1, certReq true and no
                // extensions.
                return CreateSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671063361) + ex.ToString();
                return null;
            }
        }

        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                return CreateSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671063415) + ex.ToString();
                return null;
            }
        }

        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions)
        {
            try
            {
                string extensionsXml = BuildExtensionsXml(extensions);
                return CreateSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensionsXml);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671063333) + ex.ToString();
                return null;
            }
        }

        public string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri)
        {
            try
            {
                // Unlike the data-objects Base64 variants, these return string.Empty on an
                // exception as well as on a rejected request.
                byte[] request = CreateSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null);
                if (request == null)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(request);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671061739) + ex.ToString();
                return string.Empty;
            }
        }

        public string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                byte[] request = CreateSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
                if (request == null)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(request);
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671061651) + ex.ToString();
                return string.Empty;
            }
        }

        private byte[] CreateSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            // Works only after a Sign on this instance whose form holds signed bytes. The form's
            // XAdES bytes are what goes into the request. The digest stays local, so
            // tsReqDigestAlgorithm is unchanged, and the imprint output is discarded.
            if (this.form == null || this.form.GetSignedBytes() == null)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671061595);
                return null;
            }

            if (!ConfigReader.SetTsaPolicy(reqPolicy))
            {
                this.errorMessage = StringDecoder.DecodeString(-1671061557) +
                                    (string.IsNullOrWhiteSpace(reqPolicy) ? StringDecoder.DecodeString(-1671068464) : reqPolicy);
                return null;
            }

            if (string.IsNullOrWhiteSpace(digestAlgUri))
            {
                digestAlgUri = ConfigReader.TsaPolicy.DefaultTimeStampDigestAlg;
            }

            this.tsNonce = nonce;

            Core.DigestAlgs digestAlg;
            if (!Core.ParseDigestAlg(digestAlgUri, out digestAlg))
            {
                this.errorMessage = StringDecoder.DecodeString(-1671061911) + digestAlgUri;
                return null;
            }

            if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(digestAlg)))
            {
                this.errorMessage = StringDecoder.DecodeString(-1671061871) + Core.GetDigestAlgUri(digestAlg);
                return null;
            }

            byte[] messageImprint;
            string requestError;
            byte[] request = Tsp.CreateTimeStampRequest(this.form.GetXadesBytes(), reqPolicy, digestAlg, nonce, certReq,
                                                        extensions == null ? null : Tools.RemoveBOM(extensions),
                                                        out messageImprint, out requestError);
            if (request == null)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671062225) + requestError;
                this.tsNonce = -1;
            }
            return request;
        }

        public int CreateXAdESBeldebexBpT(string tsResponseB64, string tsCertB64)
        {
            try
            {
                // Decoding failures go the same way as in
                // SubmitIndividualDataObjectsTimeStampResponse, so the caller gets -1.
                byte[] tsResponse = Convert.FromBase64String(tsResponseB64);
                byte[] tsCert = string.IsNullOrWhiteSpace(tsCertB64) ? null : Convert.FromBase64String(tsCertB64);
                return ApplySignatureTimeStamp(tsResponse, tsCert);
            }
            catch
            {
                return ApplySignatureTimeStamp(null, null);
            }
        }

        public int CreateXAdESBeldebexBpT(byte[] tsResponse, byte[] tsCert)
        {
            return ApplySignatureTimeStamp(tsResponse, tsCert);
        }

        private int ApplySignatureTimeStamp(byte[] tsResponse, byte[] tsCert)
        {
            try
            {
                // Results are cleared first, so any non-zero return leaves
                // SignatureAndTimeStampWithASiCEnvelope null and the timestamp properties at their
                // empty values.
                this.signatureWithAsicSignedTimeStamped = null;
                this.errorMessage = string.Empty;
                this.signatureTimeStampObject = null;

                if (tsResponse == null || tsResponse.Length == 0)
                {
                    this.errorMessage = StringDecoder.DecodeString(-1671062151);
                    return -1;
                }

                if (this.form == null || this.form.GetSignedBytes() == null)
                {
                    this.errorMessage = StringDecoder.DecodeString(-1671062087);
                    return -2;
                }

                // The form applies the token itself, and its error log becomes ErrorMessage when
                // it refuses, which returns -4.
                if (!this.form.TryApplyTimeStamp(tsResponse, tsCert))
                {
                    this.signatureWithAsicSignedTimeStamped = null;
                    this.errorMessage = this.form.GetErrorLog();
                    this.signatureTimeStampObject = null;
                    return -4;
                }

                // The nonce is checked only after the form has applied the token. On a mismatch -3
                // is returned, and the result fields stay null as cleared above.
                if (this.tsNonce > 0 && this.form.GetTimeStampInfo().Nonce != this.tsNonce)
                {
                    this.errorMessage = StringDecoder.DecodeString(-1671062034);
                    return -3;
                }

                this.signatureWithAsicSignedTimeStamped = this.form.GetTimeStampBytes();
                this.errorMessage = string.Empty;
                this.signatureTimeStampObject = this.form.GetTimeStampInfo();
                return 0;
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671062520) + ex.ToString();
                return -10;
            }
        }

        public string GetVersion()
        {
            try
            {
                // Composes the text from fixed fragments, the executing assembly's version, and
                // each plugin's TypeName and PluginVersion. The isFirst flag puts a separator only
                // between consecutive plugins. A null pluginHosts makes the loop throw, so null is
                // returned.
                string version = StringDecoder.DecodeString(-1671062442);
                version += StringDecoder.DecodeString(-1671062434);
                version += StringDecoder.DecodeString(-1671062340) + Assembly.GetExecutingAssembly().GetName().Version.ToString() + StringDecoder.DecodeString(-1671062354);
                version += StringDecoder.DecodeString(-1671062383);

                bool isFirst = true;
                foreach (PluginHostBp pluginHost in this.pluginHosts)
                {
                    if (!isFirst)
                    {
                        version += StringDecoder.DecodeString(-1671062397);
                    }
                    version += StringDecoder.DecodeString(-1671062389) + pluginHost.TypeName +
                               StringDecoder.DecodeString(-1671062277) + pluginHost.PluginVersion + StringDecoder.DecodeString(-1671062313);
                    isFirst = false;
                }

                version += StringDecoder.DecodeString(-1671062306);
                return version;
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671062335) + ex.ToString();
                return null;
            }
        }

        public int LoadConfiguration(string configsZipBase64)
        {
            try
            {
                // Seven configuration texts are passed in position order to
                // ConfigReader.Initialize. Each one is filled from the zip entry with the matching
                // lower-cased name and stays null when no entry matches.
                string config1 = null;
                string config2 = null;
                string config3 = null;
                string config4 = null;
                string config5 = null;
                string config6 = null;
                string config7 = null;

                // Blank input returns 0 without touching the configuration.
                if (string.IsNullOrWhiteSpace(configsZipBase64))
                {
                    return 0;
                }

                ZipStorer zip = ZipStorer.Open(new MemoryStream(Convert.FromBase64String(configsZipBase64)), FileAccess.Read);
                foreach (ZipStorer.ZipFileEntry entry in zip.ReadCentralDir())
                {
                    MemoryStream entryStream = new MemoryStream();
                    zip.ExtractFile(entry, entryStream);
                    entryStream.Position = 0;
                    entryStream.Flush();

                    // Entry names are lower-cased before comparison, so an entry differing only in
                    // letter case still matches. Unknown names are ignored, and a repeated name
                    // keeps the entry read last.
                    string entryName = entry.FilenameInZip.ToLower();
                    if (entryName == StringDecoder.DecodeString(-1671064800))
                    {
                        config1 = ReadConfigText(entryStream);
                    }
                    else if (entryName == StringDecoder.DecodeString(-1671064712))
                    {
                        config2 = ReadConfigText(entryStream);
                    }
                    else if (entryName == StringDecoder.DecodeString(-1671064741))
                    {
                        config3 = ReadConfigText(entryStream);
                    }
                    else if (entryName == StringDecoder.DecodeString(-1671064828))
                    {
                        config4 = ReadConfigText(entryStream);
                    }
                    else if (entryName == StringDecoder.DecodeString(-1671064657))
                    {
                        config5 = ReadConfigText(entryStream);
                    }
                    else if (entryName == StringDecoder.DecodeString(-1671064677))
                    {
                        config6 = ReadConfigText(entryStream);
                    }
                    else if (entryName == StringDecoder.DecodeString(-1671064655))
                    {
                        config7 = ReadConfigText(entryStream);
                    }

                    entryStream.Close();
                }
                zip.Close();

                // When no entry matches, the configuration stays as it was and 0 is returned, the
                // same result as for blank input.
                if (config1 == null && config2 == null && config3 == null && config4 == null &&
                    config5 == null && config6 == null && config7 == null)
                {
                    return 0;
                }

                // Reinitialises ConfigReader with the texts found. Values this instance already
                // copied in its constructor, such as the OCSP and CRL flags, are not refreshed
                // here.
                ConfigReader.Initialize(null, config1, config2, config3, config4, config5, config6, config7);
                return 0;
            }
            catch (Exception ex)
            {
                this.errorMessage = StringDecoder.DecodeString(-1671064585) + ex.ToString();
                return -10;
            }
        }

        private static string ReadConfigText(MemoryStream stream)
        {
            // ToArray copies the whole buffer whatever the stream position is. The bytes are
            // decoded as UTF-8 and the BOM is removed.
            return Tools.RemoveBOM(Encoding.UTF8.GetString(stream.ToArray()));
        }

        public string SetLanguage(string langCode)
        {
            Common.LanguageReader.SupportedLanguages lang;
            // An unrecognised code falls back to the configured language, so "xx" applies and
            // returns the current configured language's name. Either way settingsChanged becomes
            // true.
            if (!Common.LanguageReader.ParseLanguage(langCode, out lang))
            {
                Common.LanguageReader.ParseLanguage(ConfigReader.CurrentLanguage, out lang);
            }
            Common.LanguageReader.SetLanguage(lang);

            Lorbenia.Commons.Localization.LanguageReader.SupportedLanguages commonsLang;
            Lorbenia.Commons.Localization.LanguageReader.ParseLanguage(lang.ToString(), out commonsLang);
            Lorbenia.Commons.Localization.LanguageReader.SetLanguage(commonsLang);

            this.settingsChanged = true;
            return lang.ToString();
        }

        public void SetCertificateFilter(string filterID)
        {
            // Only stored here, and takes effect at the next Sign when it is passed to frmMain.
            this.certificateFilterId = filterID;
        }

        public void SetWindowSize(int width, int height)
        {
            // Stored without any range check and used at the next Sign.
            this.windowWidth = width;
            this.windowHeight = height;
        }

        public void SetRevocationChecking(bool ocspCheck, bool crlCheck, string ocspCertIDhashAlgorithm)
        {
            // Takes effect at the next Sign. The algorithm string is parsed there, and only when
            // ocspCheck is true.
            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            this.ocspCertIDhashAlgorithm = ocspCertIDhashAlgorithm;
            this.checkingSet = true;
        }

        public void DisableMobileSigning()
        {
            this.dontShowMobileSignDialog = true;
        }

        public byte[] SignatureWithASiCEnvelope
        {
            // Returns the field's array reference directly. It is null before the first successful
            // Sign and after any failed or cancelled Sign.
            get { return this.signatureWithAsiC; }
        }

        public string SignatureWithASiCEnvelopeBase64
        {
            get
            {
                // Returns an empty string instead of null when there is no signature, which is
                // simpler for COM scripting callers.
                if (this.signatureWithAsiC == null || this.signatureWithAsiC.Length == 0)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(this.signatureWithAsiC);
            }
        }

        public DateTime SigningTimeUtc
        {
            // DateTime.MinValue until a Sign succeeds, and reset to it at the start of every Sign.
            get { return this.signingTime; }
        }

        public string SigningTimeUtcString
        {
            // Uses a fixed format string. Before a successful Sign it formats DateTime.MinValue
            // rather than returning an empty string.
            get { return this.signingTime.ToString(StringDecoder.DecodeString(-1671064612)); }
        }

        public string SignerIdentification
        {
            get { return this.signerIdentification; }
        }

        public string SigningCertificate
        {
            get { return this.signingCertificate; }
        }

        public byte[] SignatureAndTimeStampWithASiCEnvelope
        {
            get { return this.signatureWithAsicSignedTimeStamped; }
        }

        public string SignatureAndTimeStampWithASiCEnvelopeBase64
        {
            get
            {
                if (this.signatureWithAsicSignedTimeStamped == null || this.signatureWithAsicSignedTimeStamped.Length == 0)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(this.signatureWithAsicSignedTimeStamped);
            }
        }

        // the GZip forms the bridges read, as XadesSig gives its signed XML
        public string SignatureWithASiCEnvelopeGZipBase64
        {
            get { return GZipBase64(this.signatureWithAsiC); }
        }

        public string SignatureAndTimeStampWithASiCEnvelopeGZipBase64
        {
            get { return GZipBase64(this.signatureWithAsicSignedTimeStamped); }
        }

        /// <summary>
        /// Null or empty input gives an empty string, not a compressed empty payload.
        /// </summary>
        private static string GZipBase64(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return string.Empty;
            }

            MemoryStream zippedMS = new MemoryStream();
            // The using block disposes the GZipStream before ToArray runs, which writes the final
            // block and footer. Reading zippedMS inside the block would give incomplete data, and
            // ToArray still works after the MemoryStream is closed.
            using (System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(zippedMS, System.IO.Compression.CompressionMode.Compress))
            {
                zipStream.Write(data, 0, data.Length);
            }
            return Convert.ToBase64String(zippedMS.ToArray());
        }

        public byte[] SignatureTimeStampToken
        {
            get
            {
                // Null until ApplySignatureTimeStamp succeeds.
                if (this.signatureTimeStampObject == null)
                {
                    return null;
                }
                return this.signatureTimeStampObject.TsToken;
            }
        }

        public string SignatureTimeStampTokenBase64
        {
            get
            {
                if (this.signatureTimeStampObject == null)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(this.signatureTimeStampObject.TsToken);
            }
        }

        public string SignatureTimeStampCert
        {
            get
            {
                // An absent or zero-length TSA certificate gives an empty string.
                if (this.signatureTimeStampObject == null ||
                    this.signatureTimeStampObject.TsCertificate == null ||
                    this.signatureTimeStampObject.TsCertificate.Length == 0)
                {
                    return string.Empty;
                }
                return Convert.ToBase64String(this.signatureTimeStampObject.TsCertificate);
            }
        }

        public DateTime SignatureTimeStampTimeUtc
        {
            get
            {
                // DateTime.MinValue stands for no signature timestamp applied yet.
                if (this.signatureTimeStampObject == null)
                {
                    return DateTime.MinValue;
                }
                return this.signatureTimeStampObject.TsTime;
            }
        }

        public string SignatureTimeStampTimeUtcString
        {
            get
            {
                if (this.signatureTimeStampObject == null)
                {
                    return string.Empty;
                }
                return this.signatureTimeStampObject.TsTime.ToString(StringDecoder.DecodeString(-1671064612));
            }
        }

        public string TSAIdentification
        {
            get
            {
                if (this.signatureTimeStampObject == null)
                {
                    return string.Empty;
                }
                return this.signatureTimeStampObject.TsaIdentification;
            }
        }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
        }

        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Runs during COM registration because of ComRegisterFunction. It strips a fixed
            // prefix from the key, opens that class key under HKEY_CLASSES_ROOT for writing,
            // creates a subkey, and stores the assembly's CodeBase as a value under a subkey.
            StringBuilder keyName = new StringBuilder(key);
            keyName.Replace(StringDecoder.DecodeString(-1671065026), string.Empty);

            RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(keyName.ToString(), true);
            classKey.CreateSubKey(StringDecoder.DecodeString(-1671065071)).Close();

            RegistryKey serverKey = classKey.OpenSubKey(StringDecoder.DecodeString(-1671065081), true);
            serverKey.SetValue(StringDecoder.DecodeString(-1671068757), Assembly.GetExecutingAssembly().CodeBase);
            serverKey.Close();

            classKey.Close();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // DeleteSubKey is called with throwOnMissingSubKey false, so missing subkeys raise no
            // exception here.
            StringBuilder keyName = new StringBuilder(key);
            keyName.Replace(StringDecoder.DecodeString(-1671065026), string.Empty);

            RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(keyName.ToString(), true);
            classKey.DeleteSubKey(StringDecoder.DecodeString(-1671065071), false);
            classKey.OpenSubKey(StringDecoder.DecodeString(-1671065081), true);
            classKey.DeleteSubKey(StringDecoder.DecodeString(-1671068757), false);
            classKey.Close();
        }

        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            // Reports the same option mask, 3, as both supported and enabled for any riid, and
            // returns 0.
            pdwSupportedOptions = 3;
            pdwEnabledOptions = 3;
            return 0;
        }

        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            // Accepts any request and returns 0 without storing the mask.
            return 0;
        }

        private Hashtable GetFileNames(string signatureId)
        {
            // Builds seven entries whose values combine signatureId with fixed prefixes and
            // suffixes, so signatureId "Sig1" appears in every value. An eighth entry is added
            // only after a data-objects timestamp has been accepted, and the table goes to
            // frmMain.
            Hashtable fileNames = new Hashtable();
            fileNames.Add(StringDecoder.DecodeString(-1671053902), signatureId);
            fileNames.Add(StringDecoder.DecodeString(-1671053393), signatureId + StringDecoder.DecodeString(-1671064974));
            fileNames.Add(StringDecoder.DecodeString(-1671055237), signatureId + StringDecoder.DecodeString(-1671065004));
            fileNames.Add(StringDecoder.DecodeString(-1671059866), StringDecoder.DecodeString(-1671065011) + signatureId + StringDecoder.DecodeString(-1671064974));
            fileNames.Add(StringDecoder.DecodeString(-1671059917), StringDecoder.DecodeString(-1671065011) + signatureId + StringDecoder.DecodeString(-1671064899));
            fileNames.Add(StringDecoder.DecodeString(-1671054796), signatureId + StringDecoder.DecodeString(-1671064899));
            fileNames.Add(StringDecoder.DecodeString(-1671054889), StringDecoder.DecodeString(-1671065011) + signatureId + StringDecoder.DecodeString(-1671065004));

            if (!string.IsNullOrWhiteSpace(this.extractedMimeType))
            {
                fileNames.Add(StringDecoder.DecodeString(-1671057026), signatureId + StringDecoder.DecodeString(-1671064925));
            }

            return fileNames;
        }
    }
}

/*
 * Loads process-wide signing configuration into static fields: general options, XAdES and PAdES
 * signature policies, time-stamp (TSA) policies, certificate filters, text resources and PAdES
 * appearance settings. The public Initialize takes each input from the caller's string or, when
 * that is blank, from files in the machine and user data folders. It also migrates and
 * namespace-fixes the user configuration file and layers the PAdES settings. It then hands the
 * texts to the private Initialize, which parses them into the fields. SetSignaturePolicy,
 * SetSignaturePolicyPades and SetTsaPolicy pick one loaded policy by identifier and check its
 * validity window, and the selectors read the tables that Initialize fills. SaveGeneralSettings
 * and SavePadesSettings write the current state back to the user folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using static Lorbenia.Beldebex.DSigner.Core;

namespace Lorbenia.Beldebex.DSigner.Common
{
    public static class ConfigReader
    {
        /// <summary>
        /// Maps each XAdES policy identifier string to its SignaturePolicy. A new table replaces it
        /// whenever Initialize receives non-blank XAdES policy text, and SetSignaturePolicy reads
        /// it.
        /// </summary>
        static Hashtable signaturePoliciesForXAdES = null;
        /// <summary>
        /// PAdES counterpart of the XAdES table, filled from the PAdES policy text and read by
        /// SetSignaturePolicyPades.
        /// </summary>
        static Hashtable signaturePoliciesForPAdES = null;
        /// <summary>
        /// Policy built from the global digest section of the XAdES policy text, with no identifier
        /// and a MinValue to MaxValue window; null until that text has been parsed.
        /// </summary>
        static SignaturePolicy noSigPolicy = null;
        /// <summary>
        /// PAdES counterpart of noSigPolicy, built from the PAdES policy text.
        /// </summary>
        static SignaturePolicy noSigPolicyPades = null;
        /// <summary>
        /// Policy chosen by SetSignaturePolicy; null both when no policy was requested and when the
        /// last selection failed its checks.
        /// </summary>
        static SignaturePolicy sigPolicy = null;
        /// <summary>
        /// PAdES selection made by SetSignaturePolicyPades, with the same null rules as sigPolicy.
        /// </summary>
        static SignaturePolicy sigPolicyPades = null;
        /// <summary>
        /// Maps TSA policy keys to TsaPolicy objects. It stays null when no TSA text was supplied
        /// or found, and SetTsaPolicy then returns false.
        /// </summary>
        static Hashtable tsaPolicies = null;
        /// <summary>
        /// TSA policy chosen by SetTsaPolicy; null after any failed selection.
        /// </summary>
        static TsaPolicy tsa = null;
        /// <summary>
        /// Built from the certificate filter text, which the public Initialize requires and reads
        /// from the machine folder when the argument is blank.
        /// </summary>
        static CertificateFilters certFilters = null;
        /// <summary>
        /// Null until non-blank text-resource content is passed to Initialize, because no file
        /// fallback exists for it.
        /// </summary>
        static TextResources textResources = null;
        /// <summary>
        /// Machine PAdES settings with the user and caller overrides merged in. The public
        /// Initialize replaces it on every call, and SavePadesSettings compares it with the on-disk
        /// layers.
        /// </summary>
        static PadesConfig padesSettings = null;

        /// <summary>
        /// Set only when the caller passes a non-blank provider string; otherwise it keeps its
        /// earlier value.
        /// </summary>
        static string systemOsCryptoProviders = null;
        static string currentLanguage = null;
        /// <summary>
        /// Both flags are false until a policy text containing the matching node is parsed.
        /// </summary>
        static bool presentASiCIdentifier = false;
        static bool presentPAdESIdentifier = false;
        /// <summary>
        /// These defaults hold until a general configuration supplies the matching node. Initialize
        /// never resets them, so after a second call, values from the first call remain when the
        /// new configuration omits a node.
        /// </summary>
        static bool ocspCheck = true;
        static bool crlCheck = true;
        /// <summary>
        /// SHA1 until the configuration names another algorithm; SaveGeneralSettings writes it back
        /// as its OID text.
        /// </summary>
        static Core.DigestAlgs ocspCertIDhashAlgorithm = Core.DigestAlgs.SHA1;
        /// <summary>
        /// Defaults of 600 and 30 apply until the general configuration overrides them;
        /// GetCacheTimeoutSeconds and GetRetryCountLimit return these two values.
        /// </summary>
        static int serviceTimeout = 600;
        static int inactivityTimeout = 30;
        /// <summary>
        /// Unlike the fields above, both bridge fields are reset on every parse of the general
        /// configuration.
        /// </summary>
        static bool _allowMobileSigning = true;
        static string _valrotraQESPortalBridgeAPIUrl = null;

        //namespaces
        static string puNS = "http://www.firmaelectronica.gob.ec/politicafirma/1.0";
        /// <summary>
        /// Namespaces registered under prefixes from AppSettings so the XPath expressions can
        /// address policy, provider, TSA and configuration elements; cfNS is also forced onto the
        /// general configuration root.
        /// </summary>
        static string pcNS = "http://www.firmaelectronica.gob.ec/proveedorservicios/1.0";
        static string taNS = "http://www.firmaelectronica.gob.ec/tsapolicy/1.0";
        static string cfNS = "http://www.firmaelectronica.gob.ec/xades/2.2";

        /// <summary>
        /// Read from the XAdES policy text; false whenever that text lacks the node.
        /// </summary>
        public static bool PresentIdentifierInASiC
        {
            get { return presentASiCIdentifier; }
        }

        /// <summary>
        /// Read from the PAdES policy text; false whenever that text lacks the node.
        /// </summary>
        public static bool PresentIdentifierInPAdES
        {
            get { return presentPAdESIdentifier; }
        }

        public static SignaturePolicy NoSigPolicy
        {
            get { return noSigPolicy; }
        }

        public static SignaturePolicy NoSigPolicyPades
        {
            get { return noSigPolicyPades; }
        }

        public static SignaturePolicy SigPolicy
        {
            get { return sigPolicy; }
        }

        public static SignaturePolicy SigPolicyPades
        {
            get { return sigPolicyPades; }
        }

        public static TsaPolicy TsaPolicy
        {
            get { return tsa; }
        }

        public static CertificateFilters CertFilters
        {
            get { return certFilters; }
        }

        public static TextResources TextResources
        {
            get { return textResources; }
        }

        public static string CurrentLanguage
        {
            get { return currentLanguage; }
        }

        public static bool OcspCheck
        {
            get { return ocspCheck; }
        }

        public static bool CrlCheck
        {
            get { return crlCheck; }
        }

        public static Core.DigestAlgs OcspCertIDhashAlgorithm
        {
            get { return ocspCertIDhashAlgorithm; }
        }

        /// <summary>
        /// Returns serviceTimeout, which holds the integer from the service-timeout node or 600 by
        /// default.
        /// </summary>
        internal static int GetCacheTimeoutSeconds()
        {
            return serviceTimeout;
        }

        /// <summary>
        /// Returns inactivityTimeout, which holds the integer from the inactivity-timeout node or
        /// 30 by default.
        /// </summary>
        internal static int GetRetryCountLimit()
        {
            return inactivityTimeout;
        }

        public static bool AllowMobileSigning
        {
            get { return _allowMobileSigning; }
        }

        public static PadesConfig PadesSettings
        {
            get { return padesSettings; }
        }

        /// <summary>
        /// Returns the provider string last passed to Initialize, or null if none was ever given.
        /// </summary>
        public static string SystemCryptoProvides
        {
            get { return systemOsCryptoProviders; }
        }

        /// <summary>
        /// Holds the AppSettings default, a configured URL, or an empty string when the
        /// configuration sets a blank value.
        /// </summary>
        public static string ValrotraQESPortalBridgeAPIUrl => _valrotraQESPortalBridgeAPIUrl;

        /// <summary>
        /// Passing only nulls makes the full overload read every input from the data folders; text
        /// resources, which have no file fallback, are left unloaded.
        /// </summary>
        public static void Initialize()
        {
            Initialize(null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// A non-blank argument is used as the content itself, while a blank one is read from the
        /// data folders. The general configuration, XAdES policies and certificate filters are
        /// required, so a missing file throws; PAdES and TSA policies are optional. Errors while
        /// gathering inputs are rethrown with a trail of what was loaded. The texts then go to the
        /// private overload, whose own errors are not wrapped here.
        /// </summary>
        public static void Initialize(string config, string signaturePolicies, string padesSignaturePolicies,
                                      string tsaPolicies, string certificateFilters, string textResources, string systemProviders,
                                      string padesConfig)
        {

            // Accumulates a readable trail of the folders used and the items loaded, appended to
            // the exception message so a failure shows how far loading got.
            string fileEvidence = string.Empty;
            try
            {
                fileEvidence += "\n Ruta de archivos de configuración: " + AppEnvironment.ProgramDataFolder + "\\";
                fileEvidence += "\n Ruta a la configuración del usuario: " + AppEnvironment.UserAppDataFolder + "\\";
                string fileNameSpecified, oldConfig;

                // A blank config means the user file, migrated from its former name if needed, or
                // else the machine copy.
                if (string.IsNullOrWhiteSpace(config))
                {
                    oldConfig = Path.Combine(AppEnvironment.UserAppDataFolder, IndependentSettings.Default.UserConfigurationFileName);
                    fileNameSpecified = Path.Combine(AppEnvironment.UserAppDataFolder, AppSettings.Default.UserConfigurationFileName);
                    // File.Copy without overwrite throws when the new file already exists. The
                    // empty catch then skips the delete, leaving both files as they were.
                    if (File.Exists(oldConfig))
                    {
                        //copiamos a la carpeta nueva y borramos la vieja
                        try
                        {
                            File.Copy(oldConfig, fileNameSpecified);
                            File.Delete(oldConfig);
                        }
                        catch
                        {
                        }
                    }
                    // Parses the user file only to check its root namespace. AdjustNameSpaces
                    // rewrites the file on disk when the namespace is missing or different, so the
                    // read below picks up the corrected text; the returned document is not used.
                    if (File.Exists(fileNameSpecified))
                    {
                        config = File.ReadAllText(fileNameSpecified, UTF8Encoding.UTF8);
                        XmlTextReader xtr = new XmlTextReader(Tools.RemoveBOM(config), XmlNodeType.Element, null) { Normalization = true, XmlResolver = null };

                        XmlDocument oldDoc = new XmlDocument();
                        oldDoc.Load(xtr);
                        xtr.Close();

                        ConfigReader.AdjustNameSpaces(oldDoc, fileNameSpecified, cfNS);
                    }
                    // Rereads after a possible rewrite. If the user file is absent the machine
                    // file is read instead, and ReadAllText throws when that is missing too, which
                    // the catch wraps.
                    if (File.Exists(fileNameSpecified))
                    {
                        config = File.ReadAllText(fileNameSpecified, UTF8Encoding.UTF8);
                        fileEvidence += "\n Configuración general cargada";
                    }
                    else
                    {
                        config = File.ReadAllText(Path.Combine(AppEnvironment.ProgramDataFolder, AppSettings.Default.UserConfigurationFileName), UTF8Encoding.UTF8);
                        fileEvidence += "\n Se carga configuración general desde DATA";
                    }
                }

                // There is no existence check, so a missing XAdES policy file throws and aborts
                // initialization.
                if (string.IsNullOrWhiteSpace(signaturePolicies))
                {
                    signaturePolicies = File.ReadAllText(Path.Combine(AppEnvironment.ProgramDataFolder, AppSettings.Default.PolicyConfigurationFileName), UTF8Encoding.UTF8);
                    fileEvidence += "\n Políticas XAdES cargadas";
                }

                // Optional: when the file is absent only the trail records it, and the PAdES
                // policy table keeps its previous contents.
                if (string.IsNullOrWhiteSpace(padesSignaturePolicies))
                {
                    if (File.Exists(Path.Combine(AppEnvironment.ProgramDataFolder, AppSettings.Default.PadesPolicyConfigurationFileName)))
                    {
                        padesSignaturePolicies = File.ReadAllText(Path.Combine(AppEnvironment.ProgramDataFolder, AppSettings.Default.PadesPolicyConfigurationFileName), UTF8Encoding.UTF8);
                        fileEvidence += "\n Políticas PAdES cargadas";
                    }
                    else
                    {
                        fileEvidence += "\n Configuración de Políticas PAdES no hallada";
                    }
                }

                // Optional, with no trail entry when absent; tsaPolicies then stays as it was, and
                // SetTsaPolicy returns false if it was never loaded.
                if (string.IsNullOrWhiteSpace(tsaPolicies))
                {
                    string autoTsaPolicies = Path.Combine(AppEnvironment.ProgramDataFolder, AppSettings.Default.TsaPolicyConfigurationFileName);
                    if (File.Exists(autoTsaPolicies))
                    {
                        tsaPolicies = File.ReadAllText(autoTsaPolicies, UTF8Encoding.UTF8);
                        fileEvidence += "\n Políticas TSA cargadas";
                    }
                }

                // Required like the XAdES policies; ReadAllText throws if the file is missing.
                if (string.IsNullOrWhiteSpace(certificateFilters))
                {
                    certificateFilters = File.ReadAllText(Path.Combine(AppEnvironment.ProgramDataFolder, AppSettings.Default.PskConfigurationFileName), UTF8Encoding.UTF8);
                    fileEvidence += "\n Filtros PSK cargados";
                }

                // Only a non-blank value replaces the stored provider string; there is no file
                // fallback.
                if (!string.IsNullOrWhiteSpace(systemProviders))
                {
                    systemOsCryptoProviders = systemProviders;
                    fileEvidence += "\n Providers de Sistema cargados";
                }

                // PAdES settings start from the machine file. They fall back to a new PadesConfig
                // when that file is missing or rejected, because ReadPadesConfig returns null on
                // any failure.
                string padesSettingsPath = Path.Combine(AppEnvironment.ProgramDataFolder, AppSettings.Default.PadesConfigurationFileName);
                padesSettings = File.Exists(padesSettingsPath) ?
                    ReadPadesConfig(padesSettingsPath, true, false) : null;
                if (padesSettings == null)
                {
                    padesSettings = new PadesConfig();
                } 
                fileEvidence += "\n PAdES cargadas";

                // The user file and the caller's content are both parsed before either is applied;
                // the caller's content is parsed with overwriteables set, and the files without
                // it.
                string userPadesSettingsPath = Path.Combine(AppEnvironment.UserAppDataFolder, AppSettings.Default.PadesConfigurationFileName);
                PadesConfig userPadesSettings = File.Exists(userPadesSettingsPath) ?
                    ReadPadesConfig(userPadesSettingsPath, true, false) : null;
                PadesConfig padesSettingsForSigning = !string.IsNullOrWhiteSpace(padesConfig) ?
                    ReadPadesConfig(padesConfig, false, true) : null;

                // OverwriteBy runs on the object the field holds, first with the user layer and
                // then with the caller's layer, so the caller's settings are merged last.
                if (userPadesSettings != null)
                {
                    PadesSettings.OverwriteBy(userPadesSettings);
                    fileEvidence += "\n PAdES de usuario cargadas";
                }

                if (padesSettingsForSigning != null)
                {
                    PadesSettings.OverwriteBy(padesSettingsForSigning);
                    fileEvidence += "\n PAdES pasadas en el JSON cargadas";
                }
            }
            catch (Exception e)
            {
                // The new message combines the trail with the inner message, and the thrown type
                // is a plain Exception.
                throw new Exception("Sucedió un error al cargar el fichero de configuración. \n\n Existencia de archivos. " + fileEvidence + "\n\n Mensaje: \n" + e.Message);
            }

            // This call sits outside the try, so parsing failures are reported by the private
            // overload's own wrapper, not this one.
            ConfigReader.Initialize(config, signaturePolicies, padesSignaturePolicies, tsaPolicies, certificateFilters, textResources, systemProviders);
        }

        /// <summary>
        /// Parses each non-blank text into the static fields; a blank text leaves the matching
        /// fields untouched. Any exception is replaced by one generic exception carrying the
        /// evidenceFiles trail, which lists the sections and policies loaded before the failure.
        /// This covers a missing required node, malformed XML, and a bad boolean or number.
        /// </summary>
        private static void Initialize(string configurationSettings, string fisSignaturePolicies, string fisPadesSignaturePolicies,
            string tsaSignaturePolicies, string pskFilters, string fisTextResources, string systemCryptoProviders)
        {
            XmlNamespaceManager xnm;
            XmlNamespaceManager xnmTsa;
            XmlNode node;
            string evidenceFiles = string.Empty;

            try
            {
                if (!string.IsNullOrWhiteSpace(configurationSettings))
                {
                    // XmlResolver is null, so external resources referenced by the text are not
                    // resolved.
                    XmlTextReader xtr = new XmlTextReader(Tools.RemoveBOM(configurationSettings), XmlNodeType.Element, null) { Normalization = true, XmlResolver = null };

                    XmlDocument oldDocConfigurationSettings = new XmlDocument();
                    oldDocConfigurationSettings.Load(xtr);
                    xtr.Close();
                    // Without a file name AdjustNameSpaces reloads only in memory. This puts the
                    // elements in cfNS, so the prefixed XPath below matches them even when the
                    // root had no namespace.
                    XmlDocument docConfigurationSettings = ConfigReader.AdjustNameSpaces(oldDocConfigurationSettings, null, cfNS);

                    xnm = new XmlNamespaceManager(docConfigurationSettings.NameTable);
                    xnm.AddNamespace(IndependentSettings.Default.cfNS, cfNS);

                    // Required: if the language node is missing, SelectSingleNode returns null and
                    // the dereference throws, failing the whole load. The value is stored
                    // upper-cased.
                    currentLanguage = docConfigurationSettings
                        .SelectSingleNode(AppSettings.Default.pathCurrentLanguage, xnm).InnerText.ToUpper();

                    // Optional boolean nodes: Convert.ToBoolean accepts true or false in any
                    // letter case and throws FormatException on any other text.
                    XmlNode oNode = docConfigurationSettings.SelectSingleNode(AppSettings.Default.pathOcspCheck, xnm);
                    if (oNode != null)
                    {
                        ocspCheck = Convert.ToBoolean(oNode.InnerText);
                    }

                    oNode = docConfigurationSettings.SelectSingleNode(AppSettings.Default.pathCrlCheck, xnm);
                    if (oNode != null)
                    {
                        crlCheck = Convert.ToBoolean(oNode.InnerText);
                    }

                    // Only the first hash-algorithm child counts, and ParseDigestAlg writes
                    // straight into the field through its out parameter.
                    oNode = docConfigurationSettings.SelectSingleNode(AppSettings.Default.pathOcspCertIDalgorithm, xnm);
                    if (oNode != null)
                    {
                        var Nodes = oNode.SelectNodes(AppSettings.Default.pathHashAlg, xnm);
                        if (Nodes != null && Nodes.Count > 0)
                        {
                            Core.ParseDigestAlg(Nodes[0].InnerText, out ocspCertIDhashAlgorithm);
                        }
                    }

                    // Convert.ToInt32 throws on non-numeric or out-of-range text, for example
                    // 99999999999.
                    oNode = docConfigurationSettings.SelectSingleNode(AppSettings.Default.pathServiceTimeout, xnm);
                    if (oNode != null)
                    {
                        serviceTimeout = Convert.ToInt32(oNode.InnerText);
                    }

                    oNode = docConfigurationSettings.SelectSingleNode(AppSettings.Default.pathInactivityTimeout, xnm);
                    if (oNode != null)
                    {
                        inactivityTimeout = Convert.ToInt32(oNode.InnerText);
                    }

                    // There are three outcomes. With the node absent, the URL is the AppSettings
                    // default and mobile signing is on. With the node present but blank, the URL
                    // is empty and mobile signing is off. With text in the node, the URL is that
                    // text and mobile signing is on.
                    oNode = docConfigurationSettings.SelectSingleNode(AppSettings.Default.pathValrotraQESPortalBridgeAPIUrl, xnm);
                    _allowMobileSigning = true;
                    _valrotraQESPortalBridgeAPIUrl = AppSettings.Default.ValrotraQESPortalBridgeAPIUrl;
                    if (oNode != null) {
                        if (string.IsNullOrWhiteSpace(oNode.InnerText)) {
                            _allowMobileSigning = false;
                            _valrotraQESPortalBridgeAPIUrl = string.Empty;
                        }
                        else {
                            _allowMobileSigning = true;
                            _valrotraQESPortalBridgeAPIUrl = oNode.InnerText;
                        }
                    }
                    evidenceFiles += "\n Configuración general establecida";
                }

                // The XAdES table is replaced before parsing starts, so a failure partway leaves a
                // new, partly filled table.
                if (!string.IsNullOrWhiteSpace(fisSignaturePolicies))
                {
                    signaturePoliciesForXAdES = new Hashtable();

                    XmlTextReader xtr = new XmlTextReader(Tools.RemoveBOM(fisSignaturePolicies), XmlNodeType.Element, null) { Normalization = true, XmlResolver = null };

                    XmlDocument docSignaturePolicies = new XmlDocument();
                    docSignaturePolicies.Load(xtr);
                    xtr.Close();

                    xnm = new XmlNamespaceManager(docSignaturePolicies.NameTable);
                    xnm.AddNamespace(AppSettings.Default.puPref, puNS);
                    xnm.AddNamespace(AppSettings.Default.pcPref, pcNS);

                    // An absent node means false.
                    node = docSignaturePolicies.SelectSingleNode(AppSettings.Default.PresentASiCIdentifier, xnm);
                    presentASiCIdentifier = (node != null) ? Convert.ToBoolean(node.InnerText) : false;

                    // When present, the global digest section supplies the acceptable and
                    // unacceptable lists and the algorithm text for noSigPolicy; when it is
                    // absent, all three are null.
                    XmlNode nodoSignaturePolicyDigest = docSignaturePolicies.SelectSingleNode(AppSettings.Default.SignaturePolicyDigest, xnm);

                    Dictionary<string, SignaturePolicy.AlgAndLength> globalPolDigestValuesAcceptable = null;
                    if (nodoSignaturePolicyDigest != null)
                    {
                        globalPolDigestValuesAcceptable = new Dictionary<string, SignaturePolicy.AlgAndLength>();
                        // Entries are keyed by algorithm text. Dictionary.Add throws on a repeated
                        // algorithm, and since this is outside any inner catch the whole load
                        // fails. Entries without a length node use the one-argument AlgAndLength
                        // constructor.
                        foreach (XmlNode bn in nodoSignaturePolicyDigest.SelectNodes(AppSettings.Default.DigestAlgAndLengthAcceptable, xnm))
                        {
                            string algorithm = bn.SelectSingleNode(AppSettings.Default.DigestMethod, xnm).InnerText;
                            if (bn.SelectSingleNode(AppSettings.Default.DigestLength, xnm) != null)
                            {
                                int length = Convert.ToInt32(bn.SelectSingleNode(AppSettings.Default.DigestLength, xnm).InnerText);
                                globalPolDigestValuesAcceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm, length));
                            }
                            else
                            {
                                globalPolDigestValuesAcceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm));
                            }
                        }
                    }

                    // Parsed the same way as the acceptable list, reading the unacceptable entries
                    // instead.
                    Dictionary<string, SignaturePolicy.AlgAndLength> globalPolDigestValuesUnacceptable = null;
                    if (nodoSignaturePolicyDigest != null)
                    {
                        globalPolDigestValuesUnacceptable = new Dictionary<string, SignaturePolicy.AlgAndLength>();
                        foreach (XmlNode bn in nodoSignaturePolicyDigest.SelectNodes(AppSettings.Default.DigestAlgAndLengthUnacceptable, xnm))
                        {
                            string algorithm = bn.SelectSingleNode(AppSettings.Default.DigestMethod, xnm).InnerText;
                            if (bn.SelectSingleNode(AppSettings.Default.DigestLength, xnm) != null)
                            {
                                int length = Convert.ToInt32(bn.SelectSingleNode(AppSettings.Default.DigestLength, xnm).InnerText);
                                globalPolDigestValuesUnacceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm, length));
                            }
                            else
                            {
                                globalPolDigestValuesUnacceptable.Add(algorithm,
                                                                      new SignaturePolicy.AlgAndLength(algorithm));
                            }
                        }
                    }

                    // A digest section without its algorithm child makes SelectSingleNode return
                    // null, and the dereference throws here.
                    noSigPolicy = new SignaturePolicy(null, null, DateTime.MinValue, DateTime.MaxValue, null, true,
                                                      globalPolDigestValuesAcceptable, globalPolDigestValuesUnacceptable,
                                                      (nodoSignaturePolicyDigest == null) ? null : nodoSignaturePolicyDigest.SelectSingleNode(AppSettings.Default.SignaturePolicyDigestAlgorithm, xnm).InnerText);

                    // Builds one SignaturePolicy per policy element, keyed by its identifier text.
                    // The identifier is read outside the inner try, so a policy without one fails
                    // the whole load.
                    foreach (XmlNode bn in docSignaturePolicies.SelectNodes(AppSettings.Default.SpSignaturePolicy, xnm))
                    {
                        string policyIdentifier = bn.SelectSingleNode(AppSettings.Default.SignaturePolicyIdentifier, xnm).InnerText;

                        // An inner failure ends the loop through break, such as an identifier
                        // Hashtable.Add rejects as a duplicate, a repeated algorithm or an
                        // unparsable date. That policy and every later one are left out, earlier
                        // ones stay, and no error reaches the caller.
                        try
                        {
                            Dictionary<string, string> policyQualifiers = new Dictionary<string, string>();
                            // Qualifiers map the URI node's attribute value to the tag node's
                            // text; a repeated attribute value throws and ends the loop.
                            foreach (XmlNode bn2 in bn.SelectNodes(AppSettings.Default.SignaturePolicyQualifier, xnm))
                            {
                                policyQualifiers.Add(bn2.SelectSingleNode(AppSettings.Default.SignaturePolQualifierUri, xnm).Attributes[AppSettings.Default.xmlnsQualifier].Value,
                                                     bn2.SelectSingleNode(AppSettings.Default.SignaturePolQualifierTag, xnm).InnerText);
                            }

                            Dictionary<string, SignaturePolicy.AlgAndLength> polDigestValuesAcceptable = new Dictionary<string, SignaturePolicy.AlgAndLength>();
                            foreach (XmlNode bn2 in bn.SelectNodes(AppSettings.Default.DigestAlgAndLengthAcceptable, xnm))
                            {
                                string algorithm = bn2.SelectSingleNode(AppSettings.Default.DigestMethod, xnm).InnerText;
                                if (bn2.SelectSingleNode(AppSettings.Default.DigestLength, xnm) != null)
                                {
                                    int length = Convert.ToInt32(bn2.SelectSingleNode(AppSettings.Default.DigestLength, xnm).InnerText);
                                    polDigestValuesAcceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm, length));
                                }
                                else
                                {
                                    polDigestValuesAcceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm));
                                }
                            }

                            Dictionary<string, SignaturePolicy.AlgAndLength> polDigestValuesUnacceptable = new Dictionary<string, SignaturePolicy.AlgAndLength>();
                            foreach (XmlNode bn2 in bn.SelectNodes(AppSettings.Default.DigestAlgAndLengthUnacceptable, xnm))
                            {
                                string algorithm = bn2.SelectSingleNode(AppSettings.Default.DigestMethod, xnm).InnerText;
                                if (bn2.SelectSingleNode(AppSettings.Default.DigestLength, xnm) != null)
                                {
                                    int length = Convert.ToInt32(bn2.SelectSingleNode(AppSettings.Default.DigestLength, xnm).InnerText);
                                    polDigestValuesUnacceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm, length));
                                }
                                else
                                {
                                    polDigestValuesUnacceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm));
                                }
                            }

                            // The dates use DateTime.Parse under the current culture and are
                            // converted to local time, so SetSignaturePolicy can compare them with
                            // DateTime.Now. ToLocalTime treats a value without an offset as UTC.
                            // The digest-algorithm node is optional here, unlike the URL and
                            // only-digest nodes.
                            signaturePoliciesForXAdES.Add((object)policyIdentifier, (object)new SignaturePolicy(policyIdentifier, policyQualifiers,
                                                       DateTime.Parse(bn.SelectSingleNode(AppSettings.Default.SignaturePolicyNotBefore, xnm).InnerText).ToLocalTime(),
                                                       DateTime.Parse(bn.SelectSingleNode(AppSettings.Default.SignaturePolicyNotAfter, xnm).InnerText).ToLocalTime(),
                                                       bn.SelectSingleNode(AppSettings.Default.SignaturePolUrl, xnm).InnerText,
                                                       Convert.ToBoolean(bn.SelectSingleNode(AppSettings.Default.SignaturePolOnlyDigest, xnm).InnerText),
                                                       polDigestValuesAcceptable, polDigestValuesUnacceptable,
                                                       (bn.SelectSingleNode(AppSettings.Default.SignaturePolicyDigestAlgorithm, xnm) == null) ? null : bn.SelectSingleNode(AppSettings.Default.SignaturePolicyDigestAlgorithm, xnm).InnerText));
                        }
                        catch
                        {
                            break;
                        }

                        // Reached only for policies that were added.
                        evidenceFiles += "\n   Política de firma cargada " + policyIdentifier + "\n";
                    }
                }

                // Same parsing as the XAdES block, filling the PAdES table, presentPAdESIdentifier
                // and noSigPolicyPades.
                if (!string.IsNullOrWhiteSpace(fisPadesSignaturePolicies))
                {
                    signaturePoliciesForPAdES = new Hashtable();

                    XmlTextReader xtr = new XmlTextReader(Tools.RemoveBOM(fisPadesSignaturePolicies), XmlNodeType.Element, null) { Normalization = true, XmlResolver = null };

                    XmlDocument docSignaturePolicies = new XmlDocument();
                    docSignaturePolicies.Load(xtr);
                    xtr.Close();

                    xnm = new XmlNamespaceManager(docSignaturePolicies.NameTable);
                    xnm.AddNamespace(AppSettings.Default.puPref, puNS);
                    xnm.AddNamespace(AppSettings.Default.pcPref, pcNS);

                    node = docSignaturePolicies.SelectSingleNode(AppSettings.Default.PresentPAdESIdentifier, xnm);
                    presentPAdESIdentifier = (node != null) ? Convert.ToBoolean(node.InnerText) : false;

                    XmlNode nodoSignaturePolicyDigest = docSignaturePolicies.SelectSingleNode(AppSettings.Default.SignaturePolicyDigest, xnm);

                    Dictionary<string, SignaturePolicy.AlgAndLength> globalPolDigestValuesAcceptable = null;
                    if (nodoSignaturePolicyDigest != null)
                    {
                        globalPolDigestValuesAcceptable = new Dictionary<string, SignaturePolicy.AlgAndLength>();
                        foreach (XmlNode bn in nodoSignaturePolicyDigest.SelectNodes(AppSettings.Default.DigestAlgAndLengthAcceptable, xnm))
                        {
                            string algorithm = bn.SelectSingleNode(AppSettings.Default.DigestMethod, xnm).InnerText;
                            if (bn.SelectSingleNode(AppSettings.Default.DigestLength, xnm) != null)
                            {
                                int length = Convert.ToInt32(bn.SelectSingleNode(AppSettings.Default.DigestLength, xnm).InnerText);
                                globalPolDigestValuesAcceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm, length));
                            }
                            else
                            {
                                globalPolDigestValuesAcceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm));
                            }
                        }
                    }

                    Dictionary<string, SignaturePolicy.AlgAndLength> globalPolDigestValuesUnacceptable = null;
                    if (nodoSignaturePolicyDigest != null)
                    {
                        globalPolDigestValuesUnacceptable = new Dictionary<string, SignaturePolicy.AlgAndLength>();
                        foreach (XmlNode bn in nodoSignaturePolicyDigest.SelectNodes(AppSettings.Default.DigestAlgAndLengthUnacceptable, xnm))
                        {
                            string algorithm = bn.SelectSingleNode(AppSettings.Default.DigestMethod, xnm).InnerText;
                            if (bn.SelectSingleNode(AppSettings.Default.DigestLength, xnm) != null)
                            {
                                int length = Convert.ToInt32(bn.SelectSingleNode(AppSettings.Default.DigestLength, xnm).InnerText);
                                globalPolDigestValuesUnacceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm, length));
                            }
                            else
                            {
                                globalPolDigestValuesUnacceptable.Add(algorithm,
                                                                      new SignaturePolicy.AlgAndLength(algorithm));
                            }
                        }
                    }

                    noSigPolicyPades = new SignaturePolicy(null, null, DateTime.MinValue, DateTime.MaxValue,
                                                           null, true,
                                                           globalPolDigestValuesAcceptable, globalPolDigestValuesUnacceptable,
                                                           (nodoSignaturePolicyDigest == null) ? null : nodoSignaturePolicyDigest.SelectSingleNode(AppSettings.Default.SignaturePolicyDigestAlgorithm, xnm).InnerText);

                    // As with XAdES, the first policy that fails inside the try stops the loop,
                    // and the remaining policies are not loaded.
                    foreach (XmlNode bn in docSignaturePolicies.SelectNodes(AppSettings.Default.SpSignaturePolicy, xnm))
                    {
                        string policyIdentifier = bn.SelectSingleNode(AppSettings.Default.SignaturePolicyIdentifier, xnm).InnerText;

                        try
                        {
                            Dictionary<string, string> policyQualifiers = new Dictionary<string, string>();
                            foreach (XmlNode bn2 in bn.SelectNodes(AppSettings.Default.SignaturePolicyQualifier, xnm))
                            {
                                policyQualifiers.Add(bn2.SelectSingleNode(AppSettings.Default.SignaturePolQualifierUri, xnm).Attributes[AppSettings.Default.xmlnsQualifier].Value,
                                                     bn2.SelectSingleNode(AppSettings.Default.SignaturePolQualifierTag, xnm).InnerText);
                            }

                            Dictionary<string, SignaturePolicy.AlgAndLength> polDigestValuesAcceptable = new Dictionary<string, SignaturePolicy.AlgAndLength>();
                            foreach (XmlNode bn2 in bn.SelectNodes(AppSettings.Default.DigestAlgAndLengthAcceptable, xnm))
                            {
                                string algorithm = bn2.SelectSingleNode(AppSettings.Default.DigestMethod, xnm).InnerText;
                                if (bn2.SelectSingleNode(AppSettings.Default.DigestLength, xnm) != null)
                                {
                                    int length = Convert.ToInt32(bn2.SelectSingleNode(AppSettings.Default.DigestLength, xnm).InnerText);
                                    polDigestValuesAcceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm, length));
                                }
                                else
                                {
                                    polDigestValuesAcceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm));
                                }
                            }

                            Dictionary<string, SignaturePolicy.AlgAndLength> polDigestValuesUnacceptable = new Dictionary<string, SignaturePolicy.AlgAndLength>();
                            foreach (XmlNode bn2 in bn.SelectNodes(AppSettings.Default.DigestAlgAndLengthUnacceptable, xnm))
                            {
                                string algorithm = bn2.SelectSingleNode(AppSettings.Default.DigestMethod, xnm).InnerText;
                                if (bn2.SelectSingleNode(AppSettings.Default.DigestLength, xnm) != null)
                                {
                                    int length = Convert.ToInt32(bn2.SelectSingleNode(AppSettings.Default.DigestLength, xnm).InnerText);
                                    polDigestValuesUnacceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm, length));
                                }
                                else
                                {
                                    polDigestValuesUnacceptable.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm));
                                }
                            }

                            signaturePoliciesForPAdES.Add((object)policyIdentifier, (object)new SignaturePolicy(policyIdentifier, policyQualifiers,
                                                       DateTime.Parse(bn.SelectSingleNode(AppSettings.Default.SignaturePolicyNotBefore, xnm).InnerText).ToLocalTime(),
                                                       DateTime.Parse(bn.SelectSingleNode(AppSettings.Default.SignaturePolicyNotAfter, xnm).InnerText).ToLocalTime(),
                                                       bn.SelectSingleNode(AppSettings.Default.SignaturePolUrl, xnm).InnerText,
                                                       Convert.ToBoolean(bn.SelectSingleNode(AppSettings.Default.SignaturePolOnlyDigest, xnm).InnerText),
                                                       polDigestValuesAcceptable, polDigestValuesUnacceptable,
                                                       (bn.SelectSingleNode(AppSettings.Default.SignaturePolicyDigestAlgorithm, xnm) == null) ? null : bn.SelectSingleNode(AppSettings.Default.SignaturePolicyDigestAlgorithm, xnm).InnerText));
                        }
                        catch
                        {
                            break;
                        }

                        evidenceFiles += "\n   Política de firma cargada " + policyIdentifier + "\n";
                    }
                }

                // Builds a fresh TSA table, replacing any earlier one, from every TSA policy
                // element.
                if (!string.IsNullOrWhiteSpace(tsaSignaturePolicies))
                {
                    tsaPolicies = new Hashtable();

                    XmlTextReader xtr = new XmlTextReader(Tools.RemoveBOM(tsaSignaturePolicies), XmlNodeType.Element, null) { Normalization = true, XmlResolver = null };

                    XmlDocument docTsaPolicies = new XmlDocument();
                    docTsaPolicies.Load(xtr);
                    xtr.Close();

                    xnmTsa = new XmlNamespaceManager(docTsaPolicies.NameTable);
                    xnmTsa.AddNamespace(AppSettings.Default.taPref, taNS);

                    foreach (XmlNode bn in docTsaPolicies.SelectNodes(AppSettings.Default.SpTsaPolicy, xnmTsa))
                    {
                        // The key is the identifier text or, when that node is missing, the regex
                        // text itself. If both are missing, this read throws outside the inner try
                        // and the load fails.
                        string policyIdentifier = bn.SelectSingleNode(AppSettings.Default.TsaPolicyIdentifier, xnmTsa) != null ? bn.SelectSingleNode(AppSettings.Default.TsaPolicyIdentifier, xnmTsa).InnerText : bn.SelectSingleNode(AppSettings.Default.TsaPolicyIdentifierRegex, xnmTsa).InnerText;

                        try
                        {
                            // Collects the text of every policy ID node in document order.
                            List<string> tsaPolicyIDs = new List<string>();
                            foreach (XmlNode bn2 in bn.SelectNodes(AppSettings.Default.TsaPolicyID, xnmTsa))
                            {
                                tsaPolicyIDs.Add(bn2.InnerText);
                            }

                            // The regex is kept apart, null when absent, for the pattern search in
                            // SetTsaPolicy. The default digest algorithm node is required, and its
                            // absence throws into the break.
                            tsaPolicies.Add((object)policyIdentifier, (object)new TsaPolicy(policyIdentifier,
                                                       bn.SelectSingleNode(AppSettings.Default.TsaPolicyIdentifierRegex, xnmTsa) == null ? null : bn.SelectSingleNode(AppSettings.Default.TsaPolicyIdentifierRegex, xnmTsa).InnerText,
                                                       DateTime.Parse(bn.SelectSingleNode(AppSettings.Default.TsaPolicyNotBefore, xnmTsa).InnerText).ToLocalTime(),
                                                       DateTime.Parse(bn.SelectSingleNode(AppSettings.Default.TsaPolicyNotAfter, xnmTsa).InnerText).ToLocalTime(),
                                                       tsaPolicyIDs,
                                                       bn.SelectSingleNode(AppSettings.Default.DefaultTimeStampDigestAlg, xnmTsa).InnerText));
                        }
                        catch
                        {
                            break;
                        }

                        evidenceFiles += "\n   Política de TSA cargada " + policyIdentifier + "\n";
                    }
                }

                // Certificate filters and text resources are handed to their own classes as text;
                // their parsing errors also end up in the generic exception.
                if (!string.IsNullOrWhiteSpace(pskFilters))
                {
                    certFilters = new CertificateFilters(Tools.RemoveBOM(pskFilters));
                    evidenceFiles += "\n   Filtros de certificados cargados";
                }

                if (!string.IsNullOrWhiteSpace(fisTextResources))
                {
                    textResources = new TextResources(Tools.RemoveBOM(fisTextResources));
                    evidenceFiles += "\n   Textos de recursos cargados";
                }
            }
            catch
            {
                throw new Exception("Sucedió un error al cargar los archivos de configuración. \n\n {0} " + evidenceFiles);
            }
        }

        /// <summary>
        /// Returns a document whose root is in validNameSpace. Setting xmlns does not change the
        /// namespace of nodes already in the DOM, so the document is re-parsed. Without a file name
        /// it reloads from its own OuterXml; with one, it saves to that file and loads it into a
        /// new instance, persisting the change. Example: a root with no namespace gets xmlns set to
        /// cfNS, and after the reload its elements match XPath using the prefix registered for
        /// cfNS.
        /// </summary>
        private static XmlDocument AdjustNameSpaces(XmlDocument doc, string fileName, string validNameSpace)
        {
            // Equals compares the string values, so a matching namespace skips any rewrite and the
            // same instance is returned.
            if (string.IsNullOrWhiteSpace(doc.DocumentElement.NamespaceURI) ||
                 !Equals(validNameSpace, doc.DocumentElement.NamespaceURI))
            {
                doc.DocumentElement.SetAttribute("xmlns", validNameSpace);

                if (string.IsNullOrEmpty(fileName))
                {
                    doc.LoadXml(doc.OuterXml);
                }
                else
                {
                    doc.Save(fileName);
                    doc = new XmlDocument();
                    doc.Load(fileName);
                }
            }
            return doc;
        }

        /// <summary>
        /// Returns a parsed PadesConfig or null and never throws. string2parse is a file path when
        /// isPath is true and the content itself otherwise, and overwriteables is passed to
        /// PadesConfig.Initialize unchanged.
        /// </summary>
        private static PadesConfig ReadPadesConfig(string string2parse, bool isPath, bool overwriteables)
        {
            if (isPath)
            {
                try
                {
                    string fileContent = File.ReadAllText(string2parse, UTF8Encoding.UTF8);
                    PadesConfig newPadesConfig = new PadesConfig();
                    // A false result from PadesConfig.Initialize means the content was rejected.
                    if (newPadesConfig.Initialize(fileContent, overwriteables))
                    {
                        return newPadesConfig;
                    }
                    else
                    {
                        //El formato no es correcto, le enviamos a default
                        if (string2parse.Contains(AppEnvironment.UserAppDataFolder))
                        {
                            try
                            {
                                File.Delete(string2parse);
                            }
                            catch
                            {
                            }
                        }
                        return null;
                    }
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                // In content mode there is no file access, so nothing is deleted on rejection.
                try
                {        
                    PadesConfig newPadesConfig = new PadesConfig();
                    if (newPadesConfig.Initialize(string2parse, overwriteables))
                    {
                        return newPadesConfig;
                    }
                    else
                    {
                        return null;
                    }
                }
                catch
                {
                    return null;
                }                
            }           
        }

        /// <summary>
        /// Rewrites the user settings file from the current static values, removing both the
        /// current and the former file name first. Only language, validation options, the
        /// inactivity timeout and a bridge URL other than the default are written. Any exception
        /// is returned through the out parameter together with false.
        /// </summary>
        public static bool SaveGeneralSettings(out Exception exception)
        {
            exception = null;
            try
            {
                // Removing the former file name as well means Initialize finds nothing to migrate
                // on the next start.
                if (File.Exists(Path.Combine(AppEnvironment.UserAppDataFolder, AppSettings.Default.UserConfigurationFileName)))
                {
                    File.Delete(Path.Combine(AppEnvironment.UserAppDataFolder, AppSettings.Default.UserConfigurationFileName));
                }
                if (File.Exists(Path.Combine(AppEnvironment.UserAppDataFolder, IndependentSettings.Default.UserConfigurationFileName)))
                {
                    File.Delete(Path.Combine(AppEnvironment.UserAppDataFolder, IndependentSettings.Default.UserConfigurationFileName));
                }

                //Creamos carpeta usuario si es que no existe
                if (!Directory.Exists(AppEnvironment.UserAppDataFolder))
                {
                    Directory.CreateDirectory(AppEnvironment.UserAppDataFolder);
                }

                // The file is rebuilt from scratch, so any node of the previous user file not
                // written below is lost. The root carries cfNS, so a later Initialize needs no
                // namespace rewrite.
                XmlTextWriter xw = new XmlTextWriter(Path.Combine(AppEnvironment.UserAppDataFolder, AppSettings.Default.UserConfigurationFileName), Encoding.UTF8)
                    {
                        Formatting = Formatting.Indented
                    };
                xw.WriteStartDocument();

                xw.WriteStartElement(AppSettings.Default.ConfigurationSettings);
                xw.WriteAttributeString(IndependentSettings.Default.xmlns, cfNS);
                xw.WriteElementString(AppSettings.Default.CurrentLanguage, currentLanguage);

                xw.WriteStartElement(AppSettings.Default.ValidationPolicy);
                xw.WriteElementString(AppSettings.Default.OcspCheck, ocspCheck.ToString());
                xw.WriteElementString(AppSettings.Default.CrlCheck, crlCheck.ToString());
                xw.WriteStartElement(AppSettings.Default.OcspCertIDalgorithm);
                // The algorithm is written as the OID text returned by GetDigestAlgOid.
                xw.WriteElementString(AppSettings.Default.HashAlg, Core.GetDigestAlgOid(ocspCertIDhashAlgorithm));
                xw.WriteEndElement(); // OcspCertIDalgorithm
                xw.WriteElementString(AppSettings.Default.ServiceTimeout, serviceTimeout.ToString());
                xw.WriteEndElement(); // ValidationPolicy

                // InactivityTimeout is written directly under the root, while ServiceTimeout sits
                // inside ValidationPolicy.
                xw.WriteElementString(AppSettings.Default.InactivityTimeout, inactivityTimeout.ToString());
                // A bridge URL other than the default is kept; a blank one keeps mobile signing off.
                if (_valrotraQESPortalBridgeAPIUrl != null && _valrotraQESPortalBridgeAPIUrl != AppSettings.Default.ValrotraQESPortalBridgeAPIUrl)
                {
                    // The element name comes from the property name through nameof, so renaming
                    // that property changes the saved element name.
                    xw.WriteElementString(nameof(ValrotraQESPortalBridgeAPIUrl), _valrotraQESPortalBridgeAPIUrl);
                }
                xw.WriteEndElement(); // ConfigurationSettings

                xw.WriteEndDocument();
                // Close flushes the writer so the file is complete before true is returned.
                xw.Close();
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Writes the in-memory PAdES settings to the user file only when padesSettings reports
        /// Changed; otherwise it returns true without touching disk. For parts marked fixed, values
        /// come from originalPadesSettings, rebuilt from the machine and user files, instead of the
        /// in-memory object. On any exception the user file is deleted, so the next Initialize uses
        /// the machine settings alone, and false is returned with the exception.
        /// </summary>
        public static bool SavePadesSettings(out Exception exception)
        {
            exception = null;
            string padesConfigPathInAppData = Path.Combine(AppEnvironment.ProgramDataFolder, AppSettings.Default.PadesConfigurationFileName);
            string userPadesSettingspath = Path.Combine(AppEnvironment.UserAppDataFolder, AppSettings.Default.PadesConfigurationFileName);
            try
            {

                if (padesSettings.Changed)
                {
                    // Without a readable machine file the defaults stand in for it, as in Initialize.
                    PadesConfig originalPadesSettings = (File.Exists(padesConfigPathInAppData) ?
                        ReadPadesConfig(padesConfigPathInAppData, true, false) : null) ?? new PadesConfig();
                    // The user layer is read before the file is deleted below, so the fixed values
                    // include what was saved last.
                    PadesConfig userPadesSettings = File.Exists(userPadesSettingspath) ?
                        ReadPadesConfig(userPadesSettingspath, true, false) : null;

                    if (userPadesSettings != null)
                    {
                        originalPadesSettings.OverwriteBy(userPadesSettings);
                    }

                    //Overwrite
                    if (File.Exists(userPadesSettingspath))
                    {
                        File.Delete(userPadesSettingspath);
                    }
                    else if (!Directory.Exists(AppEnvironment.UserAppDataFolder))
                    {
                        //Creamos carpeta usuario si es que no existe
                        Directory.CreateDirectory(AppEnvironment.UserAppDataFolder);
                    }

                    XmlTextWriter xw = new XmlTextWriter(userPadesSettingspath, Encoding.UTF8);
                    xw.Formatting = Formatting.Indented;
                    xw.WriteStartDocument();

                    xw.WriteStartElement(AppSettings.Default.ConfigurationSettings);
                    // The root uses the namespace from PadesConfig rather than cfNS, and the
                    // version element always holds AppSettings.Default.V507.
                    xw.WriteAttributeString(IndependentSettings.Default.xmlns, PadesConfig.PadesConfNS);

                    xw.WriteElementString(AppSettings.Default.PadesVersion, AppSettings.Default.V507);
                    // ParametersFixed chooses the on-disk reason, location and contact info over
                    // the in-memory values.
                    if (padesSettings.ParametersFixed)
                    {
                        xw.WriteElementString(AppSettings.Default.PadesReason, originalPadesSettings.Reason);
                        xw.WriteElementString(AppSettings.Default.PadesLocation, originalPadesSettings.Location);
                        xw.WriteElementString(AppSettings.Default.PadesContactInfo, originalPadesSettings.ContactInfo);
                    }
                    else
                    {
                        xw.WriteElementString(AppSettings.Default.PadesReason, padesSettings.Reason);
                        xw.WriteElementString(AppSettings.Default.PadesLocation, padesSettings.Location);
                        xw.WriteElementString(AppSettings.Default.PadesContactInfo, padesSettings.ContactInfo);
                    }
                    // Visibility is written only when the chosen source has a value; a null
                    // InsertVisualSignature omits the element.
                    if (padesSettings.VisualSignature.AppearenceFixed)
                    {
                        if (originalPadesSettings.InsertVisualSignature != null)
                            xw.WriteElementString(AppSettings.Default.PadesVisibility, originalPadesSettings.InsertVisualSignature.Value.ToString());
                    }
                    else
                    {
                        if (padesSettings.InsertVisualSignature != null)
                            xw.WriteElementString(AppSettings.Default.PadesVisibility, padesSettings.InsertVisualSignature.Value.ToString());
                    }
                    // Picture, text and position share one visual element. AppearenceFixed picks
                    // the source for the picture and text, and PositionFixed picks it for the
                    // position.
                    xw.WriteStartElement(AppSettings.Default.PadesVisual);
                    if (padesSettings.VisualSignature.AppearenceFixed)
                    {
                        // The picture is raw Base64 text inside the element, and its position
                        // attribute is the lower-cased enum name.
                        xw.WriteStartElement(AppSettings.Default.PadesPicture);
                        xw.WriteAttributeString(AppSettings.Default.PadesPosition, originalPadesSettings.VisualSignature.PicturePosition.ToString().ToLower());
                        if (padesSettings.VisualSignature.Picture != null)
                            xw.WriteRaw(Convert.ToBase64String(originalPadesSettings.VisualSignature.Picture));
                        xw.WriteEndElement();
                        xw.WriteStartElement(AppSettings.Default.PadesText);
                        xw.WriteAttributeString(AppSettings.Default.PadesAlign, originalPadesSettings.VisualSignature.TextAlignment.ToString().ToLower());
                        xw.WriteElementString(AppSettings.Default.PadesTextId, originalPadesSettings.VisualSignature.SignatureTextId);
                        xw.WriteElementString(AppSettings.Default.PadesTextValue, originalPadesSettings.VisualSignature.Text);
                        xw.WriteEndElement();
                    }
                    else
                    {
                        xw.WriteStartElement(AppSettings.Default.PadesPicture);
                        xw.WriteAttributeString(AppSettings.Default.PadesPosition, padesSettings.VisualSignature.PicturePosition.ToString().ToLower());
                        if (padesSettings.VisualSignature.Picture != null)
                            xw.WriteRaw(Convert.ToBase64String(padesSettings.VisualSignature.Picture));
                        xw.WriteEndElement();
                        xw.WriteStartElement(AppSettings.Default.PadesText);
                        xw.WriteAttributeString(AppSettings.Default.PadesAlign, padesSettings.VisualSignature.TextAlignment.ToString().ToLower());
                        xw.WriteElementString(AppSettings.Default.PadesTextId, padesSettings.VisualSignature.SignatureTextId);
                        xw.WriteElementString(AppSettings.Default.PadesTextValue, padesSettings.VisualSignature.Text);
                        xw.WriteEndElement();
                    }

                    if (padesSettings.VisualSignature.PositionFixed)
                    {
                        xw.WriteStartElement(AppSettings.Default.PadesPosition);
                        xw.WriteElementString(AppSettings.Default.PadesPage, originalPadesSettings.VisualSignature.PageNumber.ToString());
                        xw.WriteElementString(AppSettings.Default.PadesLeft, originalPadesSettings.VisualSignature.Rect.X1.ToString());
                        xw.WriteElementString(AppSettings.Default.PadesBottom, originalPadesSettings.VisualSignature.Rect.Y1.ToString());
                        xw.WriteElementString(AppSettings.Default.PadesRight, originalPadesSettings.VisualSignature.Rect.X2.ToString());
                        xw.WriteElementString(AppSettings.Default.PadesTop, originalPadesSettings.VisualSignature.Rect.Y2.ToString());
                        xw.WriteEndElement();
                    }
                    else
                    {
                        xw.WriteStartElement(AppSettings.Default.PadesPosition);
                        xw.WriteElementString(AppSettings.Default.PadesPage, padesSettings.VisualSignature.PageNumber.ToString());
                        // Coordinates are formatted with #####.000 in the current culture: 12.5
                        // gives 12.500, and 0.25 gives .250 because # adds no leading zero.
                        xw.WriteElementString(AppSettings.Default.PadesLeft, string.Format("{0:#####.000}", padesSettings.VisualSignature.Rect.X1));
                        xw.WriteElementString(AppSettings.Default.PadesBottom, string.Format("{0:#####.000}", padesSettings.VisualSignature.Rect.Y1));
                        xw.WriteElementString(AppSettings.Default.PadesRight, string.Format("{0:#####.000}", padesSettings.VisualSignature.Rect.X2));
                        xw.WriteElementString(AppSettings.Default.PadesTop, string.Format("{0:#####.000}", padesSettings.VisualSignature.Rect.Y2));
                        xw.WriteEndElement();
                    }
                    // Closes the visual element, then the root.
                    xw.WriteEndElement();

                    xw.WriteEndElement();
                    xw.WriteEndDocument();
                    xw.Close();
                }

                return true;
            }
            catch (Exception e)
            {
                // A failed delete is ignored so that the original exception is still returned.
                try
                {
                    File.Delete(userPadesSettingspath);
                }
                catch
                {
                }
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// Changes only the in-memory revocation options; SaveGeneralSettings persists them.
        /// </summary>
        internal static void SetRevocationChecks(bool ocspCheck, bool crlCheck, Core.DigestAlgs ocspCertIDdigestAlgorithm)
        {
            ConfigReader.ocspCheck = ocspCheck;
            ConfigReader.crlCheck = crlCheck;
            ConfigReader.ocspCertIDhashAlgorithm = ocspCertIDdigestAlgorithm;
        }

        /// <summary>
        /// Stores the enum member name as the current language, kept in memory until
        /// SaveGeneralSettings writes it.
        /// </summary>
        internal static void SetLanguage(LanguageReader.SupportedLanguages selectedLanguage)
        {
            currentLanguage = selectedLanguage.ToString();
        }

        /// <summary>
        /// A blank identifier clears the selection and succeeds. Otherwise the identifier must be a
        /// key in the XAdES table. The policy needs a non-empty identifier and URL, at least one
        /// digest value, and a window containing the current local time. Any failed check clears
        /// sigPolicy and returns false; for example, a policy whose NotAfter was a day ago is found
        /// but rejected.
        /// </summary>
        public static bool SetSignaturePolicy(string policyIdentifier)
        {
            if (string.IsNullOrWhiteSpace(policyIdentifier))
            {
                //Las firmas sin política son válidas
                sigPolicy = null;
                return true;
            }
            // The Hashtable indexer returns null for an unknown key rather than throwing.
            sigPolicy = (SignaturePolicy)signaturePoliciesForXAdES[policyIdentifier];

            if (sigPolicy == null)
            {
                return false;
            }
            if (sigPolicy.SignaturePolicyIdentifier == string.Empty ||
                sigPolicy.SignaturePolicyDigestValues == null ||
                sigPolicy.SignaturePolicyDigestValues.Count == 0 ||
                sigPolicy.SignaturePolicyUrl == string.Empty)
            {
                sigPolicy = null;
                return false;
            }

            // Uses local time to match the ToLocalTime conversion done at load; both bounds are
            // inclusive, so now equal to NotAfter still passes.
            DateTime now = DateTime.Now;
            if (now > sigPolicy.SignaturePolicyNotAfter ||
                now < sigPolicy.SignaturePolicyNotBefore)
            {
                sigPolicy = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same checks as SetSignaturePolicy, run against the PAdES table and setting
        /// sigPolicyPades.
        /// </summary>
        public static bool SetSignaturePolicyPades(string policyIdentifier)
        {
            if (string.IsNullOrWhiteSpace(policyIdentifier))
            {
                //Las firmas sin política son válidas
                sigPolicyPades = null;
                return true;
            }
            sigPolicyPades = (SignaturePolicy)signaturePoliciesForPAdES[policyIdentifier];

            if (sigPolicyPades == null)
            {
                return false;
            }
            if (sigPolicyPades.SignaturePolicyIdentifier == string.Empty ||
                sigPolicyPades.SignaturePolicyDigestValues == null ||
                sigPolicyPades.SignaturePolicyDigestValues.Count == 0 ||
                sigPolicyPades.SignaturePolicyUrl == string.Empty)
            {
                sigPolicyPades = null;
                return false;
            }

            DateTime now = DateTime.Now;
            if (now > sigPolicyPades.SignaturePolicyNotAfter ||
                now < sigPolicyPades.SignaturePolicyNotBefore)
            {
                sigPolicyPades = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chooses the TSA policy in three steps: the exact key, then the first stored regex that
        /// matches the identifier, then the default entry named in AppSettings. When no TSA
        /// policies were loaded it returns false without touching tsa. Otherwise tsa is cleared
        /// first and is null on every false result.
        /// </summary>
        public static bool SetTsaPolicy(string policyIdentifier)
        {
            if (tsaPolicies == null)
            {
                return false;
            }
            tsa = null;
            if (!string.IsNullOrWhiteSpace(policyIdentifier))
            {
                //Buscamos directamente por el policyIdentifier
                tsa = tsaPolicies[policyIdentifier] as TsaPolicy;

                if (tsa == null)
                {
                    //Buscamos ahora por la expresión regular, en el caso de que la expresión regular sea null no se evalúa
                    foreach (string tsaPolicyIdFromKeys in tsaPolicies.Keys)
                    {
                        string tsaPolicyRegex = ((TsaPolicy)tsaPolicies[tsaPolicyIdFromKeys]).TsaPolicyIdentifierRegex;
                        if (tsaPolicyRegex != null
                            && new System.Text.RegularExpressions.Regex(tsaPolicyRegex).IsMatch(policyIdentifier))
                        {
                            tsa = (TsaPolicy)tsaPolicies[tsaPolicyIdFromKeys];
                            break;
                        }
                    }
                }
            }

            // The default entry is consulted only when neither the exact key nor any regex
            // produced a policy, or the identifier is empty.
            if (tsa == null && tsaPolicies[AppSettings.Default.TsaPolicyDefault] != null)
            {
                tsa = tsaPolicies[AppSettings.Default.TsaPolicyDefault] as TsaPolicy;
            }

            if (tsa == null)
            {
                return false;
            }
            // Rejects a policy with an empty default digest algorithm, then checks the validity
            // window with inclusive bounds, as the signature policy selectors do.
            if (tsa.DefaultTimeStampDigestAlg == string.Empty)
            {
                tsa = null;
                return false;
            }
            DateTime now = DateTime.Now;
            if (now > tsa.NotAfter || now < tsa.NotBefore)
            {
                tsa = null;
                return false;
            }

            return true;
        }

    }
}

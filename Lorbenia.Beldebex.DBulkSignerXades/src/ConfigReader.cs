/*
 * Loads the program's settings once, from the static constructor, out of the program folder and
 * the user's local application data folder, and keeps them in static fields. These cover logging
 * options, signature policies, certificate rules, certificate filters, the stored signer choice,
 * PKCS#11 provider lists and TSA policies. SetSignaturePolicy copies one loaded policy into the
 * sp* fields that the SP properties, CheckAlgorithmConstraints and GetSPDigestValue read, so it
 * has to run before them. SetTsaPolicy picks the TsaPolicy used for timestamps. StoreSigProperties
 * and StoreProviders write the signer choice and provider lists back as XML files that Initialize
 * reads on its next run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using Lorbenia.Beldebex.DSignerSvrXades;
using System.Text.RegularExpressions;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    internal static class ConfigReader
    {
        private static bool enableLogging = false;
        private static string loggingPath = "";

        /// <summary>
        /// Maps a policy Identifier to its SignaturePolicy; Initialize never clears it, so a second
        /// run keeps the policy first loaded for each identifier.
        /// </summary>
        private static Hashtable sigPoliciesHT = new Hashtable();
        /// <summary>
        /// Stays null until a tsapolicies.xml is found, which SetTsaPolicy treats as having no TSA
        /// policies.
        /// </summary>
        private static Hashtable htTsaPolicies = null;
        /// <summary>
        /// The sp* fields describe the active signature policy and keep their initial values until
        /// SetSignaturePolicy succeeds.
        /// </summary>
        private static string spIdentifier = "";
        private static Dictionary<string, string> spDigestValues = null;
        private static bool spSigningTime;
        private static DateTime spNotBefore;
        private static DateTime spNotAfter;
        private static List<CertificateRule> certRules = new List<CertificateRule>();
        /// <summary>
        /// Null until SetSignaturePolicy succeeds; CheckAlgorithmConstraints reads its Count, so
        /// calling it earlier throws NullReferenceException.
        /// </summary>
        private static Dictionary<string, AlgAndLength> spSignerAlgorithmConstraints;
        private static string spDefaultDigestAlg = "";
        private static SignaturePolicy noSignaturePolicy = null;

        private static CertificateFilters certFilters = null;
        private static SignerProperties signerProperties = null;

        private static Pkcs11Providers defaultPkcs11Providers = null; // inicializovane v Initialize()
        private static Pkcs11Providers userPkcs11Providers = null; // inicializovane v Initialize()

        /// <summary>
        /// Chosen by SetTsaPolicy; null after a failed selection.
        /// </summary>
        private static TsaPolicy tsaPolicy;
        private static string tsaPolNS = "http://www.lorbenia.sk/ep/products/dsigner/configuration/tsapolicies/v1.0";

        /// <summary>
        /// An exception in Initialize, such as a missing config file, reaches callers as
        /// TypeInitializationException on first use of ConfigReader.
        /// </summary>
        static ConfigReader()
        {
            Initialize();
        }

        public static void Initialize()
        {
            XmlDocument doc = new XmlDocument();
            // The main config must exist beside the executable; Load throws otherwise.
            doc.Load(Path.Combine(getProgramDataFolder(), "DBulkSignerXades.config"));

            // A missing General element throws here; the text must read "true" or "false".
            enableLogging = Convert.ToBoolean(doc.SelectSingleNode("/Lorbenia.Beldebex.DBulkSignerXades/General/EnableLogging").InnerText.ToLower());
            loggingPath = doc.SelectSingleNode("/Lorbenia.Beldebex.DBulkSignerXades/General/LoggingPath").InnerText;

            XmlNode noSignaturePolicyNode = doc.SelectSingleNode("/Lorbenia.Beldebex.DBulkSignerXades/SignaturePolicies/NoSignaturePolicy");
            // The no-policy entry has no identifier, digests or algorithm constraints, a validity
            // spanning all dates and signing time set to true. Only its DefaultDigestAlg comes
            // from the config, and it is null when NoSignaturePolicy is absent. A
            // NoSignaturePolicy without DefaultDigestAlg makes this line throw.
            noSignaturePolicy = new SignaturePolicy(null, null, DateTime.MinValue, DateTime.MaxValue, true, null, noSignaturePolicyNode == null ? null : noSignaturePolicyNode.SelectSingleNode("DefaultDigestAlg").InnerText);

            foreach (XmlNode policy in doc.SelectNodes("/Lorbenia.Beldebex.DBulkSignerXades/SignaturePolicies/SignaturePolicy"))
            {
                // A later SignaturePolicy whose Identifier was already seen is skipped, so the
                // first one wins.
                if (!sigPoliciesHT.ContainsKey(policy.SelectSingleNode("Identifier").InnerText))
                {
                    // nenasli sme policy s rovnakym identifier-om, pridame ju
                    Dictionary<string, string> digestValues = new Dictionary<string, string>();
                    foreach (XmlNode digestValuesNode in policy.SelectNodes("SigPolicyHash"))
                    {
                        // Keyed by the DigestMethod Algorithm attribute; two SigPolicyHash entries
                        // with the same algorithm make Add throw and abort Initialize.
                        digestValues.Add(digestValuesNode.SelectSingleNode("DigestMethod").Attributes["Algorithm"].Value, 
                            digestValuesNode.SelectSingleNode("DigestValue").InnerText);
                    }

                    bool signingTime = false;
                    if (policy.SelectSingleNode("SigningTimeMandatory") != null)
                    {
                        string signingTimeStr = policy.SelectSingleNode("SigningTimeMandatory").InnerText;
                        // Any text other than "0" counts as mandatory, e.g. "false" gives true;
                        // without the element the value stays false.
                        signingTime = (signingTimeStr == "0" ? false : true);
                    }

                    Dictionary<string, AlgAndLength> certificateConstraints = new Dictionary<string, AlgAndLength>();
                    foreach (XmlNode algAndLengthNode in policy.SelectNodes("SignerAlgorithmConstraints/AlgAndLength"))
                    {
                        string algStr = algAndLengthNode.SelectSingleNode("Algorithm").InnerText;
                        // Without MinKeyLength the algorithm is listed with no length, which
                        // CheckAlgorithmConstraints then accepts for any key length.
                        if (algAndLengthNode.SelectSingleNode("MinKeyLength") != null)
                        {
                            // A non-numeric MinKeyLength throws FormatException; a repeated
                            // Algorithm makes the Add calls below throw.
                            int keyLengthInt = Convert.ToInt32(algAndLengthNode.SelectSingleNode("MinKeyLength").InnerText);
                            certificateConstraints.Add(algStr, new AlgAndLength(algStr, keyLengthInt));
                        }
                        else
                        {
                            certificateConstraints.Add(algStr, new AlgAndLength(algStr));
                        }
                    }
                    // NotBefore and NotAfter are required. A date parsed without a zone offset has
                    // unspecified kind, which ToLocalTime treats as UTC; a date with an offset is
                    // already local and stays unchanged.
                    SignaturePolicy newPolicy = new SignaturePolicy(
                        policy.SelectSingleNode("Identifier").InnerText, 
                        digestValues, 
                        DateTime.Parse(policy.SelectSingleNode("NotBefore").InnerText).ToLocalTime(), 
                        DateTime.Parse(policy.SelectSingleNode("NotAfter").InnerText).ToLocalTime(),
                        signingTime,
                        certificateConstraints,
                        policy.SelectSingleNode("DefaultDigestAlg") == null ? null : policy.SelectSingleNode("DefaultDigestAlg").InnerText);
                    sigPoliciesHT.Add(policy.SelectSingleNode("Identifier").InnerText, newPolicy);
                }
            }
            
            // rules for certificate
            certRules = new List<CertificateRule>();
            // CertRules is optional; without it certRules stays an empty list.
            if (doc.SelectSingleNode("/Lorbenia.Beldebex.DBulkSignerXades/CertRules") != null)
            {
                XmlDocument certRulesDoc = new XmlDocument();
                // Copying the subtree into its own document makes the //CertRule query below find
                // rules only inside CertRules, not anywhere in the config.
                certRulesDoc.LoadXml(doc.SelectSingleNode("/Lorbenia.Beldebex.DBulkSignerXades/CertRules").OuterXml);
                // Unlike certificate filter rules, these elements carry no namespace, and no
                // ExtendedKeyUsage element is read.
                foreach (XmlNode certRuleNode in certRulesDoc.SelectNodes("//CertRule"))
                {
                    CertificateRule rule = new CertificateRule();
                    foreach (XmlNode usageNode in certRuleNode.SelectNodes("KeyUsage"))
                    {
                        // Lower-cased like the key usages of filter rules.
                        rule.KeyUsage.Add(usageNode.InnerText.ToLower());
                    }
                    foreach (XmlNode policyOIDNode in certRuleNode.SelectNodes("CertificatePolicyOID"))
                    {
                        rule.CertificatePolicyOid.Add(policyOIDNode.InnerText);
                    }
                    foreach (XmlNode policyOIDRegexNode in certRuleNode.SelectNodes("CertificatePolicyOIDRegex"))
                    {
                        rule.CertificatePolicyOidRegex.Add(policyOIDRegexNode.InnerText);
                    }
                    foreach (XmlNode qcStatementNode in certRuleNode.SelectNodes("QCStatementOID"))
                    {
                        rule.QCStatementOid.Add(qcStatementNode.InnerText);
                    }
                    foreach (XmlNode subjStrNode in certRuleNode.SelectNodes("SubjectAttrValue"))
                    {
                        rule.SubjectAttrValue.Add(subjStrNode.InnerText);
                    }
                    foreach (XmlNode issuerStrNode in certRuleNode.SelectNodes("IssuerAttrValue"))
                    {
                        rule.IssuerAttrValue.Add(issuerStrNode.InnerText);
                    }
                    certRules.Add(rule);
                }
            }
            
            // nacitanie filtru certifikatoch a serial-oveho cislo zvoleneho podpisovacieho certifikatu z konfigu
            string certFiltersPath = Path.Combine(getProgramDataFolder(), "certificatefilter.xml");
            // certificatefilter.xml must exist, or ReadAllText throws; malformed content instead
            // yields an empty CertificateFilters.
            certFilters = new CertificateFilters(File.ReadAllText(certFiltersPath, Encoding.UTF8));
            signerProperties = null;
            // The stored signer choice is optional; a missing or unreadable file leaves
            // signerProperties null.
            try
            {
                string signerPropertiesPath = Path.Combine(getUserDataFolder(), "signerproperties.xml");
                if (File.Exists(signerPropertiesPath))
                {
                    string signerPropertiesStr = File.ReadAllText(signerPropertiesPath, Encoding.UTF8);
                    signerProperties = new SignerProperties(signerPropertiesStr);
                }
            }
            catch
            {
            }
            
            // nacitanie definovanych Pkcs11 poskytovatelov implicitne nastavenych pouzivatelom do premennej - defaultPkcs11Providers
            string programDataProvidersPath = Path.Combine(getProgramDataFolder(), "default-pkcs11-libs.xml");
            string userDataProvidersPath = Path.Combine(getUserDataFolder(), "default-pkcs11-libs.xml");
            // A user copy of the default provider list takes precedence, and the list shipped in
            // the program folder is then merged into it.
            if (File.Exists(userDataProvidersPath))
            {
                defaultPkcs11Providers = new Pkcs11Providers(File.ReadAllText(userDataProvidersPath, Encoding.UTF8));
            }
            // The program folder's default-pkcs11-libs.xml is always read, so it must exist.
            Pkcs11Providers programDataPkcs11Providers = new Pkcs11Providers(File.ReadAllText(programDataProvidersPath, Encoding.UTF8));
            // With no user copy, or an empty one, the shipped list is used as it is.
            if (defaultPkcs11Providers == null || defaultPkcs11Providers.Count == 0)
            {
                defaultPkcs11Providers = programDataPkcs11Providers;
            }
            else
            {
                // kontrola ci obashujeme nazvy poskytovatelov ich poprislusnych kniznic.
                foreach (Pkcs11Providers.Provider newProvider in programDataPkcs11Providers.Values)
                {
                    // Providers are matched by Name; a shipped provider's libraries are appended
                    // when the user's entry of that name does not already contain them, as judged
                    // by Contains.
                    if (defaultPkcs11Providers.ContainsKey(newProvider.Name))
                    {
                        // je to vporiadku, mame poskytovatela s tymto menom. skontrolujeme este starsi kniznice.
                        foreach (Pkcs11Providers.Provider.Library oldLib in newProvider.AllLibraries)
                        {
                            if (!defaultPkcs11Providers[newProvider.Name].AllLibraries.Contains(oldLib))
                            {
                                defaultPkcs11Providers[newProvider.Name].AllLibraries.Add(oldLib);
                            }
                        }
                    }
                    else
                    {
                        // A shipped provider missing from the user's list is added whole.
                        defaultPkcs11Providers.Add(newProvider.Name, newProvider);
                    }
                }
            }

            // nacitanie definovanych Pkcs11 poskytovatelov nastavenych pouzivatelom do premennej - userPkcs11Providers
            userPkcs11Providers = new Pkcs11Providers();
            // When user-pkcs11-libs.xml is absent, UserPkcs11Providers keeps the empty collection
            // created above.
            string userProvidersPath = Path.Combine(getUserDataFolder(), "user-pkcs11-libs.xml");
            if (File.Exists(userProvidersPath))
            {
                userPkcs11Providers = new Pkcs11Providers(File.ReadAllText(userProvidersPath, Encoding.UTF8));
            }

            // načítanie TsaPolicies z User Data Folder
            string tsaPoliciesPath = System.IO.Path.Combine(getUserDataFolder(), "tsapolicies.xml");
            // TSA policies are read only from the user folder and are optional.
            if (File.Exists(tsaPoliciesPath))
            {
                string tsaPoliciesStr = File.ReadAllText(tsaPoliciesPath, Encoding.UTF8);
                htTsaPolicies = new Hashtable();

                // The BOM is stripped from the text before it is parsed as an element fragment.
                XmlTextReader r = new XmlTextReader(Tools.RemoveBOM(tsaPoliciesStr), XmlNodeType.Element, null);
                r.Normalization = true;

                XmlDocument doc2 = new XmlDocument();
                doc2.Load(r);
                r.Close();

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc2.NameTable);
                nsmgr.AddNamespace("tp", tsaPolNS);

                // Only TSAPolicy elements directly under a tp:TSAPolicies root in tsaPolNS are
                // read.
                foreach (XmlNode tsaPolicyNode in doc2.SelectNodes("/tp:TSAPolicies/tp:TSAPolicy", nsmgr))
                {
                    // The key is the TSAPolicyID text, or the TSAPolicyIDRegex pattern when no ID
                    // is given. With neither, this line throws outside the try below, and the
                    // exception leaves Initialize.
                    string tsaPolIdentifier = tsaPolicyNode.SelectSingleNode("tp:TSAPolicyID", nsmgr) != null ? tsaPolicyNode.SelectSingleNode("tp:TSAPolicyID", nsmgr).InnerText : tsaPolicyNode.SelectSingleNode("tp:TSAPolicyIDRegex", nsmgr).InnerText;

                    try
                    {
                        List<string> supAlgs = new List<string>();

                        foreach (XmlNode algNode in tsaPolicyNode.SelectNodes("tp:MessageImprintAlgorithmConstraints/tp:Algorithm", nsmgr))
                        {
                            supAlgs.Add(algNode.InnerText);
                        }
                        // A duplicate key, an unparsable date or a missing NotBefore, NotAfter or
                        // DefaultTimeStampDigestAlg throws into the catch.
                        htTsaPolicies.Add(tsaPolIdentifier,
                            new TsaPolicy(
                                tsaPolIdentifier,
                                tsaPolicyNode.SelectSingleNode("tp:TSAPolicyIDRegex", nsmgr) == null ? null : tsaPolicyNode.SelectSingleNode("tp:TSAPolicyIDRegex", nsmgr).InnerText,
                                DateTime.Parse(tsaPolicyNode.SelectSingleNode("tp:NotBefore", nsmgr).InnerText).ToLocalTime(),
                                DateTime.Parse(tsaPolicyNode.SelectSingleNode("tp:NotAfter", nsmgr).InnerText).ToLocalTime(),
                                supAlgs,
                                tsaPolicyNode.SelectSingleNode("tp:DefaultTimeStampDigestAlg", nsmgr).InnerText));
                    }
                    catch
                    {
                        // Ends Initialize at the first bad TSA policy: entries added before it
                        // stay and later ones are not loaded. TSA policies are read last, so no
                        // other settings are skipped.
                        return;
                    }
                }
            }
        }

        public static bool EnableLogging
        {
            get { return ConfigReader.enableLogging; }
        }

        public static string LoggingPath
        {
            get { return loggingPath; }
        }

        /// <summary>
        /// Writes the current SignerProperties to signerproperties.xml in the user folder. It
        /// returns false on any exception, including a null SignerProperties or SigningCertificate.
        /// </summary>
        public static bool StoreSigProperties()
        {
            try
            {
                //-----------------------------------------------------------------------------------------------
                // sa vytvori signerproperties.xml v adresari Application data
                //-----------------------------------------------------------------------------------------------
                string filePath = Path.Combine(getUserDataFolder(), "signerproperties.xml");
                // When the file exists its directory exists too, so only the missing-file branch
                // has to create the folder.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                else
                {
                    // ak neexistuje, musim vediet ci existuje adresar, ak neexistuje, tak ho vytvorim
                    if (!Directory.Exists(getUserDataFolder()))
                    {
                        Directory.CreateDirectory(getUserDataFolder());
                    }
                }

                
                XmlTextWriter xWriter = new XmlTextWriter(filePath, Encoding.UTF8);
                xWriter.Formatting = Formatting.Indented;
                // kreacia XML
                xWriter.WriteStartDocument();
                xWriter.WriteStartElement("SignerProperties");

                // These element names match the ones the SignerProperties constructor looks up, so
                // Initialize can read the file back.
                xWriter.WriteElementString(
                    "SigningCertificate",
                    Convert.ToBase64String(SignerProperties.SigningCertificate));
                xWriter.WriteElementString(
                    "Pkcs11ProviderName",
                    SignerProperties.Pkcs11ProviderName);
                xWriter.WriteElementString(
                    "Pkcs11ProviderLibPath",
                    SignerProperties.Pkcs11ProviderLibPath);
                xWriter.WriteElementString(
                    "SlotId",
                    SignerProperties.SlotId.ToString());

                xWriter.WriteEndElement();
                xWriter.WriteEndDocument();
                xWriter.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes both provider lists to the user folder and returns false on any exception.
        /// </summary>
        public static bool StoreProviders()
        {
            try
            {

                //-----------------------------------------------------------------------------------------------
                //uloz default-pkcs11-libs.xml a user-pkcs11-libs.xml v adresari Application Data
                //-----------------------------------------------------------------------------------------------
                if (!Directory.Exists(getUserDataFolder()))
                {
                    Directory.CreateDirectory(getUserDataFolder());
                }

                string filePath = Path.Combine(getUserDataFolder(), "default-pkcs11-libs.xml");
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                storeProviders(
                    defaultPkcs11Providers,
                    filePath);

                //-----------------------------------------------------------------------------------------------
                //uloz user-pkcs11-libs.xml v adresari Application Data
                //-----------------------------------------------------------------------------------------------
                filePath = Path.Combine(getUserDataFolder(), "user-pkcs11-libs.xml");
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                // An empty user list leaves no file at all, so the next Initialize again starts
                // with an empty user list.
                if (userPkcs11Providers != null && userPkcs11Providers.Count > 0)
                {
                    storeProviders(
                        userPkcs11Providers,
                        filePath);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes a Pkcs11Settings root with one Provider element per provider, carrying name and
        /// enabled attributes. Each library becomes one LibPath element with a platform attribute
        /// and the path as text.
        /// </summary>
        private static void storeProviders(Pkcs11Providers providers, string path)
        {
            XmlTextWriter xWriter = new XmlTextWriter(path, Encoding.UTF8);
            xWriter.Formatting = Formatting.Indented;
            //-----------------------------------------------------------------------------------------------
            // kreacia XML
            //-----------------------------------------------------------------------------------------------
            xWriter.WriteStartDocument();
            xWriter.WriteStartElement("Pkcs11Settings");
            // Prechadzame vsetky poskytovatelov Pkcs11
            foreach (Pkcs11Providers.Provider provider in providers.Values)
            {
                xWriter.WriteStartElement("Provider");

                xWriter.WriteAttributeString("name", provider.Name);
                // bool.ToString yields "True" or "False".
                xWriter.WriteAttributeString("enabled", provider.Enabled.ToString());

                foreach (Pkcs11Providers.Provider.Library library in provider.AllLibraries)
                {
                    xWriter.WriteStartElement("LibPath");
                    xWriter.WriteAttributeString("platform", library.Platform);
                    // The path is written as escaped text, so characters such as & or < keep
                    // the file well-formed.
                    xWriter.WriteString(library.LibPath);
                    xWriter.WriteEndElement();
                }
                xWriter.WriteEndElement();
            }

            xWriter.WriteEndElement();
            xWriter.WriteEndDocument();

            xWriter.Close();
        }

        public static string SPIdentifier
        {
            get { return spIdentifier; }
        }

        public static Dictionary<string, string> SPDigestValues
        {
            get { return spDigestValues; }
        }

        public static DateTime SPNotBefore
        {
            get { return spNotBefore; }
        }
        
        public static DateTime SPNotAfter
        {
            get { return spNotAfter; }
        }

        public static bool SPSigningTime
        {
            get { return spSigningTime; }
        }

        public static string SPDefaultDigestAlg
        {
            get { return spDefaultDigestAlg; }
        }

        public static List<CertificateRule> CertRules
        {
            get { return certRules; }
        }

        internal static CertificateFilters CertFilters
        {
            get
            {
                return certFilters;
            }
        }

        /// <summary>
        /// -1 means that only the presence of the algorithm in the constraints is checked.
        /// </summary>
        public static bool CheckAlgorithmConstraints(string algorithm)
        {
            return CheckAlgorithmConstraints(algorithm, -1);
        }
        
        public static bool CheckAlgorithmConstraints(string algorithm, int keyLength)
        {
            // An active policy with no algorithm constraints accepts every algorithm and key
            // length.
            if (spSignerAlgorithmConstraints.Count == 0)
            {
                // neni nastavena zadna policy, vyhovuje
                return true;
            }
            // With no key length given, any listed algorithm passes, whatever its minimum.
            if (keyLength == -1)
            {
                return spSignerAlgorithmConstraints.ContainsKey(algorithm);
            }

            // Example: listed at minimum 2048, a 1024 key fails and a 2048 key passes; an entry
            // with no minimum accepts any key length.
            if (spSignerAlgorithmConstraints.ContainsKey(algorithm))
            {
                AlgAndLength algAndLength = spSignerAlgorithmConstraints[algorithm];
                if (algAndLength.MinKeyLength > keyLength)
                {
                    return false;
                }
                return true;
            }
            // An algorithm missing from non-empty constraints fails.
            return false;
        }

        /// <summary>
        /// Not stored in sigPoliciesHT, so SetSignaturePolicy cannot select it.
        /// </summary>
        public static SignaturePolicy NoSigPolicy
        {
            get { return noSignaturePolicy; }
        }

        /// <summary>
        /// An unknown identifier returns false and leaves the previously active policy's values in
        /// place.
        /// </summary>
        public static bool SetSignaturePolicy(string policyIdentifier)
        {
            if (sigPoliciesHT.ContainsKey(policyIdentifier))
            {
                SignaturePolicy setSigPolicy = (SignaturePolicy)sigPoliciesHT[policyIdentifier];
                spIdentifier = setSigPolicy.SPIdentifier;
                spDigestValues = setSigPolicy.SPDigestValues;
                spNotBefore = setSigPolicy.SPNotBefore;
                spNotAfter = setSigPolicy.SPNotAfter;
                spSigningTime = setSigPolicy.SPSigningTime;
                spSignerAlgorithmConstraints = setSigPolicy.SPSignerAlgorithmConstraints;
                spDefaultDigestAlg = setSigPolicy.SPDefaultDigestAlg;
                return true;
            }
            else
            {
                return false;
            }
        }

        public static string GetSPDigestValue(string digestAlgUri, out string usedDigestAlgUri)
        {
            // String.Contains tests for a substring, so the requested URI is kept only when it is
            // a substring of the default one. With a default ending in #sha256, a request for that
            // same URI is kept, while a URI for another algorithm is replaced by the default.
            if (String.IsNullOrEmpty(digestAlgUri) || !spDefaultDigestAlg.Contains(digestAlgUri))
            {
                usedDigestAlgUri = spDefaultDigestAlg;
            }
            else
            {
                usedDigestAlgUri = digestAlgUri;
            }
            // The chosen URI must be a key among the policy's SigPolicyHash entries, or the
            // indexer throws KeyNotFoundException; before any SetSignaturePolicy, spDigestValues
            // is null.
            return spDigestValues[usedDigestAlgUri];
        }

        internal static TsaPolicy TsaPolicy
        {
            get { return tsaPolicy; }
        }

        /// <summary>
        /// Tries the exact identifier, then the first matching regex, then the entry keyed
        /// "default". The result must then have a non-empty default digest algorithm and be valid
        /// at the current time.
        /// </summary>
        public static bool SetTsaPolicy(string policyIdentifier)
        {
            if (htTsaPolicies == null)
            {
                // nie su nacitane ziadne TSA politiky
                return false;
            }
            // Reset here, so a failed lookup clears the previous choice; the early return above
            // leaves that choice untouched.
            tsaPolicy = null;
            if (!String.IsNullOrWhiteSpace(policyIdentifier))
            {
                // skusime najst presnu zhodu
                tsaPolicy = htTsaPolicies[policyIdentifier] as TsaPolicy;

                // este sme nenaslejo, skusmIE najst regex
                if (tsaPolicy == null)
                {
                    // Hashtable key order is not defined, so when several regexes match, which one
                    // is taken is not fixed.
                    foreach (string polId in htTsaPolicies.Keys)
                    {
                        string polIdRegex = ((TsaPolicy)htTsaPolicies[polId]).TsaPolicyIdentifierRegex;
                        if (polIdRegex != null)
                        {
                            Regex reg = new Regex(polIdRegex);
                            // IsMatch finds a match anywhere in the string unless the pattern is
                            // anchored, e.g. the pattern 1\.2 matches the identifier 1.2.3.
                            if (reg.IsMatch(policyIdentifier))
                            {
                                tsaPolicy = ((TsaPolicy)htTsaPolicies[polId]);
                                break;
                            }
                        }
                    }
                }
            }
            // politiku sme nenasli, skus najst default politiku
            if (tsaPolicy == null && htTsaPolicies["default"] != null)
            {
                tsaPolicy = htTsaPolicies["default"] as TsaPolicy;
            }
            // Nemame existujucu policy na pouzitie... nemame ani default.. končíme!
            if (tsaPolicy == null)
            {
                return false;
            }

            // A blank default digest algorithm disqualifies the policy and clears the selection.
            if (tsaPolicy.DefaultTimeStampDigestAlg == "")
            {
                tsaPolicy = null;
                return false;
            }
            DateTime now = DateTime.Now;
            // Both bounds were converted to local time at load, and a moment equal to either bound
            // passes.
            if (now > tsaPolicy.NotAfter || now < tsaPolicy.NotBefore)
            {
                // neplatna policy, dam null
                tsaPolicy = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// StoreSigProperties persists whatever value is set here.
        /// </summary>
        internal static SignerProperties SignerProperties
        {
            get { return signerProperties; }
            set { signerProperties = value; }
        }
        
        internal static Pkcs11Providers DefaultPkcs11Providers
        {
            get { return defaultPkcs11Providers; }
        }

        internal static Pkcs11Providers UserPkcs11Providers
        {
            get { return userPkcs11Providers; }
        }

        /// <summary>
        /// The folder of the executable, which holds the shipped config files.
        /// </summary>
        private static string getProgramDataFolder()
        {
            return Application.StartupPath;
        }

        /// <summary>
        /// Returns Local AppData\Lorbenia\D.Bulk Signer without creating it. Local AppData comes
        /// from the current user's Explorer Shell Folders registry key, with LocalApplicationData
        /// from Environment as fallback; the method throws when both are empty.
        /// </summary>
        private static string getUserDataFolder()
        {
            // getting "Local AppData" folder through Registry, with Environment as fallback
            string appDataPath = null;
            Microsoft.Win32.RegistryKey appDataReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
            if (appDataReg != null) appDataPath = appDataReg.GetValue("Local AppData", "").ToString();
            if (String.IsNullOrWhiteSpace(appDataPath)) appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (String.IsNullOrWhiteSpace(appDataPath)) throw new Exception("Unable to retrieve LocalApplicationData path."); 
            return Path.Combine(appDataPath, "Lorbenia", "D.Bulk Signer");
        }
    }
}

/*
 * Loads settings from DSigner.Cades.config, found in the folder of the executing assembly, into
 * shared static state. That state is a logging flag, a fallback policy for signing without a
 * policy, a table of SignaturePolicy objects keyed by identifier, and a list of certificate rules.
 * The static constructor runs Initialize once before any member is used. Callers then choose the
 * active policy with SetSignaturePolicy and read it through SigPolicy. A missing required node or
 * an unparsable value makes Initialize throw, and when that happens inside the static constructor
 * .NET reports it as a TypeInitializationException. Calling Initialize again rebuilds the
 * certificate rules but keeps policies already in the table.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Security.AccessControl;
using System.Reflection;
using Lorbenia.Kep.DSigner.Utils;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Lorbenia.Kep.DSigner.Cades.Utils
{
    static class ConfigReader
    {
        static bool enableLogging = false;
        static string loggingPath = "";
        /// <summary>
        /// Maps the policy identifier text from the config to its SignaturePolicy. Entries are only
        /// ever added, never removed or replaced.
        /// </summary>
        static Hashtable sigPoliciesHT = new Hashtable();
        /// <summary>
        /// This is the active policy. It stays null until SetSignaturePolicy is given a known
        /// identifier.
        /// </summary>
        static SignaturePolicy signaturePolicy = null;
        /// <summary>
        /// This is the fallback policy built from the NoSignaturePolicy node. It has no identifier,
        /// digests, qualifier or constraints.
        /// </summary>
        static SignaturePolicy noSignaturePolicy = null;

        static List<CertificateRule> certRules = new List<CertificateRule>();

        #region initialize
        static ConfigReader()
        {
            Initialize();
        }
        
        public static void Initialize()
        {
            #region get settings from config file

            // CodeBase is a file URI whose path is escaped. Unescaping it turns a segment like
            // "App%20Dir" back into "App Dir" before the directory name is taken.
            UriBuilder uriBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string localPath = System.IO.Path.GetDirectoryName(Uri.UnescapeDataString(uriBuilder.Path));
            XmlDocument cfgXmlDcoument = new XmlDocument();
            // Load throws if the config file is missing or is not well-formed XML.
            cfgXmlDcoument.Load(Path.Combine(localPath, "DSigner.Cades.config"));

            // The EnableLogging node is required, because a missing node throws a
            // NullReferenceException. Its text must read true or false, otherwise
            // Convert.ToBoolean throws a FormatException.
            enableLogging = Convert.ToBoolean(cfgXmlDcoument.SelectSingleNode("/Lorbenia.Kep.DSigner.Cades/General/EnableLogging").InnerText.ToLower());

            XmlNode noSignaturePolicyNode = cfgXmlDcoument.SelectSingleNode("/Lorbenia.Kep.DSigner.Cades/SignaturePolicies/NoSignaturePolicy");            
            // The NoSignaturePolicy element is optional, and without it the default digest
            // algorithm is null. When the element is present, its DefaultDigestAlg child is
            // required. The validity window spans all representable dates.
            noSignaturePolicy = new SignaturePolicy(null, null, null, DateTime.MinValue, DateTime.MaxValue, null, noSignaturePolicyNode == null ? (string)null : noSignaturePolicyNode.SelectSingleNode("DefaultDigestAlg").InnerText);

            foreach (XmlNode signaturePolicyNode in cfgXmlDcoument.SelectNodes("/Lorbenia.Kep.DSigner.Cades/SignaturePolicies/SignaturePolicy"))
            {
                // Duplicate identifiers are skipped, so the first SignaturePolicy with a given
                // identifier wins. This also holds across repeated Initialize calls.
                if (!sigPoliciesHT.ContainsKey(signaturePolicyNode.SelectSingleNode("SignaturePolicyIdentifier").InnerText))
                {
                    Dictionary<string, byte[]> spDigestValues = new Dictionary<string, byte[]>();
                    XmlNodeList sigPolicyHashNodes = signaturePolicyNode.SelectNodes("SigPolicyHash");
                    // The newer format lists SigPolicyHash entries, each with a DigestMethod
                    // Algorithm attribute and a base64 DigestValue. Digests are keyed by that
                    // algorithm, so two entries with the same algorithm make Dictionary.Add throw.
                    if (sigPolicyHashNodes != null && sigPolicyHashNodes.Count > 0)
                    {
                        foreach (XmlNode sigPolicyHashNode in sigPolicyHashNodes)
                        {
                            spDigestValues.Add(sigPolicyHashNode.SelectSingleNode("DigestMethod").Attributes["Algorithm"].Value, Convert.FromBase64String(sigPolicyHashNode.SelectSingleNode("DigestValue").InnerText));
                        }
                    }
                    else //for compatibility with older configs
                    {
                        // The older format holds a single digest algorithm and value directly
                        // under the policy node. Both nodes are required on this path.
                        spDigestValues.Add(signaturePolicyNode.SelectSingleNode("SignaturePolicyDigestAlg").InnerText, Convert.FromBase64String(signaturePolicyNode.SelectSingleNode("SignaturePolicyDigestValue").InnerText));
                    }


                    Dictionary<string, SignaturePolicy.AlgAndLength> signerAlgorithmConstraints = new Dictionary<string, SignaturePolicy.AlgAndLength>();
                    // Constraints are keyed by Algorithm text, so a repeated algorithm throws.
                    // When MinKeyLength is absent, the constraint accepts any key length.
                    foreach (XmlNode algAndLengthNode in signaturePolicyNode.SelectNodes("SignerAlgorithmConstraints/AlgAndLength"))
                    {
                        string algorithm = algAndLengthNode.SelectSingleNode("Algorithm").InnerText;
                        if (algAndLengthNode.SelectSingleNode("MinKeyLength") != null)
                        {
                            Int32 minKeyLength = Convert.ToInt32(algAndLengthNode.SelectSingleNode("MinKeyLength").InnerText);                            
                            signerAlgorithmConstraints.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm, minKeyLength));
                        }
                        else
                        {
                            signerAlgorithmConstraints.Add(algorithm, new SignaturePolicy.AlgAndLength(algorithm));
                        }                 
                    }

                    // NotBefore and NotAfter are parsed with the current culture and converted to
                    // local time. A value without a zone is parsed as unspecified, which
                    // ToLocalTime treats as UTC. DefaultDigestAlg is optional and becomes null
                    // when missing.
                    SignaturePolicy signaturePolicy = new SignaturePolicy(
                        signaturePolicyNode.SelectSingleNode("SignaturePolicyIdentifier").InnerText,
                        spDigestValues,                        
                        signaturePolicyNode.SelectSingleNode("SigPolicyQualifierInfo"),
                        DateTime.Parse(signaturePolicyNode.SelectSingleNode("SigningPeriod/NotBefore").InnerText).ToLocalTime(),
                        DateTime.Parse(signaturePolicyNode.SelectSingleNode("SigningPeriod/NotAfter").InnerText).ToLocalTime(),
                        signerAlgorithmConstraints,
                        signaturePolicyNode.SelectSingleNode("DefaultDigestAlg") == null ? null : signaturePolicyNode.SelectSingleNode("DefaultDigestAlg").InnerText
                        );
                    sigPoliciesHT.Add(signaturePolicyNode.SelectSingleNode("SignaturePolicyIdentifier").InnerText, signaturePolicy);
                }
            }


            // Unlike the policy table, the rule list is replaced on every Initialize, so rules
            // from an earlier load do not accumulate.
            certRules = new List<CertificateRule>();
            if (cfgXmlDcoument.SelectSingleNode("/Lorbenia.Kep.DSigner.Cades/CertRules") != null)
            {
                XmlDocument xmlDocCertRules = new XmlDocument();
                // The CertRules element is copied into its own document, and //CertRule then
                // matches rules at any depth beneath it.
                xmlDocCertRules.LoadXml(cfgXmlDcoument.SelectSingleNode("/Lorbenia.Kep.DSigner.Cades/CertRules").OuterXml);
                XmlNodeList CertRuleNodes = xmlDocCertRules.SelectNodes("//CertRule");
                foreach (XmlNode CertRuleNode in CertRuleNodes)
                {
                    CertificateRule certRule = new CertificateRule();
                    foreach (XmlNode KeyUsageNode in CertRuleNode.SelectNodes("KeyUsage"))
                    {
                        // Key usages are lower-cased. The other rule values are stored exactly as
                        // written in the config.
                        certRule.KeyUsage.Add(KeyUsageNode.InnerText.ToLower());
                    }
                    foreach (XmlNode certPolicyNode in CertRuleNode.SelectNodes("CertificatePolicyOID"))
                    {
                        certRule.CertificatePolicyOid.Add(certPolicyNode.InnerText);
                    }
                    foreach (XmlNode certPolicyRegexNode in CertRuleNode.SelectNodes("CertificatePolicyOIDRegex"))
                    {
                        certRule.CertificatePolicyOidRegex.Add(certPolicyRegexNode.InnerText);
                    }
                    foreach (XmlNode qcStatementNode in CertRuleNode.SelectNodes("QCStatementOID"))
                    {
                        certRule.QCStatementOid.Add(qcStatementNode.InnerText);
                    }
                    foreach (XmlNode subjectAttrValueNode in CertRuleNode.SelectNodes("SubjectAttrValue"))
                    {
                        certRule.SubjectAttrValue.Add(subjectAttrValueNode.InnerText);
                    }
                    foreach (XmlNode issuerAttrValueNode in CertRuleNode.SelectNodes("IssuerAttrValue"))
                    {
                        certRule.IssuerAttrValue.Add(issuerAttrValueNode.InnerText);
                    }

                    // A CertRule with no recognised children is still added, with all of its lists
                    // empty.
                    certRules.Add(certRule);
                }
            }

            #endregion

        }
        #endregion

        /// <summary>
        /// This reflects the value read by the most recent Initialize.
        /// </summary>
        public static bool EnableLogging
        {
            get { return enableLogging; }
        }

        public static string LoggingPath
        {
            get { return loggingPath; }
        }

        /// <summary>
        /// Lookup is an exact, case-sensitive match on the identifier. An unknown identifier
        /// returns false and leaves the previously active policy in place. A null identifier makes
        /// Hashtable.ContainsKey throw.
        /// </summary>
        public static bool SetSignaturePolicy(string policyIdentifier)
        {
            if (sigPoliciesHT.ContainsKey(policyIdentifier))
            {
                signaturePolicy = (SignaturePolicy)sigPoliciesHT[policyIdentifier];
                return true;
            }
            return false;
        }

        public static SignaturePolicy SigPolicy
        {
            get { return signaturePolicy; }
        }       
       
        public static SignaturePolicy NoSigPolicy
        {
            get { return noSignaturePolicy; }
        }
       
        /// <summary>
        /// The getter hands out the shared list itself, so changes a caller makes to it are seen by
        /// every other user. The setter replaces the list until the next Initialize.
        /// </summary>
        public static List<CertificateRule> CertRules
        {
            get { return certRules; }
            set { certRules = value; }
        }

        /// <summary>
        /// Returns the directory of the Windows Forms application's executable, which may differ
        /// from the assembly folder used to locate the config file.
        /// </summary>
        static string getProgramDataFolder()
        {
            return System.Windows.Forms.Application.StartupPath;
        }

        /// <summary>
        /// Returns a fixed vendor and product subfolder under the current user's local application
        /// data folder. It throws if that base folder cannot be resolved.
        /// </summary>
        static string getUserDataFolder()
        {
            string dir = null;

            if (string.IsNullOrWhiteSpace(dir))
                dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            if (string.IsNullOrWhiteSpace(dir))
                throw new Exception("Unable to retrieve LocalApplicationData path.");

            return Path.Combine(dir, "Lorbenia", "D.Bulk Signer");


        }

    }
}

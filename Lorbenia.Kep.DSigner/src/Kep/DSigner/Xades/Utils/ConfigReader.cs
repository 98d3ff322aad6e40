using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Xades.Utils
{
    /// <summary>
    /// Signature policies for XAdES signing, read from DSigner.Xades.config beside the assembly.
    /// All settings are static state; the static constructor runs Initialize once, and it may be
    /// run again to reload.
    /// </summary>
    internal static class ConfigReader
    {
        /// <summary>
        /// Signature policies by Identifier; never cleared, so a second Initialize keeps old
        /// entries and skips identifiers already present.
        /// </summary>
        private static Hashtable sigPoliciesHT = new Hashtable();
        private static string spIdentifier = "";
        private static Dictionary<string, string> spDigestValues = null;
        private static bool spSigningTime;
        private static DateTime spNotBefore;
        private static DateTime spNotAfter;
        private static Dictionary<string, AlgAndLength> spSignerAlgorithmConstraints;
        private static string spDefaultDigestAlg = "";
        private static SignaturePolicy noSignaturePolicy = null;

        static ConfigReader()
        {
            Initialize();
        }

        public static void Initialize()
        {
            UriBuilder uriBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string localPath = Path.GetDirectoryName(Uri.UnescapeDataString(uriBuilder.Path));
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(localPath, "DSigner.Xades.config"));

            XmlNode noSignaturePolicyNode = doc.SelectSingleNode("/Lorbenia.Kep.DSigner.Xades/SignaturePolicies/NoSignaturePolicy");
            noSignaturePolicy = new SignaturePolicy(null, null, DateTime.MinValue, DateTime.MaxValue, true, null, noSignaturePolicyNode == null ? null : noSignaturePolicyNode.SelectSingleNode("DefaultDigestAlg").InnerText);

            foreach (XmlNode policy in doc.SelectNodes("/Lorbenia.Kep.DSigner.Xades/SignaturePolicies/SignaturePolicy"))
            {
                if (!sigPoliciesHT.ContainsKey(policy.SelectSingleNode("Identifier").InnerText))
                {
                    Dictionary<string, string> digestValues = new Dictionary<string, string>();
                    foreach (XmlNode digestValuesNode in policy.SelectNodes("SigPolicyHash"))
                    {
                        digestValues.Add(digestValuesNode.SelectSingleNode("DigestMethod").Attributes["Algorithm"].Value,
                            digestValuesNode.SelectSingleNode("DigestValue").InnerText);
                    }

                    bool signingTime = false;
                    if (policy.SelectSingleNode("SigningTimeMandatory") != null)
                    {
                        signingTime = (policy.SelectSingleNode("SigningTimeMandatory").InnerText == "0" ? false : true);
                    }

                    Dictionary<string, AlgAndLength> certificateConstraints = new Dictionary<string, AlgAndLength>();
                    foreach (XmlNode algAndLengthNode in policy.SelectNodes("SignerAlgorithmConstraints/AlgAndLength"))
                    {
                        string algStr = algAndLengthNode.SelectSingleNode("Algorithm").InnerText;
                        if (algAndLengthNode.SelectSingleNode("MinKeyLength") != null)
                        {
                            certificateConstraints.Add(algStr, new AlgAndLength(algStr, Convert.ToInt32(algAndLengthNode.SelectSingleNode("MinKeyLength").InnerText)));
                        }
                        else
                        {
                            certificateConstraints.Add(algStr, new AlgAndLength(algStr));
                        }
                    }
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
        }

        public static string SPIdentifier
        {
            get { return spIdentifier; }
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

        public static SignaturePolicy NoSigPolicy
        {
            get { return noSignaturePolicy; }
        }

        public static bool CheckAlgorithmConstraints(string algorithm)
        {
            return CheckAlgorithmConstraints(algorithm, -1);
        }

        /// <summary>
        /// A keyLength of -1 only asks whether the algorithm is listed.
        /// </summary>
        public static bool CheckAlgorithmConstraints(string algorithm, int keyLength)
        {
            if (spSignerAlgorithmConstraints.Count == 0)
            {
                // neni nastavena zadna policy, vyhovuje
                return true;
            }
            if (keyLength == -1)
            {
                return spSignerAlgorithmConstraints.ContainsKey(algorithm);
            }
            if (spSignerAlgorithmConstraints.ContainsKey(algorithm))
            {
                AlgAndLength algAndLength = spSignerAlgorithmConstraints[algorithm];
                if (algAndLength.MinKeyLength > keyLength)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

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
            if (String.IsNullOrEmpty(digestAlgUri) || !spDefaultDigestAlg.Contains(digestAlgUri))
            {
                usedDigestAlgUri = spDefaultDigestAlg;
            }
            else
            {
                usedDigestAlgUri = digestAlgUri;
            }
            return spDigestValues[usedDigestAlgUri];
        }
    }
}

/*
 * Decides whether a certificate satisfies a configured set of rules. A certificate passes if any
 * single CertificateRule has all of its conditions met. CertificateRulesChecker runs the per-rule
 * checks in a fixed order and can cache the outcome by rule-list instance and certificate hash.
 * CertHelper does the parsing: it builds an X.509 object from the DER bytes on every call and
 * extracts subject and issuer attributes, policy OIDs, statement ids, key usages, key length,
 * serial number and RSA key parameters.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;

using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;
using Lorbenia.Beldebex.BCCrypto.Asn1.Utilities;


using Lorbenia.Beldebex.BCCrypto.X509.Extension;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509.Qualified;
using System.Collections;
using System.Text.RegularExpressions;

namespace Lorbenia.Kep.DSigner.Utils
{
    /// <summary>
    /// Within one rule every non-empty list must be fully satisfied; an empty list adds no
    /// condition. Key usage is the exception: a certificate with no key usage bits set fails even
    /// when KeyUsage is empty. Key usage names must be lowercase as GetKeyUsages produces them. QC
    /// entries prefixed with "!" require absence. Subject and issuer entries are "attr=regex" or
    /// "!attr".
    /// </summary>
    public class CertificateRule
    {
        public List<String> CertificatePolicyOid = new List<String>();
        public List<String> CertificatePolicyOidRegex = new List<String>();
        public List<String> KeyUsage = new List<String>();
        public List<String> ExtendedKeyUsage = new List<String>();
        public List<String> QCStatementOid = new List<String>();
        public List<String> IssuerAttrValue = new List<String>();
        public List<String> SubjectAttrValue = new List<String>();

        public CertificateRule(){}
    }

    public static class CertificateRulesChecker
    {
        /// <summary>
        /// Outer table: rule-list instance, compared by reference, mapped to an inner table from
        /// Base64 SHA-1 of the certificate to a boxed bool. Entries are never removed.
        /// </summary>
        private static Hashtable ht;

        static CertificateRulesChecker()
        {
            ht = new Hashtable();
        }

        /// <summary>
        /// Check if the specific certificate has proper rules
        /// </summary>
        /// <param name="certData">certificate data</param>
        /// <param name="certRules">set if rules</param>
        public static bool CheckCertificateRules(byte[] certData, List<CertificateRule> certRules, bool useCache)
        {
            // The cache is keyed by the rule list instance, then by the Base64 SHA-1 of the
            // encoded certificate, so a cached result is only returned for the same rules.
            System.Security.Cryptography.SHA1Managed sha1 = new SHA1Managed();
            // The hash is computed even when useCache is false.
            string key = Convert.ToBase64String(sha1.ComputeHash(certData));

            if (useCache)
            {
                Hashtable listCache;
                // Finding or creating the inner table under the lock ensures two threads with the
                // same rule list share one table.
                lock (ht.SyncRoot)
                {
                    listCache = (Hashtable)ht[certRules];
                    if (listCache == null)
                    {
                        listCache = new Hashtable();
                        ht[certRules] = listCache;
                    }
                }
                // A cached false is still a hit, because a boxed false is not null. The read
                // happens outside the lock, which Hashtable allows alongside a single writer. Two
                // threads missing the same key both evaluate and store the same result.
                if (listCache.ContainsKey(key) && listCache[key] != null)
                {
                    return (bool)listCache[key];
                }
                else
                {
                    bool result;
                    result = checkCertificateRules(certData, certRules);

                    lock (ht.SyncRoot)
                    {
                        listCache[key] = result;
                    }
                    return result;
                }
            }
            else
            {
                return checkCertificateRules(certData, certRules); ;
            }              
        }

        /// <summary>
        /// Returns true on the first rule whose six checks all pass, and false for an empty rule
        /// list. Checks stop at the first failure, with key usage tested first.
        /// </summary>
        private static bool checkCertificateRules(byte[] certData, List<CertificateRule> certRules)
        {
            foreach (CertificateRule cr in certRules)
            {
                if (!checkKeyUsage(certData, cr.KeyUsage))
                {
                    continue;
                }
                if (!checkCertificatePolicies(certData, cr.CertificatePolicyOid))
                {
                    continue;
                }

                if (!checkCertificatePoliciesRegex(certData, cr.CertificatePolicyOidRegex))
                {
                    continue;
                }

                if (!checkQCStatements(certData, cr.QCStatementOid))
                {
                    continue;
                }
                if (!checkSubjStr(certData, cr.SubjectAttrValue))
                {
                    continue;
                }
                if (!checkIssuerStr(certData, cr.IssuerAttrValue))
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if all subject attributes match with regular exspressions
        /// </summary>
        private static bool checkSubjStr(byte[] certData, List<string> subjStr)
        {
            // Every entry must match, so an empty list passes.
            foreach (String s in subjStr)
            {
                if (!CertHelper.CheckSubject(certData, s))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check if all issuer attributes match with regular exspressions
        /// </summary>
        private static bool checkIssuerStr(byte[] certData, List<string> issuerStr)
        {
            foreach (String s in issuerStr)
            {
                if (!CertHelper.CheckIssuer(certData, s))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check if all specified qc statements are set 
        /// </summary>
        private static bool checkQCStatements(byte[] certData, List<string> qc)
        {
            // An entry such as "!X" fails the rule if X is present and otherwise moves on; an
            // entry without "!" requires its id to be present.
            List<string> certQc = CertHelper.GetCertificateQCStatements(certData);
            foreach (string q in qc)
            {
                if (q.StartsWith("!"))
                {
                    if (!certQc.Contains(q.Substring(1)))
                    {
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }

                if (!certQc.Contains(q))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Check if all specified certificate policies are set
        /// </summary>
        private static bool checkCertificatePolicies(byte[] certData, List<string> certPolicies)
        {
            // Matching is exact string equality on dotted OIDs.
            List<string> certCertPolicies = CertHelper.GetCertificatePolicies(certData);
            foreach (string p in certPolicies)
            {
                if (!certCertPolicies.Contains(p))
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Check if each specified regular expression matches one of the certificate policies
        /// </summary>
        private static bool checkCertificatePoliciesRegex(byte[] certData, List<string> certPolicyRegexes)
        {
            List<string> certCertPolicies = CertHelper.GetCertificatePolicies(certData);
            foreach (string p in certPolicyRegexes)
            {
                bool found = false;
                foreach(string cp in certCertPolicies)
                {
                    // Regex.IsMatch is unanchored, so "1\.2" also matches "1.2.3" and "3.1.2".
                    // Every policy is tried even after a match, and a certificate without policies
                    // fails any non-empty list.
                    Regex r = new Regex(p);
                    if (r.IsMatch(cp))
                    {
                        found = true;
                    }
                }
                if (!found)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Check if the certificate has all specified key usages  
        /// </summary>
        private static bool checkKeyUsage(byte[] certData, List<string> kus)
        {
            List<String> certKu = CertHelper.GetKeyUsages(certData);
            // A missing keyUsage extension or no set bits fails the rule before the requested
            // usages are even looked at.
            if (certKu == null || certKu.Count == 0)
            {
                return false;
            }
            foreach (String k in kus)
            {
                if (!(certKu.Contains(k)))
                {
                    return false;
                }
            }
            return true;
        }
    }

    class CertHelper
    {
        /// <summary>
        /// Check if the certificate's subject atribute value have value that is match to regEx
        /// </summary>
        /// <param name="cert">certificate data</param>
        /// <param name="subjectAttrValue">attribute and regular expression to check</param>
        /// <returns>true if certificate's atribute value match to regular expression</returns>
        public static bool CheckSubject(byte[] cert, string subjectAttrValue)
        {
            string key;

            X509Certificate bcert = getX509CertificateInstance(cert);

            // The '=' test comes first, so "cn=Foo.*" gives key "cn" and regex "Foo.*". An entry
            // such as "!cn=x" also lands here, with the '!' kept in the key.
            if (subjectAttrValue.IndexOf('=') > 0)
            {
                key = subjectAttrValue.Substring(0, subjectAttrValue.IndexOf('=')).ToLower().Trim();
                String regEx = subjectAttrValue.Substring(subjectAttrValue.IndexOf('=') + 1).Trim();
                // Known short names are replaced by their OID string; any other key is used as a
                // dotted OID exactly as written.
                if (X509Name.DefaultLookup.Contains(key))
                {
                    key = ((DerObjectIdentifier)X509Name.DefaultLookup[key]).Id;
                }

                // An attribute can occur several times in a name, and one matching value is
                // enough.
                foreach (String sub in bcert.CertificateStructure.Subject.GetValueList(new DerObjectIdentifier(key)))
                {
                    Regex r = new Regex(regEx);
                    if (r.IsMatch(sub))
                    {
                        return true;
                    }
                }
            }
            else if (subjectAttrValue.IndexOf('!') == 0)
            {
                // "!attr" passes only when the subject has no value for that attribute. Entries
                // with neither a leading '!' nor an '=' after position 0 fall through to false.
                key = subjectAttrValue.Substring(1).ToLower().Trim();
                if (X509Name.DefaultLookup.Contains(key))
                {
                    key = ((DerObjectIdentifier)X509Name.DefaultLookup[key]).Id;
                }
                if (bcert.CertificateStructure.Subject.GetValueList(new DerObjectIdentifier(key)).Count == 0)
                {
                    return true;
                }
            }
            return false;
            
        }


        /// <summary>
        /// Check if the certificate's issuer atribute value have value that is match to regEx
        /// </summary>
        /// <param name="cert">certificate data</param>
        /// <param name="issuerAttrValue">attribute and regular expression to check</param>
        /// <returns>true if certificate's atribute value match to regular expression</returns>
        public static bool CheckIssuer(byte[] cert, string issuerAttrValue)
        {
            string key;
            X509Certificate bcert = getX509CertificateInstance(cert);

            // Parses the entry exactly as CheckSubject does, but tests the issuer name.
            if (issuerAttrValue.IndexOf('=') > 0)
            {
                key = issuerAttrValue.Substring(0, issuerAttrValue.IndexOf('=')).ToLower().Trim();
                String regEx = issuerAttrValue.Substring(issuerAttrValue.IndexOf('=') + 1).Trim();
                if (X509Name.DefaultLookup.Contains(key))
                {
                    key = ((DerObjectIdentifier)X509Name.DefaultLookup[key]).Id;
                }

                foreach (String iss in bcert.CertificateStructure.Issuer.GetValueList(new DerObjectIdentifier(key)))
                {
                    Regex r = new Regex(regEx);
                    if (r.IsMatch(iss))
                    {
                        return true;
                    }
                }
            }
            else if (issuerAttrValue.IndexOf('!') == 0)
            {
                key = issuerAttrValue.Substring(1).ToLower().Trim();
                if (X509Name.DefaultLookup.Contains(key))
                {
                    key = ((DerObjectIdentifier)X509Name.DefaultLookup[key]).Id;
                }
                if (bcert.CertificateStructure.Issuer.GetValueList(new DerObjectIdentifier(key)).Count == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static List<String> GetCertificatePolicies(byte[] cert)
        {
            List<String> certPolicies = new List<String>();

            // The extension value is an octet string wrapping the encoded sequence, so
            // FromExtensionValue unwraps it before each PolicyInformation is read. Only the policy
            // identifiers are kept, and a missing extension yields an empty list.
            Asn1OctetString policyExt = getX509CertificateInstance(cert).GetExtensionValue(X509Extensions.CertificatePolicies);
            if (policyExt != null)
            {
                Asn1Sequence certPolicySeq = Asn1Sequence.GetInstance(X509ExtensionUtilities.FromExtensionValue(policyExt));

                for (int i = 0; i != certPolicySeq.Count; i++)
                {
                    PolicyInformation policyInformation = PolicyInformation.GetInstance(certPolicySeq[i]);
                    certPolicies.Add(policyInformation.PolicyIdentifier.Id);
                }
            }
            return certPolicies;
        }

        public static List<String> GetCertificateQCStatements(byte[] cert)
        {
            List<String> qcStatements = new List<String>();
            // The extension is found by the OID literal; if it is absent the list stays empty.
            Asn1OctetString qsExt = getX509CertificateInstance(cert).GetExtensionValue(new DerObjectIdentifier("1.3.6.1.5.5.7.1.3"));
            if (qsExt != null)
            {
                Asn1Sequence qcStatementSeq = Asn1Sequence.GetInstance(X509ExtensionUtilities.FromExtensionValue(qsExt));

                for (int i = 0; i != qcStatementSeq.Count; i++)
                {
                    QCStatement qcStatement = QCStatement.GetInstance(qcStatementSeq[i]);
                    // Entries for which GetInstance returns null are skipped instead of failing.
                    if (qcStatement != null)
                    {
                        qcStatements.Add(qcStatement.StatementId.Id);
                    }
                }
            }
            return qcStatements;
        }

        public static List<String> GetKeyUsages(byte[] cert)
        {
            List<String> keyUsages = new List<String>();
            // Bit positions 0 to 8 are mapped to lowercase names, so rule entries must be written
            // like "digitalsignature" to match with Contains.
            bool[] bkeyUsages = getX509CertificateInstance(cert).GetKeyUsage();
            if (bkeyUsages != null)
            {
                if (bkeyUsages[0])
                {
                    keyUsages.Add("digitalSignature".ToLower());
                }
                if (bkeyUsages[1])
                {
                    keyUsages.Add("nonRepudiation".ToLower());
                }
                if (bkeyUsages[2])
                {
                    keyUsages.Add("keyEncipherment".ToLower());
                }
                if (bkeyUsages[3])
                {
                    keyUsages.Add("dataEncipherment".ToLower());
                }
                if (bkeyUsages[4])
                {
                    keyUsages.Add("keyAgreement".ToLower());
                }
                if (bkeyUsages[5])
                {
                    keyUsages.Add("keyCertSign".ToLower());
                }
                if (bkeyUsages[6])
                {
                    keyUsages.Add("cRLSign".ToLower());
                }
                if (bkeyUsages[7])
                {
                    keyUsages.Add("encipherOnly".ToLower());
                }
                if (bkeyUsages[8])
                {
                    keyUsages.Add("decipherOnly".ToLower());
                }
            }
            return keyUsages;
        }
        public static int GetAlgorithmKeyLength(byte[] cert)
        {
            return GetAlgorithmKeyLength(getX509CertificateInstance(cert).GetPublicKey());
        }

        /// <summary>
        /// RSA returns the modulus bit length (e.g. 2048), DSA returns the bit length of P, and any
        /// other key type returns -1.
        /// </summary>
        public static int GetAlgorithmKeyLength(AsymmetricKeyParameter publicKey)
        {
            if (publicKey is RsaKeyParameters)
            {
                return ((RsaKeyParameters)publicKey).Modulus.BitLength;
            }
            else if (publicKey is DsaPublicKeyParameters)
            {
                return ((DsaPublicKeyParameters)publicKey).Parameters.P.BitLength;
            }
            return -1;
        }

        public static string GetSerialNumberDec(byte[] cert)
        {
            // The serial number is rendered in base 10 rather than hex.
            return getX509CertificateInstance(cert).SerialNumber.ToString(10);
        }

        /// <summary>
        /// RSA modulus and public exponent of the certificate's key, big-endian without leading
        /// zero bytes (as a PKCS#11 token stores CKA_MODULUS and CKA_PUBLIC_EXPONENT).
        /// </summary>
        public static void GetRsaPublicKeyParams(byte[] cert, out byte[] modulus, out byte[] exponent)
        {
            // ToByteArrayUnsigned drops the sign byte, so a 2048-bit modulus gives 256 bytes and
            // exponent 65537 gives 01 00 01, the same shape GetCertParams returns. A non-RSA key
            // fails to parse here.
            RsaPublicKeyStructure rsaKey = RsaPublicKeyStructure.GetInstance(getX509CertificateInstance(cert).CertificateStructure.SubjectPublicKeyInfo.GetPublicKey());
            modulus = rsaKey.Modulus.ToByteArrayUnsigned();
            exponent = rsaKey.PublicExponent.ToByteArrayUnsigned();
        }

        private static X509Certificate getX509CertificateInstance(byte[] certData)
        {
            // Each helper call parses the DER bytes again, so one rule evaluation decodes the same
            // certificate several times.
            return new X509Certificate(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certData)));
        }
    }
}

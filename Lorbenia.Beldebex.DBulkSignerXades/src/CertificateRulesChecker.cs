using System;
using System.Collections.Generic;
using Lorbenia.Beldebex.DSignerSvrXades;
using System.Security.Cryptography;
using System.Collections;
using System.Text.RegularExpressions;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// Tests certificates against rule lists; a certificate passes when at least one rule matches
    /// in full.
    /// </summary>
    internal static class CertificateRulesChecker
    {
        /// <summary>
        /// Cache keyed by the rule list instance, then by the Base64 SHA-1 of the certificate
        /// bytes, so a cached answer is only returned for the same rule list.
        /// </summary>
        private static Hashtable ht;

        static CertificateRulesChecker()
        {
            ht = new Hashtable();
        }

        public static bool CheckCertificateRules(byte[] certData, List<CertificateRule> certRules, bool useCache)
        {
            SHA1Managed sha1 = new SHA1Managed();
            string sha1Str = Convert.ToBase64String(sha1.ComputeHash(certData));
            if (useCache)
            {
                // budeme pouz.cache
                Hashtable listCache;
                lock (ht.SyncRoot)
                {
                    listCache = (Hashtable)ht[certRules];
                    if (listCache == null)
                    {
                        listCache = new Hashtable();
                        ht[certRules] = listCache;
                    }
                }
                if (listCache.ContainsKey(sha1Str))
                {
                    // Reads happen outside the lock; only writes are serialized.
                    if (listCache[sha1Str] != null)
                    {
                        // existuje to v cache a neni to null, tak to vratime.
                        return (bool)listCache[sha1Str];
                    }
                }
                bool retBool = checkCertificateRules(certData, certRules);

                lock (ht.SyncRoot)
                {
                    // v kazdom pripade to ulozime do hasovacej tabulky, takze buduce uz nebudeme prechadzat kazdy z certifikatov zo zoznamu certifikatov kvoli kontrole tychto pravidiel. 
                    listCache[sha1Str] = retBool;
                }

                return retBool;
            }
            else
            {
                // nebudeme pouz. cache, jednoducho vratime hodnotu
                return checkCertificateRules(certData, certRules);
            }
        }

        private static bool checkCertificateRules(byte[] certData, List<CertificateRule> certRules)
        {
            // An empty or null rule list: empty yields false, null throws.
            foreach (CertificateRule rule in certRules)
            {
                if (checkKeyUsage(certData, rule.KeyUsage) &&
                    checkCertificatePolicies(certData, rule.CertificatePolicyOid) &&
                    checkCertificatePoliciesRegex(certData, rule.CertificatePolicyOidRegex) &&
                    checkQCStatements(certData, rule.QCStatementOid) &&
                    checkSubjStr(certData, rule.SubjectAttrValue) &&
                    checkIssuerStr(certData, rule.IssuerAttrValue))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool checkSubjStr(byte[] certData, List<string> subjStr)
        {
            foreach (string str in subjStr)
            {
                if (!Core.CheckSubject(certData, str))
                {
                    return false;
                }
            }
            return true;
        }
        
        private static bool checkIssuerStr(byte[] certData, List<string> issuerStr)
        {
            foreach (string str in issuerStr)
            {
                if (!Core.CheckIssuer(certData, str))
                {
                    return false;
                }
            }
            return true;
        }
        
        private static bool checkQCStatements(byte[] certData, List<string> qc)
        {
            List<string> qcStatements = Core.GetCertificateQCStatements(certData);
            foreach (string str in qc)
            {
                if (!qcStatements.Contains(str))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool checkCertificatePolicies(byte[] certData, List<string> certPolicies)
        {
            List<string> policiesOfCert = Core.GetCertificatePolicies(certData);
            foreach (string policy in certPolicies)
            {
                if (!policiesOfCert.Contains(policy))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool checkCertificatePoliciesRegex(byte[] certData, List<string> certPolicyRegexes)
        {
            List<string> policiesOfCert = Core.GetCertificatePolicies(certData);
            foreach (string policyRegex in certPolicyRegexes)
            {
                bool regVyhovuje = false;
                foreach (string certPolicy in policiesOfCert)
                {
                    // The pattern is unanchored, so it may match any part of a policy OID, e.g.
                    // "1\.2" matches "1.2.3" and "11.23".
                    Regex reg = new Regex(policyRegex);
                    if (reg.IsMatch(certPolicy))
                    {
                        regVyhovuje = true;
                    }
                }
                // With no policies on the certificate, any regex entry fails the rule.
                if (!regVyhovuje)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool checkKeyUsage(byte[] certData, List<string> kus)
        {
            // metoda vrati zoznam obsahujuci ExtendedKeyUsage a KeyUsage
            List<string> keyUsages = Core.GetKeyUsages(certData);
            // A certificate with no key usages never matches any rule, even one that lists no key
            // usage.
            if (keyUsages == null || keyUsages.Count == 0)
            {
                // nenasli sme keyusages, vratime false
                return false;
            }
            // ak sme nasli keyusage, tak ich prejdeme a porovname, ci certifikat obsahuje aj vsetky z KeyUsages
            foreach (string ku in kus)
            {
                // porovname, ci to obsahuje
                if (!keyUsages.Contains(ku))
                {
                    return false;
                }
            }
            // urcite zvysne certifikaty mozu obsahovat aj iny obsah, ale my sme skontrolovali, ci aspon obsahuju tie co su nastavene.
            return true;
        }
    }
}

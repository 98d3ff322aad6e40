/*
 * Holds one certificate filter read from configuration: an ID, display names per language, a
 * fallback name, a default-selected flag and a list of rules. The constructor parses the rules XML
 * and turns each cf:Rule element into a CertificateRule. Each list in that rule gathers the text
 * of the matching child elements, and extended key usage names are mapped to their OIDs. GetName
 * looks names up by upper-cased language code, the form in which CertificateFilters stores them.
 * When the rules XML cannot be parsed, Rules is null instead of a partial list.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// One set of conditions; CertificateRulesChecker accepts a certificate when every condition of
    /// at least one rule in a list holds.
    /// </summary>
    internal class CertificateRule
    {
        public List<string> CertificatePolicyOid = new List<string>();
        public List<string> CertificatePolicyOidRegex = new List<string>();
        /// <summary>
        /// Stored lower-cased, both by this parser and by ConfigReader.
        /// </summary>
        public List<string> KeyUsage = new List<string>();
        /// <summary>
        /// Holds dotted OIDs, not the names written in the XML.
        /// </summary>
        public List<string> ExtendedKeyUsage = new List<string>();
        public List<string> QCStatementOid = new List<string>();
        public List<string> IssuerAttrValue = new List<string>();
        public List<string> SubjectAttrValue = new List<string>();
    }

    internal class CertificateFilter
    {
        private string id;
        private Dictionary<string, string> names;
        private string defaultName;
        private bool checkedDefault;
        /// <summary>
        /// Set to null when parsing fails, so callers of Rules must handle null.
        /// </summary>
        private List<CertificateRule> rules = new List<CertificateRule>();

        /// <summary>
        /// names must be keyed by upper-case language codes for GetName to find them; rules is XML
        /// text such as the cf:Rules element that CertificateFilters passes in.
        /// </summary>
        public CertificateFilter(string id, Dictionary<string, string> names, string defaultName, bool checkedDefault, string rules)
        {
            try
            {
                this.id = id;
                this.names = names;
                this.defaultName = defaultName;
                this.checkedDefault = checkedDefault;

                XmlDocument rulesDoc = new XmlDocument();
                // Malformed XML throws here and lands in the catch below; the fields above are
                // already set by then.
                rulesDoc.LoadXml(rules);

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(rulesDoc.NameTable);
                // Elements outside the CfNS namespace are not matched, which gives an empty rule
                // list rather than null.
                nsmgr.AddNamespace("cf", CertificateFilters.CfNS);

                // The // step selects Rule elements at any depth, in document order.
                foreach (XmlNode ruleNode in rulesDoc.SelectNodes("//cf:Rule", nsmgr))
                {
                    CertificateRule rule = new CertificateRule();
                    foreach (XmlNode usageNode in ruleNode.SelectNodes("cf:KeyUsage", nsmgr))
                    {
                        rule.KeyUsage.Add(usageNode.InnerText.ToLower());
                    }
                    foreach (XmlNode usageNode in ruleNode.SelectNodes("cf:ExtendedKeyUsageOID", nsmgr))
                    {
                        // Upper-casing both sides makes the match ignore case, e.g. "ClientAuth"
                        // adds 1.3.6.1.5.5.7.3.2; a name not in this list adds nothing and is
                        // dropped without error.
                        if (usageNode.InnerText.ToUpper() == "serverAuth".ToUpper())
                        {
                            rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.1");
                        }
                        if (usageNode.InnerText.ToUpper() == "clientAuth".ToUpper())
                        {
                            rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.2");
                        }
                        if (usageNode.InnerText.ToUpper() == "codeSigning".ToUpper())
                        {
                            rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.3");
                        }
                        if (usageNode.InnerText.ToUpper() == "emailProtection".ToUpper())
                        {
                            rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.4");
                        }
                        if (usageNode.InnerText.ToUpper() == "timeStamping".ToUpper())
                        {
                            rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.8");
                        }
                        if (usageNode.InnerText.ToUpper() == "OCSPSigning".ToUpper())
                        {
                            rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.9");
                        }
                    }
                    foreach (XmlNode policyOIDNode in ruleNode.SelectNodes("cf:CertificatePolicyOID", nsmgr))
                    {
                        // Kept verbatim; the checker compares it by exact string equality with the
                        // certificate's policies.
                        rule.CertificatePolicyOid.Add(policyOIDNode.InnerText);
                    }
                    foreach (XmlNode policyOIDNode in ruleNode.SelectNodes("cf:CertificatePolicyOIDRegex", nsmgr))
                    {
                        // Kept as pattern text; a Regex is built from it only at check time, so an
                        // invalid pattern fails then, not here.
                        rule.CertificatePolicyOidRegex.Add(policyOIDNode.InnerText);
                    }
                    foreach (XmlNode policyOIDNode in ruleNode.SelectNodes("cf:QCStatementOID", nsmgr))
                    {
                        rule.QCStatementOid.Add(policyOIDNode.InnerText);
                    }
                    foreach (XmlNode policyOIDNode in ruleNode.SelectNodes("cf:IssuerAttrValue", nsmgr))
                    {
                        rule.IssuerAttrValue.Add(policyOIDNode.InnerText);
                    }
                    foreach (XmlNode policyOIDNode in ruleNode.SelectNodes("cf:SubjectAttrValue", nsmgr))
                    {
                        rule.SubjectAttrValue.Add(policyOIDNode.InnerText);
                    }
                    this.rules.Add(rule);
                }
            }
            catch
            {
                // Also discards the rules already collected from earlier Rule elements.
                this.rules = null;
            }
        }

        public string Id
        {
            get { return id; }
        }

        /// <summary>
        /// For example, "sk" finds the "SK" entry; with no match it falls back to defaultName and
        /// then to "". A null lang throws NullReferenceException.
        /// </summary>
        public string GetName(string lang)
        {
            if (names.ContainsKey(lang.ToUpper()))
            {
                return names[lang.ToUpper()];
            }
            else if (defaultName != null)
            {
                return defaultName;
            }
            return "";
        }

        public bool CheckedDefault
        {
            get { return checkedDefault; }
        }

        public List<CertificateRule> Rules
        {
            get { return rules; }
        }
    }
}

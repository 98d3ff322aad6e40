/*
 * Builds a certificate filter from an XML rules string. The constructor turns each cf2:Rule
 * element into a CertificateRule. Key usage names become X509KeyUsageFlags values and extended key
 * usage names become dotted OIDs. Policy, QC statement and issuer/subject values are stored as
 * text. An exception while parsing, such as malformed XML, leaves Rules null instead of
 * propagating, so callers must check Rules before using it. GetName picks a display name by
 * language, falls back to the default name, and returns an empty string if neither exists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using Lorbenia.Beldebex.DSigXades.Core.Utils;

namespace Lorbenia.Beldebex.DSigXades
{
    class CertificateFilter
    {
        private string id;
        /// <summary>
        /// Lookups in GetName upper-case the language first, so only upper-case keys such as "EN"
        /// can ever be found.
        /// </summary>
        private Dictionary<string, string> names;
        private string defaultName;
        private bool checkedDefault;
        /// <summary>
        /// Starts empty, so XML with no Rule elements yields an empty list, not null; it is null
        /// only after a parse failure.
        /// </summary>
        private List<CertificateRule> rules = new List<CertificateRule>();

        /// <summary>
        /// Rule parsing happens entirely here, inside the try block, so the object is always
        /// constructed even when the rules text is unusable.
        /// </summary>
        public CertificateFilter(string id, Dictionary<string, string> names, string defaultName, bool checkedDefault, string rules)
        {
            try
            {
                this.id = id;
                this.names = names;
                this.defaultName = defaultName;
                this.checkedDefault = checkedDefault;

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(rules);

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                // Binding the cf2 prefix makes the XPath queries match only elements in that
                // namespace; same-named elements in any other namespace are ignored.
                nsmgr.AddNamespace("cf2", CertificateFilters.Cf2NS);

                // The descendant axis finds Rule elements at any depth, in document order, so
                // nesting in the rules XML does not matter.
                XmlNodeList ruleList = doc.SelectNodes("//cf2:Rule", nsmgr);
                foreach (XmlNode rule in ruleList)
                {
                    CertificateRule r = new CertificateRule();

                    // Child elements are matched relative to the current rule, so each
                    // CertificateRule only gets values written inside its own Rule element.
                    XmlNodeList keyUsageList = rule.SelectNodes("cf2:KeyUsage", nsmgr);
                    foreach (XmlNode myNode in keyUsageList)
                    {
                        // Comparisons upper-case both sides, so "DigitalSignature" and
                        // "DIGITALSIGNATURE" both match; text naming no known usage adds nothing
                        // and raises no error.
                        if (myNode.InnerText.ToUpper() == "digitalSignature".ToUpper())
                        {
                            r.KeyUsage.Add(X509KeyUsageFlags.DigitalSignature);
                        }
                        if (myNode.InnerText.ToUpper() == "nonRepudiation".ToUpper())
                        {
                            r.KeyUsage.Add(X509KeyUsageFlags.NonRepudiation);
                        }
                        if (myNode.InnerText.ToUpper() == "keyEncipherment".ToUpper())
                        {
                            r.KeyUsage.Add(X509KeyUsageFlags.KeyEncipherment);
                        }
                        if (myNode.InnerText.ToUpper() == "dataEncipherment".ToUpper())
                        {
                            r.KeyUsage.Add(X509KeyUsageFlags.DataEncipherment);
                        }
                        if (myNode.InnerText.ToUpper() == "keyAgreement".ToUpper())
                        {
                            r.KeyUsage.Add(X509KeyUsageFlags.KeyAgreement);
                        }
                        if (myNode.InnerText.ToUpper() == "keyCertSign".ToUpper())
                        {
                            r.KeyUsage.Add(X509KeyUsageFlags.KeyCertSign);
                        }
                        if (myNode.InnerText.ToUpper() == "cRLSign".ToUpper())
                        {
                            r.KeyUsage.Add(X509KeyUsageFlags.CrlSign);
                        }
                        if (myNode.InnerText.ToUpper() == "encipherOnly".ToUpper())
                        {
                            r.KeyUsage.Add(X509KeyUsageFlags.EncipherOnly);
                        }
                        if (myNode.InnerText.ToUpper() == "decipherOnly".ToUpper())
                        {
                            r.KeyUsage.Add(X509KeyUsageFlags.DecipherOnly);
                        }
                    }

                    XmlNodeList extendedKeyUsageList = rule.SelectNodes("cf2:ExtendedKeyUsageOID", nsmgr);
                    foreach (XmlNode myNode in extendedKeyUsageList)
                    {
                        // Same case-insensitive matching as key usage, but each recognised name is
                        // stored as its OID string; unrecognised names are skipped silently.
                        if (myNode.InnerText.ToUpper() == "serverAuth".ToUpper())
                        {
                            r.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.1");    // TLS Web Server Authentication
                        }
                        if (myNode.InnerText.ToUpper() == "clientAuth".ToUpper())
                        {
                            r.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.2");    // TLS Web Client Authentication
                        }
                        if (myNode.InnerText.ToUpper() == "codeSigning".ToUpper())
                        {
                            r.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.3");    // Code Signing
                        }
                        if (myNode.InnerText.ToUpper() == "emailProtection".ToUpper())
                        {
                            r.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.4");    // E-mail Protection (S/MIME)
                        }
                        if (myNode.InnerText.ToUpper() == "timeStamping".ToUpper())
                        {
                            r.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.8");    // Time Stamping
                        }
                        if (myNode.InnerText.ToUpper() == "OCSPSigning".ToUpper())
                        {
                            r.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.9");    // OCSP Signing
                        }
                    }

                    XmlNodeList certificatePolicyOidList = rule.SelectNodes("cf2:CertificatePolicyOID", nsmgr);
                    foreach (XmlNode myNode in certificatePolicyOidList)
                    {
                        // Text is stored exactly as written, with no trimming or OID format check,
                        // so surrounding whitespace becomes part of the value.
                        r.CertificatePolicyOid.Add(myNode.InnerText);
                    }

                    XmlNodeList certificatePolicyOidRegexList = rule.SelectNodes("cf2:CertificatePolicyOIDRegex", nsmgr);
                    foreach (XmlNode myNode in certificatePolicyOidRegexList)
                    {
                        // Patterns are kept as plain strings and not compiled here, so an invalid
                        // pattern is not detected during construction.
                        r.CertificatePolicyOidRegex.Add(myNode.InnerText);
                    }

                    XmlNodeList qcStatementOidList = rule.SelectNodes("cf2:QCStatementOID", nsmgr);
                    foreach (XmlNode myNode in qcStatementOidList)
                    {
                        r.QCStatementOid.Add(myNode.InnerText);
                    }

                    XmlNodeList issuerAttrValueList = rule.SelectNodes("cf2:IssuerAttrValue", nsmgr);
                    foreach (XmlNode myNode in issuerAttrValueList)
                    {
                        r.IssuerAttrValue.Add(myNode.InnerText);
                    }

                    XmlNodeList subjectAttrValueList = rule.SelectNodes("cf2:SubjectAttrValue", nsmgr);
                    foreach (XmlNode myNode in subjectAttrValueList)
                    {
                        r.SubjectAttrValue.Add(myNode.InnerText);
                    }

                    // A rule is added even if none of its lists received values.
                    this.rules.Add(r);
                }
            }
            catch
            {
                // Rules parsed before the failure are discarded as well, so a later bad rule hides
                // earlier good ones.
                this.rules = null;
            }
        }

        public string Id
        {
            get
            {
                return this.id;
            }
        }

        /// <summary>
        /// For example, "en" is upper-cased to "EN" and matches a stored "EN" key. A null lang
        /// throws NullReferenceException from ToUpper.
        /// </summary>
        public string GetName(string lang)
        {
            if (this.names.ContainsKey(lang.ToUpper()))
            {
                return this.names[lang.ToUpper()];
            }
            else
            {
                // When defaultName is null, control falls through to return an empty string, so
                // callers never get null from this method.
                if (this.defaultName != null)
                    return this.defaultName;
            }

            return "";
        }

        public bool CheckedDefault
        {
            get
            {
                return this.checkedDefault;
            }
        }

        /// <summary>
        /// Returns the internal list itself, or null if parsing failed in the constructor.
        /// </summary>
        public List<CertificateRule> Rules
        {
            get
            {
                return this.rules;
            }
        }
    }
}

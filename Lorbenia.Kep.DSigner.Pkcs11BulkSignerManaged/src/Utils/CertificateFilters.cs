/*
 * Parses certificate-filter XML into a dictionary of filters keyed by their ID attribute.
 * CertificateFilters reads the whole document and, for each cf:CertificateFilter element, collects
 * names per language, the cf:Default flag and the cf:Rules subtree as raw XML. CertificateFilter
 * then turns each cf:Rule in that subtree into a CertificateRule. Elements are matched only in the
 * CfNS namespace through the prefix "cf". Both constructors swallow exceptions: an outer failure
 * empties the whole dictionary, and a failure inside one filter's rules leaves that filter's Rules
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;
using Lorbenia.Kep.DSigner.Utils;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Utils
{
  class CertificateFilter
  {
    string id;
    Dictionary<string, string> names;
    string defaultName;
    bool checkedDefault;
    /// <summary>
    /// Starts empty and is set to null when rule parsing fails, so callers can tell "no rules"
    /// (empty) apart from "unreadable rules" (null).
    /// </summary>
    List<CertificateRule> rules = new List<CertificateRule>();

    public CertificateFilter(string id, Dictionary<string, string> names, string defaultName, bool checkedDefault, string rules)
    {
      try
      {
        this.id = id;
        this.names = names;
        this.defaultName = defaultName;
        this.checkedDefault = checkedDefault;

        XmlDocument rulesDoc;
        
        rulesDoc = new XmlDocument();
        // The string is the OuterXml of one cf:Rules element; "//cf:Rule" finds rules at any depth
        // below it.
        rulesDoc.LoadXml(rules);
        
        XmlNamespaceManager nsmgr = new XmlNamespaceManager(rulesDoc.NameTable);
        nsmgr.AddNamespace("cf", CertificateFilters.CfNS);         
        foreach (XmlNode ruleNode in rulesDoc.SelectNodes("//cf:Rule", nsmgr))
        {
          CertificateRule rule = new CertificateRule();
          
          foreach (XmlNode keyUsageNode in ruleNode.SelectNodes("cf:KeyUsage", nsmgr))
          {
            // Key usage names are stored lower-cased.
            rule.KeyUsage.Add(keyUsageNode.InnerText.ToLower());
          }
          
          foreach (XmlNode extendedKeyUsageOIDNode in ruleNode.SelectNodes("cf:ExtendedKeyUsageOID", nsmgr))
          {
            // Names are compared case-insensitively by upper-casing both sides and mapped to the
            // standard id-kp OIDs, e.g. "CLIENTAUTH" adds 1.3.6.1.5.5.7.3.2. An unknown name adds
            // nothing.
            if (extendedKeyUsageOIDNode.InnerText.ToUpper() == "serverAuth".ToUpper()) rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.1");
            if (extendedKeyUsageOIDNode.InnerText.ToUpper() == "clientAuth".ToUpper()) rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.2");
            if (extendedKeyUsageOIDNode.InnerText.ToUpper() == "codeSigning".ToUpper()) rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.3");
            if (extendedKeyUsageOIDNode.InnerText.ToUpper() == "emailProtection".ToUpper()) rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.4");
            if (extendedKeyUsageOIDNode.InnerText.ToUpper() == "timeStamping".ToUpper()) rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.8");
            if (extendedKeyUsageOIDNode.InnerText.ToUpper() == "OCSPSigning".ToUpper()) rule.ExtendedKeyUsage.Add("1.3.6.1.5.5.7.3.9");
          }

          foreach (XmlNode certPolicyOIDNode in ruleNode.SelectNodes("cf:CertificatePolicyOID", nsmgr))
          {
            // Policy OIDs, and on the next loop their regex patterns, are stored exactly as
            // written.
            rule.CertificatePolicyOid.Add(certPolicyOIDNode.InnerText);
          }
          
          foreach (XmlNode certPolicyOIDRegexNode in ruleNode.SelectNodes("cf:CertificatePolicyOIDRegex", nsmgr))
          {
            rule.CertificatePolicyOidRegex.Add(certPolicyOIDRegexNode.InnerText);
          }
          
          foreach (XmlNode qcStatementOIDNode in ruleNode.SelectNodes("cf:QCStatementOID", nsmgr))
          {
            rule.QCStatementOid.Add(qcStatementOIDNode.InnerText);
          }
          
          foreach (XmlNode issuerAttrValueNode in ruleNode.SelectNodes("cf:IssuerAttrValue", nsmgr))
          {
            rule.IssuerAttrValue.Add(issuerAttrValueNode.InnerText);
          }
          
          foreach (XmlNode subjectAttrValueNode in ruleNode.SelectNodes("cf:SubjectAttrValue", nsmgr))
          {
            rule.SubjectAttrValue.Add(subjectAttrValueNode.InnerText);
          }
          
          // A rule is added even when it has no child elements.
          this.rules.Add(rule);
        }
      }
      catch
      {
        // Any error, such as malformed XML, discards every rule parsed so far.
        this.rules = null;
      }
    }

    public string Id
    {
      get { return id; }
    }

    /// <summary>
    /// Keys were upper-cased by CertificateFilters, so "sk" and "SK" find the same entry. Otherwise
    /// the name without xml:lang is used, and if there is none, an empty string.
    /// </summary>
    public string GetName(string lang)
    {
      if (names.ContainsKey(lang.ToUpper()))
      {
        return names[lang.ToUpper()];
      }
      else
      {
        if (defaultName != null) return defaultName;
        else return "";
      }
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
  
  class CertificateFilters : Dictionary<string, CertificateFilter>
  {
    static public string CfNS = "http://www.lorbenia.sk/ep/products/dsigner/configuration/certificatefilter/v2.0";

    public CertificateFilters(string certificateFilters)
    {
      try
      {                
        // read XML document
        XmlTextReader txtReader = new XmlTextReader(certificateFilters, XmlNodeType.Element, null);
        // Because the reader is created with XmlNodeType.Element, the input string is parsed as an
        // element fragment.
        txtReader.Normalization = true;
        XmlDocument certificateFiltersDoc = new XmlDocument();
        certificateFiltersDoc.Load(txtReader);
        txtReader.Close();

        // processing all certificate filters
        XmlNamespaceManager nsmgr = new XmlNamespaceManager(certificateFiltersDoc.NameTable);
        nsmgr.AddNamespace("cf", CfNS);
        foreach (XmlNode certFilterNode in certificateFiltersDoc.SelectNodes("//cf:CertificateFilter", nsmgr))
        {
          // get all attributes
          string id = certFilterNode.Attributes["ID"].InnerText;
          XmlNodeList names = certFilterNode.SelectNodes("cf:Name", nsmgr);
          Dictionary<string, string> localizations = new Dictionary<string, string>(names.Count);
          string defaultName = null;
          foreach (XmlNode name in names)
          {
            // A Name without xml:lang becomes the default; if several exist, the last one wins.
            if (name.Attributes["xml:lang"] == null)
            {
              defaultName = name.InnerText;
            }
            else
            {
              string lang = name.Attributes["xml:lang"].InnerText;
              string value = name.InnerText;
              // Dictionary.Add throws on a repeated language, compared after upper-casing (e.g.
              // "sk" and "SK"), and the outer catch then drops all filters.
              localizations.Add(lang.ToUpper(), value);
            }
          }
          // cf:Default must exist and read as "true" or "false" in any letter case; otherwise the
          // resulting exception clears the whole dictionary.
          bool checkedDefault = System.Convert.ToBoolean(certFilterNode.SelectSingleNode("cf:Default", nsmgr).InnerText);
          // A missing cf:Rules element throws here, which also clears everything. Rule errors
          // inside the string are handled by CertificateFilter instead.
          string rules = certFilterNode.SelectSingleNode("cf:Rules", nsmgr).OuterXml;

          // add new cert filter
          this.Add(id, new CertificateFilter(id, localizations, defaultName, checkedDefault, rules));
        }
      }
      catch
      {
        // A missing ID attribute, a duplicate ID, or any error above removes every filter,
        // including those already added.
        this.Clear();
      }
    }
  }
}

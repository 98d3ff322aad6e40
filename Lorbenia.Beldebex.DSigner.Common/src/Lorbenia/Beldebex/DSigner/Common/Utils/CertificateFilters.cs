/*
 * Parses an XML list of certificate filters into a dictionary keyed by filter id. Each entry holds
 * localized names and tooltips, a default-checked flag and a list of rules. CertificateFilters
 * walks each filter element, collects these parts and passes the rule element's outer XML to
 * CertificateFilter. CertificateFilter reparses that XML into one CertificateRule per condition.
 * Neither constructor throws: a failure anywhere in the list leaves the dictionary empty, while a
 * failure inside one rule leaves that filter's Rules null.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
	public class CertificateFilter
	{
		private string mId;
		private Dictionary<string, string> mNames;
		private Dictionary<string, string> mTooltips;
		private string mDescription;
		private bool mCheckedDefault;
		private List<CertificateRule> mRule;

		internal CertificateFilter(string id, Dictionary<string, string> names, Dictionary<string, string> tooltips, string description, bool checkedDefault, string rule)
		{
			mRule = new List<CertificateRule>();

			try
			{
				// These are assigned before the rule XML is parsed, so they stay usable even when
				// parsing fails and mRule is set to null.
				mId = id;
				mNames = names;
				mTooltips = tooltips;
				mDescription = description;
				mCheckedDefault = checkedDefault;

				XmlDocument xmlDoc = new XmlDocument();
				// The fragment must have a root element named rule, as CertificateFilters supplies
				// it; the path below reads only that root's direct condition children.
				xmlDoc.LoadXml(rule);

				XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
				ns.AddNamespace("cf2", CertificateFilters.Cf2NS);

				foreach (XmlNode xmlXondition in xmlDoc.SelectNodes("/rule/condition", ns))
				{
					// Each condition becomes its own CertificateRule, and values from different
					// child element types go into separate lists.
					CertificateRule cr = new CertificateRule();
					// KeyUsages
					foreach (XmlNode xmlNode in xmlXondition.SelectNodes("key_usage", ns))
					{
						// Both sides are uppercased, so the match ignores case: key_usage text
						// "digitalSignature" adds DigitalSignature, and text matching none of the
						// nine names adds nothing.
						if (xmlNode.InnerText.ToUpper() == "DIGITALSIGNATURE".ToUpper()) cr.KeyUsage.Add(X509KeyUsageFlags.DigitalSignature);
						if (xmlNode.InnerText.ToUpper() == "NONREPUDIATION".ToUpper()) cr.KeyUsage.Add(X509KeyUsageFlags.NonRepudiation);
						if (xmlNode.InnerText.ToUpper() == "KEYENCIPHERMENT".ToUpper()) cr.KeyUsage.Add(X509KeyUsageFlags.KeyEncipherment);
						if (xmlNode.InnerText.ToUpper() == "DATAENCIPHERMENT".ToUpper()) cr.KeyUsage.Add(X509KeyUsageFlags.DataEncipherment);
						if (xmlNode.InnerText.ToUpper() == "KEYAGREEMENT".ToUpper()) cr.KeyUsage.Add(X509KeyUsageFlags.KeyAgreement);
						if (xmlNode.InnerText.ToUpper() == "KEYCERTSIGN".ToUpper()) cr.KeyUsage.Add(X509KeyUsageFlags.KeyCertSign);
						if (xmlNode.InnerText.ToUpper() == "CRLSIGN".ToUpper()) cr.KeyUsage.Add(X509KeyUsageFlags.CrlSign);
						if (xmlNode.InnerText.ToUpper() == "ENCIPHERONLY".ToUpper()) cr.KeyUsage.Add(X509KeyUsageFlags.EncipherOnly);
						if (xmlNode.InnerText.ToUpper() == "DECIPHERONLY".ToUpper()) cr.KeyUsage.Add(X509KeyUsageFlags.DecipherOnly);
					}
					// ExtKeyUsages
					foreach (XmlNode xmlNode in xmlXondition.SelectNodes("extended_key_usage", ns))
					{
						// The six recognised extended key usages use the same case-insensitive
						// matching and are stored as the corresponding OID_Validation member;
						// unknown names are ignored.
						if (xmlNode.InnerText.ToUpper() == "CLIENTAUTH".ToUpper()) cr.ExtendedKeyUsage.Add(OID_Validation.ClientAuth);
						if (xmlNode.InnerText.ToUpper() == "SERVERAUTH".ToUpper()) cr.ExtendedKeyUsage.Add(OID_Validation.ServerAuth);
						if (xmlNode.InnerText.ToUpper() == "CODESIGNING".ToUpper()) cr.ExtendedKeyUsage.Add(OID_Validation.CodeSigning);
						if (xmlNode.InnerText.ToUpper() == "EMAILPROTECTION".ToUpper()) cr.ExtendedKeyUsage.Add(OID_Validation.EmailProtection);
						if (xmlNode.InnerText.ToUpper() == "OCSPSIGNING".ToUpper()) cr.ExtendedKeyUsage.Add(OID_Validation.OCSPSigning);
						if (xmlNode.InnerText.ToUpper() == "TIMESTAMPING".ToUpper()) cr.ExtendedKeyUsage.Add(OID_Validation.TimeStamping);
					}

					// CertificatePolicies
					foreach (XmlNode xmlNode in xmlXondition.SelectNodes("certificate_policy", ns))
					{
						// Policy OIDs, regex patterns, QC statement OIDs and issuer or subject
						// attribute values are kept as raw text, with no parsing.
						cr.CertificatePolicyOid.Add(xmlNode.InnerText);
					}

					// CertificatePoliciesRegex
					foreach (XmlNode xmlNode in xmlXondition.SelectNodes("certificate_policy_regex", ns))
					{
						cr.CertificatePolicyOidRegex.Add(xmlNode.InnerText);
					}

					// QCStatements
					foreach (XmlNode xmlNode in xmlXondition.SelectNodes("qc_statement", ns))
					{
						cr.QCStatementOid.Add(xmlNode.InnerText);
					}

					// IssuerAttrValue
					foreach (XmlNode xmlNode in xmlXondition.SelectNodes("issuer_attribute_value", ns))
					{
						cr.IssuerAttrValue.Add(xmlNode.InnerText);
					}

					// SubjectAttrValue
					foreach (XmlNode xmlNode in xmlXondition.SelectNodes("subject_attribute_value", ns))
					{
						cr.SubjectAttrValue.Add(xmlNode.InnerText);
					}

					mRule.Add(cr);
				}

			}
			catch
			{
				// Any parse failure drops the conditions parsed so far, so Rules then returns null
				// rather than an empty list.
				mRule = null;
			}
		}

		public string Id
		{
			get { return mId; }
		}

		public string GetName(string lang)
		{
			// Keys were uppercased when stored, so "en" and "EN" find the same name. Without a
			// match, the name element that had no lang attribute is used, and after that an empty
			// string.
			if (mNames.ContainsKey(lang.ToUpper()))
			{
				return mNames[lang.ToUpper()];
			}
			if (mDescription != null)
			{
				return mDescription;
			}
			else
			{
				return string.Empty;
			}
		}

		public string GetTooltip(string lang)
		{
			// A tooltip without lang is stored under the empty-string key and serves as the
			// fallback for any unmatched language.
			if (mTooltips.ContainsKey(lang.ToUpper()))
			{
				return mTooltips[lang.ToUpper()];
			}
			else if (mTooltips.ContainsKey(string.Empty))
			{
				return mTooltips[string.Empty];
			}
			else
			{
				return string.Empty;
			}
		}

		public bool HasTooltips
		{
			get
			{
				try
				{
					// If mTooltips is null, the Count access throws and the catch reports false.
					return mTooltips.Count > 0;
				}
				catch
				{
					return false;
				}
			}
		}

		public bool CheckedDefault
		{
			get { return mCheckedDefault; }
		}

		public List<CertificateRule> Rules
		{
			get { return mRule; }
		}

	}

	public class CertificateFilters : Dictionary<string, CertificateFilter>
	{
		/// <summary>
		/// Namespace registered under the cf2 prefix in the namespace managers of both parsers.
		/// </summary>
		public static string Cf2NS = @"http://www.valrotra.sk/cf2";

		internal CertificateFilters(string xml)
		{
			try
			{
				// The string is parsed as element content, and a null XmlResolver keeps external
				// references from being fetched.
				XmlTextReader utr = new XmlTextReader(xml, XmlNodeType.Element, null);
				utr.Normalization = true;
				utr.XmlResolver = null;

				XmlDocument doc = new XmlDocument();
				doc.Load(utr);
				utr.Close();

				string id;
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
				nsmgr.AddNamespace("cf2", Cf2NS);
				foreach (XmlNode xmlNode in doc.SelectNodes("/cf2-filters/filter", nsmgr))
				{
					#region filter/id
					// A filter without an id attribute, a checked_default element or a rule
					// element throws here or below, and the catch then empties the whole
					// collection, not just that filter.
					id = xmlNode.Attributes["id"].InnerText;
					#endregion
					#region filter/name
					XmlNodeList nodeList = xmlNode.SelectNodes("name", nsmgr);
					Dictionary<string, string> names = new Dictionary<string, string>(nodeList.Count);
					string description = null;
					foreach (XmlNode xmlNameNode in nodeList)
					{
						// A name without lang becomes the description fallback; if several such
						// names exist, the last one wins.
						if (xmlNameNode.Attributes["lang"] == null)
						{
							description = xmlNameNode.InnerText;
						}
						else
						{
							string xmlNameNodeAttrib = xmlNameNode.Attributes["lang"].InnerText;
							string xmlNameNodeValue = xmlNameNode.InnerText;
							// A repeated lang among the names makes Add throw, which also empties
							// the collection.
							names.Add(xmlNameNodeAttrib.ToUpper(), xmlNameNodeValue);
						}
					}
					#endregion
					#region filter/tooltip
					XmlNodeList tooltipNodes = xmlNode.SelectNodes("tooltip", nsmgr);

					string tooltipLang;
					Dictionary<string, string> tooltips = new Dictionary<string, string>(tooltipNodes.Count);
					foreach (XmlNode tooltipNode in tooltipNodes)
					{
						tooltipLang = tooltipNode.Attributes["lang"]?.Value;
						if (tooltipLang == null)
						{
							tooltipLang = string.Empty;
						}
						if (!tooltips.ContainsKey(tooltipLang))
						{
							tooltips.Add(tooltipLang.ToUpper(), tooltipNode.InnerText);
						}
					}
					#endregion
					#region filter/checked_default
					// Convert.ToBoolean accepts true or false in any case; any other text throws
					// and empties the collection.
					bool checkedDefault = Convert.ToBoolean(xmlNode.SelectSingleNode("checked_default", nsmgr).InnerText);
					#endregion
					#region filter/rule
					// OuterXml keeps the rule element itself, which matches the /rule root path
					// that CertificateFilter expects.
					string rule = xmlNode.SelectSingleNode("rule", nsmgr).OuterXml;
					#endregion
					#region filter
					// Add throws on a repeated filter id, so ids must be unique across the list.
					Add(id, new CertificateFilter(id, names, tooltips, description, checkedDefault, rule));
					#endregion
				}
			}
			catch
			{
				// Entries added before the failure are removed, so callers see either every filter
				// or none.
				Clear();
			}
		}
	}

	/// <summary>
	/// One condition of a filter; every list starts empty, so consumers can iterate without null
	/// checks.
	/// </summary>
	public class CertificateRule
	{
		public List<string> CertificatePolicyOid = new List<string>();
		public List<string> CertificatePolicyOidRegex = new List<string>();
		public List<X509KeyUsageFlags> KeyUsage = new List<X509KeyUsageFlags>();
		public List<string> ExtendedKeyUsage = new List<string>();
		public List<string> QCStatementOid = new List<string>();
		public List<string> IssuerAttrValue = new List<string>();
		public List<string> SubjectAttrValue = new List<string>();
	}
}

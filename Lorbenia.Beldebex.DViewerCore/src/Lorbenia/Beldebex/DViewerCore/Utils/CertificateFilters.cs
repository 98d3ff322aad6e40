/*
 * Loads named certificate filters from an XML file under the common application data folder and
 * tells which filters a given certificate satisfies. CertificateFilters reads each Filter element
 * and hands its CertificateRules XML to CertificateFilter. CertificateFilter parses that XML into
 * CertificateRule lists. CheckCertificate then parses the certificate once and tests it against
 * every filter, pulling key usages, extended key usages, policy OIDs, QC statement OIDs and DN
 * attributes from the certificate. Parse failures are absorbed: a bad file gives an empty
 * collection, and a bad filter gets null rules.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Asn1Sequence = Lorbenia.Beldebex.DViewerCore.Asn1SequenceValue;
using Asn1ObjectIdentifier = Lorbenia.Beldebex.BCCrypto.Asn1.DerObjectIdentifier;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
	/// <summary>
	/// Class is represents single certificate filter.
	/// </summary>
	public class CertificateFilter
	{
		private string mId;
		private Dictionary<string, string> mNames;
		private string mDefaultName;
		private bool mCheckedDefault;
		/// <summary>
		/// Stays an empty list when the rules XML has no CertificateRules root, and becomes null if
		/// parsing throws.
		/// </summary>
		private List<CertificateRule> mRules = new List<CertificateRule>();

		public CertificateFilter(string id, Dictionary<string, string> names, string defaultName, bool checkedDefault, string rules)
		{
			try
			{
				this.mId = id;
				this.mNames = names;
				this.mDefaultName = defaultName;
				this.mCheckedDefault = checkedDefault;
				XmlDocument doc = new XmlDocument();
				// The rules string is the OuterXml of a single CertificateRules element, so the
				// loop below runs once. All rule elements of a filter therefore end up in one
				// CertificateRule.
				doc.LoadXml(rules);
				CertificateRule certRule;
				XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
				ns.AddNamespace("cf2", CertificateFilters.Cf2NS);
				// Analyze <CertificateRules> element.
				foreach (XmlNode itemRules in doc.SelectNodes("cf2:CertificateRules", ns))
				{
					// Analyze each possible <CertificateRule> element.
					certRule = new CertificateRule();
					foreach (XmlNode itemRule in itemRules.SelectNodes("cf2:KeyUsage", ns))
					{
						// Stored upper-cased because GetCertKeyUsages upper-cases the
						// certificate's usage names before the two lists are compared.
						certRule.KeyUsage.Add(itemRule.InnerText.ToUpper());
					}
					// Each name is compared case-insensitively against six fixed entries. A match
					// adds the paired string that CheckExtendedKeyUsageRule later turns into an
					// object identifier. Text that matches none of the six adds nothing, so that
					// element sets no constraint.
					foreach (XmlNode itemRule in itemRules.SelectNodes("cf2:ExtendedKeyUsage", ns))
					{
						if (itemRule.InnerText.ToUpper() == StringResources.frz(1964108628).ToUpper())
						{
							certRule.ExtendedKeyUsage.Add(StringResources.frz(1964121926));
						}
						if (itemRule.InnerText.ToUpper() == StringResources.frz(1964108667).ToUpper())
						{
							certRule.ExtendedKeyUsage.Add(StringResources.frz(1964121966));
						}
						if (itemRule.InnerText.ToUpper() == StringResources.frz(1964108554).ToUpper())
						{
							certRule.ExtendedKeyUsage.Add(StringResources.frz(1964121974));
						}
						if (itemRule.InnerText.ToUpper() == StringResources.frz(1964108568).ToUpper())
						{
							certRule.ExtendedKeyUsage.Add(StringResources.frz(1964121886));
						}
						if (itemRule.InnerText.ToUpper() == StringResources.frz(1964108578).ToUpper())
						{
							certRule.ExtendedKeyUsage.Add(StringResources.frz(1964122110));
						}
						if (itemRule.InnerText.ToUpper() == StringResources.frz(1964108599).ToUpper())
						{
							certRule.ExtendedKeyUsage.Add(StringResources.frz(1964121990));
						}
					}
					foreach (XmlNode itemRule in itemRules.SelectNodes("cf2:CertificatePolicyOid", ns))
					{
						// Kept verbatim, because CheckCertificatePolicyOidRule compares it exactly
						// against the certificate's dotted policy ids.
						certRule.CertificatePolicyOid.Add(itemRule.InnerText);
					}
					foreach (XmlNode itemRule in itemRules.SelectNodes("cf2:CertificatePolicyOidRegex", ns))
					{
						// Stored as pattern text. CheckCertificatePolicyOidRegexRule compiles it
						// only when it compares, so a bad pattern does not fail here.
						certRule.CertificatePolicyOidRegex.Add(itemRule.InnerText);
					}
					foreach (XmlNode itemRule in itemRules.SelectNodes("cf2:QCStatementOids", ns))
					{
						//Analyze each QCStatement OID element for QC filters
						certRule.QCStatementOid.Add(itemRule.InnerText);
					}
					//Analyze each IssuerDN_AttrValue element for IssuerDN filters
					foreach (XmlNode itemRule in itemRules.SelectNodes("cf2:IssuerDN_AttrValue", ns))
					{
						// Each entry is either "attribute=regex" or "!attribute", as read by the
						// single-rule CheckIssuerAttrValueRule.
						certRule.IssuerAttrValue.Add(itemRule.InnerText);
					}
					//Analyze each SubjectDN_AttrValue element for SubjectDN filters
					foreach (XmlNode itemRule in itemRules.SelectNodes("cf2:SubjectDN_AttrValue", ns))
					{
						certRule.SubjectAttrValue.Add(itemRule.InnerText);
					}
					//After every rule read.
					this.mRules.Add(certRule);
				}
			}
			catch
			{
				// With null rules, CheckFilterRules throws as soon as it reaches this filter, and
				// CheckCertificate then returns null for the whole call.
				this.mRules = null;
			}
		}

		public string Id
		{
			get { return this.mId; }
		}

		/// <summary>
		/// Language keys are stored upper-cased, so "de" and "DE" find the same name. When the
		/// language has no entry, the Name without a lang attribute is used, and failing that an
		/// empty string.
		/// </summary>
		public string GetName(string lang)
		{
			if (this.mNames.ContainsKey(lang.ToUpper()))
			{
				return this.mNames[lang.ToUpper()];
			}
			else if (this.mDefaultName != null)
			{
				return this.mDefaultName;
			}
			return string.Empty;
		}

		public bool CheckedDefault { get { return this.mCheckedDefault; } }

		public List<CertificateRule> Rules { get { return this.mRules; } }
	}

	/// <summary>
	/// Class is reads certificate filters from file.
	/// </summary>
	public class CertificateFilters : Dictionary<string, CertificateFilter>
	{
		/// <summary>
		/// Directory that holds the filter file, built from the machine-wide common application
		/// data folder plus a fixed subfolder.
		/// </summary>
		static readonly string CfPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StringResources.frz(1963992564));

		public static string Cf2NS = "urn:cf2v1";
		/// <summary>
		/// Any failure while loading (missing file, malformed XML, missing id or CheckedDefault,
		/// duplicate id or duplicate language) clears everything read so far. The collection is
		/// then empty instead of partial.
		/// </summary>
		public CertificateFilters()
		{
			XmlDocument doc = new XmlDocument();
			XmlNamespaceManager nsmanager;
			try
			{
				//Xml Document
				using (XmlTextReader reader = new XmlTextReader(File.ReadAllText(Path.Combine(CfPath, StringResources.frz(1963992448), StringResources.frz(1964108884)), Encoding.UTF8), XmlNodeType.Element, null))
				{
					// With no resolver, external references such as DTDs are not fetched while the
					// document loads.
					reader.XmlResolver = null;
					reader.Normalization = true;
					doc.Load(reader);
				}
				//Namespace
				nsmanager = new XmlNamespaceManager(doc.NameTable);
				nsmanager.AddNamespace("cf2", Cf2NS);
				//Analyze each Filter
				foreach (XmlNode item in doc.SelectNodes("cf2:root/cf2:Filter", nsmanager))
				{
					// A Filter without an id attribute throws here. The id is also the dictionary
					// key, so a repeated id makes Add throw. Both cases clear the collection.
					string id = item.Attributes["id"].InnerText;
					XmlNodeList names = item.SelectNodes("cf2:Name", nsmanager);
					Dictionary<string, string> _names = new Dictionary<string, string>(names.Count);
					string _defaultName = null;
					foreach (XmlNode name in names)
					{
						// A Name without a lang attribute becomes the default. If there are
						// several, the last one wins.
						if (name.Attributes["lang"] == null)
						{
							_defaultName = name.InnerText;
						}
						else
						{
							string lang = name.Attributes["lang"].InnerText;
							string value = name.InnerText;
							_names.Add(lang.ToUpper(), value);
						}
					}
					// Convert.ToBoolean accepts only "True" or "False", ignoring case. Other text,
					// or a missing CheckedDefault element, throws and clears the collection.
					bool chekedDefault = Convert.ToBoolean(item.SelectSingleNode("cf2:CheckedDefault", nsmanager).InnerText);
					string rules = item.SelectSingleNode("cf2:CertificateRules", nsmanager).OuterXml;
					this.Add(id, new CertificateFilter(id, _names, _defaultName, chekedDefault, rules));
				}
			}
			catch
			{
				this.Clear();
			}
		}

		/// <summary>
		/// Returns the filters, in dictionary enumeration order, of which at least one rule holds
		/// for the certificate. It returns an empty list when no filter matches or none are loaded,
		/// and null if parsing the certificate or checking any filter throws.
		/// </summary>
		public List<CertificateFilter> CheckCertificate(byte[] certData)
		{
			try
			{
				CertificateInfo cert = new CertificateParser().ReadCertificate(certData);

				List<CertificateFilter> list = new List<CertificateFilter>();
				foreach (CertificateFilter filter in this.Values)
				{
					if (CheckFilterRules(cert, filter.Rules))
					{
						list.Add(filter);
					}
				}
				return list;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Rules are ORed: the first rule that passes every category returns true. Within a rule,
		/// categories are ANDed, and an empty category list passes. Example: rules A (KeyUsage X)
		/// and B (no entries) mean B matches every certificate. An empty rule list returns false.
		/// </summary>
		private bool CheckFilterRules(CertificateInfo cert, List<CertificateRule> certRules)
		{
			foreach (CertificateRule cr in certRules)
			{
				if (CheckKeyUsageRule(cert, cr.KeyUsage)
					&& CheckExtendedKeyUsageRule(cert, cr.ExtendedKeyUsage)
					&& CheckCertificatePolicyOidRule(cert, cr.CertificatePolicyOid)
					&& CheckCertificatePolicyOidRegexRule(cert, cr.CertificatePolicyOidRegex)
					&& CheckQCStatementRule(cert, cr.QCStatementOid)
					//Check for IssuerDN attribute value
					&& CheckIssuerAttrValueRule(cert, cr.IssuerAttrValue)
					//Check for SubjectDN attribute value
					&& CheckSubjectAttrValueRule(cert, cr.SubjectAttrValue))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Every entry must hold, so the entries of a rule are ANDed. No entries means no
		/// constraint.
		/// </summary>
		private bool CheckSubjectAttrValueRule(CertificateInfo cert, List<string> rdnAttrValueRules)
		{
			if (rdnAttrValueRules.Count == 0)
				return true;

			foreach (string rule in rdnAttrValueRules)
			{
				if (!CheckSubjectAttrValueRule(cert, rule))
				{
					return false;
				}
			}
			return true;
		}

		private bool CheckIssuerAttrValueRule(CertificateInfo cert, List<string> rdnAttrValueRules)
		{
			if (rdnAttrValueRules.Count == 0)
				return true;

			foreach (string rule in rdnAttrValueRules)
			{
				if (!CheckIssuerAttrValueRule(cert, rule))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A plain OID must be present in the certificate's QC statements, and an OID prefixed with
		/// "!" must be absent. Example: ["A", "!B"] passes only when the certificate has statement
		/// A and lacks B.
		/// </summary>
		private bool CheckQCStatementRule(CertificateInfo cert, List<string> qcStatements)
		{
			if (qcStatements.Count == 0)
				return true;

			List<string> certQCStatements = GetCertQCStatements(cert);

			foreach (string statement in qcStatements)
			{
				if (statement.StartsWith("!"))
				{
					if (certQCStatements.Contains(statement.Substring(1)))
						return false;
				}
				else
				{
					if (!certQCStatements.Contains(statement))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Every listed OID must appear exactly among the certificate's policy identifiers, so
		/// extra policies on the certificate do no harm.
		/// </summary>
		private bool CheckCertificatePolicyOidRule(CertificateInfo cert, List<string> certPolicyOids)
		{
			if (certPolicyOids.Count == 0)
				return true;

			List<string> certPolicyOidList = GetCertPolicyOids(cert);

			foreach (string s in certPolicyOids)
			{
				if (!certPolicyOidList.Contains(s))
				{
					return false;
				}
			}
			return true;
		}

		private bool CheckCertificatePolicyOidRegexRule(CertificateInfo cert, List<string> certPolicyOids)
		{
			if (certPolicyOids.Count == 0)
				return true;

			bool result = false;

			List<string> certPolicyOidList = GetCertPolicyOids(cert);

			foreach (string p in certPolicyOids)
			{
				result = false;

				foreach (string s in certPolicyOidList)
				{
					// An invalid pattern throws here, but only when the certificate has at least
					// one policy. The exception reaches CheckCertificate, which returns null.
					Regex rx = new Regex(p);
					if (rx.IsMatch(s))
						result = true;
				}

				if (result == false)
					return false;
			}

			return true;
		}

		private bool CheckKeyUsageRule(CertificateInfo cert, List<string> keyUsages)
		{
			if (keyUsages == null || keyUsages.Count == 0)
				return true;

			// Matching is exact against the upper-cased names, which is why the constructor
			// upper-cases the rule values.
			List<string> certKeyUsages = GetCertKeyUsages(cert);

			foreach (string item in keyUsages)
			{
				if (!certKeyUsages.Contains(item))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Maps the key usage flags, by index 0 to 8, to fixed upper-cased names. A null array
		/// gives an empty list. Indexes up to 8 are read directly, so the array needs at least nine
		/// entries, or it throws and CheckCertificate returns null.
		/// </summary>
		private static List<string> GetCertKeyUsages(CertificateInfo cert)
		{
			List<string> certKeyUsages = new List<string>();
			bool[] keyUsages = cert.GetKeyUsage();
			if (keyUsages != null)
			{
				if (keyUsages[0] == true)
				{
					certKeyUsages.Add(StringResources.frz(1964108982).ToUpper());
				}
				if (keyUsages[1] == true)
				{
					certKeyUsages.Add(StringResources.frz(1964109151).ToUpper());
				}
				if (keyUsages[2] == true)
				{
					certKeyUsages.Add(StringResources.frz(1964109154).ToUpper());
				}
				if (keyUsages[3] == true)
				{
					certKeyUsages.Add(StringResources.frz(1964109172).ToUpper());
				}
				if (keyUsages[4] == true)
				{
					certKeyUsages.Add(StringResources.frz(1964109085).ToUpper());
				}
				if (keyUsages[5] == true)
				{
					certKeyUsages.Add(StringResources.frz(1964109090).ToUpper());
				}
				if (keyUsages[6] == true)
				{
					certKeyUsages.Add(StringResources.frz(1964109104).ToUpper());
				}
				if (keyUsages[7] == true)
				{
					certKeyUsages.Add(StringResources.frz(1964109250).ToUpper());
				}
				if (keyUsages[8] == true)
				{
					certKeyUsages.Add(StringResources.frz(1964109271).ToUpper());
				}
			}
			return certKeyUsages;
		}

		private bool CheckExtendedKeyUsageRule(CertificateInfo cert, List<string> extendedKeyUsages)
		{
			if (extendedKeyUsages == null || extendedKeyUsages.Count == 0)
				return true;

			IList<Asn1ObjectIdentifier> certExtKeyUsages = cert.GetExtendedKeyUsageOids();
			foreach (string s in extendedKeyUsages)
			{
				// Each rule string is built into an object identifier, and membership relies on
				// that identifier type's equality with the certificate's extended key usage OIDs.
				if (!certExtKeyUsages.Contains(new Asn1ObjectIdentifier(s)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// For "attr=regex" the part before the first '=' is trimmed and lower-cased, then mapped
		/// through OidsByShortName to a dotted id, or else used as a dotted id itself. It is true
		/// when any subject value of that attribute matches the regex. Example: "CN = ^Test" looks
		/// up "cn" and matches "Test User". For "!attr" it is true only when the attribute is
		/// absent. Anything else, including a leading '=', returns false.
		/// </summary>
		private static bool CheckSubjectAttrValueRule(CertificateInfo cert, string rdnValueRule)
		{
			string rdnValue = null;
			if (rdnValueRule.IndexOf('=') > 0)
			{
				rdnValue = rdnValueRule.Substring(0, rdnValueRule.IndexOf('=')).ToLower().Trim();
				string rule = rdnValueRule.Substring(rdnValueRule.IndexOf('=') + 1).Trim();
				if (DistinguishedNameParser.OidsByShortName.ContainsKey(rdnValue) == true)
				{
					rdnValue = DistinguishedNameParser.OidsByShortName[rdnValue].GetDottedId();
				}

				var rDNs = cert.SubjectDN.GetAttributeValues(new Asn1ObjectIdentifier(rdnValue));
				foreach (string r in rDNs)
				{
					Regex rx = new Regex(rule);
					if (rx.IsMatch(r))
					{
						return true;
					}
				}
			}
			else if (rdnValueRule.IndexOf('!') == 0)
			{
				rdnValue = rdnValueRule.Substring(1).ToLower().Trim();
				if (DistinguishedNameParser.OidsByShortName.ContainsKey(rdnValue) == true)
				{
					rdnValue = DistinguishedNameParser.OidsByShortName[rdnValue].GetDottedId();
				}

				if (cert.SubjectDN.GetAttributeValues(new Asn1ObjectIdentifier(rdnValue)).Count == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same rules as the subject variant, applied to the issuer DN.
		/// </summary>
		private static bool CheckIssuerAttrValueRule(CertificateInfo cert, string rdnValueRule)
		{
			string rdnValue = null;
			if (rdnValueRule.IndexOf('=') > 0)
			{
				rdnValue = rdnValueRule.Substring(0, rdnValueRule.IndexOf('=')).ToLower().Trim();
				string rule = rdnValueRule.Substring(rdnValueRule.IndexOf('=') + 1).Trim();
				if (DistinguishedNameParser.OidsByShortName.ContainsKey(rdnValue) == true)
				{
					rdnValue = DistinguishedNameParser.OidsByShortName[rdnValue].GetDottedId();
				}

				var rDNs = cert.IssuerDN.GetAttributeValues(new Asn1ObjectIdentifier(rdnValue));
				foreach (string r in rDNs)
				{
					Regex rx = new Regex(rule);
					if (rx.IsMatch(r))
					{
						return true;
					}
				}
			}
			else if (rdnValueRule.IndexOf('!') == 0)
			{
				rdnValue = rdnValueRule.Substring(1).ToLower().Trim();
				if (DistinguishedNameParser.OidsByShortName.ContainsKey(rdnValue) == true)
				{
					rdnValue = DistinguishedNameParser.OidsByShortName[rdnValue].GetDottedId();
				}

				if (cert.IssuerDN.GetAttributeValues(new Asn1ObjectIdentifier(rdnValue)).Count == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the identifier of each PolicyInformation in the certificate policies extension,
		/// in order, or an empty list when the extension is absent.
		/// </summary>
		private static List<string> GetCertPolicyOids(CertificateInfo cert)
		{
			List<string> certPolicyOidList = new List<string>();
			Asn1Extension ext = cert.GetExtension(CertificateExtensionIds.CertificatePolicies);
			if (ext != null)
			{
				Asn1Sequence certPolicies = Asn1Sequence.GetInstance((object)Asn1Bytes.FromExtensionValue(ext));
				for (int i = 0; i != certPolicies.GetCount(); i++)
				{
					Asn1Element policyInfo = Asn1Element.GetInstance((object)certPolicies[i]);
					certPolicyOidList.Add(policyInfo.GetPolicyIdentifier().GetDottedId());
				}
			}
			return certPolicyOidList;
		}

		/// <summary>
		/// Collects the statement ids from the QC statements extension. Entries for which
		/// QcStatement.GetInstance returns null are skipped, and a missing extension gives an empty
		/// list.
		/// </summary>
		private static List<string> GetCertQCStatements(CertificateInfo cert)
		{
			// Id-pe-qcStatements OBJECT IDENTIFIER ::= { id-pe 3 }
			List<string> certQCStatementsList = new List<string>();
			Asn1Extension qcStatementExt = cert.GetExtension(new Asn1ObjectIdentifier("1.3.6.1.5.5.7.1.3"));
			if (qcStatementExt != null)
			{
				Asn1Sequence qcStatements = Asn1Sequence.GetInstance((object)Asn1Bytes.FromExtensionValue(qcStatementExt));
				for (int i = 0; i != qcStatements.GetCount(); i++)
				{
					QcStatement statement = QcStatement.GetInstance((object)qcStatements[i]);
					if (statement != null)
					{
						certQCStatementsList.Add(statement.GetStatementId().GetDottedId());
					}
				}
			}
			return certQCStatementsList;
		}
	}

	#region ----- Public class CertificateRule -----

	/// <summary>
	/// Class is represents certificate filter rule.
	/// </summary>
	public class CertificateRule
	{
		/// <summary>
		/// Each list left empty sets no constraint in that category. Entries inside a list are
		/// ANDed by the matching Check method.
		/// </summary>
		public List<string> CertificatePolicyOid = new List<string>();
		public List<string> CertificatePolicyOidRegex = new List<string>();
		public List<string> KeyUsage = new List<string>();
		public List<string> ExtendedKeyUsage = new List<string>();
		public List<string> QCStatementOid = new List<string>();
		public List<string> IssuerAttrValue = new List<string>();
		public List<string> SubjectAttrValue = new List<string>();
	}
	#endregion
}

/*
 * Loads the signer's settings from four XML sources (general config, signature policies, TSA
 * policies and certificate filters) into static fields that the rest of the library reads through
 * getters. The static constructor runs Initialize() on first use of the class, so a missing
 * required file surfaces there. The public Initialize fills each source the caller left blank from
 * a per-user or machine-wide folder, and the private initialize parses whatever text it receives,
 * one section at a time. SetSignaturePolicy and SetTsaPolicy then pick one loaded policy into
 * SigPolicy or TsaPolicy, and SaveGeneralSettings writes the general settings back to the per-user
 * config file.
 */
using System;

using System.IO;

using System.Collections;
using System.Collections.Generic;

using Lorbenia.Beldebex.DSigXades.Utils;

using System.Xml;

using System.Text.RegularExpressions;

namespace Lorbenia.Beldebex.DSigXades
{
	internal static class ConfigReader
	{
		/// <summary>
		/// Maps each signature policy identifier to its SignaturePolicy. It is null until signature
		/// policy text is parsed, and a fresh table replaces it on every parse.
		/// </summary>
		private static Hashtable htSigPolicies = null;
		/// <summary>
		/// Policy used when signing without a policy. It carries only the default digest algorithm
		/// from NoSignaturePolicyInfo and has an unbounded validity window.
		/// </summary>
		private static SignaturePolicy noSigPolicy = null;
		/// <summary>
		/// Policy picked by SetSignaturePolicy; null means none was selected or the last selection
		/// was rejected.
		/// </summary>
		private static SignaturePolicy sigPolicy = null;
		/// <summary>
		/// Maps TSA policy keys (the TSAPolicyID, or the regex text when no ID exists) to
		/// TsaPolicy. It stays null when no TSA policy source was found, and then SetTsaPolicy
		/// returns false.
		/// </summary>
		private static Hashtable htTsaPolicies = null;
		private static TsaPolicy tsaPolicy = null;
		private static CertificateFilters certFilters = null;
		private static string currentLanguage = null;
		private static bool presentIdentifierInASiC = false;
		/// <summary>
		/// These defaults stay in force when the general config omits the matching element, because
		/// initialize assigns them only when the node exists.
		/// </summary>
		private static bool ocspCheck = true;
		private static bool crlCheck = true;
		private static Core.DigestAlgs ocspCertIDhashAlgorithm = default(Core.DigestAlgs);
		/// <summary>
		/// The 600 is replaced only by a ThisUpdateStillAcceptablePeriod element, and
		/// SaveGeneralSettings writes back whatever value is current.
		/// </summary>
		private static int thisUpdateStillAcceptablePeriod = 600;
		/// <summary>
		/// Namespace URIs bound to prefixes in the XPath queries below; elements in any other
		/// namespace match nothing.
		/// </summary>
		private static string dsNS = "http://www.w3.org/2000/09/xmldsig#";
		private static string sp2NS = "http://www.lorbenia.sk/ep/products/dsigner/configuration/signaturepolicies/v2.0";
		private static string tsaPolNS = "http://www.lorbenia.sk/ep/products/dsigner/configuration/tsapolicies/v1.0";
		private static string cfg2NS = "http://www.lorbenia.sk/ep/products/dsigner/configuration/config/v2.0";

		internal static bool PresentIdentifierInASiC
		{
			get { return presentIdentifierInASiC; }
		}

		internal static SignaturePolicy NoSigPolicy
		{
			get { return noSigPolicy; }
		}

		internal static SignaturePolicy SigPolicy
		{
			get { return sigPolicy; }
		}

		internal static TsaPolicy TsaPolicy
		{
			get { return tsaPolicy; }
		}

		internal static CertificateFilters CertFilters
		{
			get { return certFilters; }
		}

		public static string CurrentLanguage
		{
			get { return currentLanguage; }
		}
		
		public static bool OcspCheck
		{
			get { return ocspCheck; }
		}
		
		public static bool CrlCheck
		{
			get { return crlCheck; }
		}
		
		public static Core.DigestAlgs OcspCertIDhashAlgorithm
		{
			get { return ocspCertIDhashAlgorithm; }
		}
		
		internal static int ThisUpdateStillAcceptablePeriod
		{
			get { return thisUpdateStillAcceptablePeriod; }
		}

		/// <summary>
		/// Runs on first access to any member, so reading a getter can trigger file reads. An
		/// exception here leaves the type unusable for the rest of the process.
		/// </summary>
		static ConfigReader()
		{
			Initialize();
		}

		public static void Initialize()
		{
			Initialize(null, null, null, null);
		}

		/// <summary>
		/// Each argument is XML text. A null or blank argument is replaced by the matching file,
		/// and a non-blank one is used as given. File lookup errors are wrapped with a log of the
		/// steps that succeeded, while parse errors come from initialize.
		/// </summary>
		public static void Initialize(string config, string signaturePolicies, string tsaPolicies, string certificateFilters)
		{
			string configFilesReadLog = "";
			try
			{
				// The machine-wide path comes from the registry's Common AppData value, then from
				// the framework's CommonApplicationData folder if that is blank; if both are empty
				// the call fails.
				string programDataPath = null;					
				var localMachine = Microsoft.Win32.Registry.LocalMachine;
				var keyCurUsr = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");

				if (keyCurUsr != null)
				{
					// If the key exists but the value does not, GetValue returns the fixed default
					// given here.
					programDataPath = keyCurUsr.GetValue("Common AppData", @"C:\ProgramData\").ToString();
				}
					
				if (string.IsNullOrWhiteSpace(programDataPath))
				{
					programDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				}

				if (string.IsNullOrWhiteSpace(programDataPath))
				{
					throw new Exception("Unable to retrieve ProgramData path.");
				}

				// Machine-wide folder that holds config2.xml, signaturepolicies.xml,
				// tsapolicies.xml and certificatefilter.xml.
				string lorbeniaPath = Path.Combine(programDataPath, "Lorbenia", "DSigner .NET");
				configFilesReadLog += "ProgramDataPath: " + lorbeniaPath + "\n";

				// The general config prefers a per-user copy under Local AppData, located like
				// ProgramData but through the current user's registry hive.
				if (string.IsNullOrWhiteSpace(config))
				{					
					string appDataPath = null;
					var currentUser = Microsoft.Win32.Registry.CurrentUser;
					var keyCommonUsr = currentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");

					if (keyCommonUsr != null)
					{
						appDataPath = keyCommonUsr.GetValue("Local AppData", "").ToString();
					}

					if (string.IsNullOrWhiteSpace(appDataPath))
					{
						appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					}

					if (string.IsNullOrWhiteSpace(appDataPath))
					{
						throw new Exception("Unable to retrieve LocalApplicationData path.");
					}

					string localConfig = Path.Combine(appDataPath, "Lorbenia", "DSigner .NET", "config2.xml");

					// A per-user file whose root element is missing or in another namespace is
					// deleted, so the machine-wide file is used instead. A file that is not
					// well-formed XML throws from Load and fails the whole call.
					if (File.Exists(localConfig))
					{
						config = File.ReadAllText(localConfig, System.Text.Encoding.UTF8);

						XmlTextReader reader = new XmlTextReader(Tools.RemoveBOM(config), XmlNodeType.Element, null);
						reader.Normalization = true;
						XmlDocument document = new XmlDocument();
						document.Load(reader);
						reader.Close();
						if (document.DocumentElement == null || document.DocumentElement.NamespaceURI != cfg2NS)
						{
							File.Delete(localConfig);
						}
					}

					// Checked again because the file may have just been deleted.
					if (File.Exists(localConfig))
					{
						config = File.ReadAllText(localConfig, System.Text.Encoding.UTF8);
						configFilesReadLog += "config2.xml readed succesfully from AppData of current user.\n";
					}
					else
					{
						// On this path the machine-wide config2.xml is required, and ReadAllText
						// throws if it is absent.
						config = File.ReadAllText(Path.Combine(lorbeniaPath, "config2.xml"), System.Text.Encoding.UTF8);
						configFilesReadLog += "config2.xml readed from CommonAppData.\n";
					}
				}
				if (string.IsNullOrWhiteSpace(signaturePolicies))
				{
					signaturePolicies = File.ReadAllText(Path.Combine(lorbeniaPath, "signaturepolicies.xml"), System.Text.Encoding.UTF8);
					configFilesReadLog += "signaturepolicies.xml readed succesfully.\n";
				}
				// TSA policies are optional. A missing file leaves tsaPolicies blank, so
				// initialize skips that section.
				if (string.IsNullOrWhiteSpace(tsaPolicies))
				{
					string localTsaPolicies = Path.Combine(lorbeniaPath, "tsapolicies.xml");
					if (File.Exists(localTsaPolicies))
					{
						tsaPolicies = File.ReadAllText(localTsaPolicies, System.Text.Encoding.UTF8);
						configFilesReadLog += "tsapolicies.xml readed succesfully.\n";
					}
				}
				if (string.IsNullOrWhiteSpace(certificateFilters))
				{
					// Unlike the TSA file, this file and signaturepolicies.xml are read without an
					// existence check, so either one missing fails the call.
					certificateFilters = File.ReadAllText(Path.Combine(lorbeniaPath, "certificatefilter.xml"), System.Text.Encoding.UTF8);
					configFilesReadLog += "certificatefilter.xml readed succesfully.\n";
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Config files read error:" + "\n" + "ConfigFilesReadLog:" + configFilesReadLog + "\n" + "Exception: " + ex.Message);
			}
			// Runs outside the try, so parse errors carry initialize's own message rather than the
			// file-read log.
			initialize(config, signaturePolicies, tsaPolicies, certificateFilters);
		}

		/// <summary>
		/// Parses each non-blank source in order: general config, signature policies, TSA policies,
		/// certificate filters. A blank source leaves its fields untouched. Any exception not
		/// handled per entry is replaced by one carrying the log of sections and entries finished
		/// so far.
		/// </summary>
		private static void initialize(string config, string signaturePolicies, string tsaPolicies, string certificateFilters)
		{			
			string log = "";
			try
			{
				if (!string.IsNullOrWhiteSpace(config))
				{
					// Each source is BOM-stripped and parsed as an element fragment into an
					// XmlDocument, and the same pattern repeats for every section.
					XmlTextReader cfgReader = new XmlTextReader(Tools.RemoveBOM(config), XmlNodeType.Element, null);
					cfgReader.Normalization = true;
					XmlDocument cfgDocument = new XmlDocument();
					cfgDocument.Load(cfgReader);
					cfgReader.Close();

					XmlNamespaceManager cfgNsmgr = new XmlNamespaceManager(cfgDocument.NameTable);
					cfgNsmgr.AddNamespace("cfg2", cfg2NS);

					// CurrentLanguage is required. Without it, SelectSingleNode returns null and
					// the dereference ends initialization with the wrapped error. The value is
					// upper-cased, e.g. "sk" becomes "SK".
					currentLanguage = cfgDocument.SelectSingleNode("cfg2:Config/cfg2:CurrentLanguage", cfgNsmgr).InnerText.ToUpper();

					// Revocation settings are optional. Convert.ToBoolean accepts "true"/"false"
					// in any case, which matches the "True"/"False" that SaveGeneralSettings
					// writes.
					XmlNode node = cfgDocument.SelectSingleNode("cfg2:Config/cfg2:RevocationChecking/cfg2:OCSPCheck", cfgNsmgr);
					if (node != null)
					{
						ocspCheck = Convert.ToBoolean(node.InnerText);
					}

					node = cfgDocument.SelectSingleNode("cfg2:Config/cfg2:RevocationChecking/cfg2:CRLCheck", cfgNsmgr);
					if (node != null)
					{
						crlCheck = Convert.ToBoolean(node.InnerText);
					}

					node = cfgDocument.SelectSingleNode("cfg2:Config/cfg2:RevocationChecking/cfg2:OCSPCertIDhashAlgorithm", cfgNsmgr);
					if (node != null)
					{
						// Only the first AlgOID child is used; its OID text is turned into a
						// Core.DigestAlgs value.
						XmlNodeList oidList = node.SelectNodes("cfg2:AlgOID", cfgNsmgr);
						if (oidList != null && oidList.Count > 0)
						{
							Core.ParseDigestAlg(oidList[0].InnerText, out ocspCertIDhashAlgorithm);
						}
					}

					node = cfgDocument.SelectSingleNode("cfg2:Config/cfg2:RevocationChecking/cfg2:ThisUpdateStillAcceptablePeriod", cfgNsmgr);
					if (node != null)
					{
						// Non-numeric text makes Convert.ToInt32 throw, which aborts
						// initialization.
						thisUpdateStillAcceptablePeriod = Convert.ToInt32(node.InnerText);
					}

					log += "General configuration is initialized.\n";
				}

				if (!string.IsNullOrWhiteSpace(signaturePolicies))
				{
					// A new table on every parse means previously loaded signature policies are
					// dropped, even if the new text yields fewer entries.
					htSigPolicies = new Hashtable();

					XmlTextReader sipolReader = new XmlTextReader(Tools.RemoveBOM(signaturePolicies), XmlNodeType.Element, null);
					sipolReader.Normalization = true;
					XmlDocument sipolDocument = new XmlDocument();
					sipolDocument.Load(sipolReader);
					sipolReader.Close();

					XmlNamespaceManager sipolNsmgr = new XmlNamespaceManager(sipolDocument.NameTable);
					sipolNsmgr.AddNamespace("ds", dsNS);
					sipolNsmgr.AddNamespace("sp2", sp2NS);

					// This local shares the field's name, hence the class-qualified assignment
					// below. An absent element means false.
					XmlNode presentIdentifierInASiC = sipolDocument.SelectSingleNode("/sp2:SignaturePoliciesInfo/sp2:PresentIdentifierInASiC", sipolNsmgr);
					ConfigReader.presentIdentifierInASiC = presentIdentifierInASiC != null && Convert.ToBoolean(presentIdentifierInASiC.InnerText);

					XmlNode noSigPolicyInfo = sipolDocument.SelectSingleNode("/sp2:SignaturePoliciesInfo/sp2:NoSignaturePolicyInfo", sipolNsmgr);
					// The no-policy object is built even when NoSignaturePolicyInfo is absent,
					// with a null default digest algorithm. When the element is present, its
					// DefaultDigestAlg child is required.
					noSigPolicy = new SignaturePolicy(
						null, null, DateTime.MinValue, DateTime.MaxValue, null, true, null, noSigPolicyInfo == null ? null : noSigPolicyInfo.SelectSingleNode("sp2:DefaultDigestAlg", sipolNsmgr).InnerText);

					XmlNodeList sipolList = sipolDocument.SelectNodes("/sp2:SignaturePoliciesInfo/sp2:SignaturePolicyInfo", sipolNsmgr);
					foreach (XmlNode n in sipolList)
					{
						// Read before the try, so a policy without an Identifier aborts all
						// parsing through the outer catch rather than the per-entry one.
						string identifier = n.SelectSingleNode("sp2:Identifier", sipolNsmgr).InnerText;
						try
						{
							// Keyed by the DigestMethod Algorithm URI. Two SigPolicyHash entries
							// with the same algorithm make Add throw, which the catch below
							// handles.
							Dictionary<string, string> sigPolicyDigests = new Dictionary<string, string>();
							XmlNodeList sigPolicyHashList = n.SelectNodes("sp2:SigPolicyHash", sipolNsmgr);
							foreach (XmlNode sigPolicyHash in sigPolicyHashList)
							{
								sigPolicyDigests.Add(
									sigPolicyHash.SelectSingleNode("ds:DigestMethod", sipolNsmgr).Attributes["Algorithm"].Value,
									sigPolicyHash.SelectSingleNode("ds:DigestValue", sipolNsmgr).InnerText);
							}

							Dictionary<string, SignaturePolicy.AlgAndLength> sigPolicyKeyAlgConstraints = new Dictionary<string, SignaturePolicy.AlgAndLength>();
							XmlNodeList sigerAlgConstrList = n.SelectNodes("sp2:SignerAlgorithmConstraints/sp2:AlgAndLength", sipolNsmgr);
							foreach (XmlNode algAndLength in sigerAlgConstrList)
							{
								string alg = algAndLength.SelectSingleNode("sp2:Algorithm", sipolNsmgr).InnerText;
								// MinKeyLength is optional; without it the constraint names only
								// the algorithm. A repeated Algorithm makes Add throw.
								if (algAndLength.SelectSingleNode("sp2:MinKeyLength", sipolNsmgr) != null)
								{
									int minKeyLength = Convert.ToInt32(algAndLength.SelectSingleNode("sp2:MinKeyLength", sipolNsmgr).InnerText);
									sigPolicyKeyAlgConstraints.Add(alg, new SignaturePolicy.AlgAndLength(alg, minKeyLength));
								}
								else
								{
									sigPolicyKeyAlgConstraints.Add(alg, new SignaturePolicy.AlgAndLength(alg));
								}
							}

							// NotBefore, NotAfter, Url and SigningTime are required, while
							// DefaultDigestAlg may be absent. Dates become local time because
							// SetSignaturePolicy compares them with DateTime.Now. A duplicate
							// identifier throws from Hashtable.Add.
							htSigPolicies.Add(identifier, new SignaturePolicy(
								identifier,
								sigPolicyDigests,
								DateTime.Parse(n.SelectSingleNode("sp2:NotBefore", sipolNsmgr).InnerText).ToLocalTime(),
								DateTime.Parse(n.SelectSingleNode("sp2:NotAfter", sipolNsmgr).InnerText).ToLocalTime(),
								n.SelectSingleNode("sp2:Url", sipolNsmgr).InnerText,
								Convert.ToBoolean(n.SelectSingleNode("sp2:SigningTime", sipolNsmgr).InnerText),
								sigPolicyKeyAlgConstraints,
								n.SelectSingleNode("sp2:DefaultDigestAlg", sipolNsmgr) == null ? null : n.SelectSingleNode("sp2:DefaultDigestAlg", sipolNsmgr).InnerText));
						}
						catch
						{
							// A failing entry ends the loop. That entry and every later
							// SignaturePolicyInfo are skipped without an error, while earlier
							// entries stay loaded and the log stops at the last good one.
							break;
						}
						log += "Signature policy '" + identifier + "' is initialized.\n";
					}
				}

				if (!string.IsNullOrWhiteSpace(tsaPolicies))
				{
					htTsaPolicies = new Hashtable();

					XmlTextReader rp = new XmlTextReader(Tools.RemoveBOM(tsaPolicies), XmlNodeType.Element, null);
					rp.Normalization = true;
					XmlDocument du = new XmlDocument();
					du.Load(rp);
					rp.Close();

					XmlNamespaceManager nsmgr = new XmlNamespaceManager(du.NameTable);
					nsmgr.AddNamespace("tp", tsaPolNS);

					XmlNodeList nodelist = du.SelectNodes("/tp:TSAPolicies/tp:TSAPolicy", nsmgr);
					foreach (XmlNode node in nodelist)
					{
						// The key is the TSAPolicyID, or the regex text when only TSAPolicyIDRegex
						// exists. With neither, the null dereference happens outside the per-entry
						// try and fails the whole initialization.
						string identifier = node.SelectSingleNode("tp:TSAPolicyID", nsmgr) != null ? node.SelectSingleNode("tp:TSAPolicyID", nsmgr).InnerText : node.SelectSingleNode("tp:TSAPolicyIDRegex", nsmgr).InnerText;
						try
						{
							// Allowed message-imprint algorithms, kept as plain strings in
							// document order, duplicates included.
							List<string> tsAlgorithmConstraintList = new List<string>();
							XmlNodeList tsAlgorithmConstraintNodeList = node.SelectNodes("tp:MessageImprintAlgorithmConstraints/tp:Algorithm", nsmgr);
							foreach (XmlNode tsAlgorithmConstraintNode in tsAlgorithmConstraintNodeList)
							{
								tsAlgorithmConstraintList.Add(tsAlgorithmConstraintNode.InnerText);
							}

							// Only TSAPolicyIDRegex may be absent here. The regex is kept so
							// SetTsaPolicy can match identifiers that are not keys, and an entry
							// keyed "default" serves there as the fallback.
							htTsaPolicies.Add(identifier, new TsaPolicy(
								identifier,
								node.SelectSingleNode("tp:TSAPolicyIDRegex", nsmgr) == null ? null : node.SelectSingleNode("tp:TSAPolicyIDRegex", nsmgr).InnerText,
								DateTime.Parse(node.SelectSingleNode("tp:NotBefore", nsmgr).InnerText).ToLocalTime(),
								DateTime.Parse(node.SelectSingleNode("tp:NotAfter", nsmgr).InnerText).ToLocalTime(),
								tsAlgorithmConstraintList,
								node.SelectSingleNode("tp:DefaultTimeStampDigestAlg", nsmgr).InnerText));
						}
						catch
						{
							// As with signature policies, one bad entry silently skips it and all
							// later TSA policies.
							break;
						}
						log += "TSA policy '" + identifier + "' is initialized.\n";
					}
				}

				if (!string.IsNullOrWhiteSpace(certificateFilters))
				{
					// CertificateFilters handles its own parse errors, so malformed filter text
					// yields an empty set here rather than an exception.
					certFilters = new CertificateFilters(Tools.RemoveBOM(certificateFilters));
					log += "CertificateFilter is initialized.\n";
				}
			}
			catch
			{
				// Catches everything the per-entry handlers let through and reports the log of
				// completed steps. Fields assigned before the failure keep their new values.
				throw new Exception("Config initialization error: " + log);
			}
		}

		/// <summary>
		/// Rewrites the per-user config2.xml from the current fields and reports failure through
		/// the out parameter and return value instead of throwing. Here the per-user folder comes
		/// from Environment, not the registry.
		/// </summary>
		public static bool SaveGeneralSettings(out Exception exception)
		{
			exception = null;
			try
			{
				string configFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
					"Lorbenia", "DSigner .NET");

				// An existing file is deleted before writing; otherwise the folder is created if
				// it is missing.
				if (File.Exists(Path.Combine(configFile, "config2.xml")))
				{
					File.Delete(Path.Combine(configFile, "config2.xml"));
				}
				else if (!Directory.Exists(configFile))
				{
					Directory.CreateDirectory(configFile);
				}

				XmlTextWriter writer = new XmlTextWriter(Path.Combine(configFile, "config2.xml"), System.Text.Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement("Config");
				// Declares the config namespace as the default, so every element written below
				// lands in it and passes the namespace check and XPath queries used when reading.
				writer.WriteAttributeString("xmlns", cfg2NS);
				writer.WriteElementString("CurrentLanguage", currentLanguage);
				writer.WriteStartElement("RevocationChecking");
				writer.WriteElementString("OCSPCheck", ocspCheck.ToString());
				writer.WriteElementString("CRLCheck", crlCheck.ToString());
				writer.WriteStartElement("OCSPCertIDhashAlgorithm");
				// Written as an OID under AlgOID, the form that initialize reads back with
				// ParseDigestAlg.
				writer.WriteElementString("AlgOID", Core.GetDigestAlgOid(ocspCertIDhashAlgorithm));
				writer.WriteEndElement();
				writer.WriteElementString("ThisUpdateStillAcceptablePeriod", thisUpdateStillAcceptablePeriod.ToString());
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();
				return true;
			}
			catch(Exception ex)
			{
				exception = ex;
				return false;
			}
		}
		
		/// <summary>
		/// Changes only the in-memory values; SaveGeneralSettings persists them.
		/// </summary>
		internal static void SetRevocationChecking(bool ocspCheck, bool crlCheck, Core.DigestAlgs ocspCertIDhashAlgorithm)
		{
			ConfigReader.ocspCheck = ocspCheck;
			ConfigReader.crlCheck = crlCheck;
			ConfigReader.ocspCertIDhashAlgorithm = ocspCertIDhashAlgorithm;
		}
		
		internal static void SetLanguage(LanguageReader.SupportedLanguages language)
		{
			// Stores the enum name, e.g. SK, in the same upper-case form that initialize produces
			// from the config.
			currentLanguage = language.ToString();
		}

		/// <summary>
		/// Selects a loaded signature policy into SigPolicy. A blank identifier clears the
		/// selection and counts as success. Every rejection also leaves SigPolicy null, so callers
		/// see either a usable policy or none.
		/// </summary>
		public static bool SetSignaturePolicy(string policyIdentifier)
		{
			if (string.IsNullOrWhiteSpace(policyIdentifier))
			{
				sigPolicy = null;
				return true;
			}

			// Hashtable returns null for an unknown key, which leads to the false branch below.
			sigPolicy = htSigPolicies[policyIdentifier] as SignaturePolicy;

			if (sigPolicy == null)
			{
				return false;
			}

			// Rejects a policy with an empty identifier, an empty URL, or no digest values.
			if (sigPolicy.SignaturePolicyIdentifier == "" ||
				sigPolicy.SignaturePolicyDigestValues == null || sigPolicy.SignaturePolicyDigestValues.Count == 0 ||
				sigPolicy.SignaturePolicyUrl == "")
			{
				sigPolicy = null;
				return false;
			}

			// Compares local now against local-time bounds; e.g. a policy whose NotAfter was
			// yesterday returns false.
			DateTime now = DateTime.Now;
			if (now > sigPolicy.SignaturePolicyNotAfter || now < sigPolicy.SignaturePolicyNotBefore)
			{
				sigPolicy = null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Selects a TSA policy by exact key, then by the first regex that matches, then by the
		/// entry keyed "default". The chosen policy must then have a digest algorithm and be within
		/// its validity window.
		/// </summary>
		public static bool SetTsaPolicy(string policyIdentifier)
		{
			if (htTsaPolicies == null)
			{
				return false;
			}

			// Cleared first, so a failed selection below leaves no policy selected.
			tsaPolicy = null;
			if (!string.IsNullOrWhiteSpace(policyIdentifier))
			{
				tsaPolicy = htTsaPolicies[policyIdentifier] as TsaPolicy;
				if (tsaPolicy == null)
				{					
					// Hashtable key order is not defined, so when several regexes match, which one
					// wins is not fixed. Each pattern is compiled on every call, and an invalid
					// pattern makes the Regex constructor throw.
					foreach (string Id in htTsaPolicies.Keys)
					{
						string regex = ((TsaPolicy)htTsaPolicies[Id]).TsaPolicyIdentifierRegex;
						if (regex != null)
						{
							Regex r = new Regex(regex);
							if (r.IsMatch(policyIdentifier))
							{
								tsaPolicy = htTsaPolicies[Id] as TsaPolicy;							
								break;
							}
						}
					}
				}
			}

			// A blank identifier skips both lookups and comes straight to this fallback.
			if (tsaPolicy == null && htTsaPolicies["default"] != null)
			{
				tsaPolicy = htTsaPolicies["default"] as TsaPolicy;				
			}

			if (tsaPolicy == null)
			{
				return false;
			}

			if (tsaPolicy.DefaultTimeStampDigestAlg == "")
			{
				tsaPolicy = null;
				return false;
			}

			DateTime now = DateTime.Now;
			if (now > tsaPolicy.NotAfter || now < tsaPolicy.NotBefore)
			{
				tsaPolicy = null;
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Certificate filters keyed by their ID attribute, filled from certificate filter XML by the
	/// constructor.
	/// </summary>
	internal class CertificateFilters : Dictionary<string, CertificateFilter>
	{

		public static string Cf2NS = "http://www.lorbenia.sk/ep/products/dsigner/configuration/certificatefilter/v2.0";

		/// <summary>
		/// Any failure (a missing ID, Default or Rules, a duplicate ID, or a repeated language)
		/// clears everything already added. The result is an empty collection rather than an
		/// exception.
		/// </summary>
		public CertificateFilters(string certificateFilters)
		{
			try
			{
				var reader = new XmlTextReader(certificateFilters, XmlNodeType.Element, null);
				reader.Normalization = true;
				var document = new XmlDocument();
				document.Load(reader);
				reader.Close();

				var nsmgr = new XmlNamespaceManager(document.NameTable);
				nsmgr.AddNamespace("cf2", Cf2NS);

				// The leading // finds CertificateFilter elements at any depth.
				var list = document.SelectNodes("//cf2:CertificateFilter", nsmgr);

				foreach (XmlNode node in list)
				{
					string certificateFilterId = node.Attributes["ID"].InnerText;
					var names = node.SelectNodes("cf2:Name", nsmgr);
					var filterNames = new Dictionary<string, string>(names.Count);
					string defaultName = null;
					foreach (XmlNode nameNode in names)
					{
						// A Name without xml:lang becomes the default name, and if there are
						// several the last one wins. Language codes are upper-cased, e.g.
						// xml:lang="sk" is stored under "SK".
						if (nameNode.Attributes["xml:lang"] == null)
						{
							defaultName = nameNode.InnerText;
							continue;
						}
						var language = nameNode.Attributes["xml:lang"].InnerText;
						var name = nameNode.InnerText;
						filterNames.Add(language.ToUpper(), name);
					}
					bool isDefault = Convert.ToBoolean(node.SelectSingleNode("cf2:Default", nsmgr).InnerText);
					// Rules is kept as its full outer XML string, element tag included.
					string rules = node.SelectSingleNode("cf2:Rules", nsmgr).OuterXml;

					Add(certificateFilterId, new CertificateFilter(certificateFilterId, filterNames, defaultName, isDefault, rules));
				}
			}
			catch
			{
				Clear();
			}
		}
	}
}

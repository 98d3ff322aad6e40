/*
 * Holds the application's settings in static fields. They are loaded once from a shared Config.xml
 * and then overridden by a per-user Config.xml when one exists. Load runs from the static
 * constructor, so any exception it raises surfaces as a TypeInitializationException on the first
 * use of the class. Callers change values through the set methods and persist them with
 * SaveSettings, which rewrites the whole per-user file for the next Load to read.
 * FixNamespaceOfSavedConfig gives each loaded file the expected default namespace so the "ns"
 * prefixed XPath queries find their nodes.
 */
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

internal static partial class AppSettings
{
	private sealed partial class VisualUpdateEntry
	{
		public VisualUpdate update;
	}

	internal sealed class VisualizationInfo
	{
		private string url;

		private string name;

		private string validFrom;

		private string silent;

		private string version;

		internal VisualizationInfo(string url, string name, string validFrom, string silent, string version)
		{
			this.url = url;
			Name = name;
			ValidFrom = validFrom;
			this.silent = silent;
			Version = version;
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string ValidFrom
		{
			get
			{
				return validFrom;
			}
			set
			{
				validFrom = value;
			}
		}

		public string Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}
	}

	/// <summary>
	/// Built anew by Load from the updatedVisual entries; GetVisualUpdates and SetVisualUpdates
	/// hand out and take this same list object.
	/// </summary>
	private static List<VisualUpdate> visualUpdates;

	private static bool autoUpdate;

	private static string updateURL;

	private static bool searchVisualVersions;

	private static string visualPath;

	private static string previousVisualPath;

	private static string language;

	private static Regex versionPattern;

	private static CertificateFilters certificateFilters;

	static AppSettings()
	{
		autoUpdate = false;
		searchVisualVersions = false;
		versionPattern = new Regex("^\\d+(\\.\\d+)*$");
		Load();
	}

	private static void Load()
	{
		try
		{
			XmlDocument xmlDocument = new XmlDocument();
			// A missing shared file throws here, and the exception leaves Load and the static
			// constructor.
			xmlDocument.Load(Path.Combine(AppEnviroment.ConfigPath, "Config.xml"));
			XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
			xmlNamespaceManager.AddNamespace("ns", "http://www.vendor.example/");
			// In the shared file these flags must be direct children of config; missing or blank
			// values give true, and text other than true or false in any case makes
			// Convert.ToBoolean throw.
			autoUpdate = GetValueFromNodeOrDefaultSetting(xmlDocument.SelectSingleNode("//ns:config", xmlNamespaceManager), "./ns:autoUpdate", xmlNamespaceManager, defaultValue: true);
			updateURL = GetValueFromNodeOrDefaultSetting(xmlDocument.SelectSingleNode("//ns:config", xmlNamespaceManager), "./ns:updateURL", xmlNamespaceManager, "http://updates.example/updates/UpdateVisualizations.asmx");
			searchVisualVersions = GetValueFromNodeOrDefaultSetting(xmlDocument.SelectSingleNode("//ns:config", xmlNamespaceManager), "./ns:searchVisualVersions", xmlNamespaceManager, defaultValue: true);
			visualPath = GetValueFromNodeOrDefaultSetting(xmlDocument.DocumentElement, "ns:visualPath", xmlNamespaceManager, "..\\..\\Visualizations");

			//pozrieme sa, ci uz existuje user config
			if (File.Exists(Path.Combine(AppEnviroment.UserConfigPath, "Config.xml")))
			{
				// From here on xmlDocument is the user file, so every later read, the
				// updatedVisual list included, comes from it; without a user file the shared
				// document is read again.
				xmlDocument = new XmlDocument();
				xmlDocument.Load(Path.Combine(AppEnviroment.UserConfigPath, "Config.xml"));
				xmlDocument = FixNamespaceOfSavedConfig(xmlDocument, Path.Combine(AppEnviroment.UserConfigPath, "Config.xml"), "http://www.vendor.example/");
			}

			// The descendant search finds the flags inside the update element where SaveSettings
			// writes them, with the shared values as defaults.
			autoUpdate = GetValueFromNodeOrDefaultSetting(xmlDocument.SelectSingleNode("//ns:config", xmlNamespaceManager), ".//ns:autoUpdate", xmlNamespaceManager, autoUpdate);
			searchVisualVersions = GetValueFromNodeOrDefaultSetting(xmlDocument.SelectSingleNode("//ns:config", xmlNamespaceManager), ".//ns:searchVisualVersions", xmlNamespaceManager, searchVisualVersions);
			visualUpdates = new List<VisualUpdate>();
			foreach (XmlNode item in xmlDocument.SelectNodes("//ns:updatedVisual", xmlNamespaceManager))
			{
				VisualUpdateEntry visualUpdateEntry = new VisualUpdateEntry();
				string text = item.SelectSingleNode("./ns:version", xmlNamespaceManager).InnerText;
				// visualVersions.xml is read again for every entry; when it is missing, unreadable
				// or empty, the stored version is cleared to an empty string.
				List<VisualizationInfo> visualizations = LoadVisualizations();
				if (visualizations == null || visualizations.Count == 0)
				{
					text = string.Empty;
				}
				visualUpdateEntry.update = new VisualUpdate
				{
					Url = item.SelectSingleNode("./ns:url", xmlNamespaceManager).InnerText,
					Version = text
				};
				// An entry matching the HasSameUrl predicate is not added, so the list keeps the first
				// such entry.
				if (!visualUpdates.Exists(visualUpdateEntry.HasSameUrl))
				{
					visualUpdates.Add(visualUpdateEntry.update);
				}
			}
			previousVisualPath = GetValueFromNodeOrDefaultSetting(xmlDocument.DocumentElement, "ns:previousVisualPath", xmlNamespaceManager, null);
			// A saved folder that no longer exists is replaced by the user profile folder, while a
			// missing or blank value stays null.
			if (!string.IsNullOrWhiteSpace(previousVisualPath) && !Directory.Exists(previousVisualPath))
			{
				previousVisualPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			}
			language = GetValueFromNodeOrDefaultSetting(xmlDocument.DocumentElement, "ns:language", xmlNamespaceManager, Localization.GetCurrentLanguage().ToString());
			tsaServers = ReadTsaServers(xmlDocument, xmlNamespaceManager);
			// Without certificateFilters.xml in the shared folder the field stays null, and
			// GetCertificateFilters returns null.
			if (File.Exists(Path.Combine(AppEnviroment.ConfigPath, "certificateFilters.xml")))
			{
				certificateFilters = new CertificateFilters();
			}
		}
		catch (FileNotFoundException ex)
		{
			throw ex;
		}
	}

	public static List<VisualUpdate> GetVisualUpdates()
	{
		return visualUpdates;
	}

	public static void SetVisualUpdates(List<VisualUpdate> value)
	{
		visualUpdates = value;
	}

	/// <summary>
	/// Vrati zoznam dostupnych verzii z Visualization\visualVersions.xml
	/// </summary>
	public static List<VisualizationInfo> LoadVisualizations()
	{
		// Returns null when the file is missing or a failure occurs outside the per-entry handler.
		try
		{
			string text = Path.Combine(AppEnviroment.VisualizationsPath, "visualVersions.xml");
			if (!File.Exists(text))
			{
				return null;
			}
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(text);
			xmlDocument = FixNamespaceOfSavedConfig(xmlDocument, text, "http://www.vendor.example/dview/visualVersions");
			XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
			xmlNamespaceManager.AddNamespace("ns", "http://www.vendor.example/dview/visualVersions");
			List<VisualizationInfo> list = new List<VisualizationInfo>();
			foreach (XmlNode item in xmlDocument.SelectNodes("ns:visualVersion", xmlNamespaceManager))
			{
				// An entry lacking url, name, releaseDate or silent, or with an unparsable date,
				// throws here and is skipped; releaseDate is parsed in the current culture, made
				// local and formatted the en-US way.
				try
				{
					//pozrieme sa, ci cesta obsahuje cislo verzie, ak ano tak verziu zoberieme			
					list.Add(new VisualizationInfo(item.Attributes.GetNamedItem("url").Value, item.Attributes.GetNamedItem("name").Value, DateTime.Parse(item.Attributes.GetNamedItem("releaseDate").Value).ToLocalTime().ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US")), item.Attributes.GetNamedItem("silent").Value, GetVersionByUrl(item.Attributes.GetNamedItem("url").Value)));
				}
				catch
				{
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
	/// Reads the searchVisualVersions flag; the autoUpdate flag is read by GetIsFeatureEnabled.
	/// </summary>
	public static bool GetAutoUpdate()
	{
		return searchVisualVersions;
	}

	public static void SetAutoUpdate(bool value)
	{
		searchVisualVersions = value;
	}

	/// <summary>
	/// Nastavi verziu podla URL
	/// </summary>
	public static void SetVersion(string url, string version)
	{
		// Only the first entry whose Url equals url exactly is changed; no match leaves the list
		// as it is.
		foreach (VisualUpdate visualUpdate in visualUpdates)
		{
			if (visualUpdate.Url == url)
			{
				visualUpdate.Version = version;
				break;
			}
		}
	}

	public static string GetDownloadFolder()
	{
		return previousVisualPath;
	}

	public static void SetDownloadFolder(string value)
	{
		previousVisualPath = value;
	}

	public static bool GetIsFeatureEnabled()
	{
		return autoUpdate;
	}

	public static void SetIsFeatureEnabled(bool value)
	{
		autoUpdate = value;
	}

	public static string GetServerUrl()
	{
		// With autoUpdate off, callers get null instead of the configured URL.
		if (!autoUpdate)
		{
			return null;
		}
		return updateURL;
	}

	public static string GetServerName()
	{
		return visualPath;
	}

	public static string GetLanguage()
	{
		return language;
	}

	public static void SetLanguage(string value)
	{
		language = value;
	}

	internal static CertificateFilters GetCertificateFilters()
	{
		return certificateFilters;
	}

	public static bool SaveSettings()
	{
		try
		{
			// An existing user file is deleted first; the folder is created only when the file is
			// absent and the folder is missing.
			if (File.Exists(Path.Combine(AppEnviroment.UserConfigPath, "Config.xml")))
			{
				File.Delete(Path.Combine(AppEnviroment.UserConfigPath, "Config.xml"));
			}
			else if (!Directory.Exists(AppEnviroment.UserConfigPath))
			{
				Directory.CreateDirectory(AppEnviroment.UserConfigPath);
			}
			// Bool values are written as "True" or "False", which Convert.ToBoolean reads back; an
			// element written with no text is treated by Load as missing and replaced by its
			// default.
			XmlTextWriter xmlTextWriter = new XmlTextWriter(Path.Combine(AppEnviroment.UserConfigPath, "Config.xml"), Encoding.UTF8);
			xmlTextWriter.Formatting = Formatting.Indented;
			xmlTextWriter.WriteStartDocument();
			xmlTextWriter.WriteStartElement("config");
			xmlTextWriter.WriteAttributeString("xmlns", "http://www.vendor.example/");
			xmlTextWriter.WriteStartElement("update");
			xmlTextWriter.WriteElementString("updateURL", updateURL);
			xmlTextWriter.WriteElementString("autoUpdate", GetIsFeatureEnabled().ToString());
			xmlTextWriter.WriteElementString("searchVisualVersions", GetAutoUpdate().ToString());
			foreach (VisualUpdate visualUpdate in visualUpdates)
			{
				xmlTextWriter.WriteStartElement("updatedVisual");
				xmlTextWriter.WriteElementString("url", visualUpdate.Url);
				xmlTextWriter.WriteElementString("version", visualUpdate.Version);
				xmlTextWriter.WriteEndElement();
			}
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteElementString("visualPath", visualPath);
			xmlTextWriter.WriteElementString("previousVisualPath", previousVisualPath);
			xmlTextWriter.WriteElementString("language", language);
			WriteTsaServers(xmlTextWriter);
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndDocument();
			xmlTextWriter.Close();
			// The method either returns true or rethrows, so callers must handle exceptions rather
			// than check for false.
			return true;
		}
		catch (Exception ex)
		{
			throw ex;
		}
	}

	private static XmlDocument FixNamespaceOfSavedConfig(XmlDocument document, string path, string namespaceUri)
	{
		// Setting xmlns on a loaded element does not move its nodes into that namespace, so the
		// file is saved and reloaded, after which unprefixed elements belong to namespaceUri.
		if (string.IsNullOrWhiteSpace(document.DocumentElement.NamespaceURI) || !object.Equals(namespaceUri, document.DocumentElement.NamespaceURI))
		{
			document.DocumentElement.SetAttribute("xmlns", namespaceUri);
			document.Save(path);
			document = new XmlDocument();
			document.Load(path);
		}
		return document;
	}

	private static string GetVersionByUrl(string url)
	{
		try
		{
			//zistit ci url obsahuje verziu v cisle (napr. 5.1.0.3)
			Uri uri = new Uri(url);
			string[] array = uri.LocalPath.Split(new char[1]
			{
				'/'
			}, StringSplitOptions.RemoveEmptyEntries);
			string text = array[array.Length - 2];
			if (versionPattern.IsMatch(text))
			{
				return text;
			}
			return string.Empty;
		}
		catch
		{
			return string.Empty;
		}
	}

	private static string GetValueFromNode(XmlNode node, string xpath, XmlNamespaceManager namespaceManager)
	{
		XmlNode xmlNode = node.SelectSingleNode(xpath, namespaceManager);
		if (xmlNode == null)
		{
			return null;
		}
		return xmlNode.InnerText;
	}

	/// <summary>
	/// Returns -1 for a missing or blank node; non-numeric text makes Convert.ToInt32 throw.
	/// </summary>
	private static int GetNumericValueFromNode(XmlNode node, string xpath, XmlNamespaceManager namespaceManager)
	{
		XmlNode xmlNode = node.SelectSingleNode(xpath, namespaceManager);
		if (xmlNode == null || string.IsNullOrWhiteSpace(xmlNode.InnerText))
		{
			return -1;
		}
		return Convert.ToInt32(xmlNode.InnerText);
	}

	/// <summary>
	/// A null context node, as when config is absent from the document, gives the default, and so
	/// does a missing or blank child.
	/// </summary>
	private static bool GetValueFromNodeOrDefaultSetting(XmlNode node, string xpath, XmlNamespaceManager namespaceManager, bool defaultValue)
	{
		if (node == null)
		{
			return defaultValue;
		}
		XmlNode xmlNode = node.SelectSingleNode(xpath, namespaceManager);
		if (xmlNode == null || string.IsNullOrWhiteSpace(xmlNode.InnerText))
		{
			return defaultValue;
		}
		return Convert.ToBoolean(xmlNode.InnerText);
	}

	private static string GetValueFromNodeOrDefaultSetting(XmlNode node, string xpath, XmlNamespaceManager namespaceManager, string defaultValue)
	{
		if (node == null)
		{
			return defaultValue;
		}
		XmlNode xmlNode = node.SelectSingleNode(xpath, namespaceManager);
		if (xmlNode == null || string.IsNullOrWhiteSpace(xmlNode.InnerText))
		{
			return defaultValue;
		}
		return xmlNode.InnerText;
	}
}

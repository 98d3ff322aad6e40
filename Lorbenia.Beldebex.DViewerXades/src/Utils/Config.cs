using System.IO;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Lorbenia.Beldebex.DViewerXades.Utils
{
    /// <summary>
    /// Třída pro práci s configuračním souborem.
    /// </summary>
    public class Config
    { 
        #region konstruktor

        /// <summary>
        /// Konstruktor načítá hodnoty z aktuálně načteného XML souboru. Pokud soubor nebude nalezen
        /// vyhozuje chybu ktera musí být v program osetřena. 
        /// </summary>
        /// <exception cref="System.IO.FileNotFoundException">
        /// Pokud konfigurační soubor nebude nalezen je vyvozena chyba. Tuto chybu musíte ošetřit
        /// pouze v rámci jednoho volání.
        /// </exception>
        public Config()
        {
            // The whole file is loaded into memory. Setters change only this copy until SaveConfig
            // writes it back. Errors other than a missing file, such as malformed XML, also
            // propagate.
            try
            {
                configXml = new XmlDocument();
                configXml.Load(Path.Combine(AppEnviroment.VisualizationsPath, fileName));
            }
            catch (FileNotFoundException e)
            {
                throw e;
            }
        }

        #endregion


        #region ConfigExist

        /// <summary>
        /// Metoda ověřuje, jestli konfigurační soubor existuje
        /// </summary>
        /// <returns>Vrací True pokud konfigurační soubor existuje. Vrací False pokud  konfigurace neexistuje</returns>
        public static bool ConfigExist()
        {
            if (File.Exists(Path.Combine(AppEnviroment.VisualizationsPath, fileName)))
                return true;
            else
                return false;
        }
        #endregion


        #region VisualizationUpdates

        /// <summary>
        /// Procedura pro práci s updaty vizualizací
        /// </summary>
        public List<VisualUpdate> VisualizationUpdates
        {
            get
            {
                try
                {
                    List<VisualUpdate> visualUpdates = new List<VisualUpdate>();
                    // Reads every VisualizationUpdate under any VisualizationUpdates element. Each
                    // entry needs Url and Version children; otherwise SelectSingleNode returns
                    // null and reading InnerText throws.
                    XmlNodeList macroXml = configXml.SelectNodes("//VisualizationUpdates/VisualizationUpdate");
                    foreach (XmlNode node in macroXml)
                    {
                        visualUpdates.Add(new VisualUpdate()
                        {
                            Url = node.SelectSingleNode("Url").InnerText,
                            Version = node.SelectSingleNode("Version").InnerText
                        });
                    }
                    return visualUpdates;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                try
                {
                    List<VisualUpdate> visualUpdates = value;
                    // The list is replaced wholesale, not merged. RemoveAll also drops attributes
                    // of the element. An empty list leaves it empty.
                    configXml.SelectSingleNode("//VisualizationUpdates").RemoveAll();
                    foreach (VisualUpdate visUpdate in visualUpdates)
                    {
                        XmlElement parentElement = configXml.CreateElement("VisualizationUpdate");
                        XmlElement url = configXml.CreateElement("Url");
                        XmlElement version = configXml.CreateElement("Version");

                        url.InnerText = visUpdate.Url;
                        version.InnerText = visUpdate.Version;

                        parentElement.AppendChild(url);
                        parentElement.AppendChild(version);

                        // Appends to the first VisualizationUpdates element in document order, so
                        // entries keep the order of the given list.
                        configXml.SelectSingleNode("//VisualizationUpdates").AppendChild(parentElement);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

		/// <summary>
		/// Nastaví novou verzi pro příslušnou vizualizaci
		/// </summary>
		/// <param name="url">Identifikátor vizualizace</param>
		/// <param name="version">Nová verze vizualizace</param>
		public void SetVersionForUrl(string url, string version)
		{
			// A null url is matched as empty text. Only the first entry with a matching Url is
			// updated; later duplicates keep their version.
			string wantedUrl = url ?? "";
			XmlNode visualizationNode = null;
			foreach (XmlNode node in this.configXml.SelectNodes("//VisualizationUpdates/VisualizationUpdate"))
			{
				XmlNode urlNode = node.SelectSingleNode("Url");
				if (urlNode != null && urlNode.InnerText == wantedUrl)
				{
					visualizationNode = node;
					break;
				}
			}
			// If no entry matches, visualizationNode is still null here and this line throws
			// NullReferenceException.
			visualizationNode.SelectSingleNode("Version").InnerText = version;
		}

		#endregion


        #region UrlProxy

        /// <summary>
        /// Načítá a ukládá url proxy.
        /// </summary>
        public string UrlProxy
        {
            get
            {
                try
                {
                    // "//UrlProxy" takes the first such element anywhere in the document. If it is
                    // absent, SelectSingleNode returns null and the getter throws.
                    return configXml.SelectSingleNode("//UrlProxy").InnerText;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                try
                {
                    // Changes only the in-memory document. SaveConfig must be called to persist
                    // the value.
                    configXml.SelectSingleNode("//UrlProxy").InnerText = value;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion


        #region ProxyLogin

        /// <summary>
        /// Načítá a ukládáproxy login jména.
        /// </summary>
        public string ProxyLogin
        {
            get
            {
                try
                {
                    return configXml.SelectSingleNode("//ProxyLogin").InnerText;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//ProxyLogin").InnerText = value;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion


        #region ProxyPassword

        /// <summary>
        /// Načítá a ukládá heslo pro přístup k proxy serveru
        /// </summary>
        public string ProxyPassword
        {
            get
            {
                try
                {
                    // config.xml lies in the all-users folder, so the password is kept encrypted for
                    // the current user (Base64 of DPAPI data). A password saved before in plain
                    // text is returned as it is.
                    string password = configXml.SelectSingleNode("//ProxyPassword").InnerText;
                    if (password == "")
                        return password;
                    try
                    {
                        return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(password), null, DataProtectionScope.CurrentUser));
                    }
                    catch (FormatException)
                    {
                        return password;
                    }
                    catch (CryptographicException)
                    {
                        return password;
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//ProxyPassword").InnerText = String.IsNullOrEmpty(value) ? ""
                        : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion


        #region UserAccountDomain

        /// <summary>
        /// Načítá a ukládá doménu
        /// </summary>
        public string UserAccountDomain
        {
            get
            {
                try
                {
                    return configXml.SelectSingleNode("//UserAccountDomain").InnerText;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//UserAccountDomain").InnerText = value;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion


        #region AcceptInvalidSSlConnection

        /// <summary>
        /// Nastavuje nebo vrací příznak přeskakování validačních chyb SSL
        /// </summary>
        public Boolean AcceptInvalidSSlConnection
        {
            get 
            {
                try
                {
                    // Convert.ToBoolean accepts "True" or "false" in any case. A missing element
                    // or other text yields false instead of throwing.
                    return Convert.ToBoolean(configXml.SelectSingleNode("//AcceptInvalidSSLConnection").InnerText);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            set
            {  
                try
                {
                    // bool.ToString writes "True" or "False", which the getters read back with
                    // Convert.ToBoolean.
                    configXml.SelectSingleNode("//AcceptInvalidSSLConnection").InnerText = value.ToString();
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion


        #region StartDirectory

        /// <summary>
        /// Nastavuje nebo vrací aktuální explorer 
        /// </summary>
        public string StartDirectory
        {
            get
            {
                try
                {
                    return configXml.SelectSingleNode("//StartDirectory").InnerText;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//StartDirectory").InnerText = value;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion


        #region ShowSignatureCertificate

        /// <summary>
        /// Nastavuje nebo vrací hodnotu zda se při prvním načítání dokumenty zobrazí informace o certifikátu
        /// </summary>
        public Boolean ShowSignatureCertificate
        {
            get
            {
                // Unlike AcceptInvalidSSlConnection, a missing element or unparseable text throws
                // here.
                return Convert.ToBoolean(configXml.SelectSingleNode("//ShowSignatureCertificate").InnerText);
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//ShowSignatureCertificate").InnerText = value.ToString();
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion


        #region ShowExpandedTree

        /// <summary>
        /// Nastavuje nebo vrací hodnotu zda se při prvním načítání dokumentu zobrazí ve stromové struktuře 
        /// aktuální adresář (vygenerované xml a složka temp pro dočasnou složku)
        /// </summary>
        public Boolean ShowExpandedTree
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(configXml.SelectSingleNode("//ShowExpandedTree").InnerText);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//ShowExpandedTree").InnerText = value.ToString();
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion


        #region SaveConfig

        /// <summary>
        /// Provedeme uložení aktuálních nastavení do konfigurace. Provést tuto metodu před
        /// zavřením programu.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                // Overwrites config.xml in place. Values set since loading are lost if this is not
                // called.
                configXml.Save(Path.Combine(AppEnviroment.VisualizationsPath, fileName));
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        private const string fileName = "config.xml";
        XmlDocument configXml;
        private bool acceptInvalidSSlConnection = true;
    }
}

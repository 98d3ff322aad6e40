using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    /// <summary>
    /// Trieda pre komunikaciu s konfiguracnym suborom
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Referencia na konfiguracny subor
        /// </summary>
        private const string fileName = "config.xml";

        /// <summary>
        /// Dokument do ktoreho nacitame konfiguraciu aplikacie
        /// </summary>
        private XmlDocument configXml;

        /// <summary>
        /// Namespace, do ktoreho patri config.xml
        /// </summary>
        private const string cfgNs = "http://www.lorbenia.sk/ep/products/dviewer/configuration/config/v1.0";

        /// <summary>
        /// Nacitanie konfiguracie do pripravenej struktury
        /// </summary>
        public Config()
        {
            try
            {
                bool configLoaded = false;
                configXml = new XmlDocument();

                if (File.Exists(Path.Combine(AppEnviroment.UserConfigPath, fileName)))
                {
                    configXml.Load(Path.Combine(AppEnviroment.UserConfigPath, fileName));
                    if (!string.IsNullOrWhiteSpace(configXml.DocumentElement.NamespaceURI) && cfgNs.Equals(configXml.DocumentElement.NamespaceURI))
                    {
                        configLoaded = true;
                    } else
                    {
                        // delete obsolete config
                        File.Delete(Path.Combine(AppEnviroment.UserConfigPath, fileName));
                        configLoaded = false;
                    }
                }
                if (!configLoaded)
                {
                    configXml.Load(Path.Combine(AppEnviroment.ConfigPath, fileName));
                }

                if (!string.IsNullOrWhiteSpace(configXml.DocumentElement.NamespaceURI))
                {
                    if (!cfgNs.Equals(configXml.DocumentElement.NamespaceURI))
                    {
                        throw new Exception("Unknown config.xml namespace: " + configXml.DocumentElement.NamespaceURI);
                    }
                } else
                {
                    configXml.DocumentElement.SetAttribute("xmlns", cfgNs);
                    SaveConfig();
                    configXml = new XmlDocument();
                    configXml.Load(Path.Combine(AppEnviroment.UserConfigPath, fileName));
                }

                nsMgr = new XmlNamespaceManager(configXml.NameTable);
                nsMgr.AddNamespace("cfg", cfgNs);

            }
            catch (FileNotFoundException ex)
            {
                throw ex;
            }
        }

        #region Metody pre pracu s konfiguracnym suborom

        /// <summary>
        /// Metoda vracia informaciu o existencii konfiguracneho suboru
        /// </summary>
        /// <returns>Informacia ci subor existuje alebo nie</returns>
        public static bool ConfigExist()
        {
            if (File.Exists(Path.Combine(AppEnviroment.ConfigPath, fileName)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Videja, ktore je potom mozne pouzit na to, aby sa 
        /// vedelo ci existuje nova verzia vizualizacie a ci sa ma stiahnut 
        /// </summary>
        public List<VisualUpdate> VisualizationUpdates
        {
            get
            {
                try
                {
                    List<VisualUpdate> visualUpdates = new List<VisualUpdate>();

                    XmlNodeList updates = configXml.SelectNodes("//cfg:VisualizationUpdates/cfg:VisualizationUpdate", nsMgr);
                    foreach (XmlNode update in updates)
                    {
                        visualUpdates.Add(new VisualUpdate { Url = update.SelectSingleNode("cfg:Url", nsMgr).InnerText, Version = update.SelectSingleNode("cfg:Version", nsMgr).InnerText });
                    }
                    return visualUpdates;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                try
                {
                    List<VisualUpdate> visualUpdates = value;
                    configXml.SelectSingleNode("//cfg:VisualizationUpdates", nsMgr).RemoveAll();
                    foreach (VisualUpdate visualUpdate in visualUpdates)
                    {
                        XmlElement xmlVisualUpdate = configXml.CreateElement("VisualizationUpdate", cfgNs);
                        XmlElement xmlUrl = configXml.CreateElement("Url", cfgNs);
                        XmlElement xmlVersion = configXml.CreateElement("Version", cfgNs);

                        xmlUrl.InnerText = visualUpdate.Url;
                        xmlVersion.InnerText = visualUpdate.Version;

                        xmlVisualUpdate.AppendChild(xmlUrl);
                        xmlVisualUpdate.AppendChild(xmlVersion);

                        configXml.SelectSingleNode("//cfg:VisualizationUpdates", nsMgr).AppendChild(xmlVisualUpdate);
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Zmeni verziu zdroja vizualizacii ziskaneho
        /// z konfiguracie
        /// </summary>
        /// <param name="url">Url vizualizacie ktorej hodnotu chceme zmenit</param>
        /// <param name="version">Nova hodnota verzie vizualizacie</param>
        public void SetVersionForUrl(string url, string version)
        {
            configXml.SelectSingleNode("//cfg:VisualizationUpdates/cfg:VisualizationUpdate[cfg:Url = \"" + url + "\"]", nsMgr).SelectSingleNode("cfg:Version", nsMgr).InnerText = version;
        }

        /// <summary>
        /// Videja, ktore je potom mozne prostrednictvom get metody 
        /// ziskat adresu proxy servera, cez ktory sa aplikacia pripaja 
        /// k serveru, zaroven je mozne pomocou def. metody set zmenit 
        /// tuto hodnotu
        /// </summary>
        public string UrlProxy
        {
            get
            {
                try
                {
                    return configXml.SelectSingleNode("//cfg:UrlProxy", nsMgr).InnerText;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//cfg:UrlProxy", nsMgr).InnerText = value;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Videja, ktore je potom mozne prostrednictvom get metody 
        /// port na urovni proxy servera pomocou ktorej sa dostane ku vizualizacnemu 
        /// serveru, zaroven je mozne pomocou def. metody set zmenit tuto hodnotu, 
        /// tak aby znova bola s aktualnou platnostou pri pristupe k vizualizacnemu 
        /// serveru
        /// </summary>
        public int ProxyPort
        {
            get
            {
                try
                {
                    if (configXml.SelectSingleNode("//cfg:ProxyPort", nsMgr) != null && !String.IsNullOrEmpty(configXml.SelectSingleNode("//cfg:ProxyPort", nsMgr).InnerText))
                    {
                        return Convert.ToInt32(configXml.SelectSingleNode("//cfg:ProxyPort", nsMgr).InnerText);
                    }
                    return 0;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//cfg:ProxyPort", nsMgr).InnerText = value.ToString();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Videja, ktore je potom mozne prostrednictvom get metody 
        /// prihlasovacie meno pouzivatela pre prihlasenie na web server, 
        /// server pouziva k autentifikovaniu pouzivatela pre zobrazenie 
        /// vizualizacii ktore nie su verejne pristupne, zaroven je mozne 
        /// pomocou def. metody set zmenit tuto hodnotu, tak aby znova bola 
        /// s aktualnou platnostou pri pristupe k dalsej vizualizacii
        /// </summary>
        public string ProxyLogin
        {
            get
            {
                try
                {
                    return configXml.SelectSingleNode("//cfg:ProxyLogin", nsMgr).InnerText;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//cfg:ProxyLogin", nsMgr).InnerText = value;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Videja, ktore je potom mozne prostrednictvom get metody 
        /// heslo pouzivatela pre prihlasenie na web server, 
        /// server pouziva k autentifikovaniu pouzivatela pre zobrazenie 
        /// vizualizacii ktore nie su verejne pristupne, zaroven je mozne 
        /// pomocou def. metody set zmenit tuto hodnotu, tak aby znova bola 
        /// s aktualnou platnostou pri pristupe k dalsej vizualizacii
        /// </summary>
        public string ProxyPassword
        {
            get
            {
                try
                {
                    return configXml.SelectSingleNode("//cfg:ProxyPassword", nsMgr).InnerText;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//cfg:ProxyPassword", nsMgr).InnerText = value;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Videja, ktore je potom mozne prostrednictvom get metody 
        /// prihlasovacia domena pouzivatela pre prihlasenie na web server, 
        /// server pouziva k autentifikovaniu pouzivatela pre zobrazenie 
        /// vizualizacii ktore nie su verejne pristupne, zaroven je mozne 
        /// pomocou def. metody set zmenit tuto hodnotu, tak aby znova bola 
        /// s aktualnou platnostou pri pristupe k dalsej vizualizacii
        /// </summary>
        public string UserAccountDomain
        {
            get
            {
                try
                {
                    return configXml.SelectSingleNode("//cfg:UserAccountDomain", nsMgr).InnerText;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//cfg:UserAccountDomain", nsMgr).InnerText = value;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Videja, ktore je potom mozne prostrednictvom get metody 
        /// poskytnut do aplikacie informaciu o tom, ze ci ma akceptovat na serveri 
        /// aj potencialne neplatne SSL certifikaty, zaroven je mozne 
        /// pomocou def. metody set zmenit tuto hodnotu, tak aby bola 
        /// s aktualnou platnostou pri pristupe k serveru 
        /// </summary>
        public bool AcceptInvalidSSlConnection
        {
            get
            {
                try
                {
                  return Convert.ToBoolean(configXml.SelectSingleNode("//cfg:AcceptInvalidSSLConnection", nsMgr).InnerText);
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
                    configXml.SelectSingleNode("//cfg:AcceptInvalidSSLConnection", nsMgr).InnerText = value.ToString();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Videja, ktore je potom mozne prostrednictvom get metody 
        /// poskytnut do aplikacie informaciu o adresari na ktory sa vymeni 
        /// informacia pri prechode napriklad do Favorites, zaroven je mozne 
        /// informaciu zmenit v ramci set a to info zustane v atribute definitivne, 
        /// alebo dokym neprepiseme hodnotu atributu application config file
        /// </summary>
        public string StartDirectory
        {
            get
            {
                try
                {
                    return configXml.SelectSingleNode("//cfg:StartDirectory", nsMgr).InnerText;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//cfg:StartDirectory", nsMgr).InnerText = value;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Viditelnost certifikatu pri zobrazovani digitalneho podpisu.
        /// </summary>
        public bool ShowSignatureCertificate
        {
            get
            {
                return Convert.ToBoolean(configXml.SelectSingleNode("//cfg:ShowSignatureCertificate", nsMgr).InnerText);
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//cfg:ShowSignatureCertificate", nsMgr).InnerText = value.ToString();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Videja, ktore je potom mozne prostrednictvom get metody 
        /// poskytnut do aplikacie informaciu o tom, ze ci sa ma expandovat 
        /// vsetko info v ramci stromovej struktury alebo nie, zaroven je mozne 
        /// pomocou def. metody set zmenit tuto hodnotu, tak aby bola 
        /// platna priamo aj pre dalsie spustene aplikacie 
        /// </summary>
        public bool ShowExpandedTree
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(configXml.SelectSingleNode("//cfg:ShowExpandedTree", nsMgr).InnerText);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                try
                {
                    configXml.SelectSingleNode("//cfg:ShowExpandedTree", nsMgr).InnerText = value.ToString();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Ziskanie aktualneho jazyka z konfiguracneho subora
        /// </summary>
        public string CurrentLanguage
        {
            get
            {
                try
                {
                    return configXml.SelectSingleNode("//cfg:CurrentLanguage", nsMgr).InnerText;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    if (configXml.SelectSingleNode("//cfg:CurrentLanguage", nsMgr) == null)
                    {
                        XmlNode newEl = configXml.CreateNode(XmlNodeType.Element, "CurrentLanguage", cfgNs);
                        newEl.InnerText = value.ToString();
                        configXml.SelectSingleNode("//cfg:Config", nsMgr).AppendChild(newEl);
                    }
                    else
                    {
                        configXml.SelectSingleNode("//cfg:CurrentLanguage", nsMgr).InnerText = value.ToString();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        private XmlNamespaceManager nsMgr;

        /// <summary>
        /// Def. metoda, ktore je mozne pouzit v pripade, ze chceme 
        /// udalosti z predosleho bodu posunut aj do pripadneho def. 
        /// configu - a nie iba do CurrConfig
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                if (!Directory.Exists(AppEnviroment.UserConfigPath))
                {
                    Directory.CreateDirectory(AppEnviroment.UserConfigPath);
                }

                configXml.Save(Path.Combine(AppEnviroment.UserConfigPath, fileName));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}

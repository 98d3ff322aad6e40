using Lorbenia.Beldebex.DViewerCore;
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Dialogs
{
    /// <summary>
    /// Nastavenia nainstalovaneho prehliadaca DViewer (config.xml), ktore pouziva okno komponentu:
    /// pouzivatelska kopia ma prednost pred spolocnou; bez konfiguracie su hodnoty null.
    /// </summary>
    internal sealed class ViewerConfig
    {
        private const string fileName = "config.xml";
        private const string cfgNs = "http://www.lorbenia.sk/ep/products/dviewer/configuration/config/v1.0";

        private XmlDocument configXml;
        private XmlNamespaceManager nsMgr;

        public ViewerConfig()
        {
            foreach (string folder in new String[] { AppEnviroment.UserConfigPath, AppEnviroment.VisualizationsPath })
            {
                string path = Path.Combine(folder, fileName);
                if (!File.Exists(path))
                {
                    continue;
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                if (cfgNs.Equals(doc.DocumentElement.NamespaceURI))
                {
                    configXml = doc;
                    break;
                }
            }
            nsMgr = new XmlNamespaceManager(configXml == null ? new NameTable() : configXml.NameTable);
            nsMgr.AddNamespace("cfg", cfgNs);
        }

        /// <summary>
        /// Jazyk prehliadaca (SK, EN, DE)
        /// </summary>
        public String GetLanguage()
        {
            return GetValue("//cfg:CurrentLanguage");
        }

        /// <summary>
        /// Adresa servera vizualizacii (prva z VisualizationUpdates)
        /// </summary>
        public String GetServerUrl()
        {
            return GetValue("//cfg:VisualizationUpdates/cfg:VisualizationUpdate/cfg:Url");
        }

        /// <summary>
        /// Priecinok, v ktorom je komponent nainstalovany
        /// </summary>
        public String GetInstallPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        private String GetValue(String xpath)
        {
            XmlNode node = configXml == null ? null : configXml.SelectSingleNode(xpath, nsMgr);
            return node == null ? null : node.InnerText;
        }
    }
}

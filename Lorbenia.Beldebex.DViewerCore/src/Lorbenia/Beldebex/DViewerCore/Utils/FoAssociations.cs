using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Trieda na prácu s visualizations.xml
    /// </summary>
    public class FoAssociations
    {
        private XmlDocument associationsXml;
        private const string xmlPath = "visualizations.xml";
        private String foAssociation;
        private XmlNamespaceManager nsMgr;
        private const string visNs = "http://www.lorbenia.sk/ep/products/dviewer/configuration/visualizations/v1.0";

        /// <summary>
        /// Metoda na vraćanie vygenerovanej cesty
        /// </summary>
        public String FoAssociation
        {
            get
            {
                // Throws if ExistVisualization has not returned 1 first, because the relative path
                // is still null.
                return Path.Combine(ControlEnviroment.VisualizationsPath, this.foAssociation);
            }
        }

        /// <summary>
        /// Konštruktor triedy
        /// Inicializácia
        /// </summary>
        public FoAssociations()
        {
            // A missing visualizations.xml leaves the document and namespace manager null, and
            // later lookups then throw; other load errors propagate.
            try
            {
                this.associationsXml = new XmlDocument();
                this.associationsXml.Load(Path.Combine(ControlEnviroment.VisualizationsPath, xmlPath));
                this.associationsXml = checkAndUpdateNamespace(this.associationsXml, Path.Combine(ControlEnviroment.VisualizationsPath, xmlPath), visNs);

                this.nsMgr = new XmlNamespaceManager(this.associationsXml.NameTable);
                this.nsMgr.AddNamespace("vis", visNs);
            }
            catch (System.IO.FileNotFoundException)
            {
            }
        }

        /// <summary>
        /// Metoda slúži na určenie cesty k vizualizaci, ktorú chceme použit
        /// na vizualizáciu dát
        /// </summary>
        /// <param name="type"></param>
        /// <param name="visualTransformType"></param>
        /// <param name="visualTransformURI"></param>
        /// <returns></returns>
        public int ExistVisualization(string type, string visualTransformType, string visualTransformURI)
        {
            // Values pass through ToXPathLiteral so quotes in them cannot change the query.
            XmlNodeList results = this.associationsXml.SelectNodes("//vis:visualization[@type=" + ToXPathLiteral(type) + " and @visualTransformType=" + ToXPathLiteral(visualTransformType) + " and @visualTransformURI=" + ToXPathLiteral(visualTransformURI) + "]", nsMgr);
            XmlNode visual = null;
            if (results.Count > 0)
            {
                // Among matches already in force, the one with the latest validFromUtc is chosen;
                // entries that start in the future are skipped.
                long time = Int64.MaxValue;
                foreach (XmlNode node in results)
                {
                    DateTime validFrom;
                    // An unparsable date leaves validFrom at DateTime.MinValue, which makes the
                    // entry count as valid since the earliest time.
                    DateTime.TryParse(node.Attributes["validFromUtc"].Value, out validFrom);
                    long timeDifference = DateTime.UtcNow.Ticks - validFrom.Ticks;
                    if (timeDifference >= 0 && time > timeDifference)
                    {
                        visual = node;
                        time = timeDifference;
                    }
                }
            }
            // Returns 1 when a template was found, 2 when the type's version is newer than the one
            // configured, 3 when it is older, and 0 when there is nothing to compare.
            if (visual != null)
            {
                foAssociation = visual.Attributes["path"].Value;
                return 1;
            }
            else
            {
                // Versions come from the second dot-separated part of the file name and must be
                // integers, or Convert throws.
                int inVersion = Convert.ToInt32(GetVersionFromXml(GetNameFromUri(type)));
                if (inVersion != 0)
                {
                    if (Convert.ToInt32(GetVersionFromUri(type)) > inVersion)
                    {
                        return 2;
                    }
                    else if (Convert.ToInt32(GetVersionFromUri(type)) < inVersion)
                    {
                        return 3;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Metoda vytvori bezpecny XPath retazcovy literal zo zadanej hodnoty
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
            {
                // Null is matched as an empty string.
                return "\"\"";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            // A value holding both quote kinds is split at each double quote and joined with
            // concat, e.g. a"b'c becomes concat("a", '"', "b'c").
            return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
        }

        /// <summary>
        /// Metoda slúži na získanie verzie vizualizacie z URL zadanej v xml súbore
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private string GetVersionFromUri(string uri)
        {
            // The version is the part after the first dot of the name without extension, e.g.
            // "form.3.xsl" gives "3"; a name with no dot gives "0".
            string[] splitFileName = Path.GetFileNameWithoutExtension(uri).Split('.');
            if (splitFileName.Length > 1)
            {
                return splitFileName[1];
            }
            return "0";
        }

        /// <summary>
        /// Metoda slúži na získanie názvu vizualizacie z URL zadanej v xml súbore
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private string GetNameFromUri(string uri)
        {
            return Path.GetFileNameWithoutExtension(uri).Split('.')[0];
        }

        /// <summary>
        /// Metoda slúži na získanie verzie vizualizácie   zo zadaného 
        /// URL v xml visualizations.xml
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetVersionFromXml(string name)
        {
            string uri = "";
            string version = "0";
            XmlNodeList results = this.associationsXml.SelectNodes("//vis:visualization", nsMgr);

            // When several entries share a name, the version of the last one in the file is used.
            foreach (XmlNode node in results)
            {
                uri = node.Attributes["type"].Value.ToString();
                if (name == GetNameFromUri(uri))
                {
                    version = GetVersionFromUri(uri);
                }
            }

            return version;
        }

        /// <summary>
        /// Metoda ak nie je namespace zadaný vloží požadovaný namespace do xmldoc
        /// a uloží súbor s novým namespacom
        /// </summary>
        /// <param name="xDoc">xml dokument, kt. sa bude ovievať</param>
        /// <param name="xDocPath">cesta k súboru</param>
        /// <param name="requiredNs">požadovaný namespace</param>
        /// <returns>spracovaný xmldoc</returns>
        private XmlDocument checkAndUpdateNamespace(XmlDocument xDoc, string xDocPath, string requiredNs)
        {
            // Same rule as for mimetypes.xml: a wrong namespace throws, a missing one is added,
            // saved and reloaded so XPath with the "vis" prefix can match.
            if (!String.IsNullOrWhiteSpace(xDoc.DocumentElement.NamespaceURI))
            {
                if (!Object.Equals(requiredNs, xDoc.DocumentElement.NamespaceURI))
                {
                    throw new Exception("Unknown visualizations.xml namespace: " + xDoc.DocumentElement.NamespaceURI);
                }
            }
            else
            {
                xDoc.DocumentElement.SetAttribute("xmlns", requiredNs);
                xDoc.Save(xDocPath);
                xDoc = new XmlDocument();
                xDoc.Load(xDocPath);

            }

            return xDoc;
        }
    }
}

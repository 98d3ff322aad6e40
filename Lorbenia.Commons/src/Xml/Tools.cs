/*
 * Reads an XML configuration file and accepts it only when its root element is in the expected
 * namespace; RemoveBOM drops any text before the first '<' so that parsing starts at markup.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Text;

namespace Lorbenia.Commons.Xml
{
    public class Tools
    {
        /// <summary>
        /// Returns null with an error message when the file is absent. Unparsable content, or a
        /// root namespace that is missing or different, throws XmlException, which
        /// NetworkSettings.Initialize treats as a corrupt file. Namespaces are compared as URIs,
        /// ignoring case.
        /// </summary>
        public static XmlDocument LoadXmlDocument(string configPath, string docNamespace, out string error)
        {
            error = string.Empty;
            if (!File.Exists(configPath))
            {
                error = "Config file does not exist.";
                return null;
            }

            // The text is parsed from the string as element content, and a null XmlResolver stops
            // external references from being resolved.
            var reader = new XmlTextReader(Tools.RemoveBOM(File.ReadAllText(configPath, Encoding.UTF8)), XmlNodeType.Element, null);
            reader.Normalization = true;
            reader.XmlResolver = null;
            var doc = new System.Xml.XmlDocument();
            doc.Load(reader);
            reader.Close();

            if (string.IsNullOrWhiteSpace(doc.DocumentElement?.NamespaceURI))
            {
                throw new XmlException("Config file is empty or does not contain namespaceURI");
            }

            if (System.Uri.Compare(new System.Uri(doc.DocumentElement.NamespaceURI), new System.Uri(docNamespace), UriComponents.AbsoluteUri, UriFormat.Unescaped, System.StringComparison.OrdinalIgnoreCase) != 0)
            {
                throw new XmlException("Config file contains invalid namespaceURI='" + doc.DocumentElement.NamespaceURI + "'");
            }
            return doc;
        }

        /// <summary>
        /// odstrani Byte Order Mark(BOM) z XML suboru ked je pred pociatkom elementu
        /// </summary>
        /// <param name="input">obsah suboru ako string</param>
        /// <returns>spracovane xml bez BOM</returns>
        public static string RemoveBOM(string input)
        {
            // For example, "  <root/>" gives start 2 and returns "<root/>"; when '<' comes first
            // or is absent, the input is returned unchanged.
            var start = input.IndexOf('<');
            if (start > 0)
            {
                input = input.Substring(start, input.Length - start);
            }
            return input;
        }
    }
}

/*
 * Reads licence messages from an XML string given to the constructor and returns them by language.
 * NotValidLicence and DefaultLicenceKey elements are handled the same way. An element with a lang
 * attribute is stored under that code in upper case; one without it becomes the fallback text, and
 * when there are several, the last one wins. The getters try the language first, then the
 * fallback, and otherwise return an empty string.
 */
using System.Collections.Generic;
using System.Xml;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public class TextResources
    {
        public static string TrNS = "urn:eid.hr:beldebex:certTranslationTypes";
        string notValidLicence;
        private Dictionary<string, string> notValidLicenceDict = new Dictionary<string, string>();

        string defaultLicenceKey;
        private Dictionary<string, string> defaultLicenceKeyDict = new Dictionary<string, string>();

        public TextResources(string textResources)
        {
            try
            {
                XmlTextReader reader = new XmlTextReader(textResources, XmlNodeType.Element, null);
                // A null XmlResolver keeps the reader from resolving any external resources the
                // XML refers to.
                reader.XmlResolver = null;
                reader.Normalization = true;

                var xDoc = new XmlDocument();
                xDoc.Load(reader);
                reader.Close();

                var nsmgr = new XmlNamespaceManager(xDoc.NameTable);
                nsmgr.AddNamespace("translationTypes", TrNS);

                notValidLicenceDict = new Dictionary<string, string>();
                foreach (XmlNode nvl in xDoc.SelectNodes("//translationTypes:NotValidLicence", nsmgr))
                {
                    if (nvl.Attributes["lang"] == null)
                    {
                        notValidLicence = nvl.InnerText;
                    }
                    else
                    {
                        var lang = nvl.Attributes["lang"].InnerText;
                        var text = nvl.InnerText;
                        // Codes are stored in upper case, so "hr" and "HR" collide here, and the
                        // second one makes Add throw, which sends control to the catch.
                        notValidLicenceDict.Add(lang.ToUpper(), text);
                    }
                }
                defaultLicenceKeyDict = new Dictionary<string, string>();
                foreach (XmlNode nvl in xDoc.SelectNodes("//translationTypes:DefaultLicenceKey", nsmgr))
                {
                    if (nvl.Attributes["lang"] == null)
                    {
                        defaultLicenceKey = nvl.InnerText;
                    }
                    else
                    {
                        var lang = nvl.Attributes["lang"].InnerText;
                        var text = nvl.InnerText;
                        defaultLicenceKeyDict.Add(lang.ToUpper(), text);
                    }
                }
            }
            catch
            {
                // After any parse failure, both language tables are empty. The NotValidLicence
                // fallback is reset to null, while a DefaultLicenceKey fallback read before the
                // failure is kept.
                notValidLicenceDict.Clear();
                notValidLicence = null;

                defaultLicenceKeyDict.Clear();
            }
        }

        public string GetNotValidLicence(string lang)
        {
            // A null lang throws NullReferenceException. Example: with the stored code "EN", both
            // "en" and "En" match.
            if (notValidLicenceDict.ContainsKey(lang.ToUpper()))
            {
                return notValidLicenceDict[lang.ToUpper()];
            }
            // A fallback that is only whitespace counts as missing, so the method returns an empty
            // string.
            if (!System.String.IsNullOrWhiteSpace(notValidLicence))
            {
                return notValidLicence;
            }
            return string.Empty;
        }

        public string GetDefaultLicenceKey(string lang)
        {
            if (defaultLicenceKeyDict.ContainsKey(lang.ToUpper()))
            {
                return defaultLicenceKeyDict[lang.ToUpper()];
            }
            if (!System.String.IsNullOrWhiteSpace(defaultLicenceKey))
            {
                return defaultLicenceKey;
            }
            return string.Empty;
        }
    }
}

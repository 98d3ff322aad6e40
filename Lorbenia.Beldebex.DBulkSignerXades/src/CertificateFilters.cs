/*
 * Parses the certificate filter configuration into a dictionary of CertificateFilter keyed by each
 * filter's ID attribute, and hands each filter's cf:Rules subtree to CertificateFilter as XML
 * text. Any failure while reading clears the dictionary, so it ends either complete or empty.
 * Failures include a missing ID, Default or Rules element, a duplicate ID or language, and a
 * Default that is not a boolean.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    internal class CertificateFilters : Dictionary<string, CertificateFilter>
    {
        public static string CfNS = "http://www.lorbenia.sk/ep/products/dsigner/configuration/certificatefilter/v2.0";

        public CertificateFilters(string certificateFilters)
        {
            try
            {
                // Reads the string as an element fragment; Normalization makes the reader
                // normalize white space and attribute values.
                XmlTextReader r = new XmlTextReader(certificateFilters, XmlNodeType.Element, null);
                r.Normalization = true;
                XmlDocument doc = new XmlDocument();
                doc.Load(r);
                r.Close();

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("cf", CfNS);

                foreach (XmlNode filterNode in doc.SelectNodes("//cf:CertificateFilter", nsmgr))
                {
                    string id = filterNode.Attributes["ID"].InnerText;
                    XmlNodeList nameNodes = filterNode.SelectNodes("cf:Name", nsmgr);
                    Dictionary<string, string> names = new Dictionary<string, string>(nameNodes.Count);
                    string defaultName = null;
                    foreach (XmlNode nameNode in nameNodes)
                    {
                        // A Name without xml:lang becomes the fallback; if several lack it, the
                        // last one wins.
                        if (nameNode.Attributes["xml:lang"] == null)
                        {
                            defaultName = nameNode.InnerText;
                        }
                        else
                        {
                            string lang = nameNode.Attributes["xml:lang"].InnerText;
                            string name = nameNode.InnerText;
                            names.Add(lang.ToUpper(), name);
                        }
                    }
                    // Convert.ToBoolean accepts "true" or "false" in any case; "1" throws and
                    // empties the whole set.
                    bool checkedDefault = Convert.ToBoolean(filterNode.SelectSingleNode("cf:Default", nsmgr).InnerText);
                    string rules = filterNode.SelectSingleNode("cf:Rules", nsmgr).OuterXml;
                    this.Add(id, new CertificateFilter(id, names, defaultName, checkedDefault, rules));
                }                
            }
            catch
            {
                this.Clear();
            }
        }
    }
}

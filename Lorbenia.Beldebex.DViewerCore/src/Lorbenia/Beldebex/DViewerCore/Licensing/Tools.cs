/*
 * Reads the domain whitelist that ships inside the assembly as an embedded XML resource and gives
 * it to the rest of the viewer. GetLicencedUrls calls LoadDViewerWhiteList, which finds the
 * resource, reads it as UTF-8 text and hands it to GetDViewerWhiteListXml to collect each domain
 * element. Each step catches its own exceptions and returns null, so a missing or malformed
 * resource reaches callers as a null or empty list. ShowLicenseStatus and ActivateLicense report
 * through the shared message dialog of the core Tools class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;
namespace Lorbenia.Beldebex.DViewerCore.Licensing {
    public class Tools {
        public static bool CheckLicense(string url = null) {
            try {
                return true;
            }
            catch {
                return false;
            }
        }

        public static List<string> GetLicencedUrls() {
            try {
                // A null whitelist from the loader leaves this list empty rather than null, so
                // only an exception in this method itself makes it return null.
                List<string> retVal = new List<string>();

                List<string> dViewerWhiteList = LoadDViewerWhiteList();
                if (dViewerWhiteList != null) {
                    retVal.AddRange(dViewerWhiteList);
                }

                return retVal;
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Nacte informace o whitelistu domen, ze kterych je mozno hostovat DViewer z local resources (embedded resource)
        /// </summary>
        /// <returns></returns>
        private static List<string> LoadDViewerWhiteList() {
            try {
                Assembly locallyExecutingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Single throws when no resource name ends with the file name, and also when more
                // than one does; the catch below turns either case into a null result.
                string licenceFilename = locallyExecutingAssembly.GetManifestResourceNames().Single(m => m.EndsWith("DViewerXmlLicense.xml"));
                if (string.IsNullOrWhiteSpace(licenceFilename)) {
                    throw new Exception("DViewerXmlLicense not found");
                }

                string fileContent = null;
                using (var sr = new StreamReader(locallyExecutingAssembly.GetManifestResourceStream(licenceFilename), Encoding.UTF8)) {
                    fileContent = sr.ReadToEnd();
                }
                return GetDViewerWhiteListXml(fileContent);
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Shows the licence status: the domains the licence whitelists.
        /// </summary>
        public static void ShowLicenseStatus(Window owner) {
            List<string> urls = GetLicencedUrls();
            // Null and empty lists both produce the localized notice; otherwise each domain goes
            // on its own line, so two domains give a two-line body.
            string text = urls == null || urls.Count == 0 ? Localizer.upb("No licensed domains.") : string.Join(Environment.NewLine, urls);
            // This overload puts the text in the body part of the message window, below the
            // heading.
            DViewerCore.Tools.ShowMessage(owner, Localizer.upb("Licence"), text, Utils.MessageType.Info);
        }

        /// <summary>
        /// The whitelist is part of the library (an embedded resource), so a key entered at run
        /// time cannot extend it: the activation is refused.
        /// </summary>
        public static void ActivateLicense(Window owner, string licenseKey) {
            DViewerCore.Tools.ShowMessage(owner, Localizer.upb("The licence could not be activated."), Utils.MessageType.Error);
        }

        private static List<string> GetDViewerWhiteListXml(string dViewerWhiteList) {
            try {
                List<string> retVal = new List<string>();

                // The reader parses the text as element content, and with no XmlResolver it does
                // not fetch external DTDs or entities while loading.
                XmlTextReader xReader = new XmlTextReader(SizeFormatter.ToStream(dViewerWhiteList), XmlNodeType.Element, null);
                xReader.Normalization = true;
                xReader.XmlResolver = null;
                XmlDocument xml = new XmlDocument();
                xml.Load(xReader);
                xReader.Close();

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xml.NameTable);
                // The ns prefix is bound only so the XPath can address the namespaced elements;
                // every domain under a whiteList of a dViewerLicense element, at any depth, adds
                // its inner text in document order.
                namespaceManager.AddNamespace("ns", "http://www.viewer-license.example/schema/dViewerLicense");
                foreach (XmlNode node in xml.SelectNodes(@"//ns:dViewerLicense/ns:whiteList/ns:domain", namespaceManager)) {
                    retVal.Add(node.InnerText);
                }

                return retVal;
            }
            catch {
                return null;
            }
        }
    }
}

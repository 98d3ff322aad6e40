/*
 * Parses an XML configuration of PKCS#11 providers into a dictionary keyed by provider name. Each
 * provider has an enabled flag and a list of library paths tagged with a platform. The Libraries
 * getter filters that list to the bitness of the running process, while AllLibraries returns it
 * unfiltered. Any parsing problem leaves the dictionary empty rather than partly filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    class Pkcs11Providers : Dictionary<string, Pkcs11Providers.Provider>
    {
        #region CTR

        public Pkcs11Providers()
        { }

        /// <summary>
        /// Expects the string itself, not a path, to hold XML with Pkcs11Settings/Provider
        /// elements. These carry "name" and "enabled" attributes and LibPath children with a
        /// "platform" attribute.
        /// </summary>
        public Pkcs11Providers(string pkcs11Providers)
        {
            try
            {
                // nacitanie konfiguracie
                XmlTextReader xmlReader = new XmlTextReader(pkcs11Providers, XmlNodeType.Element, null);
                xmlReader.Normalization = true;
                // With no resolver set, external references in the configuration are not fetched
                // while loading.
                xmlReader.XmlResolver = null;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlReader);
                xmlReader.Close();

                // parsovanie a naplnenie
                foreach (XmlNode providerNode in xmlDoc.SelectNodes("Pkcs11Settings/Provider"))
                {
                    List<Pkcs11Providers.Provider.Library> libs = new List<Provider.Library>();
                    foreach (XmlNode libraryNode in providerNode.SelectNodes("LibPath"))
                    {
                        // A LibPath without a platform attribute throws here, and the catch below
                        // then empties the whole dictionary.
                        libs.Add(new Pkcs11Providers.Provider.Library() { LibPath = libraryNode.InnerText, Platform = libraryNode.Attributes["platform"].Value });
                    }

                    string name = providerNode.Attributes["name"].Value;
                    string enabled = providerNode.Attributes["enabled"].Value;
                    // For duplicate provider names the first occurrence wins and later ones are
                    // ignored.
                    if (!ContainsKey(name))
                    {
                        // Convert.ToBoolean accepts "true" or "false" in any case. Any other text
                        // throws and empties the dictionary.
                        Add(name, new Pkcs11Providers.Provider() { Name = name, Enabled = Convert.ToBoolean(enabled), Libraries = libs });
                    }
                }

            }
            catch
            {
                // Clears entries added before the failure, so callers see either all providers or
                // none.
                this.Clear();
            }
        }


        #endregion

        internal class Provider
        {
            private List<Library> libraries = new List<Library>();

            internal class Library
            {
                public string LibPath;
                public string Platform;

                public override string ToString()
                { return "[" + Platform + "] " + LibPath; }

                /// <summary>
                /// Two libraries are equal when both LibPath and Platform match exactly, and the
                /// type must be the same runtime type.
                /// </summary>
                public override bool Equals(object obj)
                {
                    // If parameter is null return false.
                    if (Object.ReferenceEquals(obj, null))
                    {
                        return false;
                    }

                    // If parameter is of a different type return false.
                    if (this.GetType() != obj.GetType())
                    {
                        return false;
                    }

                    if (!(obj is Provider.Library))
                    {
                        return false;
                    }

                    // Return true if the fields match:
                    return (Object.Equals(LibPath, ((Provider.Library)obj).LibPath)) && (this.Platform == ((Provider.Library)obj).Platform);
                }

                /// <summary>
                /// Summing the two string hashes is consistent with Equals, since equal fields give
                /// equal sums.
                /// </summary>
                public override int GetHashCode()
                {
                    return LibPath.GetHashCode() + Platform.GetHashCode();
                }
            }

            public string Name;
            public bool Enabled;

            public List<Provider.Library> Libraries
            {
                get
                {
                    // A 4-byte pointer means a 32-bit process and keeps "x86" entries, while 8
                    // bytes keeps "x64". The platform match is case-insensitive through ToLower.
                    if (IntPtr.Size == 4) { return libraries.Where(x => x.Platform.ToLower() == "x86").ToList<Provider.Library>(); }
                    if (IntPtr.Size == 8) { return libraries.Where(x => x.Platform.ToLower() == "x64").ToList<Provider.Library>(); }

                    // Any other pointer size throws NotImplementedException.
                    throw new NotImplementedException();
                }
                set { libraries = value; }
            }

            /// <summary>
            /// Returns every library regardless of platform, and is the same list object the setter
            /// stored.
            /// </summary>
            internal List<Library> AllLibraries { get { return libraries; } }
        }
    }
}

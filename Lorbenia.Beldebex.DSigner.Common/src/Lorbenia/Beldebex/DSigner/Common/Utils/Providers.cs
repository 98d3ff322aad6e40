using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using static Lorbenia.Beldebex.DSigner.Core;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    /// <summary>
    /// Providers by id. When ParseProviders is called several times, a later source replaces an
    /// earlier provider that has the same id.
    /// </summary>
    internal sealed class Providers : Dictionary<string, ProviderBase>
    {
        private string _configPath;

        public Providers(string configPath = null)
        {
            if (configPath == null)
            {
                _configPath = Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%\Beldebex.DSigner\crypto-providers.xml");
            }
            else
            {
                _configPath = configPath;
            }
        }

        /// <summary>
        /// Order matters: the embedded resource, then all-users files, then per-user files, then
        /// the system setting. When the results are parsed in this order, later entries override
        /// earlier ones.
        /// </summary>
        public static List<string> ReadConfigSources()
        {
            var list = new List<string>();

            // provader dodavany ako embedded resource     
            var execAsm = Assembly.GetExecutingAssembly();

            // Single throws unless exactly one resource ends with this name, so the check that
            // follows never runs.
            var resourceFileName = execAsm.GetManifestResourceNames().Single(str => str.EndsWith("crypto-providers.xml"));

            if (string.IsNullOrWhiteSpace(resourceFileName))
            {
                throw new Exception("Missing embedded resource (crypto-providers.xml).");
            }

            string providersXml = null;
            using (var reader = new StreamReader(execAsm.GetManifestResourceStream(resourceFileName), Encoding.UTF8))
            {
                providersXml = reader.ReadToEnd();
            }

            if (providersXml != null)
            {
                list.Add(providersXml);
            }

            // pkcs#11 a #12 providery z XML suboru
            if (Directory.Exists(Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%\Beldebex.DSigner\cryptoapi")))
            {
                foreach (var filename in Directory.GetFiles(Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%\Beldebex.DSigner\cryptoapi"), "*.xml"))
                {
                    list.Add(File.ReadAllText(filename, Encoding.UTF8));
                }
            }

            if (Directory.Exists(Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\Beldebex.DSigner\cryptoapi")))
            {
                foreach (var filename in Directory.GetFiles(Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\Beldebex.DSigner\cryptoapi"), "*.xml"))
                {
                    list.Add(File.ReadAllText(filename, Encoding.UTF8));
                }
            }

            if (!string.IsNullOrWhiteSpace(ConfigReader.SystemCryptoProvides))
            {
                list.Add(ConfigReader.SystemCryptoProvides);
            }

            return list;
        }

        public string GetConfigPath()
        {
            return _configPath;
        }

        public string ReadConfigText()
        {
            if (File.Exists(GetConfigPath()))
            {
                return File.ReadAllText(GetConfigPath(), Encoding.UTF8);
            }
            return null;
        }

        /// <summary>
        /// Errors are swallowed. A bad document adds nothing, and a bad provider element is skipped
        /// while the rest are still read.
        /// </summary>
        public void ParseProviders(string providers)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(providers))
                {
                    return;
                }
                var reader = new XmlTextReader(providers, XmlNodeType.Element, null)
                {
                    Normalization = true
                };

                var document = new XmlDocument();
                document.Load(reader);
                reader.Close();

                var nsmgr = new XmlNamespaceManager(document.NameTable);
                nsmgr.AddNamespace("cas", @"https://www.vendor.example/ep/signserver/cryptoapis.xsd");
                // The "pc" prefix is registered but none of the queries below use it.
                nsmgr.AddNamespace("pc", @"http://www.w3.org/2001/XMLSchema-instance");

                foreach (XmlNode cryptoApiNode in document.DocumentElement.ChildNodes)
                {
                    try
                    {
                        var key = cryptoApiNode.Attributes["id"]?.Value;
                        var disabled = cryptoApiNode.Attributes["disabled"]?.Value;

                        if (key == null)
                        {
                            continue;
                        }

                        if (disabled == null)
                        {
                            disabled = "false";
                        }

                        ProviderBase provider = null;
                        // Element names are compared without a namespace prefix, so the default
                        // namespace on the document does not affect them.
                        if (cryptoApiNode.Name == "pkcs11")
                        {
                            provider = new Pkcs11Provider(key, Convert.ToBoolean(disabled));

                            // For pkcs11, each cas:name is used both as the token PIN name and,
                            // further below, as the provider name.
                            foreach (XmlNode nameNode in cryptoApiNode.SelectNodes("cas:name", nsmgr))
                            {
                                ((Pkcs11Provider)provider).AddTokenPinDisplayName(nameNode.Attributes["lang"]?.Value, nameNode.InnerText);
                            }

                            foreach (XmlNode nameNode in cryptoApiNode.SelectNodes("cas:pinDialog/cas:name", nsmgr))
                            {
                                ((Pkcs11Provider)provider).AddSignaturePinDisplayName(nameNode.Attributes["lang"]?.Value, nameNode.InnerText);
                            }

                            if (cryptoApiNode.SelectSingleNode("cas:hidePapDialog", nsmgr) != null)
                            {
                                ((Pkcs11Provider)provider).HidePapDialog = Convert.ToBoolean(cryptoApiNode.SelectSingleNode("cas:hidePapDialog", nsmgr).InnerText);
                            }

                            foreach (XmlNode libraryNode in cryptoApiNode.SelectNodes("cas:library", nsmgr))
                            {
                                string libraryPath = null;
                                var platform = libraryNode.Attributes["os"]?.Value;

                                // Only libraries for the current operating system are kept, and
                                // duplicate paths are dropped.
                                if (platform == Tools.OperatingSystemIdentify() || platform == Tools.OperatingSystemIdentify())
                                {
                                    libraryPath = libraryNode.InnerText;
                                    try
                                    {
                                        libraryPath = Environment.ExpandEnvironmentVariables(libraryPath);
                                    }
                                    catch
                                    {
                                    }

                                    if (((Pkcs11Provider)provider).GetLibraries().Any(s => s.Value() == libraryPath) == false)
                                    {
                                        var library = new CredentialPair();
                                        library.Key(platform);
                                        library.Value(libraryPath);
                                        ((Pkcs11Provider)provider).GetLibraries().Add(library);
                                    }
                                }
                            }

                            foreach (XmlNode mechanismNode in cryptoApiNode.SelectNodes("cas:disabledMechanism", nsmgr))
                            {
                                ((Pkcs11Provider)provider).DisabledMechanisms.Add(mechanismNode.InnerText);
                            }

                            // A PKCS#11 provider with no usable library for this operating system
                            // is skipped and does not replace an earlier provider with the same
                            // id.
                            if (((Pkcs11Provider)provider).GetLibraries().Count == 0)
                            {
                                continue;
                            }
                        }

                        else if (cryptoApiNode.Name == "pkcs12")
                        {
                            provider = new Pkcs12Provider(key, Convert.ToBoolean(disabled));

                            foreach (XmlNode libraryNode in cryptoApiNode.SelectNodes("cas:library", nsmgr))
                            {
                                var libraryPath = libraryNode.InnerText;
                                try
                                {
                                    libraryPath = Environment.ExpandEnvironmentVariables(libraryPath);
                                }
                                catch
                                {
                                }

                                var entry = new CredentialPair();
                                entry.Key(null);
                                entry.Value(libraryPath);
                                ((Pkcs12Provider)provider).GetEntries().Add(entry);
                            }

                            // A PKCS#12 provider without any library entries is skipped.
                            if (((Pkcs12Provider)provider).GetEntries().Count == 0)
                            {
                                continue;
                            }

                            var store = cryptoApiNode.SelectSingleNode("cas:store", nsmgr);
                            ((Pkcs12Provider)provider).LibraryPath = store?.InnerText;
                        }

                        else if (cryptoApiNode.Name == "winSystemStore")
                        {
                            // storeLocation is required, and a missing element throws, which skips
                            // this provider. storeName is optional.
                            provider = new WinSystemStoreProvider(key, Convert.ToBoolean(disabled));
                            ((WinSystemStoreProvider)provider).SetStoreLocation(cryptoApiNode.SelectSingleNode("cas:storeLocation", nsmgr).InnerText);
                            ((WinSystemStoreProvider)provider).SetStoreName(cryptoApiNode.SelectSingleNode("cas:storeName", nsmgr)?.InnerText);
                        }

                        else if (cryptoApiNode.Name == "nexuPlugin")
                        {
                            // nexuPlugin elements are read only as disabled placeholders, so their
                            // id still overrides earlier entries.
                            provider = new DisabledProvider(key);
                        }
                        else
                        {
                            continue;
                        }

                        foreach (XmlNode nameNode in cryptoApiNode.SelectNodes("cas:name", nsmgr))
                        {
                            provider.AddName(nameNode.Attributes["lang"]?.Value, nameNode.InnerText);
                        }

                        if (ContainsKey(key))
                        {
                            this[key] = provider;
                        }
                        else
                        {
                            this.Add(key, provider);
                        }
                    }

                    catch
                    {
                        // nieco s CryptoAPI sa nepodarilo, preskoc to a pokracuj dalsim
                    }
                }
            }

            catch
            {
            }
        }

        /// <summary>
        /// Writes pkcs11, pkcs12 and nexuPlugin entries. winSystemStore providers and the PIN names
        /// are not written. A failed save throws to the caller.
        /// </summary>
        public void SaveToFile(string filename)
        {
            try
            {
                var directory = System.IO.Path.GetDirectoryName(filename);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                var writer = new XmlTextWriter(filename, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;

                writer.WriteStartDocument();
                writer.WriteStartElement("cryptoapis");
                writer.WriteAttributeString("xmlns", @"https://www.vendor.example/ep/signserver/cryptoapis.xsd");
                writer.WriteAttributeString("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");

                foreach (var value in Values)
                {
                    if (value is Pkcs11Provider)
                    {
                        Pkcs11Provider pkcs11Provider = value as Pkcs11Provider;
                        writer.WriteStartElement("pkcs11");
                        writer.WriteAttributeString("id", pkcs11Provider.Id);
                        writer.WriteAttributeString("disabled", pkcs11Provider.Disabled.ToString().ToLower());
                        foreach (var pair in pkcs11Provider.Names)
                        {
                            writer.WriteStartElement("name");
                            writer.WriteAttributeString("lang", pair.Key);
                            // WriteString escapes the text, so the value reads back as the same
                            // InnerText.
                            writer.WriteString(pair.Value);
                            writer.WriteEndElement();
                        }

                        foreach (var library in pkcs11Provider.GetLibraries())
                        {
                            writer.WriteStartElement("library");
                            writer.WriteAttributeString("os", library.Key());
                            writer.WriteString(library.Value());
                            writer.WriteEndElement();
                        }

                        foreach (var data in pkcs11Provider.DisabledMechanisms)
                        {
                            writer.WriteElementString("disabledMechanism", data);
                        }
                        writer.WriteEndElement();
                    }

                    if (value is Pkcs12Provider)
                    {
                        Pkcs12Provider pkcs12Provider = value as Pkcs12Provider;
                        writer.WriteStartElement("pkcs12");
                        writer.WriteAttributeString("id", pkcs12Provider.Id);
                        writer.WriteAttributeString("disabled", pkcs12Provider.Disabled.ToString().ToLower());
                        foreach (var pair in pkcs12Provider.Names)
                        {
                            writer.WriteStartElement("name");
                            writer.WriteAttributeString("lang", pair.Key);
                            writer.WriteString(pair.Value);
                            writer.WriteEndElement();
                        }

                        foreach (var entry in pkcs12Provider.GetEntries())
                        {
                            writer.WriteStartElement("library");
                            writer.WriteString(entry.Value());
                            writer.WriteEndElement();
                        }

                        if (pkcs12Provider.LibraryPath != null)
                        {
                            writer.WriteElementString("store", pkcs12Provider.LibraryPath);
                        }
                        writer.WriteEndElement();
                    }

                    if (value is DisabledProvider)
                    {
                        var disabledProvider = value as DisabledProvider;
                        writer.WriteStartElement("nexuPlugin");
                        writer.WriteAttributeString("id", disabledProvider.Id);
                        writer.WriteAttributeString("disabled", disabledProvider.Disabled.ToString().ToLower());
                        foreach (var pair in disabledProvider.Names)
                        {
                            writer.WriteStartElement("name");
                            writer.WriteAttributeString("lang", pair.Key);
                            writer.WriteString(pair.Value);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            catch
            {
                // nepodarilo sa ulozit Configuration
                throw;
            }
        }
    }
}

/*
 * Collects provider definitions from XML into a dictionary keyed by each element's Name attribute.
 * LoadAll gathers XML text in a fixed order: the embedded Visualizations resource, then XML files
 * from two ProgramData folders, then the user override file when it exists. ParseProviderFile
 * reads each text in turn and replaces any earlier entry with the same name, so later sources win
 * and the override file has the last word. Elements become ConfigGroup, CertificateStoreSource or
 * ProviderFile entries, each with its LnkP translations. SaveProviders writes the entries back out
 * as one XML document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Lorbenia.Beldebex.DViewerW.Utils
{
    sealed partial class Providers : Dictionary<string, LocalizedString>
    {
        /// <summary>
        /// Path of the user override file read by ReadConfigFile; set once by the constructor.
        /// </summary>
        private string _overrideFilePath;

        /// <summary>
        /// A null overridePath selects the default file under %PROGRAMDATA%, expanded when the
        /// object is created.
        /// </summary>
        public Providers(string overridePath = null)
        {
            if (overridePath != null)
            {
                _overrideFilePath = overridePath;
            }
            else
            {
                _overrideFilePath = Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Lorbenia\Project\DiViz\_user_visualizations_.xml");
            }
        }

        /// <summary>
        /// Builds a fresh instance from all sources. The override file is appended last, so its
        /// entries replace same-named entries from the other sources.
        /// </summary>
        public static Providers LoadAll()
        {
            var retVal = new Providers();
            var files = ReadProviderSources();

            var overrideFile = retVal.ReadConfigFile();
            if (overrideFile != null)
            {
                files.Add(overrideFile);
            }

            foreach (var file in files)
            {
                retVal.ParseProviderFile(file);
            }


            return retVal;
        }

        /// <summary>
        /// Returns raw XML strings, not parsed documents. Single requires exactly one embedded
        /// resource ending in .Visualizations.Visualizations.xml and throws when there are none or
        /// several. Within each ProgramData folder, files come in the order Directory.GetFiles
        /// returns them, which is not guaranteed to be sorted. A name defined in two files of one
        /// folder therefore depends on that order.
        /// </summary>
        public static List<string> ReadProviderSources()
        {
            var assembly = Assembly.GetExecutingAssembly();

            var resourceName = assembly.GetManifestResourceNames().Single(t => t.EndsWith(".Visualizations.Visualizations.xml"));
            if (string.IsNullOrWhiteSpace(resourceName)) { throw new Exception(Resources.ErrNoInternalXmlResource); }

            string visualizationsInternalString = null;
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resourceName), Encoding.UTF8))
            {
                visualizationsInternalString = reader.ReadToEnd();
            }

            var retVal = new List<string>();

            if (visualizationsInternalString != null)
            {
                retVal.Add(visualizationsInternalString);
            }

            // Each folder is optional; a missing one adds nothing.
            if (Directory.Exists(Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Lorbenia\DCore\Visualizations")))
            {
                foreach (var file in Directory.GetFiles(Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Lorbenia\DCore\Visualizations"), "*.xml"))
                {
                    retVal.Add(File.ReadAllText(file, Encoding.UTF8));
                }
            }

            if (Directory.Exists(Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Lorbenia\DiViz")))
            {
                foreach (var file in Directory.GetFiles(Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Lorbenia\DiViz"), "*.xml"))
                {
                    retVal.Add(File.ReadAllText(file, Encoding.UTF8));
                }
            }


            return retVal;
        }

        public string GetConfigPath() => _overrideFilePath;
        /// <summary>
        /// Returns the override file's text, or null when the file does not exist.
        /// </summary>
        public string ReadConfigFile()
        {
            if (File.Exists(GetConfigPath()))
            {
                return File.ReadAllText(GetConfigPath(), Encoding.UTF8);
            }
            return null;
        }
        /// <summary>
        /// Parses one XML string and merges its top-level elements into the dictionary. A malformed
        /// document is skipped entirely by the outer catch, while the inner catch drops only the
        /// element that failed and keeps the rest.
        /// </summary>
        public void ParseProviderFile(string xml)
        {
            try
            {
                // This overload parses the string as element content with no parser context;
                // Normalization also normalizes line endings and attribute whitespace.
                var tr = new XmlTextReader(xml, XmlNodeType.Element, null);
                tr.Normalization = true;

                var doc = new XmlDocument();

                doc.Load(tr);
                tr.Close();

                // The XPath queries below use the se prefix, so it must match one of the prefixes
                // registered here for any nodes to be found.
                var nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace(XmlPrefix, XmlNamespace);
                nsmgr.AddNamespace(XmlOldPrefix, XmlOldNamespace);

                foreach (XmlNode xn in doc.DocumentElement.ChildNodes)
                {
                    try
                    {
                        if (xn.NodeType != XmlNodeType.Element) { continue; }

                        var provName = xn.Attributes["Name"]?.Value;
                        // A missing Active attribute counts as true. Any value Convert.ToBoolean
                        // cannot read, such as yes, throws and the element is skipped.
                        var provActive = xn.Attributes[StrXmlActive]?.Value;
                        if (provName == null) { continue; }

                        if (provActive == null)
                        {
                            provActive = StrXmlTrue;
                        }
                        LocalizedString targetData = null;
                        // Elements with this tag are skipped on load, including those
                        // SaveProviders writes for LocalizedResource entries.
                        if (xn.Name == XmlForbiddenTag) { continue; }
                        if (xn.Name == XmlOverrideTag)
                        {
                            targetData = new ConfigGroup(provName, System.Convert.ToBoolean(provActive));
                            // Each Get child becomes a rule with a null type and the child's text
                            // as value; a group with no Get children is not added.
                            foreach (XmlNode xnData in xn.SelectNodes(@"se:Get", nsmgr))
                            {
                                var rule = new ProviderRule();
                                rule.SetTypeDef(null);
                                rule.SetValue(xnData.InnerText);
                                ((ConfigGroup)targetData).GetChildren().Add(rule);
                            }
                            if (((ConfigGroup)targetData).GetChildren().Count == 0) { continue; }
                            ((ConfigGroup)targetData).label = xn.SelectSingleNode(@"se:ParameterNewVersion", nsmgr)?.InnerText;
                        }
                        else if (xn.Name == XmlEnumTag)
                        {
                            // EnumType is required: without it SelectSingleNode returns null, the
                            // InnerText access throws and the element is skipped. EnumDefault may
                            // be absent and then stays null.
                            targetData = new CertificateStoreSource(provName, System.Convert.ToBoolean(provActive));
                            ((CertificateStoreSource)targetData).SetEnumType(xn.SelectSingleNode(@"se:EnumType", nsmgr).InnerText);
                            ((CertificateStoreSource)targetData).SetEnumDefault(xn.SelectSingleNode(@"se:EnumDefault", nsmgr)?.InnerText);
                        }
                        else if (xn.Name == XmlDecoderTag)
                        {
                            // Decoder entries take only the name; their Active attribute is read
                            // but not passed on.
                            targetData = new ProviderFile(provName);
                        }
                        else { continue; }

                        // Every LnkP child adds a translation keyed by its paramType attribute,
                        // which is null when the attribute is absent.
                        foreach (XmlNode xn2 in xn.SelectNodes(@"se:LnkP", nsmgr))
                        {
                            targetData.AddTranslation(xn2.Attributes[@"paramType"]?.Value, xn2.InnerText);
                        }

                        // A name seen before, in this or an earlier source, is replaced, so the
                        // last definition wins.
                        if (ContainsKey(provName))
                        {
                            this[provName] = targetData;
                        }
                        else
                        {
                            Add(provName, targetData);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes every entry back as XML, creating the target folder if it does not exist. A failed
        /// save throws to the caller.
        /// </summary>
        public void SaveProviders(string fileName)
        {
            try
            {
                // fileName must include a folder part: for a bare name GetDirectoryName returns an
                // empty string and CreateDirectory throws.
                var directory = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                var xtw = new XmlTextWriter(fileName, Encoding.UTF8);
                {
                    xtw.Formatting = Formatting.Indented;

                    xtw.WriteStartDocument();
                    // The root binds the default namespace to XmlNamespace and the se prefix to
                    // XmlOldNamespace.
                    xtw.WriteStartElement(XmlRootTag);
                    xtw.WriteAttributeString(@"xmlns", XmlNamespace);
                    xtw.WriteAttributeString(@"xmlns:se", XmlOldNamespace);

                    // The type checks are independent ifs; entries of any other type are not
                    // written.
                    foreach (var item in Values)
                    {
                        if (item is LocalizedResource)
                        {
                            var resource = item as LocalizedResource;
                            xtw.WriteStartElement(XmlForbiddenTag);
                            xtw.WriteAttributeString(@"Name", resource.GetValue());
                            xtw.WriteAttributeString(StrXmlActive, resource.IsDefault().ToString().ToLower());
                            foreach (var lnkPKVP in resource.GetTranslations())
                            {
                                xtw.WriteStartElement(XmlLinkPTag);
                                xtw.WriteAttributeString(@"paramType", lnkPKVP.Key);
                                // WriteString escapes the stored text, so values read back as
                                // InnerText keep any markup characters as plain text.
                                xtw.WriteString(lnkPKVP.Value);
                                xtw.WriteEndElement();
                            }
                            // Entries are written as Set elements carrying their type definition
                            // in the StrXmlValue attribute.
                            foreach (var entry in resource.GetEntries())
                            {
                                xtw.WriteStartElement(XmlSetTag);
                                xtw.WriteAttributeString(StrXmlValue, entry.GetTypeDef());
                                xtw.WriteString(entry.GetValue());
                                xtw.WriteEndElement();
                            }
                            foreach (var name in resource.GetNames())
                            {
                                xtw.WriteElementString(XmlChangeTag, name);
                            }
                            xtw.WriteEndElement();
                        }
                        if (item is ConfigGroup)
                        {
                            var group = item as ConfigGroup;
                            xtw.WriteStartElement(XmlOverrideTag);
                            xtw.WriteAttributeString(@"Name", group.GetValue());
                            xtw.WriteAttributeString(StrXmlActive, group.IsDefault().ToString().ToLower());
                            foreach (var lnkPKVP in group.GetTranslations())
                            {
                                xtw.WriteStartElement(XmlLinkPTag);
                                xtw.WriteAttributeString(@"paramType", lnkPKVP.Key);
                                xtw.WriteString(lnkPKVP.Value);
                                xtw.WriteEndElement();
                            }
                            // Group children are written without a type attribute, matching how
                            // ParseProviderFile creates them with a null type.
                            foreach (var child in group.GetChildren())
                            {
                                xtw.WriteStartElement(XmlSetTag);
                                xtw.WriteString(child.GetValue());
                                xtw.WriteEndElement();
                            }
                            // The label element is written only when a label is set.
                            if (group.label != null)
                            {
                                xtw.WriteElementString(XmlEnumDefTag, group.label);
                            }
                            xtw.WriteEndElement();
                        }
                        if (item is ProviderFile)
                        {
                            var providerFile = item as ProviderFile;
                            // ProviderFile entries are written with their name, Active flag and
                            // translations only.
                            xtw.WriteStartElement(XmlDecoderTag);
                            xtw.WriteAttributeString(@"Name", providerFile.GetValue());
                            xtw.WriteAttributeString(StrXmlActive, providerFile.IsDefault().ToString().ToLower());
                            foreach (var lnkPKVP in providerFile.GetTranslations())
                            {
                                xtw.WriteStartElement(XmlLinkPTag);
                                xtw.WriteAttributeString(@"paramType", lnkPKVP.Key);
                                xtw.WriteString(lnkPKVP.Value);

                                xtw.WriteEndElement();
                            }
                            xtw.WriteEndElement();
                        }
                    }
                    xtw.WriteEndElement();

                    xtw.WriteEndDocument();
                    // Close flushes the indented document to disk and releases the file.
                    xtw.Close();
                }
            }
            catch
            {
                throw;
            }
        }
    }
}

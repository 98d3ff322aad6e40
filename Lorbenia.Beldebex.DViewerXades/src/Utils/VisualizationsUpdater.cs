/*
 * Unpacks a base64-encoded zip archive into AppEnviroment.VisualizationsPath. Entries that would
 * land outside that folder are skipped, and so is config.xml. The entry visualizations.xml is not
 * copied over the existing file; it is extracted to a temporary file and merged into it. The merge
 * matches visualization elements by their type attribute, updating existing ones and appending new
 * ones. Entries already in the local file but absent from the archive remain.
 */
namespace Lorbenia.Beldebex.DViewerXades.Utils
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Collections.Generic;

    /// <summary>
    /// Trieda pre aktualizovanie vizualizacii
    /// </summary>
    internal static class VisualizationsUpdater
    {


        #region Methods

        /// <summary>
        /// Aktualizuje vizualizacie
        /// </summary>
        /// <param name="visualizationsZipB64">string, zipovane vizualizacie (base64)</param>
        /// <returns>bool</returns>
        public static bool UpdateVisualizations(string visualizationsZipB64)
        {
            // A null or empty argument extracts nothing and still returns true; every path that
            // does not throw returns true, and invalid base64 makes Convert.FromBase64String
            // throw.
            if (!string.IsNullOrEmpty(visualizationsZipB64))
            {
                // Stream z retazca vizualizacii
                Stream ms = new MemoryStream(Convert.FromBase64String(visualizationsZipB64));

                // Opened read-only over the in-memory bytes; the central directory supplies the
                // entry list.
                ZipStorer zip = ZipStorer.Open(ms, FileAccess.Read);

                // Names are compared whole and case-insensitively, so "VISUALIZATIONS.XML" at the
                // archive root is merged while "a/visualizations.xml" is extracted like any other
                // file.
                List<ZipStorer.ZipFileEntry> zipEntries = zip.ReadCentralDir();

                string vPath;

                // Rozbalenie suborov
                foreach (ZipStorer.ZipFileEntry entry in zipEntries)
                {
                    // Nazov suboru
                    vPath = Path.Combine(AppEnviroment.VisualizationsPath, entry.FilenameInZip);

                    // Subory mimo priecinka vizualizacii sa nerozbaluju
                    if (!isInsideFolder(AppEnviroment.VisualizationsPath, vPath))
                    {
                        // Example: an entry named "../x.dll" resolves to the parent of the
                        // visualizations folder, fails the prefix check and is not written.
                        continue;
                    }

                    // Ak je to visualizations.xml
                    if (String.Compare(entry.FilenameInZip, "visualizations.xml", true) == 0)
                    {
                        // Temp nazov suboru
                        string tmpvPath = Path.Combine(AppEnviroment.VisualizationsPath, "tmpVis.xml");

                        // Rozbalenie suboru
                        zip.ExtractFile(entry, tmpvPath);

                        // Aktualizacia visualizations.xml
                        updateVisualizationsMapping(vPath, tmpvPath);

                        // Zmazanie temp suboru
                        try
                        {
                            // A failed delete is ignored so the remaining entries are still
                            // processed.
                            File.Delete(tmpvPath);
                        }
                        catch
                        { }
                    }
                    // ak je to config.xml tak nebudeme tento subor rozbalovat
                    // Ak to nie je config.xml
                    else if (String.Compare(entry.FilenameInZip, "config.xml", true) != 0)
                    {
                        // Rozbalenie suboru
                        zip.ExtractFile(entry, vPath);
                    }
                }

                // Zatvorenie suboru
                zip.Close();
            }

            // Uspech
            return true;
        }



        /// <summary>
        /// Zisti, ci cesta lezi vo vnutri priecinka
        /// </summary>
        /// <param name="folder">string, priecinok</param>
        /// <param name="path">string, cesta k suboru</param>
        /// <returns>bool</returns>
        private static bool isInsideFolder(string folder, string path)
        {
            // An empty folder means the current directory. The trailing separator keeps "C:\Vis"
            // from matching "C:\VisOther\a.xml", which shares the same leading characters.
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }

            // Both sides are full paths, so ".." segments are resolved before the case-insensitive
            // prefix test.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }



        /// <summary>
        /// Aktualizuje visualizations.xml
        /// </summary>
        /// <param name="path">string, cesta k visualizations.xml</param>
        /// <param name="tmpPath">string, cesta k tmpVisualizations.xml</param>
        private static void updateVisualizationsMapping(string path, string tmpPath)
        {
            // The target visualizations.xml must already exist; Load throws otherwise and nothing
            // is merged.
            XmlDocument xmlVis = new XmlDocument();

            // Nacitanie visualizations.xml
            xmlVis.Load(path);


            // Nacitanie z temp
            XmlDocument xmlVisTmp = new XmlDocument();
            xmlVisTmp.Load(tmpPath);

            // Every incoming visualization must carry a type attribute, since GetNamedItem returns
            // null when an attribute is absent.
            var xmlVisNodes = xmlVisTmp.SelectNodes("//visualizations/visualization");

            foreach (XmlNode node in xmlVisNodes)
            {
                // Najdeme vizualizaciu
                var n = xmlVis.SelectSingleNode("//visualizations/visualization[@type=\"" + node.Attributes.GetNamedItem("type").Value + "\"]");

                // No local element with this type: a new one is built by copying the five
                // attributes type, path, externalCode, name and validFromUtc, each of which the
                // incoming node must have.
                if (n == null)
                {
                    // Vytvorenie uzla
                    XmlElement visNode = xmlVis.CreateElement("visualization");

                    // Atributy
                    XmlAttribute type = xmlVis.CreateAttribute("type"),
                        path2 = xmlVis.CreateAttribute("path"),
                        externalCode = xmlVis.CreateAttribute("externalCode"),
                        name = xmlVis.CreateAttribute("name"),
                        validFromUtc = xmlVis.CreateAttribute("validFromUtc");
                    
                    // Priradenie
                    type.Value = node.Attributes.GetNamedItem("type").Value;
                    path2.Value = node.Attributes.GetNamedItem("path").Value;
                    externalCode.Value = node.Attributes.GetNamedItem("externalCode").Value;
                    name.Value = node.Attributes.GetNamedItem("name").Value;
                    validFromUtc.Value = node.Attributes.GetNamedItem("validFromUtc").Value;

                    // Pridanie atributov
                    visNode.Attributes.Append(type);
                    visNode.Attributes.Append(path2);
                    visNode.Attributes.Append(externalCode);
                    visNode.Attributes.Append(name);
                    // The new element is appended under the first visualizations element in the
                    // local file.
                    visNode.Attributes.Append(validFromUtc);

                    // Pridanie vizualizacie
                    xmlVis.SelectSingleNode("//visualizations").AppendChild(visNode);
                }
                else
                {
                    // Update atributov
                    n.Attributes.GetNamedItem("path").Value = node.Attributes.GetNamedItem("path").Value;
                    // The type is kept as the match key; the local element must already have these
                    // four attributes, and any other attributes it has stay unchanged.
                    n.Attributes.GetNamedItem("externalCode").Value = node.Attributes.GetNamedItem("externalCode").Value;
                    n.Attributes.GetNamedItem("name").Value = node.Attributes.GetNamedItem("name").Value;
                    n.Attributes.GetNamedItem("validFromUtc").Value = node.Attributes.GetNamedItem("validFromUtc").Value;
                }
            }

            // Save
            xmlVis.Save(path);
        }

        #endregion
    }
}

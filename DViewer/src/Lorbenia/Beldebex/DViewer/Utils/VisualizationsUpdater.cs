/*
 * Applies a visualizations package received as a Base64 zip string. Entries are extracted into the
 * shared visualizations folder, but config.xml is skipped. visualizations.xml is not copied over
 * the local file; instead its records are merged into the local copy, matched on type, transform
 * type, transform URI and validFromUtc. Matched records are updated and new ones appended, and the
 * types that could not be merged are collected. These are reported in one exception after every
 * entry has been handled. Both mapping files are given the required namespace first, and a file
 * lacking one is rewritten on disk.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    static class VisualizationsUpdater
    {
        /// <summary>
        /// Rozbali vizualizacie ziskane zo servera
        /// </summary>
        public static bool UpdateVisualizations(string visualizationsZipB64)
        {
            // Null or empty input does nothing. Otherwise the method returns true or throws, and
            // never returns false.
            if (!String.IsNullOrEmpty(visualizationsZipB64))
            {
                // Invalid Base64 throws a FormatException here, before anything is written to
                // disk.
                ZipStorer zip = ZipStorer.Open(new MemoryStream(Convert.FromBase64String(visualizationsZipB64)), FileAccess.Read);
                List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();

                string path;
                // Each visualizations.xml merge overwrites this value, so the final report
                // reflects the last merge only.
                string invalidVisualizations = "";

                foreach (ZipStorer.ZipFileEntry entry in dir)
                {
                    path = Path.Combine(AppEnviroment.VisualizationsPath, entry.FilenameInZip);
                    // When the entry name is rooted, Path.Combine returns it unchanged, and ".."
                    // segments can climb out of the folder. Both cases are skipped, so "..\x.dll"
                    // is not extracted.
                    if (!isInsideFolder(AppEnviroment.VisualizationsPath, path))
                    {
                        continue;
                    }
                    // The comparison ignores case and matches only at the archive root, so
                    // "Visualizations.XML" is merged while "sub/visualizations.xml" is extracted
                    // as an ordinary file.
                    if (String.Compare(entry.FilenameInZip, "visualizations.xml", true) == 0)
                    {
                        // visualizations.xml zo servera sa neprepisuje priamo, jeho zaznamy sa zlucia do lokalneho mapovania
                        string zipPath = Path.Combine(AppEnviroment.VisualizationsPath, "tmpVis.xml");
                        zip.ExtractFile(entry, zipPath);
                        // The local mapping at path must already exist, or the merge throws before
                        // the temporary copy is deleted.
                        updateVisualizationsMapping(path, zipPath, out invalidVisualizations);
                        try
                        {
                            File.Delete(zipPath);
                        }
                        catch { }
                    }
                    else if (String.Compare(entry.FilenameInZip, "config.xml", true) != 0)
                    {
                        // ignore config.xml from server, really trap !!
                        zip.ExtractFile(entry, path);
                    }
                }
                // The report is thrown only after every entry is processed and the archive is
                // closed, so extracted files stay in place when the caller sees the error.
                zip.Close();
                if (!String.IsNullOrEmpty(invalidVisualizations))
                {
                    throw new Exception("Some visualizations was not updated: " + Environment.NewLine + invalidVisualizations);
                }
            }
            return true;
        }

        private static bool isInsideFolder(string baseDir, string path)
        {
            // Adding exactly one separator after trimming makes the prefix test stop at a folder
            // boundary. With base C:\Vis, C:\Vis\a.xsl passes and C:\Visual\a.xsl does not.
            string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        public const string VisNs = "http://www.lorbenia.sk/ep/products/dviewer/configuration/visualizations/v1.0";
        /// <summary>
        /// Merges the server records from tmpPath into the local file at path and saves it. Records
        /// that fail are listed, one per line, in invalidVisualizations.
        /// </summary>
        static void updateVisualizationsMapping(string path, string tmpPath, out string invalidVisualizations)
        {
            XmlDocument visualMapping = new XmlDocument();
            visualMapping.Load(path);
            visualMapping = checkAndUpdateNamespace(visualMapping, path, VisNs);

            XmlDocument visualZipMapping = new XmlDocument();
            visualZipMapping.Load(tmpPath);
            XmlDocument visualZipMappingObjectized = checkAndUpdateNamespace(visualZipMapping, tmpPath, VisNs);
                        
            // The prefix vis binds VisNs and is used on both documents; checkAndUpdateNamespace
            // has already ensured both roots are in that namespace.
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(visualMapping.NameTable);
            nsMgr.AddNamespace("vis", VisNs);

            invalidVisualizations = "";

            foreach (XmlNode visual in visualZipMappingObjectized.SelectNodes("//vis:visualizations/vis:visualization", nsMgr))
            {
                try
                {
                    // A match needs all four key attributes to be equal. The values are placed
                    // inside double quotes in the XPath, so a missing key attribute or a value
                    // containing a quote throws, and that record is reported.
                    XmlNode visualMap = visualMapping.SelectSingleNode("//vis:visualizations/vis:visualization[@type=\"" + visual.Attributes.GetNamedItem("type").Value + "\" and @visualTransformType=\"" + visual.Attributes.GetNamedItem("visualTransformType").Value + "\" and @visualTransformURI=\"" + visual.Attributes.GetNamedItem("visualTransformURI").Value + "\" and @validFromUtc=\"" + visual.Attributes.GetNamedItem("validFromUtc").Value + "\"]", nsMgr);

                    if (visualMap == null)
                    {
                        // No local match, so a new element is built with all seven attributes
                        // copied from the server record. It is appended only after every copy
                        // succeeds, so a record with a missing attribute adds nothing.
                        XmlElement newVisualMap = visualMapping.CreateElement("visualization", VisNs);

                        XmlAttribute visualMapAttrType = visualMapping.CreateAttribute("type");
                        XmlAttribute visualMapAttrPath = visualMapping.CreateAttribute("path");
                        XmlAttribute visualMapAttrCode = visualMapping.CreateAttribute("externalCode");
                        XmlAttribute visualMapAttrName = visualMapping.CreateAttribute("name");
                        XmlAttribute visualMapAttrDate = visualMapping.CreateAttribute("validFromUtc");
                        XmlAttribute visualMapAttrTransType = visualMapping.CreateAttribute("visualTransformType");
                        XmlAttribute visualMapAttrTransUri = visualMapping.CreateAttribute("visualTransformURI");

                        visualMapAttrType.Value = visual.Attributes.GetNamedItem("type").Value;
                        visualMapAttrPath.Value = visual.Attributes.GetNamedItem("path").Value;
                        visualMapAttrCode.Value = visual.Attributes.GetNamedItem("externalCode").Value;
                        visualMapAttrName.Value = visual.Attributes.GetNamedItem("name").Value;
                        visualMapAttrDate.Value = visual.Attributes.GetNamedItem("validFromUtc").Value;
                        visualMapAttrTransType.Value = visual.Attributes.GetNamedItem("visualTransformType").Value;
                        visualMapAttrTransUri.Value = visual.Attributes.GetNamedItem("visualTransformURI").Value;

                        newVisualMap.Attributes.Append(visualMapAttrType);
                        newVisualMap.Attributes.Append(visualMapAttrPath);
                        newVisualMap.Attributes.Append(visualMapAttrCode);
                        newVisualMap.Attributes.Append(visualMapAttrName);
                        newVisualMap.Attributes.Append(visualMapAttrDate);
                        newVisualMap.Attributes.Append(visualMapAttrTransType);
                        newVisualMap.Attributes.Append(visualMapAttrTransUri);
                        visualMapping.SelectSingleNode("//vis:visualizations", nsMgr).AppendChild(newVisualMap);
                    }
                    else
                    {
                        // For a match, path, externalCode and name are overwritten. The three key
                        // attributes that follow are assigned the values they already hold.
                        visualMap.Attributes.GetNamedItem("path").Value = visual.Attributes.GetNamedItem("path").Value;
                        visualMap.Attributes.GetNamedItem("externalCode").Value = visual.Attributes.GetNamedItem("externalCode").Value;
                        visualMap.Attributes.GetNamedItem("name").Value = visual.Attributes.GetNamedItem("name").Value;
                        visualMap.Attributes.GetNamedItem("validFromUtc").Value = visual.Attributes.GetNamedItem("validFromUtc").Value;
                        visualMap.Attributes.GetNamedItem("visualTransformType").Value = visual.Attributes.GetNamedItem("visualTransformType").Value;
                        visualMap.Attributes.GetNamedItem("visualTransformURI").Value = visual.Attributes.GetNamedItem("visualTransformURI").Value;
                    }
                }
                catch
                {
                    // A record with no type attribute is listed under a fixed text, so there is
                    // one line for each failed record.
                    if (visual.Attributes.GetNamedItem("type") != null)
                    {
                        invalidVisualizations += visual.Attributes.GetNamedItem("type").Value + Environment.NewLine;
                    } else
                    {
                        invalidVisualizations += "<undefined visualization type>" + Environment.NewLine;
                    }
                }
            }

            // The local file is saved even when some records failed, so the records that merged
            // are kept.
            visualMapping.Save(path);
        }

        static XmlDocument checkAndUpdateNamespace(XmlDocument xDoc, string xDocPath, string requiredNs)
        {
            // A root already in the required namespace passes, any other namespace throws, and a
            // root with no namespace gets one added.
            if (!string.IsNullOrWhiteSpace(xDoc.DocumentElement.NamespaceURI))
            {
                if (!requiredNs.Equals(xDoc.DocumentElement.NamespaceURI))
                {
                    throw new Exception("Unknown visualizations.xml namespace: " + xDoc.DocumentElement.NamespaceURI);
                }
            }
            else
            {
                // Setting xmlns does not change the names of nodes already parsed. The document is
                // therefore saved and reloaded so that every unprefixed element falls into
                // requiredNs. Callers must use the returned instance.
                xDoc.DocumentElement.SetAttribute("xmlns", requiredNs);
                xDoc.Save(xDocPath);
                xDoc = new XmlDocument();
                xDoc.Load(xDocPath);
            }
            return xDoc;
        }
    }
}

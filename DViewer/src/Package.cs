/*
 * Decodes a base64 string into a zip archive and extracts its entries into the visualizations
 * folder. Entries whose target path would resolve outside that folder are skipped. A config.xml
 * entry is not copied over the existing file; its links are merged into it. Three named files are
 * never extracted. Merge failures are collected per link and raised as one exception after every
 * entry has been processed. Before the merge, both XML documents are brought to a single expected
 * namespace so that the prefixed XPath queries match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows;

internal static class Package
{
    /// <summary>
    /// Unzip the files in base 64 contained in the string passed in xmlString
    /// </summary>
    /// <param name="xmlString">String poointing to the zipped information</param>
    /// <returns>True if the proccess is completed without errors</returns>
    public static bool ImportPackage(string xmlString)
    {
        // Null or empty input does nothing and still returns true.
        if (!string.IsNullOrEmpty(xmlString))
        {
            // Convert.FromBase64String throws a FormatException on invalid base64, before any file
            // is written.
            ZipArchive zipArchive = ZipArchive.OpenOnStream(new MemoryStream(Convert.FromBase64String(xmlString)), FileAccess.Read);
            List<ZipArchive.ZipArchiveEntry> zipArchiveEntries;

            zipArchiveEntries = zipArchive.GetSortedEntries();
            string destinationconfigFile, destinationConfigFileTemp;
            // Holds the error text from the most recent config merge, because UpdateFileConfig
            // reassigns its out parameter on each call.
            string updatingResults = string.Empty;
            foreach (ZipArchive.ZipArchiveEntry raizipArchiveEntry in zipArchiveEntries)
            {
                // Path.Combine returns the entry name unchanged if that name is rooted, and keeps
                // any ".." segments. Both cases are caught by the containment check below.
                destinationconfigFile = System.IO.Path.Combine(Lorbenia.Beldebex.DViewerCore.AppEnviroment.VisualizationsPath, raizipArchiveEntry.Name);
                // For example, an entry named "..\x.dll" resolves to the parent of the
                // visualizations folder and is skipped.
                if (!IsInsideFolder(Lorbenia.Beldebex.DViewerCore.AppEnviroment.VisualizationsPath, destinationconfigFile))
                {
                    continue;
                }
                // The comparison is case-insensitive. The entry goes to a temporary file, is
                // merged into the existing config.xml, and the temporary file is then removed.
                if (string.Compare(raizipArchiveEntry.Name, "config.xml", true) == 0)
                {
                    destinationConfigFileTemp = System.IO.Path.Combine(Lorbenia.Beldebex.DViewerCore.AppEnviroment.VisualizationsPath, "configtemp.xml");
                    zipArchive.ExtractEntry(raizipArchiveEntry, destinationConfigFileTemp);

                    // The existing config.xml is loaded here, so it must already exist; otherwise
                    // XmlDocument.Load throws and the import stops.
                    UpdateFileConfig(destinationconfigFile, destinationConfigFileTemp, out updatingResults);

                    try
                    {
                        // A failed delete is ignored, so configtemp.xml can be left behind in the
                        // folder.
                        File.Delete(destinationConfigFileTemp);
                    }
                    catch { }
                    continue;
                }
                //Para no machacar sufijo de imagen del notification
                if (string.Compare(raizipArchiveEntry.Name, "NotificationIcon.ico", true) == 0 || string.Compare(raizipArchiveEntry.Name, "NotificationSplashScreen.jpg", true) == 0 || string.Compare(raizipArchiveEntry.Name, "ItemsMenu.xml", true) == 0)
                {
                    continue;
                }
                // Every other entry that passed the containment check is written directly to its
                // path in the folder.
                zipArchive.ExtractEntry(raizipArchiveEntry, destinationconfigFile);
            }
            zipArchive.Dispose();

            // The throw comes only after extraction has finished, so every other file in the
            // package is already on disk.
            if (!string.IsNullOrEmpty(updatingResults))
            {
                throw new Exception("Error in the following documents:" + Environment.NewLine + updatingResults);
            }
        }
        // True is returned on every path that does not throw.
        return true;
    }

    /// <summary>
    /// adds or updates node links in original configuration file from updated configuration file
    /// </summary>
    /// <param name="originalConfigFilePath"></param>
    /// <param name="updatedConfigFilePath"></param>
    /// <param name="updatingErrors"></param>
    private static void UpdateFileConfig(string originalConfigFilePath, string updatedConfigFilePath, out string updatingErrors)
    {
        XmlDocument originalConfigFile = new XmlDocument();
        originalConfigFile.Load(originalConfigFilePath);
        // The original document is run through the namespace check first. If it had no namespace,
        // the file on disk is rewritten with one even before any link is merged.
        originalConfigFile = ChecKNamespace(originalConfigFile, originalConfigFilePath, StringResources.Get(1824196694));

        XmlDocument updatedConfigFile = new XmlDocument();
        updatedConfigFile.Load(updatedConfigFilePath);
        // The merge reads links from the checked copy, updtdconfigFile, not from
        // updatedConfigFile.
        XmlDocument updtdconfigFile = ChecKNamespace(updatedConfigFile, updatedConfigFilePath, StringResources.Get(1824196694));           
        XmlElement newlink;
        XmlNode linkNode;

        // One namespace manager, built on the original document's name table, is used for queries
        // against both documents.
        XmlNamespaceManager nsmgr = new XmlNamespaceManager(originalConfigFile.NameTable);
        nsmgr.AddNamespace("vacio", StringResources.Get(1824196694));
        updatingErrors = string.Empty;
        // The path uses the prefix bound to the namespace applied above, so those links are
        // selected by it.
        foreach (XmlNode linknode in updtdconfigFile.SelectNodes("vacio:statement/vacio:links/vacio:link", nsmgr))
        {
            try
            {   
                // A link counts as the same link when id, left, top and width all match; height is
                // not part of the key. A missing attribute, or a value containing a single quote,
                // makes this step throw. The catch then records that link.
                linkNode = originalConfigFile.SelectSingleNode(".//vacio:statement/vacio:links/vacio:link[@id='" + linknode.Attributes.GetNamedItem("id").Value
                    + "' and @left='" + linknode.Attributes.GetNamedItem("left").Value + "'and @top='"
                    + linknode.Attributes.GetNamedItem("top").Value + "' and @width='" + linknode.Attributes.GetNamedItem("width").Value + "']", nsmgr);

                // When there is no match, a new link is built in the expected namespace, with the
                // seven attributes copied from the updated file.
                if (linkNode == null)
                {
                    newlink = originalConfigFile.CreateElement("link", StringResources.Get(1824196694));
                    XmlAttribute id = originalConfigFile.CreateAttribute("id");
                    XmlAttribute active = originalConfigFile.CreateAttribute("active");
                    XmlAttribute text = originalConfigFile.CreateAttribute("text");
                    XmlAttribute height = originalConfigFile.CreateAttribute("height");
                    XmlAttribute width = originalConfigFile.CreateAttribute("width");
                    XmlAttribute left = originalConfigFile.CreateAttribute("left");
                    XmlAttribute top = originalConfigFile.CreateAttribute("top");

                    id.Value = linknode.Attributes.GetNamedItem("id").Value;
                    active.Value = linknode.Attributes.GetNamedItem("active").Value;
                    text.Value = linknode.Attributes.GetNamedItem("text").Value;
                    height.Value = linknode.Attributes.GetNamedItem("height").Value;
                    width.Value = linknode.Attributes.GetNamedItem("width").Value;
                    left.Value = linknode.Attributes.GetNamedItem("left").Value;
                    top.Value = linknode.Attributes.GetNamedItem("top").Value;

                    newlink.Attributes.Append(id);
                    newlink.Attributes.Append(active);
                    newlink.Attributes.Append(text);
                    newlink.Attributes.Append(height);
                    newlink.Attributes.Append(width);
                    newlink.Attributes.Append(left);
                    newlink.Attributes.Append(top);

                    // The new link is appended under statement/links beneath the document root. If
                    // that path is absent, the null result throws and the link is recorded as an
                    // error.
                    originalConfigFile.SelectSingleNode("vacio:statement/vacio:links", nsmgr).AppendChild(newlink);
                }
                else
                {
                    // When a match is found, six attributes are overwritten and id is kept. The
                    // width, left and top values are already equal because they are part of the
                    // match key.
                    linkNode.Attributes.GetNamedItem("active").Value = linknode.Attributes.GetNamedItem("active").Value;
                    linkNode.Attributes.GetNamedItem("text").Value = linknode.Attributes.GetNamedItem("text").Value;
                    linkNode.Attributes.GetNamedItem("height").Value = linknode.Attributes.GetNamedItem("height").Value;
                    linkNode.Attributes.GetNamedItem("width").Value = linknode.Attributes.GetNamedItem("width").Value;
                    linkNode.Attributes.GetNamedItem("left").Value = linknode.Attributes.GetNamedItem("left").Value;
                    linkNode.Attributes.GetNamedItem("top").Value = linknode.Attributes.GetNamedItem("top").Value;
                }
            }
            catch
            {
                // Each failed link adds one line with its id, or a placeholder when the link has
                // no id. The loop then continues with the next link.
                if (linknode.Attributes.GetNamedItem("id") != null)
                    updatingErrors = updatingErrors + linknode.Attributes.GetNamedItem("id").Value + Environment.NewLine;
                else
                {
                    updatingErrors = updatingErrors + "(link without Id)" + Environment.NewLine;
                }
            }
        }
        // The file is saved even when some links failed, so the links that succeeded are kept.
        originalConfigFile.Save(originalConfigFilePath);
    }

    private static bool IsInsideFolder(string folder, string path)
    {
        // An empty folder means the current directory. GetFullPath resolves ".." segments before
        // the comparison.
        string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
        // The trailing separator keeps sibling folders from matching by prefix. With the folder
        // "C:\Vis", the root becomes "C:\Vis\", so "C:\Vis2\a" is rejected.
        if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            root += System.IO.Path.DirectorySeparatorChar;
        string full = System.IO.Path.GetFullPath(path);
        // The comparison is ordinal and ignores case. A path equal to the folder itself has no
        // trailing separator and is rejected.
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    private static XmlDocument ChecKNamespace(XmlDocument xmldocument, string path, string mynamespaceURI)
    {

        // A root element that already has a namespace must match the expected one exactly.
        // Otherwise the exception carries a resource message followed by the URI that was found.
        if (!string.IsNullOrWhiteSpace(xmldocument.DocumentElement.NamespaceURI))
        {
            if(!object.Equals(mynamespaceURI,xmldocument.DocumentElement.NamespaceURI) ) throw new Exception(StringResources.Get(1824209941) + xmldocument.DocumentElement.NamespaceURI  );            
        }
        else
        {
            // Setting xmlns on an already parsed DOM does not move its elements into that
            // namespace. The file is therefore saved and parsed again, so that every unprefixed
            // element belongs to it.
            xmldocument.DocumentElement.SetAttribute("xmlns", mynamespaceURI);
            xmldocument.Save(path);
            xmldocument = new XmlDocument();
            xmldocument.Load(path);
        }
        // The returned document is either the reloaded copy or the input unchanged, so callers
        // must use the return value.
        return xmldocument;
    }
}

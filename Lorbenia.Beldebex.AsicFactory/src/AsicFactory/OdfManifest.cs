/*
 * Reads and writes the ODF-style manifest of an ASiC-E container, a list of file entries, each
 * with a full path, an optional size, a media type and an optional version. Parsing keeps the
 * original bytes and collects the entries. Building from a list serializes it once, always writing
 * the root "/" entry with the ASiC-E zip media type first and skipping any supplied "/" entry.
 * GetOdfManifest returns the stored bytes through Tools.RemoveBOM, so later edits to FileEntries
 * are not reflected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace Lorbenia.Beldebex.AsicFactory
{
    class OdfManifest
    {
        /// <summary>
        /// Cannot be changed after construction. The path is stored after Tools.NormalizeUri with
        /// true, and a null size or version means that attribute is left out when written.
        /// </summary>
        internal class FileEntry
        {
            private string fullPath;
            private int? size;
            private string mediaType;
            private string version;

            public FileEntry(string fullPath, int? size, string mediaType, string version)
            {
                this.fullPath = Utils.Tools.NormalizeUri(fullPath, true);
                this.size = size;
                this.mediaType = mediaType;
                this.version = version;
            }

            public string FullPath
            {
                get { return fullPath; }
            }
            public int? Size
            {
                get { return size; }
            }
            public string MediaType
            {
                get { return mediaType; }
            }
            public string Version
            {
                get { return version; }
            }
        }

        private List<FileEntry> fileEntries;

        /// <summary>
        /// Written as the xmlns:manifest declaration on the root element.
        /// </summary>
        private string odfManifestNs = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";

        private byte[] odfManifestData;

        /// <summary>
        /// Existing ODT manifest file
        /// </summary>
        /// <param name="odfManifestData"></param>
        public OdfManifest(byte[] odfManifestData)
        {
            this.odfManifestData = odfManifestData;

            XmlDocument odfManifestDoc = Utils.Tools.CreateXmlDocument(odfManifestData);
            XmlNamespaceManager namespaceManager = Utils.Tools.CreateXmlNamespaceManager(odfManifestDoc);

            fileEntries = new List<FileEntry>();

            // full-path and media-type are required, so a missing one makes the Value access
            // throw; size and version are optional. The manifest prefix depends on the namespace
            // manager from Tools.CreateXmlNamespaceManager.
            XmlNodeList fileEntryNodes = odfManifestDoc.SelectNodes("manifest:manifest/manifest:file-entry", namespaceManager);
            foreach (XmlNode fileEntryNode in fileEntryNodes)
            {
                string fullPath = fileEntryNode.Attributes["manifest:full-path"].Value;
                // Convert.ToInt32 parses the decimal text, so manifest:size="1024" gives 1024.
                // Non-numeric text throws FormatException, and values above int.MaxValue throw
                // OverflowException.
                int? size = fileEntryNode.Attributes["manifest:size"] != null ? (int?)Convert.ToInt32(fileEntryNode.Attributes["manifest:size"].Value) : null;
                string mediaType = fileEntryNode.Attributes["manifest:media-type"].Value;
                string version = fileEntryNode.Attributes["manifest:version"] != null ? fileEntryNode.Attributes["manifest:version"].Value : null;

                FileEntry fileEntry = new FileEntry(fullPath, size, mediaType, version);
                fileEntries.Add(fileEntry);
            }
        }

        /// <summary>
        /// New ODT manifest file
        /// </summary>
        /// <param name="fileEntries"></param>
        public OdfManifest(List<FileEntry> fileEntries)
        {
            // Stores the caller's list itself and serializes it immediately.
            this.fileEntries = fileEntries;
            this.odfManifestData = createOdfManifest();
        }

        internal List<FileEntry> FileEntries
        {
            get { return fileEntries; }
        }

        public byte[] GetOdfManifest()
        {
            return Utils.Tools.RemoveBOM(odfManifestData);
        }

        #region private 
        private byte[] createOdfManifest()
        {
            MemoryStream ms = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8);

            writer.WriteStartElement("manifest:manifest");

            // The root always carries manifest:version 1.2, whatever versions the input entries
            // had.
            writer.WriteAttributeString("manifest:version", "1.2");
            writer.WriteAttributeString("xmlns:manifest", odfManifestNs);

            writer.WriteStartElement("manifest:file-entry");
            writer.WriteAttributeString("manifest:full-path", "/");
            writer.WriteAttributeString("manifest:media-type", "application/vnd.etsi.asic-e+zip");
            writer.WriteEndElement();

            foreach (FileEntry fileEntry in fileEntries)
            {
                // The root entry was already written above, so a supplied "/" entry would
                // otherwise appear twice. The comparison uses the normalized FullPath.
                if (fileEntry.FullPath != "/")
                {
                    writer.WriteStartElement("manifest:file-entry");
                    writer.WriteAttributeString("manifest:full-path", fileEntry.FullPath);

                    if (fileEntry.Size.HasValue)
                        writer.WriteAttributeString("manifest:size", fileEntry.Size.Value.ToString());

                    writer.WriteAttributeString("manifest:media-type", fileEntry.MediaType);

                    if (!string.IsNullOrWhiteSpace(fileEntry.Version))
                        writer.WriteAttributeString("manifest:version", fileEntry.Version);

                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();

            // Closing flushes the writer into the memory stream before its bytes are copied out.
            writer.Close();
            byte[] odfManifestData = ms.ToArray();
            ms.Close();

            return odfManifestData;
        }
        #endregion
    }
}

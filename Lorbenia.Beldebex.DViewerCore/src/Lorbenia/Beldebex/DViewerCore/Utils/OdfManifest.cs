/*
 * Reads and writes an OpenDocument manifest as a list of file entries. One constructor parses the
 * manifest bytes into FileEntry objects and keeps those bytes. The other takes a ready list and
 * serialises it immediately. GetOdfManifest returns the stored bytes in both cases. The bytes are
 * fixed at construction, so later edits to the FileEntries list do not change them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Process manifest file of OpenDocument format (ODF).
    /// </summary>
    internal class OdfManifest
    {
        /// <summary>
        /// Read-only record of one manifest file-entry. Size and Version are null when the manifest
        /// omits them.
        /// </summary>
        internal class FileEntry
        {
            private string fullPath;
            private int? size;
            private string mediaType;
            private string version;

            public FileEntry(string fullPath, int? size, string mediaType, string version)
            {
                // The path is stored after Tools.NormalizeUri(fullPath, true), so FullPath and any
                // manifest written from this entry carry that form rather than the raw attribute
                // text.
                this.fullPath = Tools.NormalizeUri(fullPath, true);
                this.size = size;
                this.mediaType = mediaType;
                this.version = version;
            }

            public string FullPath
            {
                get
                {
                    return this.fullPath;
                }
            }

            public int? Size
            {
                get
                {
                    return this.size;
                }
            }
            public string MediaType
            {
                get
                {
                    return this.mediaType;
                }
            }
            public string Version
            {
                get
                {
                    return this.version;
                }
            }
        }



        private List<FileEntry> fileEntries;
        private byte[] odfManifestData;
        private String odfManifestNs = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";
        public OdfManifest(byte[] odfManifestData)
        {
            this.odfManifestData = odfManifestData;

            // CreateXmlDocument removes a leading BOM, disables external resolution and preserves
            // whitespace. The namespace manager maps the "manifest" prefix used in the XPath.
            XmlDocument doc = DocUtility.CreateXmlDocument(odfManifestData);
            XmlNamespaceManager nsMgr = DocUtility.CreateXmlNamespaceManager(doc);
            fileEntries = new List<FileEntry>();

            // The path is evaluated from the document node, so only file-entry children of a root
            // manifest:manifest element are read, in document order.
            foreach (XmlNode fileEntryNode in doc.SelectNodes("manifest:manifest/manifest:file-entry", nsMgr))
            {
                // Attributes are looked up by their literal qualified name, so the document must
                // use the "manifest" prefix. If full-path or media-type is absent, Value is read
                // on null and throws.
                string path = fileEntryNode.Attributes["manifest:full-path"].Value;
                // A missing size gives null. "1024" gives 1024. A non-numeric value makes
                // Convert.ToInt32 throw, and construction fails.
                int? size = fileEntryNode.Attributes["manifest:size"] == null ? null : (int?)Convert.ToInt32(fileEntryNode.Attributes["manifest:size"].Value);
                String mediaType = fileEntryNode.Attributes["manifest:media-type"].Value;
                String version = fileEntryNode.Attributes["manifest:version"] == null ? null : fileEntryNode.Attributes["manifest:version"].Value;
                FileEntry fileEntry = new FileEntry(path, size, mediaType, version);
                fileEntries.Add(fileEntry);
            }
        }

        /// <summary>
        /// The list is kept by reference, not copied.
        /// </summary>
        public OdfManifest(List<FileEntry> fileEntries)
        {
            this.fileEntries = fileEntries;
            this.odfManifestData = this.createOdfManifest();
        }

        internal List<FileEntry> FileEntries
        {
            get
            {
                return this.fileEntries;
            }
        }

        /// <summary>
        /// Returns the stored array itself. After the parsing constructor this is the caller's
        /// original input.
        /// </summary>
        public byte[] GetOdfManifest()
        {
            return this.odfManifestData;
        }

        private byte[] createOdfManifest()
        {
            MemoryStream ms = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8);
            writer.WriteStartElement("manifest:manifest");
            writer.WriteAttributeString("manifest:version", "1.2");
            writer.WriteAttributeString("xmlns:manifest", this.odfManifestNs);

            foreach (FileEntry fileEntry in this.fileEntries)
            {
                writer.WriteStartElement("manifest:file-entry");

                writer.WriteAttributeString("manifest:full-path", fileEntry.FullPath);
                // Size is written only when it is non-null, and version only when it is non-empty.
                // An entry parsed with version="" is therefore written without a version
                // attribute.
                if (fileEntry.Size != null)
                {
                    writer.WriteAttributeString("manifest:size", fileEntry.Size.Value.ToString());
                }

                writer.WriteAttributeString("manifest:media-type", fileEntry.MediaType);
                if (!String.IsNullOrEmpty(fileEntry.Version))
                {
                    writer.WriteAttributeString("manifest:version", fileEntry.Version);
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            // Close flushes the writer's buffered output into the stream before ToArray reads it.
            // ToArray still works on the MemoryStream after it has been closed.
            writer.Close();

            byte[] odfManifest = ms.ToArray();
            ms.Close();
            return odfManifest;
        }
    }
}

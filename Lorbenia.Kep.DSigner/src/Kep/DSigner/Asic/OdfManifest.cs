/*
 * Builds a UTF-8 XML manifest in the OpenDocument manifest namespace. The manifest lists a root
 * entry with the ASiC-E zip media type, followed by one entry for each FileEntry in list order.
 * The bytes are built once in the constructor and cached, so GetOdfManifest returns the same array
 * on every call. Later changes to the list do not change that array.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Lorbenia.Kep.DSigner.Asic
{
    class OdfManifest
    {
        /// <summary>
        /// Describes one packaged file; only the constructor sets its values, and no setters exist.
        /// </summary>
        internal class FileEntry
        {
            private string fullPath;
            public string FullPath
            {
                get { return fullPath; }
            }

            /// <summary>
            /// When null, the manifest:size attribute is left out.
            /// </summary>
            private int? size;
            public int? Size
            {
                get { return size; }
            }

            private string mediaType;
            public string MediaType
            {
                get { return mediaType; }
            }

            /// <summary>
            /// When null or empty, no per-entry manifest:version attribute is written.
            /// </summary>
            private string version;
            public string Version
            {
                get { return version; }
            }

            public FileEntry(string fullPath, int? size, string mediaType, string version)
            {
                this.fullPath = fullPath;
                this.size = size;
                this.mediaType = mediaType;
                this.version = version;
            }
        }

        /// <summary>
        /// This is the caller's own list; it is read only while the constructor builds the
        /// manifest.
        /// </summary>
        private List<FileEntry> fileEntries;
        internal List<FileEntry> FileEntries
        {
            get { return fileEntries; }
        }

        private byte[] odfManifestData;
        private String odfManifestNs = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";

        public OdfManifest(List<FileEntry> fileEntries)
        {
            this.fileEntries = fileEntries;
            // The manifest is built here, so the list must be complete before the object is
            // constructed.
            this.odfManifestData = createOdfManifest();
        }

        public byte[] GetOdfManifest()
        {
            return this.odfManifestData;
        }

        private byte[] createOdfManifest()
        {
            MemoryStream ms = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8);

            writer.WriteStartDocument();
            // The prefix is written as part of the element name, and the namespace comes from the
            // explicit xmlns:manifest attribute below, not from the writer's namespace overloads.
            writer.WriteStartElement("manifest:manifest");
            writer.WriteAttributeString("manifest:version", "1.2");
            writer.WriteAttributeString("xmlns:manifest", this.odfManifestNs);

            /* Main Mime file */
            writer.WriteStartElement("manifest:file-entry");
            // The entry for the whole container always comes first, before the caller's entries.
            writer.WriteAttributeString("manifest:full-path", "/");
            writer.WriteAttributeString("manifest:media-type", "application/vnd.etsi.asic-e+zip");
            writer.WriteEndElement();

            foreach(FileEntry fe in fileEntries)
            {
                writer.WriteStartElement("manifest:file-entry");
                writer.WriteAttributeString("manifest:full-path", fe.FullPath);
                if(fe.Size != null) {
                    // For example, a size of 1024 is written as manifest:size="1024".
                    writer.WriteAttributeString("manifest:size", fe.Size.Value.ToString());
                }
                writer.WriteAttributeString("manifest:media-type", fe.MediaType);
                if(fe.Version != null && fe.Version.Length != 0) {
                    writer.WriteAttributeString("manifest:version", fe.Version);
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement(); // manifest
            writer.WriteEndDocument();
            // Closing the writer flushes its buffered XML into the memory stream, so ToArray must
            // come after this; MemoryStream.ToArray still works on a closed stream.
            writer.Close();

            byte[] manifestData = ms.ToArray();
            ms.Close();

            return manifestData;
        }
    }
}

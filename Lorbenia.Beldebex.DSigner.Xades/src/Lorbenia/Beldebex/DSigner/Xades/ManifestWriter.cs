using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Lorbenia.Beldebex.DSigner.Xades
{
    /// <summary>
    /// Writes META-INF/manifest.xml of an ASiC-E container: the ODF manifest with the root entry
    /// and one file entry per signed document.
    /// </summary>
    internal class ManifestWriter
    {
        /// <summary>
        /// Namespace of every element and attribute written here, all under the "manifest" prefix.
        /// </summary>
        private const string ManifestNs = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";

        /// <summary>
        /// One file-entry. A null Size leaves out the size attribute and a blank Version leaves out
        /// the version attribute.
        /// </summary>
        internal class ManifestEntry
        {
            public ManifestEntry(string fullPath, long? size, string mediaType, string version)
            {
                FullPath = fullPath;
                Size = size;
                MediaType = mediaType;
                Version = version;
            }

            public string FullPath { get; }
            public long? Size { get; }
            public string MediaType { get; }
            public string Version { get; }
        }

        private readonly List<ManifestEntry> entries;

        public ManifestWriter(List<ManifestEntry> entries)
        {
            this.entries = entries;
        }

        /// <summary>
        /// UTF-8 without a byte order mark. The root entry "/" always comes first, then the entries
        /// in list order.
        /// </summary>
        public byte[] GetXmlBytes()
        {
            MemoryStream ms = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(ms, new UTF8Encoding(false));
            writer.WriteStartDocument();
            writer.WriteStartElement("manifest", "manifest", ManifestNs);
            writer.WriteAttributeString("manifest", "version", ManifestNs, "1.2");
            // The root entry has no size and no version, so neither attribute is written for it.
            WriteEntry(writer, "/", null, "application/vnd.etsi.asic-e+zip", null);
            // A null FullPath throws here, and no manifest is returned.
            foreach (ManifestEntry entry in entries)
            {
                // the documents stand in the container under their object id without a leading '/'
                WriteEntry(writer, entry.FullPath.TrimStart('/'), entry.Size, entry.MediaType, entry.Version);
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close flushes the buffered XML into ms, so ToArray must come after it. ToArray still
            // works on a closed MemoryStream.
            writer.Close();
            return ms.ToArray();
        }

        private static void WriteEntry(XmlTextWriter writer, string fullPath, long? size, string mediaType, string version)
        {
            writer.WriteStartElement("manifest", "file-entry", ManifestNs);
            writer.WriteAttributeString("manifest", "full-path", ManifestNs, fullPath);
            if (size.HasValue)
            {
                writer.WriteAttributeString("manifest", "size", ManifestNs, size.Value.ToString());
            }
            // A null media type is written as an empty attribute, so media-type is always present.
            writer.WriteAttributeString("manifest", "media-type", ManifestNs, mediaType ?? string.Empty);
            if (!string.IsNullOrWhiteSpace(version))
            {
                writer.WriteAttributeString("manifest", "version", ManifestNs, version);
            }
            writer.WriteEndElement();
        }
    }
}

/*
 * Builds the XML of an ODF-style manifest for an ASiC-E container from a list of file entries. The
 * constructor writes the whole document once into a byte array, and GetOdfManifest returns that
 * same array on every call. Later changes to the passed list are therefore not reflected in the
 * bytes, although FileEntries still exposes the list. FileEntry is a small read-only record of
 * path, optional size, media type and optional version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    class OdfManifest
    {
        #region vars

        List<FileEntry> fileEntries;
        byte[] odfManifestData;

        string odfManifestNs = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";

        #endregion


        public OdfManifest(List<FileEntry> fileEntries)
        {
            this.fileEntries = fileEntries;
            // The manifest is produced eagerly here, so a null list or a null entry fails in the
            // constructor rather than later.
            odfManifestData = createOdfManifest();
        }

        internal List<FileEntry> FileEntries
        {
            get { return fileEntries; }
        }

        public byte[] GetOdfManifest()
        {
            return odfManifestData;
        }


        #region private functions


        private byte[] createOdfManifest()
        {
            MemoryStream memStream = new MemoryStream();
            XmlTextWriter manifestXml = new XmlTextWriter(memStream, Encoding.UTF8);

            // Prefixed names are written as literal "manifest:..." strings, and the namespace is
            // declared by hand through the xmlns:manifest attribute on the root element.
            manifestXml.WriteStartDocument(); // <?xml version="1.0" encoding="utf-8"?>
                manifestXml.WriteStartElement("manifest:manifest"); // <manifest:manifest>
                manifestXml.WriteAttributeString("manifest:version", "1.2");
                manifestXml.WriteAttributeString("xmlns:manifest", odfManifestNs);
                    manifestXml.WriteStartElement("manifest:file-entry"); // <manifest:file-entry>
                    // The first entry always describes the container root "/" with the ASiC-E
                    // media type, ahead of the caller's entries.
                    manifestXml.WriteAttributeString("manifest:full-path", "/");
                    manifestXml.WriteAttributeString("manifest:media-type", "application/vnd.etsi.asic-e+zip");
                    manifestXml.WriteEndElement(); // </manifest:file-entry>

                    foreach (FileEntry fileEntry in fileEntries)
                    {
                        manifestXml.WriteStartElement("manifest:file-entry"); // <manifest:file-entry>
                        manifestXml.WriteAttributeString("manifest:full-path", fileEntry.FullPath);
                        // Size is written only when it has a value, for example 1234 gives
                        // manifest:size="1234". A null size omits the attribute.
                        if (fileEntry.Size.HasValue) { manifestXml.WriteAttributeString("manifest:size", fileEntry.Size.Value.ToString()); }
                        manifestXml.WriteAttributeString("manifest:media-type", fileEntry.MediaType);
                        // Version is omitted when it is null or empty. MediaType is written
                        // unconditionally.
                        if (!string.IsNullOrEmpty(fileEntry.Version)) { manifestXml.WriteAttributeString("manifest:version", fileEntry.Version); }
                        manifestXml.WriteEndElement(); // </manifest:file-entry>
                    }

                manifestXml.WriteEndElement(); // </manifest:manifest>
            manifestXml.WriteEndDocument();

            // Closing the writer flushes it into the memory stream, which must happen before
            // ToArray reads the bytes.
            manifestXml.Close();

            byte[] manifestData = memStream.ToArray();
            memStream.Close();

            return manifestData;
        }

        #endregion

        /// <summary>
        /// Immutable description of one manifest entry, and the only input used for the per-file
        /// elements.
        /// </summary>
        internal class FileEntry
        {
            private string fullPath;
            private int? size;
            private string mediaType;
            private string version;

            public string FullPath { get { return this.fullPath; } }
            public int? Size { get { return this.size; } }
            public string MediaType { get { return this.mediaType; } }
            public string Version { get { return this.version; } }

            public FileEntry(string fullPath, int? size, string mediaType, string version)
            {
                this.fullPath = fullPath;
                this.size = size;
                this.mediaType = mediaType;
                this.version = version;
            }
        }
    }
}

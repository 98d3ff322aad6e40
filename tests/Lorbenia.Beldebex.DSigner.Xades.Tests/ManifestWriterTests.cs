using System.Collections.Generic;
using System.Xml;
using Xunit;

namespace Lorbenia.Beldebex.DSigner.Xades.Tests
{
    /// <summary>
    /// META-INF/manifest.xml of the ASiC-E container that XadesBpSig's window zips with the documents.
    /// </summary>
    public class ManifestWriterTests
    {
        /// <summary>
        /// The manifest lists the ASiC-E container itself first, then one entry per document in the
        /// order given.
        /// </summary>
        [Fact]
        public void ListsTheContainerAndEachDocumentUnderItsEntryName()
        {
            // The leading slash of "/doc1.txt" is dropped in the full path, while "data.xml" stays
            // as it is. A null size or version leaves out that attribute altogether.
            List<ManifestWriter.ManifestEntry> entries = new List<ManifestWriter.ManifestEntry>
            {
                new ManifestWriter.ManifestEntry("/doc1.txt", null, "text/plain", null),
                new ManifestWriter.ManifestEntry("data.xml", 12, "application/xml", "1.0")
            };
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(System.Text.Encoding.UTF8.GetString(new ManifestWriter(entries).GetXmlBytes()));
            XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
            nsm.AddNamespace("m", "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0");
            XmlNodeList files = doc.SelectNodes("/m:manifest/m:file-entry", nsm);

            // Two entries give three file-entry nodes, because the "/" entry with the ASiC-E media
            // type comes before them.
            Assert.Equal(3, files.Count);
            Assert.Equal("/", files[0].Attributes["manifest:full-path"].Value);
            Assert.Equal("application/vnd.etsi.asic-e+zip", files[0].Attributes["manifest:media-type"].Value);
            Assert.Equal("doc1.txt", files[1].Attributes["manifest:full-path"].Value);
            Assert.Equal("text/plain", files[1].Attributes["manifest:media-type"].Value);
            Assert.Null(files[1].Attributes["manifest:size"]);
            Assert.Equal("12", files[2].Attributes["manifest:size"].Value);
            Assert.Equal("1.0", files[2].Attributes["manifest:version"].Value);
        }
    }
}

using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Lorbenia.eDesk.Bulk.Sender.Console.Tests
{
    /// <summary>Builds the .sts messages the tests send and parse.</summary>
    internal static class StsFiles
    {
        /// <summary>
        /// The id is fixed so tests can compare GetCorrelationId against it.
        /// </summary>
        public static readonly Guid CorrelationId = new Guid("3f2a9c1e-5b7d-4e8f-9a0b-1c2d3e4f5a6b");

        public static string Message(string encryptAlg, string objectData, string content)
        {
            // dmEscrowTime carries the correlation id, and telesluzbaId and telesluzbaVysledekId
            // carry the in and out channels.
            return "<Zprava xmlns='http://isds.czechpoint.cz/v20'>"
                + $"<dmEscrowTime>{CorrelationId}</dmEscrowTime><telesluzbaId>urn:channel:in</telesluzbaId><telesluzbaVysledekId>urn:channel:out</telesluzbaVysledekId>"
                + $"<OP dmDiFormat='Base64' dmEncryptAlg='{encryptAlg}' objectData='{objectData}'>{content}</OP></Zprava>";
        }

        public static string Base64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        /// <summary>An ASiC-E container holding one data file.</summary>
        public static string Asic(string dataXml)
        {
            var bytes = new MemoryStream();
            using (var zip = new ZipArchive(bytes, ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("mimetype", CompressionLevel.NoCompression).Open()))
                    writer.Write("application/vnd.etsi.asic-e+zip");
                using (var writer = new StreamWriter(zip.CreateEntry("data.xml").Open()))
                    writer.Write(dataXml);
                // The signature entry holds only an empty XAdESSignatures root.
                using (var writer = new StreamWriter(zip.CreateEntry("META-INF/signatures001.xml").Open()))
                    writer.Write("<XAdESSignatures xmlns='http://uri.etsi.org/02918/v1.2.1#'/>");
            }
            return Convert.ToBase64String(bytes.ToArray());
        }
    }
}

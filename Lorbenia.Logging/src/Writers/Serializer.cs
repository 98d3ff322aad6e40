/*
 * Turns a LogEntry into XML text or UTF-8 bytes through CustomXmlSerializer, writing one fragment
 * per entry followed by a newline. The shared Instance is what the database writer uses.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace Lorbenia.Logging.Writers
{
    public class Serializer
    {
        private readonly XmlWriterSettings _xmlWriterSettings;
        private readonly CustomXmlSerializer _serializer;

        public static Serializer Instance = new Serializer();

        public Serializer()
        {
            // No XML declaration and UTF-8 without a byte order mark keep each entry a bare
            // fragment. CloseOutput false leaves the MemoryStream open after the writer is
            // disposed, so it can be read back.
            _xmlWriterSettings = new XmlWriterSettings
            {
                ConformanceLevel = ConformanceLevel.Auto,
                OmitXmlDeclaration = true,
                WriteEndDocumentOnClose = false,
                Encoding = new UTF8Encoding(false),
                CloseOutput = false
            };
            _serializer = new CustomXmlSerializer();
        }

        public byte[] GetBytes(LogEntry logEntry)
        {
            var ms = new MemoryStream();
            using (var writer = XmlWriter.Create(ms, _xmlWriterSettings))
            {
                _serializer.Serialize(writer, logEntry);
                // Written raw after the entry so each serialized record ends with the platform
                // newline.
                writer.WriteRaw(System.Environment.NewLine);
            }
            // Rewinding is needed because the writer left the position at the end of the data.
            ms.Position = 0;

            var result = new byte[ms.Length];
            ms.Read(result, 0, result.Length);
            return result;
        }

        public string GetString(LogEntry logEntry)
        {
            using (var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms, _xmlWriterSettings))
                {
                    _serializer.Serialize(writer, logEntry);
                    writer.WriteRaw(System.Environment.NewLine);
                }
                ms.Position = 0;

                using (var sr = new StreamReader(ms))
                {
                    return sr.ReadToEnd();
                }
            }
        }
    }
}

/*
 * Round-trips any XmlSerializer-compatible type through an XML string; ConfigurationHelper uses it
 * for the configuration file.
 */
using System.IO;
using System.Xml.Serialization;

#pragma warning disable CA1416 // Validate platform compatibility
namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    public class Serializer {
        public static string SerializeObject<T>(T toSerialize) {
            // A new XmlSerializer is built on every call; the typeof(T) constructor reuses
            // generated serializers internally.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (StringWriter textWriter = new StringWriter()) {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Malformed XML makes Deserialize throw InvalidOperationException with the parse error as
        /// its inner exception.
        /// </summary>
        public static T DeserializeObject<T>(string toDeserialize) {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (StringReader textReader = new StringReader(toDeserialize)) {
                return (T)xmlSerializer.Deserialize(textReader);
            }
        }
    }
}

using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace Lorbenia.eDeskReader.Shared.Helpers
{
    /// <summary>
    /// Serializácia nastavení do XML (DataContractSerializer, ktorý zachová aj časy TimeSpan).
    /// </summary>
    public static class SerializerHelper
    {
        public static string SerializeObject<T>(T toSerialize)
        {
            // GetType, not typeof(T), so a derived instance keeps its own contract. A null
            // argument throws NullReferenceException here.
            var serializer = new DataContractSerializer(toSerialize.GetType());
            using (var stringWriter = new StringWriter())
            {
                // The XmlWriter is disposed before ToString so its buffered output reaches the
                // StringWriter.
                using (var xmlWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
                {
                    serializer.WriteObject(xmlWriter, toSerialize);
                }
                return stringWriter.ToString();
            }
        }

        public static T DeserializeObject<T>(string input)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var xmlReader = XmlReader.Create(new StringReader(input)))
            {
                return (T)serializer.ReadObject(xmlReader);
            }
        }
    }
}

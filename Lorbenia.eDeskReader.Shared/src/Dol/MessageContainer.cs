using System.Xml;
using System.Xml.Serialization;

namespace Lorbenia.eDeskReader.Shared.Dol
{
    /// <summary>
    /// Obálka MessageContainer 1.0, ktorá sa vkladá do tela správy SKTalk.
    /// </summary>
    [XmlRoot("MessageContainer", Namespace = "http://schemas.gov.sk/core/MessageContainer/1.0")]
    public class MessageContainer
    {
        [XmlElement(Order = 0)]
        public string MessageId { get; set; }

        [XmlElement(Order = 1)]
        public string SenderId { get; set; }

        [XmlElement(Order = 2)]
        public string RecipientId { get; set; }

        [XmlElement(Order = 3)]
        public string MessageType { get; set; }

        [XmlElement(Order = 4)]
        public string MessageSubject { get; set; }

        [XmlElement("Object", Order = 5)]
        public @object[] Object { get; set; }
    }

    /// <summary>
    /// Jeden objekt obálky; obsah je vložené XML (Encoding XML) alebo text Base64.
    /// </summary>
    public class @object
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public string Class { get; set; }

        [XmlAttribute]
        public string MimeType { get; set; }

        [XmlAttribute]
        public encoding Encoding { get; set; }

        [XmlText]
        [XmlAnyElement]
        public XmlNode[] Any { get; set; }
    }

    public enum encoding
    {
        XML,
        Base64
    }
}

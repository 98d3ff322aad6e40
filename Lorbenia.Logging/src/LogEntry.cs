/*
 * Gives the shape of one log record for both data-contract and XmlSerializer use, mirrored by
 * CustomXmlSerializer. Both attribute sets give the same element order, one to twelve, with the
 * two collections last.
 */
namespace Lorbenia.Logging
{
    using System;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;


    [DataContract(Name = "LogEntry", Namespace = LoggingNamespace.Namespace)]
    [XmlRoot(ElementName = "LogEntry", Namespace = LoggingNamespace.Namespace)]
    public sealed class LogEntry
    {
        [DataMember(Order = 1)]
        [XmlElement(Order = 1)]
        public string Id { get; set; }

        /// <summary>
        /// Marked required for data-contract reads and non-nullable for XmlSerializer, so a
        /// data-contract read of a record without it fails.
        /// </summary>
        [DataMember(Order = 2, IsRequired = true)]
        [XmlElement(Order = 2, IsNullable = false)]
        public DateTime TimeCreated { get; set; }

        [DataMember(Order = 3)]
        [XmlElement(Order = 3)]
        public SeverityLevel Level { get; set; }

        [DataMember(Order = 4)]
        [XmlElement(Order = 4)]
        public string Code { get; set; }

        [DataMember(Order = 5)]
        [XmlElement(Order = 5)]
        public string Message { get; set; }

        [DataMember(Order = 6)]
        [XmlElement(Order = 6)]
        public string Computer { get; set; }

        [DataMember(Order = 7)]
        [XmlElement(Order = 7)]
        public string Application { get; set; }

        [DataMember(Order = 8)]
        [XmlElement(Order = 8)]
        public string Source { get; set; }

        [DataMember(Order = 9)]
        [XmlElement(Order = 9)]
        public string CorrelationId { get; set; }

        [DataMember(Order = 10)]
        [XmlElement(Order = 10)]
        public string TransactionId { get; set; }

        /// <summary>
        /// Serialized as a Categories wrapper holding one Item element per string.
        /// </summary>
        [DataMember(Order = 11, Name = "Categories")]
        [XmlArray(Order = 11, ElementName = "Categories")]
        [XmlArrayItem(typeof(string), ElementName = "Item")]
        public CategoryCollection Categories { get; set; }

        [DataMember(Order = 12, Name = "Data")]
        [XmlArray(Order = 12, ElementName = "Data")]
        [XmlArrayItem(typeof(DataItem), ElementName = "Item")]
        public DataItemCollection Data { get; set; }

        /// <summary>
        /// Sets defaults so a new entry, or one CustomXmlSerializer only partly fills, has a
        /// creation time, Information level and empty, non-null collections. DataContractSerializer
        /// does not run constructors, so there these values come only from the incoming data.
        /// </summary>
        public LogEntry()
        {
            TimeCreated = DateTime.UtcNow;

            Level = SeverityLevel.Information;
            Data = new DataItemCollection();
            Categories = new CategoryCollection();
        }
    }
}

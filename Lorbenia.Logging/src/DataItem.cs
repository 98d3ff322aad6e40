/*
 * Holds a named string value attached to a log entry, with a flag marking it sensitive. The
 * DataMember orders give Name, IsSensitive, Data, the same order CustomXmlSerializer writes.
 */
namespace Lorbenia.Logging
{
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(Name = "Item", Namespace = LoggingNamespace.Namespace)]
    [XmlRoot(ElementName = "Item", Namespace = LoggingNamespace.Namespace)]
    [DebuggerDisplay("{Name} [{Data.Length}]")]
    public class DataItem
    {
        [DataMember(Order = 1)]
        public string Name { get; set; }

        [DataMember(Order = 2)]
        public bool IsSensitive { get; set; }

        [DataMember(Order = 3)]
        public string Data { get; set; }

        public DataItem()
        {
        }

        /// <summary>
        /// Leaves IsSensitive false; the three-argument constructor chains here and then sets it.
        /// </summary>
        public DataItem(string name, string data)
        {
            Name = name;
            Data = data;
        }

        public DataItem(string name, string data, bool isSensitive)
            : this(name, data)
        {
            IsSensitive = isSensitive;
        }
    }
}

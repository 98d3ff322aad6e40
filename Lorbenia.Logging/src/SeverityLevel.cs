/*
 * Byte-backed severity where lower values are more severe, from Error at 1 to Information at 3;
 * DataContract and XmlSerializer both name it Level in the logging namespace.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Lorbenia.Logging.Common;

namespace Lorbenia.Logging
{
    [DataContract(Namespace=Constants.Serialization.NamespaceUri, Name="Level")]
    [XmlRoot("Level", Namespace = Constants.Serialization.NamespaceUri, ElementName = "Level")]
    public enum SeverityLevel : byte
    {
        [EnumMember]
        [XmlEnum]
        Information = 3,

        [EnumMember]
        [XmlEnum]
        Warning = 2,

        [EnumMember]
        [XmlEnum]
        Error = 1
    }
}

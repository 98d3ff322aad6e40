/*
 * Defines the XML shape of a report: a DBSRep root element with a DateTime attribute and one Item
 * element per list entry, where each Item records its processing time, input, output and status as
 * attributes.
 */
namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.Output
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot("DBSRep")]
    public class DBSReport
    {
        [XmlAttribute]
        public DateTime DateTime { get; set; }

        [XmlElement("Item")]
        public List<Item> Items { get; set; }
    }

    public class Item
    {
        [XmlAttribute]
        public DateTime ProcessDateTime { get; set; }

        [XmlAttribute]
        public string Input { get; set; }

        [XmlAttribute]
        public string Output { get; set; }

        [XmlAttribute]
        public string Status { get; set; }
    }
}

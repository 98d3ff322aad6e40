/*
 * Boolean switches named after certificate fields (common name, serial number, subject, issuer,
 * NotAfter) and the signature time, plus a free OwnText string. Each member is its own XML child
 * element.
 */
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class TextModel
    {
        public TextModel()
        { }

        [XmlElement]
        public bool CommonName { get; set; }

        [XmlElement]
        public bool SerialNumber { get; set; }

        [XmlElement]
        public bool SignatureDateTime { get; set; }

        [XmlElement]
        public bool SubjectDN { get; set; }

        [XmlElement]
        public bool IssuerDN { get; set; }

        [XmlElement]
        public bool NotAfter { get; set; }

        [XmlElement]
        public string OwnText { get; set; }
    }
}

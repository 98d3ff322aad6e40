/*
 * Pairs a frame identifier with a priority flag. In XML, Priority is written as an attribute and
 * FrameId as a child element.
 */
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class ExistingFrameModel
    {
        public ExistingFrameModel()
        { }

        [XmlAttribute]
        public bool Priority { get; set; }
        [XmlElement]
        public string FrameId { get; set; }
    }
}

/*
 * Describes one named rectangle by its top-left and bottom-right corner coordinates on a page of
 * given width and height. Id, Name and the page size are XML attributes, and the four corner
 * values are child elements.
 */
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class PositionSetModel
    {
        public PositionSetModel()
        { }


        [XmlAttribute]
        public string Id { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public double PageWidth { get; set; }
        [XmlAttribute]
        public double PageHeight { get; set; }

        [XmlElement]
        public double TopLeftX { get; set; }

        [XmlElement]
        public double TopLeftY { get; set; }

        [XmlElement]
        public double BottomRightX { get; set; }

        [XmlElement]
        public double BottomRightY { get; set; }
    }
}

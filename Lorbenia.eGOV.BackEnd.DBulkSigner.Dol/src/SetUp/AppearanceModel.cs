/*
 * Describes appearance data for XML serialization: content pairs a picture string with a text
 * model, and position sets are grouped under a page number.
 */
namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class AppearanceContentModel
    {
        [XmlElement]
        public string Picture { get; set; }

        [XmlElement]
        public TextModel Text { get; set; }
    }

    [Serializable]
    public class AppearancePositionSetsModel
    {
        /// <summary>
        /// The page number is held as a string and is not parsed here.
        /// </summary>
        [XmlAttribute]
        public string PageNumber { get; set; }

        /// <summary>
        /// Serializes as a PositionSets wrapper element that holds one PositionSet child per list
        /// entry.
        /// </summary>
        [XmlArray("PositionSets")]
        [XmlArrayItem("PositionSet", typeof(PositionSetModel))]
        public List<PositionSetModel> PositionSets { get; set; }
    }
}

/*
 * XML-serializable settings: Insert is written as an attribute, while XmlSerializer writes the
 * three nested models as child elements by default.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class VisualisationSettingsModel
    {

        [System.Xml.Serialization.XmlAttribute()]
        public bool Insert { get; set; }

        public ExistingFrameModel ExistingFrame { get; set; }

        public AppearancePositionSetsModel AppearancePositionSets { get; set; }

        public AppearanceContentModel AppearanceContent { get; set; }
    }

}

/*
 * Describes one object entry of the code list for XmlSerializer, with each property mapped to a
 * same-named child element. Besides code and names, it carries the XSDUri/XSDData and
 * XSLTUri/XSLTData string pairs plus XSDNSUri, which is typed as object.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    /// <summary>
    /// XmlRoot is used only when an entry is serialized on its own.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "EPortalObjektList")]
    public class EPortalObjektList
    {
        private int kodField;

        private string externyKodField;

        private string nazovField;

        private string zobrazovanyNazovField;

        private string xSDUriField;

        private DateTime platnyOdUTCField;

        private string xSDDataField;

        private object xSDNSUriField;

        private string xSLTDataField;

        private string xSLTUriField;

        /// <summary>
        /// Kod is an int, so a missing element reads as 0, and non-numeric text makes
        /// deserialization fail.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "Kod")]
        public int Kod
        {
            get
            {
                return this.kodField;
            }
            set
            {
                this.kodField = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "ExternyKod")]
        public string ExternyKod
        {
            get
            {
                return this.externyKodField;
            }
            set
            {
                this.externyKodField = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "Nazov")]
        public string Nazov
        {
            get
            {
                return this.nazovField;
            }
            set
            {
                this.nazovField = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "ZobrazovanyNazov")]
        public string ZobrazovanyNazov
        {
            get
            {
                return this.zobrazovanyNazovField;
            }
            set
            {
                this.zobrazovanyNazovField = value;
            }
        }

        /// <summary>
        /// XSDUri and XSDData are separate elements read independently, so an entry may carry
        /// either, both or neither, and an absent one stays null; the same applies to the XSLT
        /// pair.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "XSDUri")]
        public string XSDUri
        {
            get
            {
                return this.xSDUriField;
            }
            set
            {
                this.xSDUriField = value;
            }
        }

        /// <summary>
        /// An absent element leaves default(DateTime), 0001-01-01, rather than null.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "PlatnyOdUTC")]
        public DateTime PlatnyOdUTC
        {
            get
            {
                return this.platnyOdUTCField;
            }
            set
            {
                this.platnyOdUTCField = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "XSDData")]
        public string XSDData
        {
            get
            {
                return xSDDataField;
            }
            set
            {
                this.xSDDataField = value;
            }
        }

        /// <summary>
        /// Because the property is typed object, XmlSerializer does not produce a string here.
        /// Content without an xsi:type attribute comes back as an XmlNode array, and a string
        /// assigned here is written with an xsi:type attribute, so callers should check the runtime
        /// type.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "XSDNSUri")]
        public object XSDNSUri
        {
            get
            {
                return this.xSDNSUriField;
            }
            set
            {
                this.xSDNSUriField = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "XSLTData")]
        public string XSLTData
        {
            get
            {
                return this.xSLTDataField;
            }
            set
            {
                this.xSLTDataField = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "XSLTUri")]
        public string XSLTUri
        {
            get
            {
                return this.xSLTUriField;
            }
            set
            {
                this.xSLTUriField = value;
            }
        }
    }
}

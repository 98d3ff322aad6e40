/*
 * Describes one document-type entry of the code list, read and written by XmlSerializer, with each
 * property mapped to a child element of the same name.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    /// <summary>
    /// XmlRoot takes effect only when an entry is serialized on its own; inside Dials the element
    /// name comes from the Dials property.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "EPortalDokumentList")]
    public class EPortalDokumentList
    {
        private int iDTypDokumentuField;

        private string externyKodField;

        private string nazovField;

        private string zobrazovanyNazovField;

        private DateTime platnyOdUTCField;

        /// <summary>
        /// The property is value-typed, so an entry without this element deserializes as 0, and
        /// text that is not an integer makes deserialization fail.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "IDTypDokumentu")]
        public int IDTypDokumentu
        {
            get
            {
                return this.iDTypDokumentuField;
            }
            set
            {
                this.iDTypDokumentuField = value;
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
                return zobrazovanyNazovField;
            }
            set
            {
                this.zobrazovanyNazovField = value;
            }
        }

        /// <summary>
        /// Parsed as an xs:dateTime value; when the element is absent, the property keeps
        /// default(DateTime), 0001-01-01.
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
    }
}

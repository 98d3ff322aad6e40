/*
 * Describes one module entry of the code list for XmlSerializer, with each property mapped to a
 * child element of the same name.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    /// <summary>
    /// XmlRoot applies only when the class is serialized as the root.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "EPortalModulList")]
    public class EPortalModulList
    {
        private int kodField;

        private string externyKodField;

        private string nazovField;

        private DateTime platnostOdUTCField;

        private string zobrazovanyNazovField;

        /// <summary>
        /// An entry without Kod deserializes with 0, which cannot be told apart from a real code of
        /// 0.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Kod")]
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

        [System.Xml.Serialization.XmlElement("ExternyKod")]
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

        [System.Xml.Serialization.XmlElement("Nazov")]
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

        /// <summary>
        /// The element is named PlatnostOdUTC here but PlatnyOdUTC in the document and object
        /// entries, so XML for one class does not fill the date in another. A missing element
        /// leaves default(DateTime).
        /// </summary>
        [System.Xml.Serialization.XmlElement("PlatnostOdUTC")]
        public DateTime PlatnostOdUTC
        {
            get
            {
                return this.platnostOdUTCField;
            }
            set
            {
                this.platnostOdUTCField = value;
            }
        }

        [System.Xml.Serialization.XmlElement("ZobrazovanyNazov")]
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
    }
}

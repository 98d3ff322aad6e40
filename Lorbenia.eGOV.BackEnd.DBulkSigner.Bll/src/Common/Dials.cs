/*
 * Maps the root of a code-list XML document for XmlSerializer. The root element Dials and its
 * three lists of module, object and document entries share one namespace, and each list item
 * becomes one instance of the matching entry class.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    [XmlRoot("Dials", Namespace = "http://codelists.example/Dials")]
    public class Dials
    {
        private List<EPortalModulList> ePortalModulListField;

        private List<EPortalObjektList> ePortalObjektListField;

        private List<EPortalDokumentList> ePortalDokumentListField;

        private string xmlns;

        private string textField;

        /// <summary>
        /// XmlElement on a list makes each item a direct child named after the property, with no
        /// wrapping element. The element name and namespace come from here, not from the item
        /// class's XmlRoot, and the same holds for the two lists below.
        /// </summary>
        [XmlElement(Namespace = "http://codelists.example/Dials")]
        public List<EPortalModulList> EPortalModulList
        {
            get
            {
                return this.ePortalModulListField;
            }
            set
            {
                this.ePortalModulListField = value;
            }
        }

        [XmlElement(Namespace = "http://codelists.example/Dials")]
        public List<EPortalObjektList> EPortalObjektList
        {
            get
            {
                return this.ePortalObjektListField;
            }
            set
            {
                this.ePortalObjektListField = value;
            }
        }

        [XmlElement(Namespace = "http://codelists.example/Dials")]
        public List<EPortalDokumentList> EPortalDokumentList
        {
            get
            {
                return ePortalDokumentListField;
            }
            set
            {
                ePortalDokumentListField = value;
            }
        }

        [XmlAttribute(AttributeName = "xmlns")]
        public string Xmlns
        {
            get
            {
                return this.xmlns;
            }
            set
            {
                this.xmlns = value;
            }
        }

        /// <summary>
        /// Collects any character data placed directly inside Dials, apart from the child elements.
        /// </summary>
        [XmlText]
        public string Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }
    }
}

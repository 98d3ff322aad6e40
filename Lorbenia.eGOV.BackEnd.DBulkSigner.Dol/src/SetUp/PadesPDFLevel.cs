/*
 * Has the same members as PDFLevel: a PDF/A conformance level and a convert flag in backing
 * fields. Pades stores its level as PDFLevelPades, a separate type with identical members, so an
 * instance of this class cannot be assigned there.
 */
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class PadesPDFLevel
    {
        public PadesPDFLevel()
        { }


        private PDF_A1_LEVEL PDF_A1_suladField;

        private bool ConvertField;

        public PDF_A1_LEVEL PDF_A1_sulad
        {
            get
            {
                return this.PDF_A1_suladField;
            }
            set
            {
                this.PDF_A1_suladField = value;
            }
        }


        public bool Convert
        {
            get
            {
                return this.ConvertField;
            }
            set
            {
                this.ConvertField = value;
            }
        }
    }
}

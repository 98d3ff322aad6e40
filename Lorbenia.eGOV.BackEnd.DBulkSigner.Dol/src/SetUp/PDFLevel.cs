/*
 * Holds a PDF/A conformance level and a convert flag in plain backing fields, exposed as
 * read-write properties for XmlSerializer. ParametersByTypePDF.ConformanceLevel reads PDF_A1_sulad
 * from this object and falls back to Level1A when none is set.
 */
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class PDFLevel
    {
        public PDFLevel()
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

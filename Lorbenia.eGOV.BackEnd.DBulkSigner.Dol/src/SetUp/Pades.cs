/*
 * Carries PDF signing settings: a level string, a PDF password, reason, location and contact text,
 * and a PDFLevelPades object. Each property only passes through to its backing field. The string
 * PDFLevel and the object PDF_Level are separate members with separate XML elements, and only the
 * object feeds ConformanceLevel.
 */
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Pades
    {
        private string pdfLevelField;
        private string pdfpasswordField;
        private string reasonField;
        private string locationField;
        private string contactinfoField;
        /// <summary>
        /// Backing field for PDF_Level; it stays null until set or deserialized.
        /// </summary>
        private PDFLevelPades pdfLevel;

        public Pades()
        { }


        public string PDFLevel
        {
            get
            {
                return this.pdfLevelField;
            }
            set
            {
                this.pdfLevelField = value;
            }
        }

        public string PDFPassword
        {
            get
            {
                return this.pdfpasswordField;
            }
            set
            {
                this.pdfpasswordField = value;
            }
        }

        public string Reason
        {
            get
            {
                return this.reasonField;
            }
            set
            {
                this.reasonField = value;
            }
        }

        public string Location
        {
            get
            {
                return this.locationField;
            }
            set
            {
                this.locationField = value;
            }
        }

        public string ContactInfo
        {
            get
            {
                return this.contactinfoField;
            }
            set
            {
                this.contactinfoField = value;
            }
        }

        public PDFLevelPades PDF_Level
        {
            get { return pdfLevel; }
            set { pdfLevel = value; }
        }

        /// <summary>
        /// ParametersByTypePDF falls back to Level1A, but this property reads through PDF_Level
        /// directly, so it throws NullReferenceException when PDF_Level is null. It is get-only, so
        /// XmlSerializer does not write it.
        /// </summary>
        public PDF_A1_LEVEL ConformanceLevel => PDF_Level.PDF_A1_sulad;
    }
}

using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    /// <summary>
    /// PDF level settings held by Pades.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class PDFLevelPades
    {
        public PDFLevelPades()
        { }


        //priprava pre podporu podpisu vo formáte PDF_A1
        private PDF_A1_LEVEL PDF_A1_suladField;

        //priprava pre podporu podpisu vo formáte PDF_A1
        private bool ConvertField;

        /// <summary>
        /// Read through Pades.ConformanceLevel, which requires this object not to be null.
        /// </summary>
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

        //priprava pre podporu podpisu vo formáte PDF_A1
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

/*
 * PDF-specific parameters: adds PAdES settings and a PDF level object to the common per-type
 * values it inherits.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    public class ParametersByTypePDF: ParametersByType, IObjectCommonProperties, IObjectPDFProperties
    {
        private Pades pAdESParameters ;

      
        public Pades PAdESParameters
        {
            get => pAdESParameters;
            set { pAdESParameters = value; }
        }
        

        /// <summary>
        /// When this is null, ConformanceLevel reports Level1A instead of throwing.
        /// </summary>
        public PDFLevel PDF_Level { get; set; }


        /// <summary>
        /// Implementovaný rezim zmena formátu z "pdf" na "pdf/a"
        /// </summary>
        public PDF_A1_LEVEL ConformanceLevel => PDF_Level == null ? PDF_A1_LEVEL.Level1A : PDF_Level.PDF_A1_sulad;
    }
}

/*
 * Adds a PDF_A1_LEVEL to the common object properties; None (0) is that enum's default.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses
{
    public interface IObjectPDFProperties : IObjectCommonProperties
    {
        PDF_A1_LEVEL ConformanceLevel { get; }
    }
}

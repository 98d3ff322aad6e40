using System.Drawing;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    /// <summary>
    /// Typeface and labels of the signing progress window.
    /// </summary>
    public static class Tools
    {
        public static FontFamily TipoLetraFormulario
        {
            get { return FontProvider.GetFontFamily(); }
        }

        public static string FFirmandoTextoFormulario
        {
            get { return "Prebieha podpisovanie dokumentov"; }
        }

        public static string ArchivoActualTextoFormulario
        {
            get { return "Aktuálny súbor:"; }
        }
    }
}

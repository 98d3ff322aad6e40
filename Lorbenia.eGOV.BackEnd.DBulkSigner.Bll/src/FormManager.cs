namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll
{
    /// <summary>
    /// Názvy v konfiguračných balíčkoch formulárov.
    /// </summary>
    public static class FormManager
    {
        /// <summary>
        /// Priečinok balíčka s opisom formulára (form.xml).
        /// </summary>
        public const string FORMNAME = "form";
    }
}

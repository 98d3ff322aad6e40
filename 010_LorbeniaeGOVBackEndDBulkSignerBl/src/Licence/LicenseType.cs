namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Licence
{
    /// <summary>
    /// Definícia typov licencii
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// Licencia typu Start
        /// </summary>
        START = 0,
        /// <summary>
        /// Licencia typu Standard
        /// </summary>
        STANDARD = 1,
        /// <summary>
        /// Licencia typu Premium eCRCIS (Enterprise)
        /// </summary>
        PREMIUM_EKRCIS = 2,
        /// <summary>
        /// Licencia typu Premium
        /// </summary>
        PREMIUM = 3
    }
}

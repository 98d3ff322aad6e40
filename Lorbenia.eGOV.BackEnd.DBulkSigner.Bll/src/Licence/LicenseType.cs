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
        PREMIUM = 3,

        // The names the client (012) uses for the same tiers (inferred from what each unlocks there:
        // EKR mode, the periodic form update, the refused signing of a limited licence).
        CentralSigner = PREMIUM_EKRCIS,
        Full = PREMIUM,
        Standard = STANDARD,
        Limited = START,
        /// <summary>
        /// Licencia typu Trial (client label); no licence feature maps to it.
        /// </summary>
        Trial = 4
    }
}

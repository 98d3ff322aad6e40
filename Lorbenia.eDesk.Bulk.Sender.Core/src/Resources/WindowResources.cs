namespace Lorbenia.eDesk.Bulk.Sender.Resources {
    /// <summary>
    /// Texts of the window program and of the configuration checks. Static properties, so that
    /// DataAnnotations can read them through ErrorMessageResourceType.
    /// </summary>
    public static class WindowResources {
        public static string Version => "Verzia";

        /// <summary>
        /// DataAnnotations attributes look up the Validation texts by property name through
        /// ErrorMessageResourceName, so a rename must be made in the attributes too.
        /// </summary>
        public static string Validation_Error_MandatoryField => "Povinný údaj.";
        public static string Validation_Error_FolderDoesNotExists => "Priečinok neexistuje.";
        public static string Validation_Error_FileDoesNotExists => "Súbor neexistuje.";
        public static string Validation_Error_MoveFolderSamePath => "Priečinok pre presun musí byť iný ako priečinok so správami na odoslanie.";
        public static string Validation_Error_OtherField => "Zadajte triedu správy.";
        public static string Validation_Error_EmailMandatoryField => "Zadajte údaje pre odosielanie e-mailov.";
        public static string Validation_Error_EmailInvalid => "Neplatná e-mailová adresa.";

        public static string Configuration_SendingFrequency_PerHour => "za hodinu";
        public static string Configuration_SendingFrequency_PerDay => "za deň";

        public static string License_Warning_NotValid => "Program nemá platnú licenciu.";
        /// <summary>
        /// {0} takes the days left, which LicenseTools.Validation fills in. For example, 12 gives
        /// "Platnosť licencie skončí o 12 dní.".
        /// </summary>
        public static string License_Warning_Expiring => "Platnosť licencie skončí o {0} dní.";
    }
}

namespace Lorbenia.eDesk.Bulk.Sender.Resources {
    /// <summary>
    /// Texts of the sending run (console and window program).
    /// </summary>
    public static class ConsoleResources {
        /// <summary>
        /// Slovak texts for the user. Callers use the property names, so a text may change but a
        /// name may not.
        /// </summary>
        public static string ErrorMessage_CertificateNotFound => "Autentifikačný certifikát sa nenašiel.";
        public static string ErrorMessage_InputPathNotFound => "Priečinok so správami na odoslanie nie je nastavený.";
        public static string ErrorMessage_MessageTypeNotFound => "Typ správy nie je nastavený.";
        public static string ErrorMessage_ConfigurationNotFound => "Konfigurácia sa nenašla. Nastavte ju v programe Lorbenia.eDesk.Bulk.Sender.App.";
        public static string ErrorMessage_DeviceNotLicensed => "Zariadenie nemá platnú licenciu.";
        public static string WarnMesasge_CertificateExpired => "Autentifikačný certifikát chýba alebo mu skončila platnosť.";
        public static string WarnMessage_MessageHandlingNotSet => "Spracovanie zvoleného typu správy nie je nastavené.";
        /// <summary>
        /// Subject and body of the e-mail about an invalid licence.
        /// </summary>
        public static string Email_InvalidLicense_Subject => "D.Bulk.Sender - neplatná licencia";
        public static string Email_InvalidLicense_Body => "Program nemá platnú licenciu, správy sa neodosielajú.";
    }
}

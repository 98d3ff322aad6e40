/*
 * A mutable settings object: a public parameterless constructor plus get/set properties, each
 * backed by one private field. No setter validates, converts or links its value to another
 * property, so each field keeps its type's default (0, null, false, or the enum's zero value)
 * until its setter runs.
 */
namespace Lorbenia.Licensing.Client.Dol {
    public class LicenseBoxConfiguration {
        /// <summary>
        /// Stored as given; zero and negative numbers are accepted because the setter has no range
        /// check.
        /// </summary>
        private int daysLeftToShowWarning;
        private ProductDefinition product;
        /// <summary>
        /// Both key strings are kept as plain text with no format check here; a null or malformed
        /// key only shows up where they are used.
        /// </summary>
        private string communicationEncryptionKey;
        private string publicKey;
        private string eshopUrl;
        private string licenseFilesPath;
        private Lorbenia.Licensing.Localization.SupportedLanguages language;
        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool offlineModeDisabled;
        public LicenseBoxConfiguration() {
        }
        public int DaysLeftToShowWarning {
            get {
                return daysLeftToShowWarning;
            }
            set {
                daysLeftToShowWarning = value;
            }
        }
        public ProductDefinition Product {
            get {
                return product;
            }
            set {
                product = value;
            }
        }
        public string CommunicationEncryptionKey {
            get {
                return communicationEncryptionKey;
            }
            set {
                communicationEncryptionKey = value;
            }
        }
        public string PublicKey {
            get {
                return publicKey;
            }
            set {
                publicKey = value;
            }
        }
        public string EshopUrl {
            get {
                return eshopUrl;
            }
            set {
                eshopUrl = value;
            }
        }
        public string LicenseFilesPath {
            get {
                return licenseFilesPath;
            }
            set {
                licenseFilesPath = value;
            }
        }
        public Lorbenia.Licensing.Localization.SupportedLanguages Language {
            get {
                return language;
            }
            set {
                language = value;
            }
        }
        public bool OfflineModeDisabled {
            get {
                return offlineModeDisabled;
            }
            set {
                offlineModeDisabled = value;
            }
        }
    }
}

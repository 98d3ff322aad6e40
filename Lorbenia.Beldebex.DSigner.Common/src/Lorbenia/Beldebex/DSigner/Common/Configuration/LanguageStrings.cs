namespace Lorbenia.Beldebex.DSigner.Common.Configuration
{
    /// <summary>
    /// Keys of the language texts shown by frmProcessRevocationInfo; each key is its own name.
    /// </summary>
    internal static class LanguageStrings
    {
        /// <summary>
        /// Each value must equal the key looked up for its text, and here that key is the
        /// constant's own name. Renaming a constant without its value keeps the old key, and a
        /// misspelt value finds no text.
        /// </summary>
        public const string buttonCancel = "buttonCancel";
        public const string buttonCloseValidation = "buttonCloseValidation";
        public const string buttonNo = "buttonNo";
        public const string buttonYes = "buttonYes";
        public const string connectingToURLForIssuerCert = "connectingToURLForIssuerCert";
        public const string executionProgress = "executionProgress";
        public const string initializingDownloadOfCRL = "initializingDownloadOfCRL";
        public const string initializingValidation = "initializingValidation";
        public const string onlineValidationFailedFromCRL = "onlineValidationFailedFromCRL";
        public const string onlineValidationFailedFromOCSP = "onlineValidationFailedFromOCSP";
        public const string onlineValidationSuccessfulFromCRL = "onlineValidationSuccessfulFromCRL";
        public const string onlineValidationSuccessfulFromOCSP = "onlineValidationSuccessfulFromOCSP";
        public const string onlineValidationUnknownStatusFromCRL = "onlineValidationUnknownStatusFromCRL";
        public const string onlineValidationUnknownStatusFromOCSP = "onlineValidationUnknownStatusFromOCSP";
        public const string processingResponseFromCRL = "processingResponseFromCRL";
        public const string processingResponseFromOCSP = "processingResponseFromOCSP";
        public const string progressDialogTitle = "progressDialogTitle";
        public const string warningDownloadCancellation = "warningDownloadCancellation";
    }
}

namespace Lorbenia.eDesk.Bulk.Sender.Resources
{
    /// <summary>
    /// Log texts and fixed values of the console's sending run.
    /// </summary>
    public static class Strings
    {
        public static string EnvelopeVersion => "3.0";
        public static string DefaultVpnConnectionName => "dBulkSenderVPN";
        /// <summary>
        /// A custom pattern, so the result is always 14 digits and follows no culture's date
        /// format.
        /// </summary>
        public static string MessageShortDateTimeFormat => "yyyyMMddhhmmss";

        /// <summary>
        /// PowerShell arguments: the script block adds the route to the G2G network through the VPN
        /// gateway; its three parameters are network, mask and gateway.
        /// </summary>
        public static string RunScript3Parameters => "-NoProfile -ExecutionPolicy Bypass -Command \"& { param($network, $mask, $gateway) route.exe add $network mask $mask $gateway metric 1; exit $LASTEXITCODE } 100.64.135.0 255.255.255.0 1.1.1.11\"";

        /// <summary>
        /// Ends with a space so that a connection name can follow it directly.
        /// </summary>
        public static string InfoMessage_EstablishingVPNConnection => "Connecting to VPN ";
        public static string InfoMessage_EstablishingDefaultVPNConnection => "Connecting to the default VPN";
        public static string DebugMessage_ExecutingScript => "Adding the route to the VPN";
        public static string ErrorMessage_ExecutingScript3Parameters => "Cannot add the route to the VPN. Run the program as administrator.";
        /// <summary>
        /// Texts with {0} and {1} are format strings and need that many arguments.
        /// </summary>
        public static string DebugMessage_ImportingCertificateFromFile => "Importing certificate {0}";
        public static string DebugMessage_GettingCertificateFromMachineStore => "Reading certificate by serial number {0}";
        public static string WarnMesasge_CreatedTmpCertNoCert => "Cannot import the certificate: it needs a password. Import it with the window program Lorbenia.eDesk.Bulk.Sender.App.";
        public static string DebugMessage_SelectedMessageTypeId => "Check message type {0}";
        public static string DebugMessage_SelectedMessageTypeString => "Selected message type {0}";
        public static string DebugMesaage_GettingTokenBasedOnCertificate => "Get token for certificate serial number {0}";
        public static string DebugMesaage_PathAndFilesToSend => "Files to send in folder {0}: {1}";
        public static string DebugMessage_ReadingFile => "Creating message from file {0}";
        /// <summary>
        /// This and the next text are a prefix and suffix, with the file name joined between them.
        /// </summary>
        public static string WarnMessage_ErrorParsingFile => "Error processing file ";
        public static string WarnMessage_ErrorParsingFileReviewLogs => " - see the log";
        /// <summary>
        /// Prefix and suffix pair like the one above, with the file name joined between them.
        /// </summary>
        public static string InfoMessage_FileUploadedSuccessfully => "Message from file ";
        public static string InfoMessage_FileUploadedSuccessfullyMoveOrDeleting => " was sent; the after-send action follows";
        public static string WarnMessage_FileUploadedWithStatusCode => "Message from file {0} was not sent. Error code: {1}";
        /// <summary>
        /// Ends with a space so that the batch name can follow.
        /// </summary>
        public static string SubjectMessage_UploadError => "D.Bulk.Sender - unsent messages in batch ";
        public static string BodyMessage_UploadErrorPlease => "Not all messages of the batch could be sent. See the log in ";
        public static string DebugMessage_TerminatingVPNConnection => "Disconnecting VPN ";
    }
}

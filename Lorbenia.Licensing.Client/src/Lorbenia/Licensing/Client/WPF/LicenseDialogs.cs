using System.Windows;

namespace Lorbenia.Licensing.Client.WPF
{
    /// <summary>
    /// Error messages of the WPF activation, shown in the part's message window.
    /// </summary>
    internal static class LicenseDialogs
    {
        /// <summary>
        /// The message has no detail line; only refused activations carry one.
        /// </summary>
        public static void ShowValidActivationKeyError(Window owner)
        {
            Show(owner, Localizer.Translate("Msg_IncompleteActivationKey"), null);
        }

        public static void ShowConnectionRequiredError(Window owner)
        {
            Show(owner, Localizer.Translate("Msg_ConnectionRequired"), null);
        }

        public static void ShowRightsError(Window owner, string licenseFilesPath)
        {
            // The translated text takes the path as {0}. A lone brace anywhere else in it makes
            // string.Format throw.
            Show(owner, string.Format(Localizer.Translate("Msg_LicenseFolderRights"), licenseFilesPath), null);
        }

        public static void ShowReturnCodeError(Window owner, int status)
        {
            // The detail is the enum member name. A status with no matching member prints as its
            // number.
            Show(owner, Localizer.Translate("Msg_ActivationRefused"), ((DotNetLicenseBoxBase.LicenseStatus)status).ToString());
        }

        private static void Show(Window owner, string description, string detail)
        {
            // Owner ties the message to the calling window.
            new Message(Message.MessageType.Error) { MessageDescription = description, MessageDetail = detail, Owner = owner }.ShowDialog();
        }
    }
}

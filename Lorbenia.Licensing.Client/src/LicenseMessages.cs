using System;
using System.Windows.Forms;
using Lorbenia.Licensing.Client;

/// <summary>
/// Error messages of the WinForms license forms.
/// </summary>
internal static class LicenseMessages
{
    public static void ShowIncompleteDataMessage(IWin32Window owner)
    {
        Show(owner, Localizer.Translate("Msg_IncompleteData"));
    }

    /// <summary>
    /// The activation key is missing.
    /// </summary>
    public static void bv(IWin32Window owner)
    {
        Show(owner, Localizer.Translate("Msg_IncompleteActivationKey"));
    }

    /// <summary>
    /// The license file could not be written to the license folder.
    /// </summary>
    public static void bv(IWin32Window owner, string licenseFilesPath)
    {
        Show(owner, string.Format(Localizer.Translate("Msg_LicenseFolderRights"), licenseFilesPath));
    }

    /// <summary>
    /// The license server refused the activation, or it failed with the given status.
    /// </summary>
    public static void bv(IWin32Window owner, int status)
    {
        Show(owner, Localizer.Translate("Msg_ActivationRefused") + Environment.NewLine + (DotNetLicenseBoxBase.LicenseStatus)status);
    }

    /// <summary>
    /// Offline activation is disabled and the license server cannot be reached.
    /// </summary>
    public static void bw(IWin32Window owner)
    {
        Show(owner, Localizer.Translate("Msg_ConnectionRequired"));
    }

    private static void Show(IWin32Window owner, string text)
    {
        MessageBox.Show(owner, text, Localizer.Translate("windowMessageErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}

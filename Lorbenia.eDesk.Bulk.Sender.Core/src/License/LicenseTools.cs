using Lorbenia.Licensing.Client;
using Lorbenia.eDesk.Bulk.Sender.Resources;

namespace Lorbenia.eDesk.Bulk.Sender.Core.License
{
    /// <summary>
    /// Nástroje pre prácu s licenciou
    /// </summary>
    public static class LicenseTools
    {
        /// <summary>
        /// Licence warning for the windows: shown when there is no valid licence or when it
        /// expires soon.
        /// </summary>
        public static LicenseValidation Validation(DotNetLicenseBoxBase licenseBox)
        {
            if (!licenseBox.IsValid)
            {
                return new LicenseValidation(true, WindowResources.License_Warning_NotValid);
            }

            var expiry = licenseBox.DaysUntilLicenseExpiredNotify();
            if (expiry.showDialog)
            {
                return new LicenseValidation(true, string.Format(WindowResources.License_Warning_Expiring, expiry.daysUntilExpired));
            }

            return new LicenseValidation(false, string.Empty);
        }
    }

    /// <summary>
    /// Result of LicenseTools.Validation. The windows read it as WarningVisible/Text, the page
    /// host as licInfo/licWarningText.
    /// </summary>
    public sealed class LicenseValidation
    {
        public LicenseValidation(bool warningVisible, string text)
        {
            WarningVisible = warningVisible;
            Text = text;
        }

        public bool WarningVisible { get; }

        public string Text { get; }

        public bool licInfo => WarningVisible;

        public string licWarningText => Text;
    }
}

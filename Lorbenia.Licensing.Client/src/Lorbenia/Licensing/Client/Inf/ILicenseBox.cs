/*
 * Declares licence operations that report success as a bool; validation also returns the licence
 * parameters it finds through an out list.
 */
using System.Collections.Generic;
using Lorbenia.Licensing.Client.Dol;

namespace Lorbenia.Licensing.Client.Inf
{
    public interface ILicenseBox
    {
        bool ActivateLicense(string activationKey = null, string instructions = null);

        bool MigrateLicense();

        void ShowLicenseStatus();

        bool ValidateLicense(out List<LicenseParameters> licenses, string activationKey = null);

        string WebServiceUrl { get; set; }

        object Owner { get; set; }
    }
}

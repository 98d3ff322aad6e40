using Lorbenia.Commons.UI;
using Lorbenia.Licensing.Client;
using Lorbenia.Licensing.Client.Dol;
using Lorbenia.Licensing.Localization;
using System;
using System.IO;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Licence
{
    /// <summary>
    /// Inicializácia a konfigurácia licencovania
    /// </summary>
    public static class LicenseConfiguration
    {
        /// <summary>
        /// Prípravý "boxu" pre overenie (Proces, ktorý kontroluje a overuje platnosť licencie)
        /// </summary>
        public static DotNetLicenseBoxWPF GetLicenseBox()
        {
            // A new box is built on every call. Licence files live under the all-users application
            // data folder, so every Windows account shares them. With offline mode disabled,
            // validation cannot fall back to offline checks.
            LicenseBoxConfiguration licenseBoxConf = new LicenseBoxConfiguration
            {
                Product = new ProductDefinition
                {
                    ID = 11,
                    Name = "DBulkSigner",
                    MajorVersion = 1,
                    MinorVersion = 0,
                    EncryptionKey = "<ENCRYPTION_KEY>",
                    PersistenceKey = "<PERSISTENCE_KEY>"
                },
                PublicKey = "<PUBLIC_KEY>",
                LicenseFilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorbenia", "LicenseFiles"),
                OfflineModeDisabled = true,
                Language = SupportedLanguages.slovak,
                EshopUrl = "https://eshop.lorbenia.example/?postback=1&products=P11",
                CommunicationEncryptionKey = "<COMMUNICATION_ENCRYPTION_KEY>"
            };
            // The version ids 1, 2, 4 and 8 are the feature numbers that
            // LicenseTools.GetLicenseType tests. Id 0 is registered but never tested there.
            licenseBoxConf.Product.AddProductVersion(1, "Ver 1.0");
            licenseBoxConf.Product.AddProductVersion(0, "Ver 1.x");
            licenseBoxConf.Product.AddProductVersion(2, "Ver 1.x");
            licenseBoxConf.Product.AddProductVersion(8, "Ver 1.x, eKrcIS");
            licenseBoxConf.Product.AddProductVersion(4, "Ver 1.x, start");

            // The licence server's address is the client endpoint "QlmServiceSoap" of the program's
            // configuration file (the box reads it when no WebServiceUrl is given).
            var lb = new DotNetLicenseBoxWPF(licenseBoxConf);
            lb.SetTheme(Themes.Default);
            return lb;
        }
    }
}

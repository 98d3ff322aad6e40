using Lorbenia.Commons.UI;
using Lorbenia.Licensing.Client;
using Lorbenia.Licensing.Client.Dol;
using Lorbenia.Licensing.Localization;
using System;
using System.IO;

namespace Lorbenia.eDesk.Bulk.Sender.Core.License
{
    /// <summary>
    /// Inicializácia a konfigurácia licencovania
    /// </summary>
    public static class LicenseConfiguration
    {
        /// <summary>
        /// Prípravý "boxu" pre overenie (Proces, ktorý kontroluje a overuje platnosť licencie).
        /// The licence server's address is the client endpoint "QlmServiceSoap" of the program's
        /// configuration file (the box reads it when no WebServiceUrl is given).
        /// </summary>
        public static DotNetLicenseBoxWPF GetLicenseBox()
        {
            LicenseBoxConfiguration licenseBoxConf = new LicenseBoxConfiguration
            {
                Product = new ProductDefinition
                {
                    ID = 12,
                    Name = "eDeskBulkSender",
                    MajorVersion = 1,
                    MinorVersion = 0,
                    EncryptionKey = "<ENCRYPTION_KEY>",
                    PersistenceKey = "<PERSISTENCE_KEY>"
                },
                PublicKey = "<PUBLIC_KEY>",
                LicenseFilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorbenia", "LicenseFiles"),
                OfflineModeDisabled = true,
                Language = SupportedLanguages.slovak,
                EshopUrl = "https://eshop.lorbenia.example/?postback=1&products=P12",
                CommunicationEncryptionKey = "<COMMUNICATION_ENCRYPTION_KEY>"
            };
            licenseBoxConf.Product.AddProductVersion(1, "Ver 1.0");

            var lb = new DotNetLicenseBoxWPF(licenseBoxConf);
            lb.SetTheme(Themes.Default);
            return lb;
        }
    }
}

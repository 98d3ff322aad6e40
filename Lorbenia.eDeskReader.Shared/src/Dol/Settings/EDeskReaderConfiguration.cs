using System.ComponentModel;
using System.IO;
using Lorbenia.eDeskReader.Shared.Helpers;

namespace Lorbenia.eDeskReader.Shared.Dol.Settings
{
    /// <summary>
    /// Nastavenia čítačky eDesku (všetky schránky a VPN), uložené v SettingsFilePath. Instance sa
    /// načíta zo súboru raz a po ForceReloading znova; bez súboru je null.
    /// </summary>
    public class EDeskReaderConfiguration
    {
        private static EDeskReaderConfiguration _instance;
        private static bool _loaded;

        public static string SettingsFilePath => Path.Combine(Constants.EDeskReaderCommonApplicationDataPath, "EDeskReaderSettings.xml");

        public static EDeskReaderConfiguration Instance
        {
            get
            {
                if (!_loaded)
                {
                    _instance = File.Exists(SettingsFilePath)
                        ? SerializerHelper.DeserializeObject<EDeskReaderConfiguration>(File.ReadAllText(SettingsFilePath))
                        : null;
                    _loaded = true;
                }
                return _instance;
            }
        }

        public static void ForceReloading()
        {
            _loaded = false;
        }

        public BindingList<SingleEDeskConfiguration> EDeskConfigurations { get; set; } = new BindingList<SingleEDeskConfiguration>();

        public VpnConfiguration Vpn { get; set; } = new VpnConfiguration();
    }
}

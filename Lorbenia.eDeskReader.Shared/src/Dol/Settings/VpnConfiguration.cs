namespace Lorbenia.eDeskReader.Shared.Dol.Settings
{
    /// <summary>
    /// Pripojenie VPN, cez ktoré sa čítačka pripája k službám eDesku.
    /// </summary>
    public class VpnConfiguration
    {
        public bool UseVpn { get; set; }

        public string ConnectionName { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}

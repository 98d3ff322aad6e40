using System;
using System.IO;

namespace Lorbenia.Beldebex.DSigner
{
    /// <summary>
    /// Folders of the signer's configuration files: the machine-wide one (ProgramData) and the
    /// per-user one (AppData), both named Beldebex.DSigner as the crypto-provider files are.
    /// </summary>
    public static class AppEnvironment
    {
        private const string ProductFolder = "Beldebex.DSigner";

        public static string ProgramDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductFolder); }
        }

        public static string UserAppDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductFolder); }
        }
    }
}

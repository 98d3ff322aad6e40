using System;
using System.IO;

namespace Lorbenia.Communication.DNMcNet.Utils
{
    static class ConfigReader
    {
        /// <summary>
        /// Registry key for DNMcIE
        /// </summary>
        static string DNMcIERegistryKey = @"Software\Lorbenia\DLauncher2\DNMcIE";

        /// <summary>
        /// Registry key for 32bit DNMcIE entries on 64bit windows machines
        /// </summary>
        static string DNMcIERegistryKey32Bit = @"Software\Wow6432Node\Lorbenia\DLauncher2\DNMcIE";

        /// <summary>
        /// Gets the configurable DNMcIE's logging path and flag for enabling/disabling logging.
        /// </summary>
        /// <param name="enabledLogging"></param>
        /// <param name="loggingPath"></param>
        public static void GetLoggingConfiguration(out bool enabledLogging, out string loggingPath)
        {
            loggingPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                "AppData",
                "LocalLow",
                "Lorbenia",
                "DLauncher2",
                "log");
            // Logging is on only when this folder already exists, so creating the folder turns
            // file logging on.
            enabledLogging = Directory.Exists(loggingPath);
        }

        /// <summary>
        /// Gets file path of registered DNMcIE client.
        /// </summary>
        /// <param name="application">Application identification.</param>
        /// <returns>File path or null.</returns>
        public static string GetApplicationPath(string application)
        {
            // Null, empty or whitespace-only names are rejected before any registry lookup.
            if (String.IsNullOrWhiteSpace(application))
                throw new Exception("application is null"); 

            // The first key found wins. The order is: current user, then its Wow6432Node copy,
            // then the machine 64-bit view, then the machine 32-bit view.
            string applicationPath = null;

            // check current user registry (user scope, always 64bit)
            Microsoft.Win32.RegistryKey subkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(DNMcIERegistryKey + "\\" + application);

            if (subkey != null)
            {
                // The path is stored as the key's default (unnamed) value.
                applicationPath = subkey.GetValue("").ToString();
                subkey.Close();
                return applicationPath;
            }

            //check if 32bit (64bit machines only)
            subkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(DNMcIERegistryKey32Bit + "\\" + application);         

            if (subkey != null)
            {
                applicationPath = subkey.GetValue("").ToString();
                subkey.Close();
                return applicationPath;
            }

            // check machine wide installation (on 64 bit machines)
            subkey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                                                             Microsoft.Win32.RegistryView.Registry64);

            // OpenSubKey returns null when the key is absent, which moves the lookup on to the
            // next location.
            subkey = subkey.OpenSubKey(DNMcIERegistryKey + "\\" + application);

            if (subkey != null)
            {
                applicationPath = subkey.GetValue("").ToString();
                subkey.Close();
                return applicationPath;
            }

            // check machine wide installation (on x86 machines)
            subkey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                                                             Microsoft.Win32.RegistryView.Registry32);

            // On 64-bit Windows the 32-bit view maps to Wow6432Node. On 32-bit Windows it is the
            // normal key.
            subkey = subkey.OpenSubKey(DNMcIERegistryKey + "\\" + application);

            if (subkey != null)
            {
                applicationPath = subkey.GetValue("").ToString();
                subkey.Close();
                return applicationPath;
            }

            // Null means the application is registered in none of the four locations.
            return null;
        }
    }
}

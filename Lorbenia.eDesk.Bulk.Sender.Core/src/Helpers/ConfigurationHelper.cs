/*
 * Reads and writes the configuration as an XML file under the common application-data folder,
 * using paths built from appSettings in the static constructor. Saving runs view model, then
 * ConfigurationItemModel, then EncryptPasswords, then Serializer, then the file. Loading runs the
 * same chain in reverse and deletes the file when deserialization yields null. The class also
 * deletes a token file and keeps a single number in NotifyDays.ini inside a folder the caller
 * chooses.
 */
using System;
using System.Configuration;
using System.IO;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;

#pragma warning disable S1075 // URIs should not be hardcoded
namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    public class ConfigurationHelper {
        private static readonly string __configFolder;

        private static readonly string __configFile;

        private static readonly string __configFilePath;

        /// <summary>
        /// Under a unit test the constructor returns early, so __configFolder, __configFile and
        /// __configFilePath all stay null.
        /// </summary>
        static ConfigurationHelper() {
            if (UnitTestDetector.IsInUnitTest) {
                return;
            }
            // The ConfigurationFolder setting is relative to CommonApplicationData; for example,
            // with a setting of "X", the folder becomes "C:\ProgramData\X" on a default Windows
            // install.
            __configFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ConfigurationManager.AppSettings["ConfigurationFolder"]);
            __configFile = ConfigurationManager.AppSettings["ConfigurationFile"];
            __configFilePath = Path.Combine(__configFolder, __configFile);
        }

        public static string VersionInfoUrl {
            get { return ConfigurationManager.AppSettings["VersionInfoUrl"]; }
        }

        public static void SaveConfiguration(ConfigurationItemViewModel configVm) {
            SaveConfiguration(ConfigurationItemModel.FromViewModel(configVm));
        }

        /// <summary>
        /// EncryptPasswords changes the passed instance in place, so after this call the caller's
        /// model holds encrypted passwords; the view-model overload avoids this by passing a fresh
        /// model.
        /// </summary>
        public static void SaveConfiguration(ConfigurationItemModel configItem) {
            if (!Directory.Exists(__configFolder)) {
                Directory.CreateDirectory(__configFolder);
            }

            configItem = EncryptPasswords(configItem);

            var configString = Serializer.SerializeObject(configItem);

            File.WriteAllText(__configFilePath, configString);
        }

        /// <summary>
        /// Rebuilds the folder path from appSettings instead of using __configFolder, so it works
        /// even when the static constructor skipped setup; a missing folder or file leaves nothing
        /// to do.
        /// </summary>
        public static void ResetToken() {
            string configFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ConfigurationManager.AppSettings["ConfigurationFolder"]);

            string tokenFile = ConfigurationManager.AppSettings["ConfigurationTokenFile"];
            string tokenFilePath = Path.Combine(configFolder, tokenFile);

            if (Directory.Exists(configFolder) && File.Exists(tokenFilePath)) {
                File.Delete(tokenFilePath);
            }
        }


        /// <summary>
        /// A missing file gives null; malformed XML makes XmlSerializer throw, and that exception
        /// reaches the caller. A null result is passed through DecryptPasswords unchanged, and the
        /// file is then deleted, so the next load returns null early.
        /// </summary>
        public static ConfigurationItemModel LoadConfiguration() {
            if (!File.Exists(__configFilePath)) {
                return null;
            }

            var configItem = DecryptPasswords(Serializer.DeserializeObject<ConfigurationItemModel>(File.ReadAllText(__configFilePath)));
            if (configItem == null) {
                File.Delete(__configFilePath);
            }
            return configItem;
        }

        /// <summary>
        /// Null or empty passwords are left untouched, so an empty password is saved as empty text,
        /// not as ciphertext.
        /// </summary>
        public static ConfigurationItemModel EncryptPasswords(ConfigurationItemModel configModel) {
            if (configModel != null) {
                if (!string.IsNullOrEmpty(configModel.OwnVPNPassword)) {
                    configModel.OwnVPNPassword = EncryptDecryptString.EncryptString(EncryptDecryptString.ToSecureString(configModel.OwnVPNPassword));
                }
                if (!string.IsNullOrEmpty(configModel.SMTPPassword)) {
                    configModel.SMTPPassword = EncryptDecryptString.EncryptString(EncryptDecryptString.ToSecureString(configModel.SMTPPassword));
                }
            }

            return configModel;
        }

        /// <summary>
        /// DecryptString returns non-Base64 or undecryptable text unchanged, so a file that still
        /// holds plain-text passwords loads with those passwords as written.
        /// </summary>
        public static ConfigurationItemModel DecryptPasswords(ConfigurationItemModel configModel) {
            if (configModel != null) {
                if (!string.IsNullOrEmpty(configModel.OwnVPNPassword)) {
                    configModel.OwnVPNPassword = EncryptDecryptString.ToInsecureString(EncryptDecryptString.DecryptString(configModel.OwnVPNPassword));
                }
                if (!string.IsNullOrEmpty(configModel.SMTPPassword)) {
                    configModel.SMTPPassword = EncryptDecryptString.ToInsecureString(EncryptDecryptString.DecryptString(configModel.SMTPPassword));
                }
            }

            return configModel;
        }

        public const string UserNotifyDaysConfig = "NotifyDays.ini";

        /// <summary>
        /// Writes the number as decimal text, for example 7 becomes "7"; any I/O error is
        /// swallowed, which leaves an existing file unchanged.
        /// </summary>
        public static void SaveNotifyDaysIniFile(string path, int days) {
            try {
                if (!Directory.Exists(path)) {
                    Directory.CreateDirectory(path);
                }

                File.WriteAllText(Path.Combine(path, UserNotifyDaysConfig), days.ToString());

            }
            catch (Exception) {
                //ignore
            }
        }

        /// <summary>
        /// lines starts as a single empty string, so a missing file gives null. An empty file gives
        /// an empty array, and lines[0] then throws into the catch, which also gives null. Text
        /// that is not a number, or that lies outside the Int16 range of -32768 to 32767, also
        /// gives null.
        /// </summary>
        public static int? LoadLastNotifyDays(string path) {
            int? daysNotify = null;

            try {
                string[] lines = { "" };
                var iniPath = Path.Combine(path, UserNotifyDaysConfig);

                if (File.Exists(iniPath)) {
                    lines = File.ReadAllLines(iniPath);
                }

                if (!string.IsNullOrEmpty(lines[0])) {
                    daysNotify = Convert.ToInt16(lines[0]);
                }

            }
            catch (Exception) {
                // ignore
            }

            return daysNotify;
        }
    }
}

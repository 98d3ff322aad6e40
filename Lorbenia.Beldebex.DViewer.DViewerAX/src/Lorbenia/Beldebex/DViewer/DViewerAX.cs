using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Dialogs;
using Microsoft.Win32;

namespace Lorbenia.Beldebex.DViewer
{
    /// <summary>
    /// The ProgId and Guid are how hosts create this control; changing either breaks existing
    /// registrations and scripts.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("DViewer.DViewerAX")]
    [ComVisible(true)]
    [Guid("662ADF02-162D-47FE-B419-A7B68B329AF2")]
    public class DViewerAX : ISafetyOptions, IDViewerAX
    {
        private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 1;
        private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 2;
        private const int S_OK = 0;

        private string languageCode;

        public const string LANG_SK = "SK";
        public const string LANG_EN = "EN";
        public const string LANG_DE = "DE";

        public DViewerAX()
        {
            this.languageCode = String.Empty;
        }

        /// <summary>
        /// Metoda, ktora prida do CLASS_ID tohto AX komponentu DowNet ovladac na tuto adresu
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterClass(string key)
        {
            // Get HKey_Classes_Root for WOW64/32 registry key
            StringBuilder newKey = new StringBuilder(key);
            // The key arrives as a full path like HKEY_CLASSES_ROOT\CLSID\{...}; dropping the
            // prefix makes it relative to Registry.ClassesRoot.
            newKey.Replace(@"HKEY_CLASSES_ROOT\", @"");
            RegistryKey subRoot = Registry.ClassesRoot.OpenSubKey(newKey.ToString(), true);

            // Mark control as safe for scripting.
            subRoot.CreateSubKey(@"Implemented Categories\{7DD95801-9882-11CF-9FA9-00AA006C42C4}").Close();
            RegistryKey newR = subRoot.OpenSubKey("InprocServer32", true);
            // CodeBase records where the assembly file lives, so it can be loaded from that path
            // on activation.
            newR.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            newR.Close();
            subRoot.Close();
        }

        /// <summary>
        /// Odstranenie prida do CLASS_ID tohto AX komponentu DowNet ovladac na tuto adresu
        /// </summary>
        [ComUnregisterFunction()]
        public static void UnregisterClass(string key)
        {
            // Delete the CodeBase key.
            // Get HKey_Classes_Root for WOW64/32 registry key
            StringBuilder newKey = new StringBuilder(key);
            newKey.Replace(@"HKEY_CLASSES_ROOT\", @"");
            RegistryKey subRoot = Registry.ClassesRoot.OpenSubKey(newKey.ToString(), true);
            // Passing false means a missing category key is not an error, so unregistering twice
            // does not throw.
            subRoot.DeleteSubKey(@"Implemented Categories\{7DD95801-9882-11CF-9FA9-00AA006C42C4}", false);

            RegistryKey newR = subRoot.OpenSubKey("InprocServer32", true);
            subRoot.DeleteSubKey(@"CodeBase", false);

            subRoot.Close();
        }

        #region IObjectSafety Members
        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions,
            out int pdwEnabledOptions)
        {
            // Both flags are reported as supported and enabled whatever riid is asked about.
            pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
            pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
            return S_OK;
        }

        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            // The requested mask is not stored; every request reports success, and the getter
            // keeps returning both flags.
            return S_OK;
        }
        #endregion

        #region IDViewerAX

        /// <summary>
        /// Zobrazi dialog DViewer aplikacie
        /// </summary>
        /// <param name="data">Identifikator SED pre zobrazenie</param>
        /// <param name="showCertificate">Priznak, ci ma byt pri zobrazeni zobrazeny strom SED struktury, alebo stranka info o SED.</param>
        /// <param name="expandTree">Priznak, pri true sa zobrazi v strome SED struktury vsetky SED rozbalene, v pripade false iba root nody</param>
        public void Show(string data, bool showCertificate, bool expandTree)
        {
            ViewerWindow viewerWindow = new ViewerWindow(data, showCertificate, expandTree, this.languageCode);
            // The call returns only after the viewer window is closed.
            viewerWindow.ShowDialog();
        }

        /// <summary>
        /// Zobrazi dialog DViewer aplikacie
        /// </summary>
        /// <param name="data">Identifikator SED pre zobrazenie</param>
        public void Show(string data)
        {
            ViewerWindow viewerWindow = new ViewerWindow(data, languageCode);
            viewerWindow.ShowDialog();
        }

        /// <summary>
        /// Nastavi jazyk aplikacie
        /// </summary>
        /// <param name="langCode">Kod jazyka SK, EN, DE</param>
        /// <returns>Aktualne nastavenie jazyka aplikacie</returns>
        public string SetLanguage(string langCode)
        {
            Localizer.SupportedLanguages supportedLangCode;
            // The Boolean result is not checked; whatever lands in supportedLangCode becomes the
            // stored code, returned so callers see what applied.
            Localizer.TryParseLanguage(langCode, out supportedLangCode);
            this.languageCode = supportedLangCode.ToString();
            return this.languageCode;
        }

        /// <summary>
        /// Zistenie aktualnej verzie ActiveX komponenty.
        /// </summary>
        /// <returns>Verzia</returns>
        public string GetVersion()
        {
            try
            {
                // Result has the form
                // DViewer.DViewerAX,Version=major.minor.build.revision,DViewer.
                return ("DViewer.DViewerAX,Version=" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + ",DViewer");
            }
            catch
            {
                // Any failure building the string yields null instead of an error to the caller.
                return null;
            }
        }

        #endregion
    }
}

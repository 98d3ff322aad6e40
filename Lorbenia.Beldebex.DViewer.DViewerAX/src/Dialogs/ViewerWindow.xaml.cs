/*
 * Hosts a single signed-document view in a WPF window. The constructors set the network protocol
 * flags and theme, then restore the window size last saved through CacheManager. On load, the
 * language is resolved, translations are loaded, a credentials prompt tied to this window is
 * registered, and a HomePage is built. Its view model holds the one file loaded from guidSed. On
 * closing, the size is saved again, with -1 meaning maximized and -2 meaning the XAML defaults are
 * kept.
 */
using Lorbenia.Commons.UI;
using Lorbenia.Beldebex.DViewerCore.Cache;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.WPF;
using Lorbenia.Beldebex.DViewerCore.WPF.Models;
using Lorbenia.Beldebex.DViewerCore.WPF.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dialogs
{
    internal sealed partial class ViewerWindow : Window
    {
        private Parameters parameters;
        private String guidSed;
        /// <summary>
        /// Taken from the loaded file in OnLoaded and left null if that file could not be
        /// processed.
        /// </summary>
        private Lorbenia.Beldebex.AuthorizationInfo.AuthorizationInfo authorizationInfo;
        private String languageCode;
        /// <summary>
        /// Becomes true after the first completed load, so Activate is only forced that first time.
        /// </summary>
        private Boolean activated;
        /// <summary>
        /// Held in a field because the global RequestCredentials delegate points at this instance's
        /// method.
        /// </summary>
        private CredentialsRequestor credentialsRequestor;

        public ViewerWindow()
        {
            InitializeComponent();
        }

        public ViewerWindow(String guidSed, String lang)
        {
            // ORs flags into the process-wide setting, so protocols already enabled stay enabled.
            // NotSupportedException is swallowed so the window still opens where a flag is
            // rejected.
            try { System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12 | (System.Net.SecurityProtocolType)12288; } catch (NotSupportedException) { }

            Theme.SetTheme(this, Themes.LightBlue);
            InitializeComponent();
            this.guidSed = guidSed;
            this.languageCode = lang;

            int h = 0;
            int w = 0;
            // Both values go to InitializeApplicationWindow, which treats -1 and -2 as markers
            // rather than sizes.
            CacheManager.GetLastWindowSize(false, out w, out h);
            InitializeApplicationWindow(w, h);
        }

        public ViewerWindow(String guidSed, Boolean certificate, Boolean expandMode, String lang)
        {
            try { System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12 | (System.Net.SecurityProtocolType)12288; } catch (NotSupportedException) { }

            Theme.SetTheme(this, Themes.LightBlue);
            InitializeComponent();
            this.guidSed = guidSed;
            this.languageCode = lang;

            int h = 0;
            int w = 0;
            CacheManager.GetLastWindowSize(false, out w, out h);
            InitializeApplicationWindow(w, h);
        }

        private void OnLoaded(Object sender, RoutedEventArgs e)
        {
            ViewerConfig config = new ViewerConfig();

            // A null, empty or whitespace code passed in falls back to the configured language.
            if (String.IsNullOrWhiteSpace(this.languageCode))
            {
                this.languageCode = config.GetLanguage();
            }

            Localizer.SupportedLanguages language;
            // The parse result is not checked, so translations load for whatever value
            // TryParseLanguage leaves in language.
            Localizer.TryParseLanguage(this.languageCode, out language);
            Localizer.LoadTranslations(language);
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(Localizer.GetLanguageLabel());
            this.credentialsRequestor = new CredentialsRequestor(this);
            // Replaces a process-wide delegate, so every later credentials request prompts through
            // this window until something else overwrites it.
            Lorbenia.Commons.Configuration.NetworkSettings.RequestCredentials = new Lorbenia.Commons.Configuration.NetworkSettings.RequestCredentialsDelegate(credentialsRequestor.RequestCredentials);
            var page = new HomePage(language.ToString());

            var vm = new HomePageViewModel();
            vm.OwnerWindow = this;

            vm.ESKEPGetVisualizationInfoUrl = config.GetServerUrl();
            vm.ESKEPSignatureValidationUrl = config.GetInstallPath();
            vm.TimestampRequester = null;

            // On a null result the method returns early, so no page is added and the window stays
            // empty.
            FileItem currentFile = HomePageViewModel.ProcessFileData(guidSed, null);
            if (currentFile == null)
            {
                return;
            }
            authorizationInfo = currentFile.AuthInfoInstance;
            vm.Files.Add(currentFile);
            vm.SelectedFile = currentFile;

            page.DataContext = vm;
            ContentGrid.Children.Add(page);
            if (!activated)
                Activate();
            activated = true;
        }

        /// <summary>
        /// Pri aktivacii okna, vynuti jeho otvorenie pred ostatne okna programu.
        /// </summary>
        /// <param name="sender">Objekt, ktory vyvolal udalost.</param>
        /// <param name="e">Argumenty udalosti.</param>
        private void OnActivated(Object sender, EventArgs e)
        {
            if (!this.IsVisible) Show();
            if (WindowState == WindowState.Minimized) WindowState = WindowState.Normal;
            Activate();
            // Setting Topmost true and then false lifts the window above the others without
            // leaving it pinned on top.
            Topmost = true;
            Topmost = false;
            this.Focus();
        }

        private void OnClosing(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Saving -1 makes the next InitializeApplicationWindow maximize instead of restoring a
            // size. Other sizes are rounded to int.
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                CacheManager.SetLastWindowSize(false, -1, -1);
            }
            else
            {
                CacheManager.SetLastWindowSize(false, Convert.ToInt32(this.Width), Convert.ToInt32(this.Height));
            }
        }

        private void InitializeApplicationWindow(int width, int height)
        {
            // Only the pair -2,-2 skips everything, leaving the size and position from the XAML.
            if (width == -2 && height == -2)
            {
                return;
            }

            // A single -1 is enough to maximize, and centering is skipped.
            if (width == -1 || height == -1)
            {
                WindowState = WindowState.Maximized;
                return;
            }

            // The minimum is applied first and the screen limit last, so the screen wins. Example:
            // a saved width of 1600 on a 1280-wide screen becomes 1280.
            if (this.MinWidth > width)
            {
                width = Convert.ToInt32(this.MinWidth);
            }

            if (this.MinHeight > height)
            {
                height = Convert.ToInt32(this.MinHeight);
            }

            if (SystemParameters.PrimaryScreenWidth < width)
            {
                width = Convert.ToInt32(SystemParameters.PrimaryScreenWidth);
            }

            if (SystemParameters.PrimaryScreenHeight < height)
            {
                height = Convert.ToInt32(SystemParameters.PrimaryScreenHeight);
            }

            this.Width = width;
            this.Height = height;
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight;
            // Centers on the primary screen. Example: screen width 1920 and window width 1280 give
            // Left 320.
            Left = (screenWidth - this.Width) / 2;
            Top = (screenHeight - this.Height) / 2;
        }
    }
}

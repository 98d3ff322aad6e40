/*
 * Hosts the main signing window: selecting an entry in the sidebar menu builds a page and hands it
 * to MainWindowSwitcher, which shows it in ContentFrame of the registered window. Each of the
 * three constructors records which plugin source it serves and gives the home page two callbacks
 * that enable or disable menu items. Each then loads localised texts and registers itself as
 * MainWindowSwitcher.Window, so the most recently built window receives every static navigation
 * call. The window size comes either from the cache or from the caller, and only a cached size is
 * written back on close. Revocation settings are kept in fields, passed to the settings page, and
 * re-read from configuration on each return home unless the API supplied them.
 */
namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    using Dialogs;
    using Lorbenia.Commons;
    using Lorbenia.Commons.Configuration;
    using Lorbenia.Beldebex.DSigner.Cache;
    using Lorbenia.Beldebex.DSigner.Common;
    using Lorbenia.Beldebex.DSigXades.Plugin;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Threading;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// The page shown for HomeItem; it must implement IMainUserControl, because every use casts
        /// it to that interface.
        /// </summary>
        private UserControl homePage;
        /// <summary>
        /// Only one of the two plugin lists is set, depending on the constructor; the About page
        /// reads the one that matches pluginSource.
        /// </summary>
        private List<PluginHost> pluginHosts;
        private List<PluginHostBp> pluginHostsBp;
        /// <summary>
        /// Set by the constructor; it decides which plugin list the About page reads, which texts
        /// LoadTexts uses and what ContentViewer receives.
        /// </summary>
        private PluginSource pluginSource;
        private bool ocspCheck;
        private bool crlCheck;
        private Lorbenia.Beldebex.DSigner.Core.DigestAlgs ocspCertIdHashAlgorithm;
        private bool revocationCheckingFromApi;
        private bool languageFromApi;
        /// <summary>
        /// True when the caller passed an explicit size; Window_Closing then does not save the size
        /// to the cache.
        /// </summary>
        private bool fixedSize;
        /// <summary>
        /// Set after the first Loaded event; it limits the explicit Activate to the first load and
        /// stops the click and focus handlers from clearing Topmost before then.
        /// </summary>
        private bool wasLoaded;

        /// <summary>
        /// Xades variant. A width and height of -2 together mean the cached last size is used; any
        /// other pair is treated as a fixed size.
        /// </summary>
        public MainWindow(UserControl homePage, List<PluginHost> plugins, bool ocspCheck, bool crlCheck, Core.DigestAlgs ocspCertIDhashAlgorithm, bool revocationCheckingFromApi, bool languageFromApi, int width, int height)
        {
            this.InitializeComponent();
            // The source must be assigned before LoadTexts runs, because LoadTexts branches on it.
            this.pluginSource = PluginSource.Xades;
            ((IMainUserControl)homePage).SetBtnSignedXmlEnabled = new SetEnableControl(this.SetSignedXmlEnabled);
            ((IMainUserControl)homePage).SetBtnSigParamsEnabled = new SetEnableControl(this.SetSignatureParamsEnabled);
            this.LoadTexts();
            this.Title = StringDecoder.DecodeString(-467480320);
            this.homePage = homePage;
            this.pluginHosts = plugins;
            // The PAdES settings entry is hidden for XAdES sources; only the Pades constructor
            // shows it.
            this.PluginsItem.Visibility = Visibility.Collapsed;
            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            this.ocspCertIdHashAlgorithm = ocspCertIDhashAlgorithm;
            this.revocationCheckingFromApi = revocationCheckingFromApi;
            this.languageFromApi = languageFromApi;
            this.fixedSize = false;
            // Registering here lets MenuList_SelectionChanged, which navigates through
            // MainWindowSwitcher, reach this window; a MainWindow built later replaces it.
            MainWindowSwitcher.Window = this;
            if ((width == -2) && (height == -2))
            {
                int num;
                int num2;
                // A cached -1 pair makes SetWindowSize maximise the window; a cached -2 pair
                // leaves the XAML size.
                CacheManager.GetLastWindowSize(out num, out num2);
                this.SetWindowSize(num, num2);
            }
            else
            {
                this.fixedSize = true;
                this.SetWindowSize(width, height);
            }
        }

        /// <summary>
        /// XAdES BP variant; it takes the same steps as the Xades constructor but stores the BP
        /// plugin list and sets Title only through LoadTexts.
        /// </summary>
        public MainWindow(UserControl homePage, List<PluginHostBp> plugins, bool ocspCheck, bool crlCheck, Core.DigestAlgs ocspCertIDhashAlgorithm, bool revocationCheckingFromApi, bool languageFromApi, int width, int height)
        {
            this.InitializeComponent();
            this.pluginSource = PluginSource.XadesBp;
            ((IMainUserControl)homePage).SetBtnSignedXmlEnabled = new SetEnableControl(this.SetSignedXmlEnabled);
            ((IMainUserControl)homePage).SetBtnSigParamsEnabled = new SetEnableControl(this.SetSignatureParamsEnabled);
            this.LoadTexts();
            this.homePage = homePage;
            this.pluginHostsBp = plugins;
            this.PluginsItem.Visibility = Visibility.Collapsed;
            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            this.ocspCertIdHashAlgorithm = ocspCertIDhashAlgorithm;
            this.revocationCheckingFromApi = revocationCheckingFromApi;
            this.languageFromApi = languageFromApi;
            this.fixedSize = false;
            MainWindowSwitcher.Window = this;
            if ((width == -2) && (height == -2))
            {
                int num;
                int num2;
                CacheManager.GetLastWindowSize(out num, out num2);
                this.SetWindowSize(num, num2);
            }
            else
            {
                this.fixedSize = true;
                this.SetWindowSize(width, height);
            }
        }

        /// <summary>
        /// PAdES variant: it takes no plugin list, so the About page gets empty plugin text, and it
        /// is the only constructor that shows PluginsItem.
        /// </summary>
        public MainWindow(UserControl homePage, bool ocspCheck, bool crlCheck, Core.DigestAlgs ocspCertIDhashAlgorithm, bool revocationCheckingFromApi, bool languageFromApi, int width, int height)
        {
            this.InitializeComponent();
            this.pluginSource = PluginSource.Pades;
            ((IMainUserControl)homePage).SetBtnSignedXmlEnabled = new SetEnableControl(this.SetSignedXmlEnabled);
            ((IMainUserControl)homePage).SetBtnSigParamsEnabled = new SetEnableControl(this.SetSignatureParamsEnabled);
            this.LoadTexts();
            this.homePage = homePage;
            this.pluginHostsBp = null;
            this.PluginsItem.Visibility = Visibility.Visible;
            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            this.ocspCertIdHashAlgorithm = ocspCertIDhashAlgorithm;
            this.revocationCheckingFromApi = revocationCheckingFromApi;
            this.languageFromApi = languageFromApi;
            this.fixedSize = false;
            MainWindowSwitcher.Window = this;
            if ((width == -2) && (height == -2))
            {
                int num;
                int num2;
                CacheManager.GetLastWindowSize(out num, out num2);
                this.SetWindowSize(num, num2);
            }
            else
            {
                this.fixedSize = true;
                this.SetWindowSize(width, height);
            }
        }

        /// <summary>
        /// Selecting HomeItem raises MenuList_SelectionChanged, which puts the home page into
        /// ContentFrame; Activate runs only on the first Loaded event.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.CollapseSidebar();
            this.MenuList.SelectedItem = this.HomeItem;
            if (!this.wasLoaded)
            {
                base.Activate();
            }
            this.wasLoaded = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a size that came from the cache is saved back. A maximised window is stored as
            // -1, -1 so SetWindowSize maximises it on the next start; otherwise width and height
            // are rounded to int.
            if (!this.fixedSize)
            {
                if (base.WindowState == System.Windows.WindowState.Maximized)
                {
                    CacheManager.SetLastWindowSize(-1, -1);
                }
                else
                {
                    CacheManager.SetLastWindowSize(Convert.ToInt32(base.Width), Convert.ToInt32(base.Height));
                }
            }
        }

        public void Navigate(UserControl nextPage)
        {
            this.ContentFrame.Navigate(nextPage);
        }

        /// <summary>
        /// Returns to the home page. Unless the API supplied the revocation settings, the OCSP, CRL
        /// and hash-algorithm values are re-read from ConfigReader and pushed to the home page, so
        /// each return applies the current configuration. With setText true, the texts and the home
        /// data are reloaded first.
        /// </summary>
        public void NavigateHome(bool setText = false)
        {
            if (this.homePage != null)
            {
                if (!this.revocationCheckingFromApi)
                {
                    this.crlCheck = ConfigReader.CrlCheck;
                    this.ocspCheck = ConfigReader.OcspCheck;
                    this.ocspCertIdHashAlgorithm = ConfigReader.OcspCertIDhashAlgorithm;
                    ((IMainUserControl)this.homePage).SetRevocationChecking(this.ocspCheck, this.crlCheck, this.ocspCertIdHashAlgorithm);
                }
                if (setText)
                {
                    this.LoadTexts();
                    ((IMainUserControl)this.homePage).LoadData();
                }
                this.ContentFrame.Navigate(this.homePage);
                // This keeps the menu highlight in step; if HomeItem was not already selected, it
                // also raises MenuList_SelectionChanged, which navigates to the same home page
                // again.
                this.MenuList.SelectedItem = this.HomeItem;
            }
        }

        /// <summary>
        /// Refreshes the home page data without navigating.
        /// </summary>
        public void ReloadHome()
        {
            if (this.homePage != null)
            {
                ((IMainUserControl)this.homePage).LoadData();
            }
        }

        public void ShowOverlay()
        {
            this.OverlayGrid.Visibility = Visibility.Visible;
        }

        public void HideOverlay()
        {
            this.OverlayGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Two sentinels apply: -2 for both values leaves the current size, and -1 for either value
        /// maximises. Otherwise the size is clamped between MinWidth/MinHeight and the primary
        /// screen size, then the window is centred. Example: with smaller minimums, 2500 x 900 on a
        /// 1920 x 1080 screen becomes 1920 x 900 with Left 0 and Top 90.
        /// </summary>
        private void SetWindowSize(int width, int height)
        {
            if ((width == -2) && (height == -2))
            {
                return;
            }
            if ((width == -1) || (height == -1))
            {
                base.WindowState = System.Windows.WindowState.Maximized;
            }
            else
            {
                // Minimums are applied before the screen limits, so if a minimum exceeds the
                // screen size, the screen size wins.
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
                this.Width = (double)width;
                this.Height = (double)height;
                double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
                double primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
                // The window is centred using the clamped Width and Height assigned just above.
                base.Left = (primaryScreenWidth - this.Width) / 2.0;
                base.Top = (primaryScreenHeight - this.Height) / 2.0;
            }
        }

        /// <summary>
        /// Auto width means the sidebar is expanded, so a click collapses it; the fixed 68-pixel
        /// width means it is collapsed.
        /// </summary>
        private void SidebarToggle_Click(object sender, RoutedEventArgs e)
        {
            if (this.SidebarColumn.Width == GridLength.Auto)
            {
                this.CollapseSidebar();
            }
            else
            {
                this.ExpandSidebar();
            }
        }

        private void Sidebar_LostFocus(object sender, RoutedEventArgs e)
        {
            this.CollapseSidebar();
        }

        /// <summary>
        /// The collapsed state is a 68-pixel column with the toggle checked; ExpandSidebar sets
        /// Auto width and unchecks the toggle.
        /// </summary>
        private void CollapseSidebar()
        {
            this.SidebarToggle.IsChecked = true;
            this.SidebarColumn.Width = new GridLength(68.0, GridUnitType.Pixel);
            this.SidebarToggle.Content = LanguageReader.GetString("hidePane");
            this.SidebarToggle.ToolTip = LanguageReader.GetString("hidePane");
        }

        private void ExpandSidebar()
        {
            this.SidebarToggle.IsChecked = false;
            this.SidebarColumn.Width = GridLength.Auto;
            this.SidebarToggle.Content = LanguageReader.GetString("showPane");
            this.SidebarToggle.ToolTip = LanguageReader.GetString("showPane");
        }

        /// <summary>
        /// Builds the page for the selected menu item, chosen by the item's Name, and shows it
        /// through MainWindowSwitcher. Every selection also collapses the sidebar. Pages are
        /// created anew on each selection except HomeItem, which reuses the stored home page. A
        /// null selection does nothing.
        /// </summary>
        private void MenuList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.MenuList.SelectedItem != null)
                {
                    this.CollapseSidebar();
                    if (this.MenuList.SelectedItem is ListBoxItem)
                    {
                        ListBoxItem selectedItem = this.MenuList.SelectedItem as ListBoxItem;
                        UserControl control = null;
                        string name = selectedItem.Name;
                        switch (name)
                        {
                            case nameof(HomeItem):
                                control = this.homePage;
                                break;

                            case nameof(SettingsItem):
                                // The two API flags are passed negated, so each is true when that
                                // setting did not come from the API.
                                control = new GeneralSettingsPanel(this.ocspCheck, this.crlCheck, this.ocspCertIdHashAlgorithm, !this.languageFromApi, !this.revocationCheckingFromApi);
                                break;

                            case nameof(PluginsItem):
                                control = new frmPadesSetting();
                                break;

                            case nameof(CertificateItem):
                                control = new ProviderSettingsPage();
                                ((ProviderSettingsPage)control).IsDialog = false;
                                break;

                            case nameof(ProxyItem):
                                control = new frmProxySettings("PayPassSetting", NetworkSettings.Proxy);
                                break;

                            case nameof(SignatureParamsItem):
                                // Signature parameters and signed data are read from the home page
                                // at the moment the item is selected.
                                control = new ValidatedTextControl(((IMainUserControl)this.homePage).SignatureParameters);
                                break;

                            case nameof(SignedXmlItem):
                                control = new ContentViewer(((IMainUserControl)this.homePage).SignedData, this.pluginSource);
                                break;

                            case nameof(AboutItem):
                            {
                                // Lists the plugins numbered from 1, one line per plugin with its
                                // type name and version; for Pades the text stays empty.
                                string str = string.Empty;
                                int num = 1;
                                switch (this.pluginSource)
                                {
                                    case PluginSource.XadesBp:
                                        foreach (PluginHostBp bp2 in this.pluginHostsBp)
                                        {
                                            str = str + num + ". " + bp2.TypeName + " (" + bp2.PluginVersion + Environment.NewLine;
                                            num++;
                                        }
                                        break;

                                    case PluginSource.Pades:
                                        str = string.Empty;
                                        break;

                                    case PluginSource.Xades:
                                        foreach (PluginHost current in this.pluginHosts)
                                        {
                                            str = str + num + ". " + current.TypeName + " (" + current.PluginVersion + Environment.NewLine;
                                            num++;
                                        }
                                        break;
                                }
                                control = new AboutPage(str);
                                break;
                            }
                        }
                        // A name not matched above leaves control null, so nothing is shown.
                        if (control != null)
                        {
                            MainWindowSwitcher.Switch(control);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception raised while building or showing a page is reported in a modal
                // error dialog owned by this window, with the full exception text as the detail.
                MessageDialog dialog = new MessageDialog(Tools.MessageType.Error);
                dialog.SetDetailText(exception.ToString());
                dialog.Owner = GetWindow(this);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Handed to the home page as a SetEnableControl delegate in each constructor.
        /// </summary>
        private void SetSignedXmlEnabled(bool isEnable)
        {
            this.SignedXmlItem.IsEnabled = isEnable;
        }

        private void SetSignatureParamsEnabled(bool isEnable)
        {
            this.SignatureParamsItem.IsEnabled = isEnable;
        }

        /// <summary>
        /// Clicking or focusing the content collapses the sidebar and, once the window has loaded,
        /// clears any Topmost still set.
        /// </summary>
        private void ContentFrame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.CollapseSidebar();
            if (this.wasLoaded && base.Topmost)
            {
                base.Topmost = false;
            }
        }

        private void Content_GotFocus(object sender, RoutedEventArgs e)
        {
            this.CollapseSidebar();
            if (this.wasLoaded && base.Topmost)
            {
                base.Topmost = false;
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Alt moves keyboard focus to the selected menu item; marking the event
            // handled stops the key-up from routing further.
            if ((e.Key == Key.System) && ((e.SystemKey == Key.LeftAlt) || (e.SystemKey == Key.RightAlt)))
            {
                ((ListBoxItem)this.MenuList.SelectedItem).Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Brings the window forward when it is activated: it is shown if hidden and restored if
        /// minimised, then Topmost is set for 100 ms and cleared. The Sleep blocks the UI thread
        /// for that time.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (!base.IsVisible)
            {
                base.Show();
            }
            if (base.WindowState == System.Windows.WindowState.Minimized)
            {
                base.WindowState = System.Windows.WindowState.Normal;
            }
            base.Activate();
            base.Topmost = true;
            System.Threading.Thread.Sleep(100);
            base.Topmost = false;
            base.Focus();
        }

        private void LoadTexts()
        {
            // Sets the window's XmlLanguage from the current IETF tag, so culture-aware formatting
            // in the visual tree follows the selected language.
            base.Language = System.Windows.Markup.XmlLanguage.GetLanguage(LanguageReader.GetCurrentIetfLanguageTag());
            this.Title = StringDecoder.DecodeString(-467480320);
            this.HomeItem.Content = StringDecoder.DecodeString(-467480320);
            this.SettingsItem.Content = LanguageReader.GetString("homePageBtnText");
            this.SettingsItem.ToolTip = LanguageReader.GetString("homePageBtnText");
            // Only the Pades source shows PluginsItem, so only that source gives it text.
            if (this.pluginSource == PluginSource.Pades)
            {
                this.PluginsItem.Content = LanguageReader.GetString("padesSettingsPageBtnText");
                this.PluginsItem.ToolTip = LanguageReader.GetString("padesSettingsPageBtnText");
            }
            this.CertificateItem.Content = LanguageReader.GetString("signatureOptionsPageBtnText");
            this.CertificateItem.ToolTip = LanguageReader.GetString("signatureOptionsPageBtnText");
            this.ProxyItem.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467479601));
            this.ProxyItem.ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-467479601));
            this.SignatureParamsItem.Content = LanguageReader.GetString("networkSettingsPageBtnText");
            this.SignatureParamsItem.ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-467479687));
            // SignedXmlItem uses one text pair for XadesBp and Pades and another for Xades.
            if ((this.pluginSource == PluginSource.XadesBp) || (this.pluginSource == PluginSource.Pades))
            {
                this.SignedXmlItem.Content = LanguageReader.GetString("informationsAboutPageBtnText");
                this.SignedXmlItem.ToolTip = LanguageReader.GetString("informationsAboutPageBtnTextTooltip");
            }
            else
            {
                this.SignedXmlItem.Content = LanguageReader.GetString("informationsAboutPageUserBtnText");
                this.SignedXmlItem.ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-467481387));
            }
            this.AboutItem.Content = LanguageReader.GetString("logOutPageBtnText");
            this.AboutItem.ToolTip = LanguageReader.GetString("logOutPageBtnTextTooltip");
            // Resets the toggle to the same text that CollapseSidebar sets.
            this.SidebarToggle.Content = LanguageReader.GetString("hidePane");
            this.SidebarToggle.ToolTip = LanguageReader.GetString("hidePane");
        }
    }
}

/*
 * Shows a dialog that lists signing certificates from one chosen source (the Windows certificate
 * store, a PKCS#11 token slot or PKCS#12 files), keeps those valid at the signing time and
 * matching the selected filter rules, and hands the user's choice back through DialogResult and
 * read-only properties. Window_Loaded fills the texts, the provider list and the filter list. Each
 * provider, token, filter or refresh change then clears the grid and reloads it on the UI thread.
 * Load errors collect in keyToolMessage and are shown once the window has rendered. The static
 * TryStoredCertificate rebuilds a selection from stored text without opening the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Dialogs;
using Lorbenia.Beldebex.DSigner.Cache.Models;
using Lorbenia.Beldebex.DSigner.Common.OtherModels;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using static Lorbenia.Beldebex.DSigner.Core;

namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    /// <summary>
    /// Interaction logic for frmEnumCerts.xaml
    /// </summary>
    public partial class frmEnumCerts : Window
    {
        /// <summary>
        /// Shared by every instance; the Windows store loader logs each certificate that fails to
        /// read here.
        /// </summary>
        private static readonly ILogger logger = LoggerFactory.GetLogger(typeof(frmEnumCerts).FullName);

        #region Fields

        /// <summary>
        /// DER bytes of the chosen certificate. They are decoded from the grid entry's Thumbprint
        /// value, which AddCertificate fills with base64 raw certificate data rather than a hash.
        /// </summary>
        private byte[] selectedCertificate;
        /// <summary>
        /// PKCS#11 object id of the chosen certificate, decoded from the entry's FriendlyName
        /// value. AddCertificate fills that value with base64 CKA_ID, or null for store and PKCS#12
        /// entries.
        /// </summary>
        private byte[] selectedCkaId;
        /// <summary>
        /// Set both by provider selection and by confirming a certificate. ScanProviders uses its
        /// Id to reselect the same provider after a rescan.
        /// </summary>
        private ProviderBase selectedProvider;
        /// <summary>
        /// Mechanism names of the chosen entry. These are the same list that the loader gave to
        /// AddCertificate for that certificate.
        /// </summary>
        private List<string> supportedMechanisms;
        /// <summary>
        /// False while ScanProviders clears and refills the provider combo box.
        /// cboProviders_SelectionChanged returns early during that time, so the intermediate
        /// selection changes start no certificate load.
        /// </summary>
        private bool providersLoaded;
        /// <summary>
        /// Becomes true at ContentRendered. Before that, reload paths leave errors in
        /// keyToolMessage instead of showing a message box over a window that has not appeared yet.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Rules of the selected filter. Null means no filtering, which the no-filter item and an
        /// empty filter configuration both produce.
        /// </summary>
        private List<CertificateRule> certificateRules;
        /// <summary>
        /// Tracks whether the grid holds focus, so dgCertificates_PreviewKeyDown only redirects Tab
        /// and Enter for keys pressed in the grid.
        /// </summary>
        private bool hasFocus;
        private string defaultFilterId;
        /// <summary>
        /// Reference time for the validity window in AddCertificate, the expiring-soon flag and the
        /// revocation check. The constructor overwrites the initial value with its udst argument.
        /// </summary>
        private DateTime utcSigningTime = DateTime.Now;
        private bool ocspCheck;
        private bool crlCheck;
        private DigestAlgs ocspCertIDhashAlgorithm;
        /// <summary>
        /// Written by each loader to describe where the listed certificates came from: a store, a
        /// PKCS#11 slot, or a default selector for PKCS#12. The cache path reads it, so it always
        /// reflects the last load that got past its error checks.
        /// </summary>
        private SigningParameters.SelectorBase certificateSelector;
        /// <summary>
        /// Accumulates loading errors. Each place that shows the message resets it to empty, so the
        /// same text is not shown twice.
        /// </summary>
        private string keyToolMessage = string.Empty;
        /// <summary>
        /// Filled only by the cache confirmation path. It stays null after the plain selection
        /// path.
        /// </summary>
        private StoredSigningCertificate storedSigningCertificate;

        #endregion

        #region Properties

        public byte[] SelectedCertificate => selectedCertificate;
        public byte[] SelectedCkaId => selectedCkaId;
        public ProviderBase SelectedProvider => selectedProvider;
        public List<string> SupportedMechanisms => supportedMechanisms;
        public StoredSigningCertificate StoredSigningCertificate => storedSigningCertificate;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the arguments. No provider or certificate loading happens until
        /// Window_Loaded.
        /// </summary>
        public frmEnumCerts(string defaultFilterId, DateTime udst, bool ocspCheck, bool crlCheck, DigestAlgs ocspCertIDhashAlgorithm)
        {
            InitializeComponent();

            this.defaultFilterId = defaultFilterId;
            this.utcSigningTime = udst;

            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            this.ocspCertIDhashAlgorithm = ocspCertIDhashAlgorithm;
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs on the UI thread. The awaited delay resumes on that thread about 100 ms later, and
        /// then the loading below runs synchronously.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            await Task.Delay(100);

            // Szöveges üzenetek betöltése
            InitializeContent();

            // Szolgáltatók betöltése
            ScanProviders();
            // Runs after ScanProviders so that the provider combo is already filled. The filter
            // selection it makes goes through cboFilters_SelectionChanged, which sets
            // certificateRules and reloads the grid with those rules.
            LoadFilters(defaultFilterId);

            // Uses the same resource menu whose item headers InitializeContent has just localized.
            moreButton.DropDownContextMenu = Resources[nameof(ContextMenu)] as ContextMenu;
        }

        /// <summary>
        /// Loads started in Window_Loaded skip their message because loaded was still false. This
        /// handler shows that deferred error once and clears it.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs eventArgs)
        {
            this.loaded = true;
            if (!string.IsNullOrEmpty(keyToolMessage))
            {
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString("Common_MessageError"), keyToolMessage, Tools.MessageType.Error);
                keyToolMessage = string.Empty;
            }
        }

        /// <summary>
        /// Builds the provider collection from every configured source id, plus one extra local
        /// configuration text when ReadConfigText returns one. Each id is parsed into the same
        /// Providers instance, and the instance is created with a null argument.
        /// </summary>
        private static Providers CreateMockProviders()
        {
            var providers = new Providers(null);
            var providerIds = Providers.ReadConfigSources();

            var otherLocalProvider = providers.ReadConfigText();
            if (otherLocalProvider != null)
                providerIds.Add(otherLocalProvider);

            foreach (var id in providerIds)
                providers.ParseProviders(id);

            return providers;
        }

        /// <summary>
        /// Tries to rebuild a certificate selection from stored text without showing this window,
        /// keeping a splash screen up meanwhile. Null text, text that SigningParameters.Parse
        /// rejects, or a certificate expiring soon relative to udst each give a result with
        /// IsSuccess false and every field null. Exceptions propagate to the caller, but the
        /// finally block closes the splash on every path.
        /// </summary>
        public static async Task<SelectedCertificateResult> TryStoredCertificate(
            Window parent, DateTime? udst, string storedSigningCertificate)
        {
            Tools.ShowSplashWpf();

            try
            {
                // Yields to the dispatcher for a short moment after the splash is opened.
                await Task.Delay(200);

                if (storedSigningCertificate == null)
                {
                    return new SelectedCertificateResult
                    {
                        SelectedCertificate = null,
                        SelectedProvider = null,
                        SelectedCkaId = null,
                        SupportedMechanisms = null,
                        IsSuccess = false
                    };
                }

                var certificateSource = SigningParameters.Parse(storedSigningCertificate);

                if (certificateSource == null)
                {
                    return new SelectedCertificateResult
                    {
                        SelectedCertificate = null,
                        SelectedProvider = null,
                        SelectedCkaId = null,
                        SupportedMechanisms = null,
                        IsSuccess = false
                    };
                }

                // A stored certificate that is expiring soon is reported as a failure instead of
                // being reused.
                if (Tools.IsExpiringSoon(certificateSource.GetExpiry(), udst))
                {
                    return new SelectedCertificateResult
                    {
                        SelectedCertificate = null,
                        SelectedProvider = null,
                        SelectedCkaId = null,
                        SupportedMechanisms = null,
                        IsSuccess = false
                    };
                }

                // Reading the certificate bytes and resolving the provider through the cache
                // manager run on a pool thread, while the awaiting UI thread stays free to keep
                // the splash responsive.
                return await Task.Run(() =>
                {
                    var certBytes = certificateSource.GetCertBytes();

                    var provider = ProvidersFactory.GetProviderFromCacheManager(certificateSource);

                    var result = new SelectedCertificateResult
                    {
                        SelectedCertificate = certBytes,
                        SelectedProvider = provider,
                        SelectedCkaId = certificateSource.GetSelectedCkaBytes(),
                        SupportedMechanisms = certificateSource.GetSelectedSessionMechanisms(),
                        IsSuccess = true
                    };

                    return result;
                });
            }
            finally
            {
                Tools.CloseSplashWpf();
            }
        }

        #region Context Menu Events

        /// <summary>
        /// Opens the provider settings page in a modal host window. The provider list is rebuilt
        /// only when the dialog returns true, and ScanProviders then tries to keep the current
        /// provider selected by Id.
        /// </summary>
        private void providerSettings_Click(object sender, RoutedEventArgs e)
        {
            var settingsDialog = new HostWindow(new ProviderSettingsPage())
            {
                Title = LanguageReader.GetString(StringDecoder.DecodeString(-467486580)),
                Owner = this
            };

            if (settingsDialog.ShowDialog().GetValueOrDefault())
                ScanProviders();
        }

        #endregion

        #region Mouse and KeyDown Events

        private void dgCertificates_GotFocus(object sender, RoutedEventArgs e)
        {
            hasFocus = true;
        }

        private void dgCertificates_LostFocus(object sender, RoutedEventArgs e)
        {
            hasFocus = false;
        }

        /// <summary>
        /// Tab jumps straight to the select button instead of moving between grid cells. Enter
        /// confirms through the cache path, the same path a double-click uses.
        /// </summary>
        private void dgCertificates_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (hasFocus)
            {
                if (e.Key == Key.Tab)
                {
                    selectButton.Focus();
                    e.Handled = true;
                }
                else if (e.Key == Key.Return)
                {
                    fluentSignButton_OnClickFromCache(null, null);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A double-click confirms through the cache path, so storedSigningCertificate is filled as
        /// well.
        /// </summary>
        private void dgCertificates_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            fluentSignButton_OnClickFromCache(null, null);
        }

        #endregion

        #region Selection Events

        /// <summary>
        /// Clears the grid before the providersLoaded check, so even a change made during a rescan
        /// leaves an empty grid. A null selection resets to the first entry. Store and PKCS#12
        /// providers hide the token selector and load certificates directly. A PKCS#11 provider
        /// shows the token selector and scans slots first; certificates load once a token is
        /// selected.
        /// </summary>
        private async void cboProviders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            moreButton.IsEnabled = false;
            manageProvidersButton.IsEnabled = false;
            certificatesGrid.SelectedItem = null;
            certificatesGrid.Items.Clear();

            if (!providersLoaded)
                return;

            selectedProvider = providerComboBox.SelectedItem as ProviderBase;

            if (selectedProvider == null)
            {
                providerComboBox.SelectedIndex = 0;
            }
            else if (selectedProvider is WinSystemStoreProvider || selectedProvider is Pkcs12Provider)
            {
                SetTokenVisibility(Visibility.Collapsed);
                await ReloadSelectedProvider();
            }
            else if (selectedProvider is Pkcs11Provider pkcs11Provider)
            {
                SetTokenVisibility(Visibility.Visible);
                await LoadTokens(pkcs11Provider);
            }
        }

        /// <summary>
        /// A token change reloads certificates for the current provider and the selected slot.
        /// </summary>
        private async void cboSlots_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            await ReloadSelectedProvider();
        }

        /// <summary>
        /// A key equal to the no-filter item's key, the same constant that LoadFilters uses, clears
        /// the rules. Any other key looks up the rules of that configured filter. The grid is
        /// reloaded in both cases.
        /// </summary>
        private async void cboFilters_SelectionChanged(object sender, EventArgs e)
        {
            var selectedFilter = (NamedItem)filterComboBox.SelectedItem;

            if (selectedFilter.Key() != StringDecoder.DecodeString(-467500352))
                certificateRules = ConfigReader.CertFilters[selectedFilter.Key()].Rules;
            else
                certificateRules = null;

            await ReloadSelectedProvider();
        }

        private async void refreshButton_Click(object sender, RoutedEventArgs e)
        {
            await ReloadSelectedProvider();
        }

        #endregion

        #region Callback Methods

        /// <summary>
        /// The pool-thread hop only posts back to the UI thread through Dispatcher.Invoke, so
        /// loading runs on the UI thread, where the grid and combo boxes can be changed. Awaiting
        /// keeps each caller's later code after the load.
        /// </summary>
        private async Task ReloadSelectedProvider()
        {
            await Task.Run(() => PkcsProviders_SelectionChangedCallback());
        }

        private void PkcsProviders_SelectionChangedCallback()
        {
            Dispatcher.Invoke(PkcsProviders_SelectionChanged);
        }

        /// <summary>
        /// Reads the provider from the combo box rather than the field, so it always follows the
        /// visible selection. A PKCS#11 provider without a selected token loads nothing. An
        /// unrecognized provider type resets the selection to the first entry.
        /// </summary>
        private void PkcsProviders_SelectionChanged()
        {
            // empty cert lists
            moreButton.IsEnabled = false;
            manageProvidersButton.IsEnabled = false;
            certificatesGrid.SelectedItem = null;
            certificatesGrid.Items.Clear();

            var selectedProvider = providerComboBox.SelectedItem as ProviderBase;

            if (selectedProvider is WinSystemStoreProvider winProvider)
                LoadCertificatesFromWindowsProvider(winProvider);
            else if (selectedProvider is Pkcs11Provider pkcs11Provider)
            {
                if (tokenComboBox.SelectedItem != null)
                    LoadCertificatesFromPkcs11Provider(pkcs11Provider);
            }
            else if (selectedProvider is Pkcs12Provider pkcs12Provider)
                LoadCertificatesFromPkcs12Provider(pkcs12Provider);
            else
                providerComboBox.SelectedIndex = 0;

            // Ha hiba történt, a betöltés végén dobjunk egy üzenetet.
            if (loaded && !string.IsNullOrEmpty(keyToolMessage))
            {
                // Brings the window forward before the message box so the error appears over it.
                ShowOverlay();

                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString("Common_MessageError"), keyToolMessage, Tools.MessageType.Error);
                keyToolMessage = string.Empty;
            }

            ShowOverlay();
        }

        /// <summary>
        /// Given to CorePkcs11 as its PIN prompt. It returns the entered PIN, or null when the
        /// dialog is cancelled or closed. The retry counters are passed to the dialog unchanged.
        /// </summary>
        private string ShowPinDialog(string tokenLabel, string pkcs11LibraryUrl, int retryCount, int maxRetryCount, bool overlay)
        {
            var pinForm = new frmPinDialog(tokenLabel, pkcs11LibraryUrl, retryCount, maxRetryCount, overlay)
            {
                Owner = this
            };
            return pinForm.ShowDialog().GetValueOrDefault() ? pinForm.PIN : null;
        }

        /// <summary>
        /// Given to CorePkcs12 as its password prompt. A cancelled or closed dialog yields null.
        /// </summary>
        private string ShowPasswordDialog(string inputName, bool overlay)
        {
            var pinForm = new frmPinDialog(inputName, null, false, overlay) { Owner = this };

            return pinForm.ShowDialog().GetValueOrDefault() ? pinForm.PIN : null;
        }

        /// <summary>
        /// Creates the dialog but does not show it, and sets no owner because the method is static.
        /// Any exception while constructing it is swallowed and null is returned.
        /// </summary>
        private static Window CreatePapDialog(string tokenLabel, string pkcs11LibraryUrl, bool overlay)
        {
            try
            {
                return new frmPinDialog(tokenLabel, pkcs11LibraryUrl, true, overlay);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Marshals the plain confirmation onto the UI thread, because it reads grid state and sets
        /// DialogResult.
        /// </summary>
        private void LoadSelectedCertificateCallback()
        {
            Dispatcher.Invoke(LoadSelectedCertificate);
        }

        /// <summary>
        /// Does nothing when no row is selected. Otherwise it copies the entry into the result
        /// fields and runs the revocation check. Setting DialogResult to true closes a dialog
        /// opened with ShowDialog.
        /// </summary>
        private void LoadSelectedCertificate()
        {
            // Ask the user to select something...
            if (certificatesGrid.Items.Count <= 0 || certificatesGrid.SelectedItem == null) return;

            var selectedItem = certificatesGrid.SelectedItem as CertificateEntry;

            selectedProvider = providerComboBox.SelectedItem as ProviderBase;
            selectedCertificate = Convert.FromBase64String(selectedItem.Thumbprint);
            supportedMechanisms = selectedItem.GetNames();

            if (selectedItem.FriendlyName != null) selectedCkaId = Convert.FromBase64String(selectedItem.FriendlyName);

            // When the check fails, the window stays open with DialogResult unchanged. The result
            // fields are already overwritten at this point, though, so callers should read them
            // only after a true result.
            if (!Tools.CheckCertificateRevocationStatus(this, selectedCertificate, utcSigningTime, ocspCheck, crlCheck, ocspCertIDhashAlgorithm, false))
                return;

            DialogResult = true;
        }

        private void LoadSelectedCertificateForCacheCallback()
        {
            Dispatcher.Invoke(LoadSelectedCertificateForCache);
        }

        /// <summary>
        /// Same steps as LoadSelectedCertificate. After a successful revocation check it also
        /// parses the certificate and records a StoredSigningCertificate describing it and where it
        /// was found.
        /// </summary>
        private void LoadSelectedCertificateForCache()
        {
            if (certificatesGrid.Items.Count <= 0 || certificatesGrid.SelectedItem == null) return;

            var selectedItem = certificatesGrid.SelectedItem as CertificateEntry;

            selectedProvider = providerComboBox.SelectedItem as ProviderBase;
            selectedCertificate = Convert.FromBase64String(selectedItem.Thumbprint);
            supportedMechanisms = selectedItem.GetNames();

            if (selectedItem.FriendlyName != null) selectedCkaId = Convert.FromBase64String(selectedItem.FriendlyName);

            if (!Tools.CheckCertificateRevocationStatus(this, selectedCertificate, utcSigningTime, ocspCheck, crlCheck, ocspCertIDhashAlgorithm, false))
                return;

            var parsedCertificate = new X509Certificate2(selectedCertificate);

            // Combines the current provider, the selector from the last load, the certificate and
            // its description. The text form of this SigningParameters value becomes
            // CryptoServiceLocator below; SigningParameters.Parse is also what
            // TryStoredCertificate uses on its input.
            var signingParameters = SigningParameters.Create(providerComboBox.SelectedItem as ProviderBase, certificateSelector, parsedCertificate, GetEidasDescription(parsedCertificate));

            // X509Certificate2.Thumbprint is the SHA-1 hash in hexadecimal. LastUsed is local
            // time.
            storedSigningCertificate = new StoredSigningCertificate
            {
                SubjectName = GetDisplayName(parsedCertificate.SubjectName),
                IssuerName = GetDisplayName(parsedCertificate.IssuerName),
                NotAfter = parsedCertificate.NotAfter,
                Sha1Thumbprint = parsedCertificate.Thumbprint,
                CertificateType = GetEidasDescription(parsedCertificate),
                DataB64 = Convert.ToBase64String(selectedCertificate),
                CryptoServiceLocator = signingParameters.ToString(),
                LastUsed = DateTime.Now
            };

            DialogResult = true;
        }

        /// <summary>
        /// Decodes the raw certificate bytes that the grid entry carries in its Thumbprint value
        /// and passes them to the certificate viewer.
        /// </summary>
        private void lblCertData_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = certificatesGrid.SelectedItem as CertificateEntry;

            Tools.ScanAndDisplayCertificate(Convert.FromBase64String(selectedItem.Thumbprint));
        }

        /// <summary>
        /// Runs the plain confirmation path, which fills the result properties but leaves
        /// storedSigningCertificate unset.
        /// </summary>
        private async void fluentSignButton_OnClick(object sender, RoutedEventArgs e)
        {
            await Task.Run(() => LoadSelectedCertificateCallback());
        }

        /// <summary>
        /// Runs the cache confirmation path. Enter and double-click in the grid also call this
        /// handler, passing null arguments.
        /// </summary>
        private async void fluentSignButton_OnClickFromCache(object sender, RoutedEventArgs e)
        {
            await Task.Run(() => LoadSelectedCertificateForCacheCallback());
        }

        #endregion

        /// <summary>
        /// Toggles the details panel. The arrow turns 180 degrees around the point (6, 3.5) when
        /// expanded and back to 0 when collapsed, and the label and automation help text switch
        /// between the show and hide strings.
        /// </summary>
        private void chkDetails_OnClick(object sender, RoutedEventArgs e)
        {
            if (detailsPanel.Visibility == Visibility.Collapsed)
            {
                detailsPanel.Visibility = Visibility.Visible;

                detailsArrow.RenderTransform = new RotateTransform(180, 6, 3.5);
                detailsText.Text = LanguageReader.GetString("Hide_Details_Label");
                AutomationProperties.SetHelpText(detailsLink, LanguageReader.GetString("Hide_Details_Label"));
            }
            else
            {
                detailsPanel.Visibility = Visibility.Collapsed;

                detailsArrow.RenderTransform = new RotateTransform(0, 6, 3.5);
                detailsText.Text = LanguageReader.GetString("Show_Details_Label");
                AutomationProperties.SetHelpText(detailsLink, LanguageReader.GetString("Show_Details_Label"));
            }
        }

        /// <summary>
        /// Shows and restores the window if needed, then briefly sets Topmost so the activated
        /// window comes in front of others. The 100 ms pause blocks the UI thread between setting
        /// and clearing Topmost.
        /// </summary>
        private void ShowOverlay()
        {
            if (!IsVisible) Show();
            if (WindowState == WindowState.Minimized) WindowState = WindowState.Normal;

            Activate();
            Topmost = true;
            Thread.Sleep(100);
            Topmost = false;

            Focus();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the window Language from the current IETF tag, so culture-aware bindings and
        /// formatting follow the chosen UI language. All captions then come from LanguageReader.
        /// The context menu resource must contain at least two MenuItem entries.
        /// </summary>
        private void InitializeContent()
        {
            Language = XmlLanguage.GetLanguage(LanguageReader.GetCurrentIetfLanguageTag());

            certificateLabel.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467485256));
            hintText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467485296));
            providerLabel.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467485203));

            headerColumn1.Header = LanguageReader.GetString(StringDecoder.DecodeString(-467485244));
            headerColumn2.Header = LanguageReader.GetString(StringDecoder.DecodeString(-467485411));
            headerColumn3.Header = LanguageReader.GetString(StringDecoder.DecodeString(-467485323));
            headerColumn4.Header = LanguageReader.GetString(StringDecoder.DecodeString(-467485366));

            moreButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467485025));
            manageProvidersButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467484946));
            manageProvidersButton.ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-467484982));
            refreshButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467485147));
            selectButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467485184));
            detailsButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467485103));
            detailsButton.ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-467484753));

            providerCaption.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467484792));
            tokenCaption.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467484701));
            filterCaption.Content = LanguageReader.GetString(StringDecoder.DecodeString(-467484866));
            AutomationProperties.SetHelpText(filterComboBox, LanguageReader.GetString(StringDecoder.DecodeString(-467484866)));

            titleText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467484900));
            Title = LanguageReader.GetString(StringDecoder.DecodeString(-467484900));

            var contextMenu = Resources[nameof(ContextMenu)] as ContextMenu;
            ((MenuItem)contextMenu.Items[0]).Header = LanguageReader.GetString(StringDecoder.DecodeString(-467484924));
            ((MenuItem)contextMenu.Items[1]).Header = LanguageReader.GetString(StringDecoder.DecodeString(-467485025));

            detailsText.Text = LanguageReader.GetString("Show_Details_Label");
            AutomationProperties.SetHelpText(detailsLink, LanguageReader.GetString("Show_Details_Label"));

            noCertificatesText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-467486532));
        }

        /// <summary>
        /// Opens the configured store read-only and builds the mechanism list from the type of each
        /// public key, only for certificates that have a private key. For example, an RSA key
        /// backed by RSACng gets RSA and RSAandMGF1, while an RSACryptoServiceProvider key gets RSA
        /// only. A failure on one certificate is logged and added to keyToolMessage, and the loop
        /// continues. A failure of the store itself replaces keyToolMessage.
        /// </summary>
        private void LoadCertificatesFromWindowsProvider(WinSystemStoreProvider provider)
        {
            try
            {
                var store = new X509Store(provider.StoreName, provider.StoreLocation);
                store.Open(OpenFlags.ReadOnly);
                certificateSelector = new SigningParameters.StoreSelector(store);

                var noCertificates = true;
                foreach (var certificate in store.Certificates)
                {
                    try
                    {
                        var mechanisms = new List<string>();
                        if (certificate.HasPrivateKey)
                        {
                            var rsa = certificate.GetRSAPublicKey();
                            if (rsa != null)
                            {
                                if (rsa is RSACryptoServiceProvider)
                                {
                                    mechanisms.Add(SignatureAlgs.RSA.ToString());
                                }
                                else if (rsa is RSACng)
                                {
                                    mechanisms.Add(SignatureAlgs.RSA.ToString());
                                    mechanisms.Add(SignatureAlgs.RSAandMGF1.ToString());
                                }
                            }

                            if (certificate.GetDSAPublicKey() != null)
                                mechanisms.Add(SignatureAlgs.DSA.ToString());

                            if (certificate.GetECDsaPublicKey() != null)
                                mechanisms.Add(SignatureAlgs.ECDSA.ToString());
                        }

                        // Passes true for requirePrivateKey, so AddCertificate skips store
                        // certificates without a private key.
                        if (AddCertificate(certificate, true, mechanisms, null))
                            noCertificates = false;
                    }
                    catch (Exception ex)
                    {
                        // The first per-certificate error starts the message with a heading line.
                        // Later errors are appended under it.
                        if (string.IsNullOrWhiteSpace(keyToolMessage))
                            keyToolMessage = StringDecoder.DecodeString(-467500502) + Environment.NewLine;

                        keyToolMessage = keyToolMessage + Environment.NewLine + certificate.Subject + StringDecoder.DecodeString(-467500431) + ex.Message + Environment.NewLine + StringDecoder.DecodeString(-467500442);
                        logger.Error(StringDecoder.DecodeString(-467500464) + certificate.ToString(), ex);
                    }
                }

                store.Close();

                // Sorts ascending by the first column's sort path, before the first row is
                // selected, so the selected row is the first in sorted order.
                certificatesGrid.Items.SortDescriptions.Add(new SortDescription(certificatesGrid.Columns[0].SortMemberPath, ListSortDirection.Ascending));
                moreButton.IsEnabled = certificatesGrid.Items.Count > 0;
                manageProvidersButton.IsEnabled = certificatesGrid.Items.Count > 0;

                if (certificatesGrid.Items.Count > 0)
                    selectFirstRow();

                SetCertificateListEmpty(noCertificates);
                // Gives screen readers a label followed by the number of rows now in the grid.
                AutomationProperties.SetHelpText(certificatesGrid, LanguageReader.GetString(StringDecoder.DecodeString(-467500133)) + certificatesGrid.Items.Count.ToString());
            }
            catch (Exception ex)
            {
                keyToolMessage = StringDecoder.DecodeString(-467500048) + ex.ToString();
            }
        }

        /// <summary>
        /// Uses the slot behind the selected token. The pin display names and dialog callbacks are
        /// static members of CorePkcs11, so they are set before GetCertificates, which may prompt
        /// for a PIN. The PAP dialog callback is assigned only when the provider does not hide it.
        /// </summary>
        private void LoadCertificatesFromPkcs11Provider(Pkcs11Provider provider)
        {
            try
            {
                var slot = ((SlotEntry)tokenComboBox.SelectedItem).GetSlot();

                CorePkcs11.TokenPinDisplayName = provider.GetTokenPinDisplayName();
                CorePkcs11.SignaturePinDisplayName = provider.GetSignaturePinDisplayName();
                CorePkcs11.ShowPinDialogMethod = ShowPinDialog;

                if (!provider.HidePapDialog)
                    CorePkcs11.ShowPapDialogMethod = CreatePapDialog;

                // Null means failure, and the returned message is stored. In that case
                // certificateSelector keeps its previous value and the grid stays empty.
                var certificates = CorePkcs11.GetCertificates(slot, out var errorMessage);
                if (certificates == null)
                {
                    keyToolMessage = StringDecoder.DecodeString(-467500233) + errorMessage;
                    return;
                }

                certificateSelector = new SigningParameters.SlotSelector(slot);

                var noCertificates = true;
                // Keys are CKA_IDs and values are DER certificate bytes. Each certificate gets the
                // slot's mechanisms and its own CKA_ID, and no private key check is made.
                foreach (var ckaId in certificates.Keys)
                {
                    var certificate = new X509Certificate2(certificates[ckaId]);
                    if (AddCertificate(certificate, false, slot.SupportedMechanisms, ckaId))
                        noCertificates = false;
                }

                certificatesGrid.Items.SortDescriptions.Add(new SortDescription(certificatesGrid.Columns[0].SortMemberPath, ListSortDirection.Ascending));
                moreButton.IsEnabled = certificatesGrid.Items.Count > 0;
                manageProvidersButton.IsEnabled = certificatesGrid.Items.Count > 0;

                if (certificatesGrid.Items.Count > 0)
                    selectFirstRow();

                SetCertificateListEmpty(noCertificates);
                AutomationProperties.SetHelpText(certificatesGrid, LanguageReader.GetString(StringDecoder.DecodeString(-467500133)) + certificatesGrid.Items.Count.ToString());
            }
            catch (Exception ex)
            {
                keyToolMessage = StringDecoder.DecodeString(-467500279) + ex.ToString();
            }
        }

        /// <summary>
        /// Decrypts the library path with Aes when one is configured and installs the password
        /// prompt. A null result with a blank error message returns quietly with an empty grid. A
        /// null result with a message stores that message.
        /// </summary>
        private void LoadCertificatesFromPkcs12Provider(Pkcs12Provider provider)
        {
            try
            {
                List<byte[]> certificates;
                var libraryPath = string.Empty;

                if (!string.IsNullOrEmpty(provider.LibraryPath))
                    libraryPath = Lorbenia.Commons.Cryptography.Aes.Decrypt(provider.LibraryPath);

                CorePkcs12.ShowPasswordDialogMethod = ShowPasswordDialog;

                certificates = new List<byte[]>();
                foreach (var entry in provider.GetEntries())
                {
                    certificates = CorePkcs12.GetCertificates(provider.GetName(), entry.Value(), libraryPath, out var errorMessage);
                    if (certificates == null)
                    {
                        if (string.IsNullOrWhiteSpace(errorMessage))
                            return;

                        keyToolMessage = StringDecoder.DecodeString(-467500216) + errorMessage;
                        return;
                    }
                }

                certificateSelector = new SigningParameters.DefaultSelector();

                var noCertificates = true;
                foreach (var certificateData in certificates)
                {
                    // Every PKCS#12 certificate gets all four mechanism names whatever its key
                    // type, and no private key is required.
                    var certificate = new X509Certificate2(certificateData);
                    var mechanisms = new List<string>
                    {
                        SignatureAlgs.RSA.ToString(),
                        SignatureAlgs.RSAandMGF1.ToString(),
                        SignatureAlgs.DSA.ToString(),
                        SignatureAlgs.ECDSA.ToString()
                    };

                    if (AddCertificate(certificate, false, mechanisms, null))
                        noCertificates = false;
                }

                certificatesGrid.Items.SortDescriptions.Add(new SortDescription(certificatesGrid.Columns[0].SortMemberPath, ListSortDirection.Ascending));
                moreButton.IsEnabled = certificatesGrid.Items.Count > 0;
                manageProvidersButton.IsEnabled = certificatesGrid.Items.Count > 0;

                if (certificatesGrid.Items.Count > 0)
                    selectFirstRow();

                SetCertificateListEmpty(noCertificates);
                AutomationProperties.SetHelpText(certificatesGrid, LanguageReader.GetString(StringDecoder.DecodeString(-467500133)) + certificatesGrid.Items.Count.ToString());
            }
            catch (Exception ex)
            {
                keyToolMessage = StringDecoder.DecodeString(-467485531) + ex.ToString();
            }
        }

        /// <summary>
        /// Shows either the grid or the placeholder border, never both.
        /// </summary>
        private void SetCertificateListEmpty(bool isEmpty)
        {
            if (isEmpty)
            {
                certificatesGrid.Visibility = Visibility.Collapsed;
                noCertificatesBorder.Visibility = Visibility.Visible;
                return;
            }

            certificatesGrid.Visibility = Visibility.Visible;
            noCertificatesBorder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Skips a certificate whose validity window does not contain utcSigningTime: for example,
        /// NotAfter one day earlier returns false. It also returns false for a certificate without
        /// a private key when one is required. The grid entry holds display names, the local expiry
        /// text, base64 raw data in the Thumbprint value, base64 CKA_ID or null, the expiring-soon
        /// flag and the mechanisms.
        /// </summary>
        private bool AddCertificate(X509Certificate2 certificate, bool requirePrivateKey, List<string> mechanisms, byte[] ckaId)
        {
            if (certificate.NotAfter < utcSigningTime || certificate.NotBefore > utcSigningTime)
                return false;

            if (requirePrivateKey && !certificate.HasPrivateKey)
                return false;

            if (certificateRules != null && !CheckCertificateRules(certificate, certificateRules))
                return true;

            var subjectName = GetDisplayName(certificate.SubjectName);
            var issuerName = GetDisplayName(certificate.IssuerName);
            var notAfter = certificate.NotAfter.ToLocalTime();

            certificatesGrid.Items.Add(new CertificateEntry(
                subjectName,
                issuerName,
                notAfter.ToString(StringDecoder.DecodeString(-467485468)),
                Convert.ToBase64String(certificate.GetRawCertData()),
                ckaId == null ? null : Convert.ToBase64String(ckaId),
                Tools.IsExpiringSoon(certificate.NotAfter, utcSigningTime),
                mechanisms));

            return true;
        }

        /// <summary>
        /// Formats the name with one attribute per line, splits it on two separators, and reads the
        /// text between the first and second '=' of each part, with quotes trimmed. The primary
        /// attribute is checked on every part, so its last occurrence wins. The fallback attribute
        /// fills the name only while it is still empty. For example, fallback "x" followed by
        /// primary "y" gives "y". The result is empty when neither attribute appears.
        /// </summary>
        public static string GetDisplayName(X500DistinguishedName distNames)
        {
            var displayName = string.Empty;

            var separators = new[] { StringDecoder.DecodeString(-467485494), StringDecoder.DecodeString(-467495300) };
            foreach (var part in distNames.Format(true).Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                var keyValue = part.Split('=');

                if (keyValue[0].Trim() == StringDecoder.DecodeString(-467485502))
                    displayName = keyValue[1].Trim('"');

                if (displayName == string.Empty && keyValue[0].Trim() == StringDecoder.DecodeString(-467485637))
                    displayName = keyValue[1].Trim('"');
            }

            return displayName;
        }

        /// <summary>
        /// A certificate passes when at least one rule matches, and a rule matches only when all
        /// seven checks pass. An empty rule list returns false. Within each check, null or empty
        /// key usage and extended key usage lists impose nothing, and the other lists require every
        /// entry they contain.
        /// </summary>
        public static bool CheckCertificateRules(X509Certificate2 cert, List<CertificateRule> certificateRules)
        {
            foreach (var rule in certificateRules)
            {
                if (CheckKeyUsage(cert, rule.KeyUsage) && CheckExtendedKeyUsage(cert, rule.ExtendedKeyUsage) &&
                    CheckPolicy(cert, rule.CertificatePolicyOid) &&
                    CheckPolicyRegex(cert, rule.CertificatePolicyOidRegex) &&
                    CheckQcStatement(cert, rule.QCStatementOid) &&
                    CheckIssuer(cert, rule.IssuerAttrValue) &&
                    CheckSubject(cert, rule.SubjectAttrValue))
                {
                    return true;
                }
            }

            return false;
        }

        public void selectFirstRow()
        {
            // workaround to aviod auto selecting of the first row
            certificatesGrid.SelectedItem = null;

            // Items reflects the sorted view, so index 0 is the first visible row.
            var o = certificatesGrid.Items[0];
            certificatesGrid.SelectedItem = o;

            // With row virtualization, the container for row 0 may not be generated yet. Scrolling
            // the item into view lets the grid generate it before the container is requested
            // again.
            if (!(certificatesGrid.ItemContainerGenerator.ContainerFromIndex(0) is DataGridRow))
            {
                certificatesGrid.ScrollIntoView(o);
                _ = certificatesGrid.ItemContainerGenerator.ContainerFromIndex(0);
            }
        }

        /// <summary>
        /// Rebuilds the provider combo with providersLoaded false, so clearing and adding items
        /// start no loads. Providers are ordered by priority. A provider is skipped when disabled,
        /// when it is a DisabledProvider, or when its Id matches a DisabledProvider's Id. PKCS#11
        /// providers are listed only if an accepted library file exists, and PKCS#12 providers only
        /// if one entry file exists. The combo width is at least 150.
        /// </summary>
        private void ScanProviders()
        {
            providersLoaded = false;
            providerComboBox.Items.Clear();

            var providers = new List<ProviderBase>(CreateMockProviders().Values);
            providers = LoadProvidersSortedByPriority(providers);

            var disabledProviderIds = new List<string>();
            foreach (var provider in providers)
            {
                if (provider is DisabledProvider)
                    disabledProviderIds.Add(provider.Id);
            }

            var maxWidth = 150d;
            ProviderBase selectedProvider = null;

            foreach (var provider in providers)
            {
                if (provider.Disabled) continue;
                if (provider is DisabledProvider) continue;
                if (disabledProviderIds.Contains(provider.Id)) continue;

                if (provider is Pkcs11Provider pkcs11Provider)
                {
                    var keyAppFound = false;

                    foreach (var library in pkcs11Provider.GetLibraries())
                    {
                        // Only two library keys count, compared in lower case, and their library
                        // file must exist on disk.
                        if ((library.Key().ToLower() == "pkcs11-lorbenia.hu" ||
                             library.Key().ToLower() == Tools.NewPkcs11PluginName()) &&
                            File.Exists(library.Value()))
                            keyAppFound = true;
                    }

                    if (!keyAppFound) continue;
                }

                if (provider is Pkcs12Provider pkcs12Provider)
                {
                    var keyAppFound = false;

                    foreach (var entry in pkcs12Provider.GetEntries())
                    {
                        if (File.Exists(entry.Value()))
                            keyAppFound = true;
                    }

                    if (!keyAppFound) continue;
                }

                providerComboBox.Items.Add(provider);

                // Compares against the field, the provider selected before the rescan, and keeps
                // the matching new instance in the local variable of the same name.
                if (this.selectedProvider != null && this.selectedProvider.Id == provider.Id)
                    selectedProvider = provider;

                var width = FindControlWidth(provider.ToString());
                if (width > maxWidth)
                    maxWidth = width;
            }

            providerComboBox.Width = maxWidth;

            // The flag is set before the selection is made, so the selection change below does
            // start a certificate or token load.
            providersLoaded = true;
            if (selectedProvider != null)
                providerComboBox.SelectedItem = selectedProvider;
            else
                providerComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Orders the list by display text and then sorts it by priority: store 0, PKCS#11 1,
        /// PKCS#12 2, and any other type 3.
        /// </summary>
        private static List<ProviderBase> LoadProvidersSortedByPriority(List<ProviderBase> providers)
        {
            var sortedProviders = providers.OrderBy(provider => provider.ToString()).ToList();
            sortedProviders.Sort((first, second) => GetProviderPriority(first).CompareTo(GetProviderPriority(second)));
            return sortedProviders;
        }

        private static int GetProviderPriority(ProviderBase provider)
        {
            if (provider is WinSystemStoreProvider)
                return 0;

            if (provider is Pkcs11Provider)
                return 1;

            if (provider is Pkcs12Provider)
                return 2;

            return 3;
        }

        /// <summary>
        /// Always puts the no-filter item first and sizes the combo to its widest label. With no
        /// configured filters, it selects that item and disables the combo. Otherwise a
        /// defaultFilterId naming an existing filter selects that filter. Failing that, the first
        /// filter marked CheckedDefault is selected, and failing that, the no-filter item. For
        /// example, with filters a (CheckedDefault) and b, the id "b" selects b and a missing id
        /// selects a.
        /// </summary>
        private void LoadFilters(string defaultFilterId)
        {
            var noFilterItem = new NamedItem();
            noFilterItem.Key(StringDecoder.DecodeString(-467500352));
            noFilterItem.Label(LanguageReader.GetString(StringDecoder.DecodeString(-467485688)));

            filterComboBox.Items.Add(noFilterItem);
            var maxWidth = FindControlWidth(noFilterItem.Label());

            if (ConfigReader.CertFilters == null || ConfigReader.CertFilters.Count == 0)
            {
                filterComboBox.SelectedItem = noFilterItem;
                certificateRules = null;
                filterComboBox.IsEnabled = false;
            }
            else
            {
                NamedItem selectedItem = null;

                foreach (var filterId in ConfigReader.CertFilters.Keys)
                {
                    var filter = ConfigReader.CertFilters[filterId];
                    // Uses the filter name for the current language, or a generic localized label
                    // when that name is blank.
                    var filterName = filter.GetName(LanguageReader.CurrentLanguage.ToString());
                    if (string.IsNullOrWhiteSpace(filterName))
                        filterName = LanguageReader.GetString(StringDecoder.DecodeString(-467485591));

                    var item = new NamedItem();
                    item.Key(filterId);
                    item.Label(filterName);

                    filterComboBox.Items.Add(item);

                    var width = FindControlWidth(item.Label());
                    if (width > maxWidth)
                        maxWidth = width;

                    if ((string.IsNullOrWhiteSpace(defaultFilterId) || !ConfigReader.CertFilters.ContainsKey(defaultFilterId)) && selectedItem == null && filter.CheckedDefault ||
                        !string.IsNullOrWhiteSpace(defaultFilterId) && ConfigReader.CertFilters.ContainsKey(defaultFilterId) && filterId == defaultFilterId)
                    {
                        selectedItem = item;
                    }
                }

                if (selectedItem == null)
                    filterComboBox.SelectedItem = filterComboBox.Items[0];
                else
                    filterComboBox.SelectedItem = selectedItem;
            }

            filterComboBox.Width = maxWidth;
        }

        /// <summary>
        /// Measures the text in the filter combo's font at one pixel per DIP and adds a fixed 40
        /// units. Both combo widths are sized from this value.
        /// </summary>
        private double FindControlWidth(string text)
        {
            var formattedText = new FormattedText(
                text,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(filterComboBox.FontFamily, filterComboBox.FontStyle, filterComboBox.FontWeight, filterComboBox.FontStretch),
                filterComboBox.FontSize,
                Brushes.Black,
                new NumberSubstitution(),
                1d);

            return formattedText.Width + 40d;
        }

        /// <summary>
        /// Besides hiding the caption and combo, a collapsed or hidden state shrinks the grid
        /// column to zero width. A visible state gives the column one star share again.
        /// </summary>
        private void SetProviderVisibility(Visibility visibility)
        {
            providerCaption.Visibility = visibility;
            providerComboBox.Visibility = visibility;

            if (visibility == Visibility.Collapsed || visibility == Visibility.Hidden)
            {
                providerColumn.Width = new GridLength(0d);
                return;
            }

            providerColumn.Width = new GridLength(1d, GridUnitType.Star);
        }

        private void SetTokenVisibility(Visibility visibility)
        {
            tokenCaption.Visibility = visibility;
            tokenComboBox.Visibility = visibility;
        }

        /// <summary>
        /// ScanSlots runs inside Dispatcher.Invoke, so despite Task.Run it executes on the UI
        /// thread.
        /// </summary>
        private async Task LoadTokens(Pkcs11Provider provider)
        {
            await Task.Run(() => Dispatcher.Invoke(() => ScanSlots(provider)));
        }

        /// <summary>
        /// Clears the token list and, for a non-null provider, shows a splash while libraries are
        /// queried. Each failing library adds its path and error text to a local log. When no token
        /// is found, the grid shows the empty state and keyToolMessage is replaced. The message
        /// appears at once if the window has rendered; otherwise ContentRendered shows it.
        /// Selecting the first found token triggers cboSlots_SelectionChanged, which loads
        /// certificates.
        /// </summary>
        private void ScanSlots(Pkcs11Provider provider)
        {
            var keyToolRunMessage = string.Empty;

            tokenComboBox.Items.Clear();

            if (provider == null)
                return;

            Tools.ShowSplashWpf();

            // Find smartcard and eToken libraries separately
            foreach (var library in provider.GetLibraries())
            {
                // Libraries with a non-empty key are skipped unless the key begins with
                // "pkcs11-lorbenia.hu". Libraries with an empty key are always scanned. The break
                // further down stops the scan at the first library that yields at least one slot,
                // so later libraries are never queried.
                if (!string.IsNullOrWhiteSpace(library.Key()) &&
                    (!library.Key().StartsWith("pkcs11-lorbenia.hu"))) continue;

                var slots = CorePkcs11.GetSlots(
                    provider.GetName(), library.Value(), out var errorMessage);

                // A null list means the library call failed and is logged. An empty list means no
                // tokens were found, and the loop moves on without logging anything.
                if (slots == null)
                    keyToolRunMessage += string.Format("{0}\n{1}" + Environment.NewLine,
                        library.Value(), errorMessage);
                else if (slots.Count != 0)
                {
                    foreach (var slot in slots)
                    {
                        var slotEntry = new SlotEntry();
                        slotEntry.SetSlot(slot);
                        slotEntry.SetAlias(slot.TokenLabel + " (" + slot.TokenSerialNumber + ")");

                        tokenComboBox.Items.Add(slotEntry);
                    }

                    break;
                }
            }

            Tools.CloseSplashWpf();

            if (tokenComboBox.Items.Count == 0)
            {
                SetCertificateListEmpty(true);
                keyToolMessage = "Hiba történt a tokenek/eToken-ok keresése során: " + keyToolRunMessage;

                if (loaded && !string.IsNullOrEmpty(keyToolMessage))
                {
                    ShowOverlay();

                    Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString("Common_MessageError"), keyToolMessage, Tools.MessageType.Error);
                    keyToolMessage = string.Empty;
                }
            }
            else
            {
                tokenComboBox.IsEnabled = true;
                tokenComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns the localized tooltip of the first filter that has tooltips and a rule the
        /// certificate matches, using the same seven checks as CheckCertificateRules. Dictionary
        /// enumeration order decides which filter wins when several match. The result is empty when
        /// none match.
        /// </summary>
        private string GetEidasDescription(X509Certificate2 cert)
        {
            foreach (var pair in ConfigReader.CertFilters)
            {
                if (pair.Value.HasTooltips)
                {
                    foreach (var rule in pair.Value.Rules)
                    {
                        if (CheckKeyUsage(cert, rule.KeyUsage) && CheckExtendedKeyUsage(cert, rule.ExtendedKeyUsage) &&
                            CheckPolicy(cert, rule.CertificatePolicyOid) &&
                            CheckPolicyRegex(cert, rule.CertificatePolicyOidRegex) &&
                            CheckQcStatement(cert, rule.QCStatementOid) &&
                            CheckIssuer(cert, rule.IssuerAttrValue) &&
                            CheckSubject(cert, rule.SubjectAttrValue))
                        {
                            return pair.Value.GetTooltip(LanguageReader.CurrentLanguage.ToString());
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Each subject rule must pass the Core check. An empty list passes.
        /// </summary>
        private static bool CheckSubject(X509Certificate2 cert, List<string> rules)
        {
            foreach (var rule in rules)
            {
                if (!Lorbenia.Beldebex.DSigner.Core.CheckSubject(cert, rule))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Each issuer rule must pass the Core check. An empty list passes.
        /// </summary>
        private static bool CheckIssuer(X509Certificate2 cert, List<string> rules)
        {
            foreach (var rule in rules)
            {
                if (!Lorbenia.Beldebex.DSigner.Core.CheckIssuer(cert, rule))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A rule starting with "!" requires that statement to be absent, and any other rule
        /// requires it to be present. For example, rules A and !B pass only when A is present and B
        /// is absent. An empty list passes.
        /// </summary>
        private static bool CheckQcStatement(X509Certificate2 cert, List<string> rules)
        {
            var qcStatements = Lorbenia.Beldebex.DSigner.Core.GetCertificateQCStatements(cert);

            foreach (var rule in rules)
            {
                if (rule.StartsWith("!"))
                {
                    if (qcStatements.Contains(rule.Substring(1)))
                        return false;
                }
                else
                {
                    if (!qcStatements.Contains(rule))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Every listed policy OID must appear in the certificate as an exact string. An empty list
        /// passes.
        /// </summary>
        private static bool CheckPolicy(X509Certificate2 cert, List<string> rules)
        {
            var policies = Lorbenia.Beldebex.DSigner.Core.GetCertificatePolicies(cert);

            foreach (var rule in rules)
            {
                if (!policies.Contains(rule))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Every pattern must match at least one policy. IsMatch also accepts partial matches
        /// unless the pattern is anchored. A certificate with no policies fails any non-empty list.
        /// </summary>
        private static bool CheckPolicyRegex(X509Certificate2 cert, List<string> rules)
        {
            var policies = Lorbenia.Beldebex.DSigner.Core.GetCertificatePolicies(cert);

            foreach (var rule in rules)
            {
                var matched = false;
                foreach (var policy in policies)
                {
                    var regex = new Regex(rule);
                    if (regex.IsMatch(policy))
                        matched = true;
                }

                if (!matched)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Each listed flag value needs at least one of its bits present in the certificate's key
        /// usage. A combined flag such as DigitalSignature or NonRepudiation therefore passes with
        /// NonRepudiation alone. When rules exist but the extension is absent, the indexer gives
        /// null and the check fails.
        /// </summary>
        private static bool CheckKeyUsage(X509Certificate2 cert, List<X509KeyUsageFlags> rules)
        {
            if (rules == null || rules.Count == 0)
                return true;

            var keyUsage = (X509KeyUsageExtension)cert.Extensions[StringDecoder.DecodeString(-467485656)];
            if (keyUsage == null)
                return false;

            foreach (var rule in rules)
            {
                if ((keyUsage.KeyUsages & rule) == 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Collects the certificate's extended key usage OIDs and requires every listed OID among
        /// them. A missing extension fails any non-empty rule list.
        /// </summary>
        private static bool CheckExtendedKeyUsage(X509Certificate2 cert, List<string> rules)
        {
            if (rules == null || rules.Count == 0)
                return true;

            var extendedKeyUsageExtension = (X509EnhancedKeyUsageExtension)cert.Extensions[StringDecoder.DecodeString(-467485672)];
            if (extendedKeyUsageExtension == null)
                return false;

            var eKu = new List<string>();
            foreach (var oid in extendedKeyUsageExtension.EnhancedKeyUsages)
                eKu.Add(oid.Value);

            foreach (var rule in rules)
            {
                if (!eKu.Contains(rule))
                    return false;
            }

            return true;
        }

        #endregion
    }
}

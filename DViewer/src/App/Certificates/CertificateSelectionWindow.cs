/*
 * Runs a modal dialog where the user picks a currently valid certificate with a private key,
 * chosen by provider and an optional filter. On load, ApplyTexts localizes the controls,
 * LoadProviders fills and selects in providerBox, and LoadFilters fills filterBox and picks its
 * initial entry. Changing the provider, the filter or pressing refresh goes through
 * LoadCertificates, which clears the grid and, for a SystemStoreProvider, fills it from the
 * matching X509 store via LoadFromStore and AddCertificate. Confirming wraps the chosen
 * certificate, the provider and the opened store into a CertificateSelection that callers read
 * through GetSelection.
 */
namespace App.Certificates {
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Lorbenia.Beldebex.DViewerCore;
    using System.Security.Cryptography.X509Certificates;
    using Lorbenia.Beldebex.DViewerW.Utils;
    using Lorbenia.Beldebex.DViewerCore.Utils;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    // the names this window gives the certificate locator, the provider kinds and the filter registry
    using CertificateSelection = global::QueryString;
    using CertificateProvider = global::LocalizedString;
    using SystemStoreProvider = global::CertificateStoreSource;
    using LocalFileProvider = global::ConfigGroup;
    using PlaceholderProvider = global::ProviderFile;
    using ExcludedProvider = global::LocalizedResource;
    using FilterRegistry = global::AppSettings;
    using Tools = Lorbenia.Beldebex.DViewerCore.Tools;
    
    
    public sealed partial class CertificateSelectionWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        /// <summary>
        /// Result of the dialog, set only by OkButton_Click when a row is confirmed; stays null if
        /// the window is cancelled.
        /// </summary>
        private CertificateSelection selection;
        
        /// <summary>
        /// Date handed to IsExpiringSoon for the expiry warning; the initializer is always replaced
        /// by the constructor argument.
        /// </summary>
        private System.DateTime referenceDate = System.DateTime.Now;

        /// <summary>
        /// Filter whose id a certificate must match to be listed; null means no filtering, which
        /// IsSelectedFilter relies on never being called with.
        /// </summary>
        private Lorbenia.Beldebex.DViewerCore.Utils.CertificateFilter selectedFilter;

        /// <summary>
        /// True while a grid row has focus, so Grid_PreviewKeyDown only redirects Tab and Enter
        /// when the user is inside the grid.
        /// </summary>
        private bool gridFocused;

        private string initialFilterKey;

        /// <summary>
        /// Wrapper around the most recently opened store, set in LoadFromStore and passed on to
        /// CertificateSelection.Create when a row is confirmed.
        /// </summary>
        private CertificateSelection.AuthMode certificateStore;

        public CertificateSelectionWindow(string filterKey, System.DateTime validityDate) {
            this.InitializeComponent();
            initialFilterKey = filterKey;
            referenceDate = validityDate;
        }
        
        private void OnLoaded(
                    object sender, 
                    System.Windows.RoutedEventArgs e) {
            // Texts come first and providers before filters: choosing a filter triggers
            // LoadCertificates, which needs a provider already selected in providerBox to load
            // anything.
            ApplyTexts();
            LoadProviders();
            this.LoadFilters(initialFilterKey);
        }
        
        /// <summary>
        /// Resets buttons, selection and rows before reloading, so a provider that yields nothing
        /// leaves an empty grid and disabled OK and detail buttons.
        /// </summary>
        private void LoadCertificates() {
            okButton.IsEnabled = false;
            detailButton.IsEnabled = false;
            this.certificateGrid.SelectedItem = null;
            this.certificateGrid.Items.Clear();
            CertificateProvider provider = providerBox.SelectedItem as CertificateProvider;
            if ((provider is SystemStoreProvider)) {
                this.LoadFromStore(((SystemStoreProvider)(provider)));
                return;
            }
            // These providers get no rows here; the grid simply stays cleared.
            if (((provider is LocalFileProvider) 
                        || (provider is PlaceholderProvider))) {
                return;
            }
            // Any other case, including no selection, falls back to the first provider.
            providerBox.SelectedIndex = 0;
        }
        
        private void LoadFromStore(SystemStoreProvider provider) {
            
            try {
                // The store is opened read-only, so listing certificates never changes it.
                System.Security.Cryptography.X509Certificates.X509Store store = new System.Security.Cryptography.X509Certificates.X509Store(provider.GetStoreName(), provider.GetStoreLocation());
                store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);
                this.certificateStore = new CertificateSelection.StoreAuth(store);
                bool empty = true;
                foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 certificate in store.Certificates) {
                    // Every certificate must be valid right now and carry a private key; extraData
                    // is null, so rows from a store have no extra data.
                    if (AddCertificate(certificate, true, null)) {
                        empty = false;
                    }
                }
                
                store.Close();
                // Sorts ascending on the first column's sort member path once all rows are in.
                certificateGrid.Items.SortDescriptions.Add(new SortDescription(certificateGrid.Columns[0].SortMemberPath, ListSortDirection.Ascending));

                // OK and detail are usable only when at least one row was added.
                okButton.IsEnabled = (certificateGrid.Items.Count > 0);
                detailButton.IsEnabled = (certificateGrid.Items.Count > 0);

                if (certificateGrid.Items.Count > 0) {
                    SelectFirstCertificate();
                }
                ShowNoCertificates(empty);
                // The grid's automation help text is a localized prefix followed by the row count.
                AutomationProperties.SetHelpText(certificateGrid, Localizer.GetString(ResourceStrings.Get(1824210560)) + certificateGrid.Items.Count.ToString());
                return;
            } catch (System.Exception ex) {
                // Any failure opening or reading the store is reported in an error box with the
                // full exception text, and the grid is left as it is.
                Tools.ShowMessage(this, Localizer.GetString(ResourceStrings.Get(1824210601)), ex.ToString(), MessageType.Error);
                return;
            }
        }
        
        /// <summary>
        /// Swaps the grid for the no-certificates border when empty is true, and back otherwise.
        /// </summary>
        private void ShowNoCertificates(bool empty) {
            if (empty) {
                certificateGrid.Visibility = System.Windows.Visibility.Collapsed;
                noCertificatesBorder.Visibility = System.Windows.Visibility.Visible;
            } else {
                
                certificateGrid.Visibility = System.Windows.Visibility.Visible;
                noCertificatesBorder.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        
        /// <summary>
        /// Adds one grid row for the certificate and returns true, or returns false when it is
        /// outside its validity period or lacks a required private key. When a filter is selected
        /// and none of the filters that accept the raw certificate has its id, no row is added but
        /// true is still returned, so LoadFromStore counts the store as non-empty.
        /// </summary>
        private bool AddCertificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, bool requirePrivateKey, byte[] extraData) {
            // Validity is checked against the current time, not referenceDate.
            if (((certificate.NotAfter < System.DateTime.Now) 
                        || (certificate.NotBefore > System.DateTime.Now))) {
                return false;
            }
            if (requirePrivateKey && !certificate.HasPrivateKey) {
                return false;
            }
            if (selectedFilter != null && !System.Linq.Enumerable.Any(System.Linq.Enumerable.Where(FilterRegistry.GetCertificateFilters().CheckCertificate(certificate.RawData), new Func<CertificateFilter, bool>(this.IsSelectedFilter)))) {
                return true;
            }

            // The row keeps the subject and issuer common names, the expiry as text, the base64
            // DER certificate that OkButton_Click and DetailButton_Click decode back, optional
            // base64 extra data, and the expiring-soon flag.
            this.certificateGrid.Items.Add(new CertificateRow(GetCommonName(certificate.SubjectName), GetCommonName(certificate.IssuerName), certificate.NotAfter.ToString(), System.Convert.ToBase64String(certificate.GetRawCertData()), ((extraData == null)
                                    ? null
                                    : System.Convert.ToBase64String(extraData)), IsExpiringSoon(certificate.NotAfter, referenceDate)));
            return true;
        }

        /// <summary>
        /// Flags a certificate whose expiry is less than 30 whole days after the start point. The
        /// start is validityDate if it lies in the past, otherwise now. TimeSpan.Days truncates, so
        /// 29 days and 23 hours gives 29 and true, while exactly 30 days gives false.
        /// </summary>
        private static bool IsExpiringSoon(
                    System.DateTime notAfter, 
                    System.Nullable<System.DateTime> validityDate) {
            System.DateTime start = (((validityDate != null) 
                        && (validityDate.Value < System.DateTime.Now)) 
                        ? (validityDate.Value) 
                        : (System.DateTime.Now));
            return (notAfter - start).Days < 30;
        }
        
        /// <summary>
        /// Pulls one attribute value out of a distinguished name. Format(true) puts each part on
        /// its own line, and the split removes empty entries. Each part is split on '='. A match on
        /// the first key always overwrites name, so the last such part wins. The second key is used
        /// only while name is still empty. Surrounding double quotes are trimmed from the value. If
        /// neither key appears, the empty string is returned.
        /// </summary>
        private static string GetCommonName(System.Security.Cryptography.X509Certificates.X500DistinguishedName distinguishedName) {
            string name = string.Empty;
            string[] parts = distinguishedName.Format(true).Split(new string[] {ResourceStrings.Get(1824208247), ResourceStrings.Get(1824208255)}, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in parts) {
                string[] pair = part.Split('=');
                if ((pair[0].Trim() == ResourceStrings.Get(1824208231))) {
                    name = pair[1].Trim('"');
                }
                if (((name == string.Empty)
                            && (pair[0].Trim() == ResourceStrings.Get(1824208144)))) {
                    name = pair[1].Trim('"');
                }
            }
            return name;
        }
        
        private void DetailButton_Click(
                    object sender, 
                    System.Windows.RoutedEventArgs e) {
            // Decodes the base64 DER bytes kept in the selected row and hands them to the shared
            // detail viewer.
            Lorbenia.Beldebex.DViewerCore.Tools.ShowCertificateDetail(System.Convert.FromBase64String((certificateGrid.SelectedItem as CertificateRow).RawCertificate));
        }
        
        private void OkButton_Click(
                    object sender, 
                    System.Windows.RoutedEventArgs e) {
            // Does nothing without a selected row. Otherwise it rebuilds the certificate from the
            // row's stored bytes and builds the result with an empty string as the last argument.
            // Setting DialogResult closes the window when it was opened with ShowDialog.
            if ((certificateGrid.Items.Count > 0 && certificateGrid.SelectedItem != null)) {
                CertificateRow row = certificateGrid.SelectedItem as CertificateRow;
                this.selection = CertificateSelection.Create(providerBox.SelectedItem as CertificateProvider, this.certificateStore, new System.Security.Cryptography.X509Certificates.X509Certificate2(System.Convert.FromBase64String(row.RawCertificate)), string.Empty);
                this.DialogResult = true;
            }
        }

        internal CertificateSelection GetSelection() {
            return selection;
        }
        internal void SetSelection(CertificateSelection value) {
            selection = value;
        }
        
        private void Grid_MouseDoubleClick(
                    object sender, 
                    System.Windows.Input.MouseButtonEventArgs e) {
            // Double-click confirms like OK; the handler ignores its arguments, so passing nulls
            // is harmless.
            OkButton_Click(null, null);
        }
        
        private void Grid_PreviewKeyDown(
                    object sender, 
                    System.Windows.Input.KeyEventArgs e) {
            if (gridFocused) {
                // Tab jumps straight to the detail button instead of moving through grid cells.
                if ((e.Key == System.Windows.Input.Key.Tab)) {
                    detailButton.Focus();
                    e.Handled = true;
                    return;
                }
                // Enter confirms the selection; marking it handled stops the DataGrid from also
                // moving to the next row.
                if ((e.Key == System.Windows.Input.Key.Return)) {
                    OkButton_Click(null, null);
                    e.Handled = true;
                    return;
                }
            }
        }
        
        private void Row_GotFocus(
                    object sender, 
                    System.Windows.RoutedEventArgs e) {
            gridFocused = true;
        }
        
        private void Grid_LostFocus(
                    object sender, 
                    System.Windows.RoutedEventArgs e) {
            gridFocused = false;
        }
        
        private void FilterBox_SelectionChanged(
                    object sender, 
                    System.EventArgs e) {
            // The catch-all item added first by LoadFilters carries a key that is not looked up in
            // the registry, and it clears the filter.
            FilterItem item = ((FilterItem)(filterBox.SelectedItem));
            if ((item.GetKey() != ResourceStrings.Get(1824210547))) {
                this.selectedFilter = FilterRegistry.GetCertificateFilters()[item.GetKey()];
            } else {
                this.selectedFilter = null;
            }
            // Reloads so the new filter applies to the current provider at once.
            this.LoadCertificates();
        }
        
        private bool IsSelectedFilter(Lorbenia.Beldebex.DViewerCore.Utils.CertificateFilter filter) {
            return (filter.Id == selectedFilter.Id);
        }
        
        /// <summary>
        /// Selects the first row; callers must ensure the grid has at least one item, or Items[0]
        /// throws.
        /// </summary>
        public void SelectFirstCertificate() {
            certificateGrid.SelectedItem = null;
            object first = certificateGrid.Items[0];
            certificateGrid.SelectedItem = first;
            // When row virtualization has not yet created a container for row 0, it scrolls it
            // into view so the row gets created.
            if (!(certificateGrid.ItemContainerGenerator.ContainerFromIndex(0) is DataGridRow)) {
                certificateGrid.ScrollIntoView(first);
                certificateGrid.ItemContainerGenerator.ContainerFromIndex(0);
            }
        }
        
        /// <summary>
        /// Fills providerBox in two passes. The first collects the names of every ExcludedProvider.
        /// The second adds each provider that is not hidden, not an ExcludedProvider, and whose
        /// name is not on that list, so one excluded entry hides every provider with the same name.
        /// </summary>
        private void LoadProviders() {
            providerBox.Items.Clear();
            double width;
            Providers providers = Providers.LoadAll();
            List<string> excluded = new List<string>();
            foreach (CertificateProvider provider in providers.Values) {
                if ((provider is ExcludedProvider)) {
                    excluded.Add(provider.GetName());
                }
            }
            // Minimum width; it only grows to fit the widest listed provider text.
            width = 150;
            foreach (CertificateProvider provider in providers.Values) {
                if ((!provider.IsHidden() && !(provider is ExcludedProvider) && !excluded.Contains(provider.GetName()))) {
                    providerBox.Items.Add(provider);
                    double itemWidth = MeasureWidth(provider.ToString());
                    if ((itemWidth > width)) {
                        width = itemWidth;
                    }
                }
            }
            providerBox.Width = width;
            // Selecting the first provider starts the provider-change handling.
            providerBox.SelectedIndex = 0;
        }
        
        /// <summary>
        /// Builds filterBox with the catch-all item first and then one item per registered filter,
        /// and sizes the box to its widest entry. With no filters registered, the box is disabled
        /// and only the catch-all item is selected.
        /// </summary>
        private void LoadFilters(string filterKey) {
            FilterItem allItem = new FilterItem();
            allItem.SetKey(ResourceStrings.Get(1824210547));
            allItem.SetDisplayName(Localizer.GetString(ResourceStrings.Get(1824210555)));
            filterBox.Items.Add(allItem);
            double width = MeasureWidth(allItem.GetDisplayName());
            if (((FilterRegistry.GetCertificateFilters() == null) || (FilterRegistry.GetCertificateFilters().Count == 0))) {
                filterBox.SelectedItem = allItem;
                this.selectedFilter = null;
                filterBox.IsEnabled = false;
            } else {
                FilterItem selected = null;
                foreach (string key in FilterRegistry.GetCertificateFilters().Keys) {
                    CertificateFilter filter = FilterRegistry.GetCertificateFilters()[key];
                    string name = filter.GetName(Localizer.GetCurrentLanguage().ToString());
                    if (string.IsNullOrWhiteSpace(name)) {
                        // Filters without a name in the current language get a localized fallback
                        // display name.
                        name = Localizer.GetString(ResourceStrings.Get(1824210460));
                    }
                    FilterItem newItem = new FilterItem();
                    newItem.SetKey(key);
                    newItem.SetDisplayName(name);
                    FilterItem item = newItem;
                    filterBox.Items.Add(item);
                    double itemWidth = MeasureWidth(item.GetDisplayName());
                    if (itemWidth > width) {
                        width = itemWidth;
                    }
                    // Chooses the initial filter. If filterKey is blank or not registered, the
                    // first filter with CheckedDefault wins. With filters A (not default), B and C
                    // (both default), that gives B. Otherwise the filter whose key equals
                    // filterKey is chosen.
                    if ((((string.IsNullOrWhiteSpace(filterKey) || !FilterRegistry.GetCertificateFilters().ContainsKey(filterKey)) 
                                && ((selected == null) 
                                && filter.CheckedDefault)) 
                                || (!string.IsNullOrWhiteSpace(filterKey) 
                                && (FilterRegistry.GetCertificateFilters().ContainsKey(filterKey) 
                                && (key == filterKey))))) {
                        selected = item;
                    }
                }
                
                if ((selected == null)) {
                    // Nothing matched, so the catch-all item at index 0 is used.
                    filterBox.SelectedItem = filterBox.Items[0];
                } else {
                    filterBox.SelectedItem = selected;
                }
            }
            filterBox.Width = width;
        }
        
        /// <summary>
        /// Returns the rendered width of text in filterBox's font plus 40 units of padding.
        /// providerBox uses the same measure, so both boxes assume the same font.
        /// </summary>
        private double MeasureWidth(string text) {
            FormattedText formatted = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(filterBox.FontFamily, filterBox.FontStyle, filterBox.FontWeight, filterBox.FontStretch), filterBox.FontSize, System.Windows.Media.Brushes.Black, new NumberSubstitution(), 1d);
            return formatted.Width + 40;
        }
        
        private void ProviderBox_SelectionChanged(
                    object sender, 
                    System.Windows.Controls.SelectionChangedEventArgs e) {
            // Clears the grid and disables the buttons before deciding whether to reload.
            okButton.IsEnabled = false;
            detailButton.IsEnabled = false;
            certificateGrid.SelectedItem = null;
            certificateGrid.Items.Clear();
            CertificateProvider provider = providerBox.SelectedItem as CertificateProvider;
            // No provider selected falls back to the first one, which raises this handler again.
            if ((provider == null)) {
                providerBox.SelectedIndex = 0;
                return;
            }
            // Only store and placeholder providers trigger a reload; for a placeholder
            // LoadCertificates adds nothing. For a LocalFileProvider the grid stays cleared.
            if (((provider is SystemStoreProvider) 
                        || (provider is PlaceholderProvider))) {
                this.LoadCertificates();
            }
        }
        
        private void Selection_Changed(
                    object sender, 
                    System.Windows.Controls.SelectionChangedEventArgs e) {
            this.LoadCertificates();
        }
        
        /// <summary>
        /// Hidden or collapsed also shrinks the provider column to zero width, so it leaves no gap.
        /// Any other value gives it a star share of the space.
        /// </summary>
        private void SetProviderVisibility(System.Windows.Visibility visibility) {
            providerCaption.Visibility = visibility;
            this.providerBox.Visibility = visibility;
            if (((visibility == System.Windows.Visibility.Collapsed) 
                        || (visibility == System.Windows.Visibility.Hidden))) {
                this.providerColumn.Width = new System.Windows.GridLength(0);
            } else {
                this.providerColumn.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
            }
        }
        
        private void ApplyTexts() {
            // Sets the window language from the localizer so WPF formatting follows the UI
            // language.
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(Localizer.GetLanguageName());
            storeLabel.Content = Localizer.GetString(ResourceStrings.Get(1824210475));
            introText.Text = Localizer.GetString(ResourceStrings.Get(1824209395));
            validityLabel.Content = Localizer.GetString(ResourceStrings.Get(1824209304));
            subjectColumn.Header = Localizer.GetString(ResourceStrings.Get(1824209343));
            issuerColumn.Header = Localizer.GetString(ResourceStrings.Get(1824209224));
            expiryColumn.Header = Localizer.GetString(ResourceStrings.Get(1824209168));
            rawColumn.Header = Localizer.GetString(ResourceStrings.Get(1824209209));
            okButton.Content = Localizer.GetString(ResourceStrings.Get(1824209094));
            okButton.ToolTip = Localizer.GetString(ResourceStrings.Get(1824209124));
            detailButton.Content = Localizer.GetString(ResourceStrings.Get(1824209029));
            detailButton.ToolTip = Localizer.GetString(ResourceStrings.Get(1824209065));
            cancelButton.Content = Localizer.GetString(ResourceStrings.Get(1824209008));
            cancelButton.ToolTip = Localizer.GetString(ResourceStrings.Get(1824208914));
            providerCaption.Content = Localizer.GetString(ResourceStrings.Get(1824208951));
            filterLabel.Content = Localizer.GetString(ResourceStrings.Get(1824209886));
            System.Windows.Automation.AutomationProperties.SetHelpText(filterBox, Localizer.GetString(ResourceStrings.Get(1824209886)));
            // The heading and the window title use the same localized string.
            titleText.Text = Localizer.GetString(ResourceStrings.Get(1824209888));
            Title = Localizer.GetString(ResourceStrings.Get(1824209888));
            // Starts with the same text ToggleLink_Click shows for the collapsed state.
            toggleText.Text = Localizer.GetString(ResourceStrings.Get(1824209816));
            noCertificatesText.Text = Localizer.GetString(ResourceStrings.Get(1824209852));
        }
        
        private void HelpButton_Click(
                    object sender, 
                    System.Windows.RoutedEventArgs e) {
        }
        
        private void RefreshButton_Click(
                    object sender, 
                    System.Windows.RoutedEventArgs e) {
            LoadCertificates();
        }
        
        private void ToggleLink_Click(
                    object sender, 
                    System.Windows.RoutedEventArgs e) {
            // Expanding shows the details grid, turns the arrow 180 degrees about (6, 3.5) and
            // switches the text. Collapsing restores rotation 0 and the initial text.
            if ((detailsGrid.Visibility == System.Windows.Visibility.Collapsed)) {
                detailsGrid.Visibility = System.Windows.Visibility.Visible;
                toggleArrow.RenderTransform = new RotateTransform(180d, 6d, 3.5);
                toggleText.Text = Localizer.GetString(ResourceStrings.Get(1824209740));
            } else {
                detailsGrid.Visibility = System.Windows.Visibility.Collapsed;
                toggleArrow.RenderTransform = new RotateTransform(0, 6d, 3.5);
                toggleText.Text = Localizer.GetString(ResourceStrings.Get(1824209816));
            }
        }
    }
}

/*
 * Edits application settings: the download folder, the language, two checkboxes and a list of
 * update URLs. Each Loaded event localizes the labels and rebuilds the fields from AppSettings,
 * first merging the licensed URLs from the licensing tools into the update list. Add and Remove
 * change only the on-screen list; Add first needs a valid URL, a duplicate check and a passing
 * license check. Save copies the fields back to AppSettings, writes the settings and tells
 * WindowHelper.UpdateView whether anything counted as changed. A cache button deletes the cache
 * and reports the result.
 */
namespace App.Certificates {
    using System.Windows.Controls;
    
    
    /// <summary>
    /// SettingsPanel
    /// </summary>
    internal sealed class SettingsPanel : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Set when Save changes the language. Because it is a field, it stays true for every later
        /// save on this panel instance, and each of those saves shows the restart warning.
        /// </summary>
        private bool restartRequired;
        
        /// <summary>
        /// The language parsed from the stored setting on load; it decides which combo entry starts
        /// out selected.
        /// </summary>
        private Localization.SupportedLanguages currentLanguage;
        
        /// <summary>
        /// Named elements, assigned by Connect during InitializeComponent and null before that.
        /// </summary>
        internal System.Windows.Controls.TextBlock TitleText;
        
        internal System.Windows.Controls.Label LanguageLabel;
        
        internal System.Windows.Controls.Grid LanguageGrid;
        
        internal System.Windows.Controls.Label FolderLabel;
        
        internal System.Windows.Controls.Label UrlsLabel;
        
        internal System.Windows.Controls.ComboBox LanguageCombo;
        
        internal System.Windows.Controls.TextBox PathTextBox;
        
        internal System.Windows.Controls.Button BrowseButton;
        
        internal System.Windows.Controls.CheckBox EnableCheck;
        
        internal System.Windows.Controls.TextBlock PathHintText;
        
        internal System.Windows.Controls.TextBlock UrlHintText;
        
        internal System.Windows.Controls.Grid UrlGrid;
        
        internal System.Windows.Controls.Label UrlLabel;
        
        internal System.Windows.Controls.TextBox UrlTextBox;
        
        internal System.Windows.Controls.Button AddUrlButton;
        
        internal System.Windows.Controls.ListBox UrlList;
        
        internal System.Windows.Controls.Button RemoveUrlButton;
        
        internal System.Windows.Controls.CheckBox AllowOfflineCheck;
        
        internal System.Windows.Controls.StackPanel ButtonPanel;
        
        internal System.Windows.Controls.Button ClearCacheButton;
        
        internal System.Windows.Controls.Button SaveButton;
        
        private bool contentLoaded;
        
        public SettingsPanel() {
            // Localization and field values are applied in OnLoaded, not here, so they are
            // refreshed every time the panel is loaded.
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Runs on every Loaded event. The URL list and the language combo are cleared first, so
        /// each load rebuilds them.
        /// </summary>
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e) {
            try {
                // Any exception in these steps skips the rest and shows its full text in an error
                // message. A step that did not run can leave the values from the previous load in
                // place.
                this.ApplyLocalization();
                this.PathTextBox.Text = AppSettings.GetDownloadFolder();
                this.EnableCheck.IsChecked = AppSettings.GetIsFeatureEnabled();
                this.AllowOfflineCheck.IsChecked = AppSettings.GetAutoUpdate();
                // Clearing the box raises UrlTextChanged when it held text, which disables the Add
                // button.
                this.UrlTextBox.Text = string.Empty;
                this.UrlList.Items.Clear();
                // Each licensed URL that is missing from the list returned by GetVisualUpdates is
                // added there with an empty version. The match is an exact, case-sensitive string
                // compare, so an entry that differs only in case is added again.
                foreach (string licensedUrl in Lorbenia.Beldebex.DViewerCore.Licensing.Tools.GetLicencedUrls()) {
                    Lorbenia.Beldebex.DViewerCore.VisualUpdate update = new Lorbenia.Beldebex.DViewerCore.VisualUpdate() { Url = licensedUrl, Version = string.Empty };
                    if (!AppSettings.GetVisualUpdates().Exists(existing => existing.Url == licensedUrl)) {
                        AppSettings.GetVisualUpdates().Add(update);
                    }
                }
                // The list control holds the VisualUpdate objects themselves, and Save later reads
                // them back from it.
                foreach (Lorbenia.Beldebex.DViewerCore.VisualUpdate update in AppSettings.GetVisualUpdates()) {
                    this.UrlList.Items.Add(update);
                }
                // The parse result is ignored, so currentLanguage holds whatever value
                // TryParseLanguage writes to it when parsing fails.
                Localization.TryParseLanguage(AppSettings.GetLanguage(), out this.currentLanguage);
                this.LanguageCombo.Items.Clear();
                // Adds one combo entry per enum value, in declared order. The entry equal to
                // currentLanguage is selected; if none matches, the combo has no selection.
                foreach (Localization.SupportedLanguages language in System.Enum.GetValues(typeof(Localization.SupportedLanguages))) {
                    LanguageOption option = new LanguageOption();
                    option.SetLanguage(language);
                    // The lowercased enum name must be a culture name that CultureInfo accepts, or
                    // the constructor throws and loading ends in the catch. The native name is
                    // then capitalized, so français becomes Français.
                    option.SetDisplayName(Capitalize(new System.Globalization.CultureInfo(language.ToString().ToLower()).NativeName));
                    this.LanguageCombo.Items.Add(option);
                    if (language.Equals(this.currentLanguage)) {
                        this.LanguageCombo.SelectedItem = option;
                    }
                }
            }
            catch (System.Exception ex) {
                Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(WindowHelper.window, Localization.GetString(StringResources.iq(1824200436)), ex.ToString(), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
            }
        }
        
        private void BrowseClick(object sender, System.Windows.RoutedEventArgs e) {
            FileDialog dialog = new FileDialog();
            // The dialog starts in the stored download folder only when that folder is set and
            // still exists on disk.
            if (!string.IsNullOrEmpty(AppSettings.GetDownloadFolder()) && System.IO.Directory.Exists(AppSettings.GetDownloadFolder())) {
                dialog.SetParsingName(AppSettings.GetDownloadFolder());
            }
            // A null result from ShowDialog counts as a cancel. On success only the text box
            // changes; nothing is stored until Save.
            if (dialog.ShowDialog(null, false).GetValueOrDefault()) {
                this.PathTextBox.Text = dialog.FirstDisplayName();
            }
        }
        
        private void SaveClick(object sender, System.Windows.RoutedEventArgs e) {
            // Records folder, language and feature-flag changes for UpdateView. The auto-update
            // flag and the URL list are saved but never set this flag.
            bool changed = false;
            try {
                if (AppSettings.GetDownloadFolder() != this.PathTextBox.Text) {
                    AppSettings.SetDownloadFolder(this.PathTextBox.Text);
                    changed = true;
                }
                // If the combo has no selection, this gives null, and the call below throws into
                // the catch before anything after it is stored.
                LanguageOption selected = (LanguageOption)this.LanguageCombo.SelectedItem;
                // The setting holds the language as the enum value's name, so names are compared
                // here. Only a real change asks for a restart.
                if (AppSettings.GetLanguage() != selected.GetLanguage().ToString()) {
                    AppSettings.SetLanguage(selected.GetLanguage().ToString());
                    changed = true;
                    this.restartRequired = true;
                }
                // IsChecked.Value throws when the checkbox is in its indeterminate (null) state.
                if (AppSettings.GetIsFeatureEnabled() != this.EnableCheck.IsChecked.Value) {
                    AppSettings.SetIsFeatureEnabled(this.EnableCheck.IsChecked.Value);
                    changed = true;
                }
                if (AppSettings.GetAutoUpdate() != this.AllowOfflineCheck.IsChecked.Value) {
                    AppSettings.SetAutoUpdate(this.AllowOfflineCheck.IsChecked.Value);
                }
                // The stored URL list is always replaced as a whole, in on-screen order, whether
                // or not it changed.
                System.Collections.Generic.List<Lorbenia.Beldebex.DViewerCore.VisualUpdate> updates = new System.Collections.Generic.List<Lorbenia.Beldebex.DViewerCore.VisualUpdate>();
                foreach (Lorbenia.Beldebex.DViewerCore.VisualUpdate update in this.UrlList.Items) {
                    updates.Add(update);
                }
                AppSettings.SetVisualUpdates(updates);
                // Writes all settings. A failure here, like one in the steps above, goes to the
                // catch and leaves changed as it stood.
                AppSettings.SaveSettings();
            }
            catch (System.Exception ex) {
                Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(WindowHelper.window, Localization.GetString(StringResources.iq(1824200436)), ex.ToString(), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
            }
            finally {
                // finally runs even after an error, so the restart warning and UpdateView still
                // happen, with changed covering only the steps that completed.
                if (this.restartRequired) {
                    Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(WindowHelper.window, Localization.GetString(StringResources.iq(1824202101)), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Warning);
                }
                WindowHelper.UpdateView(changed);
            }
        }
        
        private void AddUrlClick(object sender, System.Windows.RoutedEventArgs e) {
            // The trimmed text is both checked and stored, so leading and trailing spaces never
            // reach the list.
            string url = this.UrlTextBox.Text.Trim();
            if (!string.IsNullOrEmpty(url)) {
                try {
                    // The Uri constructor accepts only an absolute URI; a bare host name without a
                    // scheme throws, shows the error and ends the click. Empty text skips this
                    // check, but UrlTextChanged keeps Add disabled in that case.
                    new System.Uri(url);
                }
                catch {
                    Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(WindowHelper.window, Localization.GetString(StringResources.iq(1824202014)) + System.Environment.NewLine + StringResources.iq(1824202020), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
                    return;
                }
            }
            bool isNew = true;
            // Duplicates are found by exact string compare against each listed Url. A match warns
            // and blocks the add, but the license check below still runs.
            foreach (object item in this.UrlList.Items) {
                if (((Lorbenia.Beldebex.DViewerCore.VisualUpdate)item).Url == url) {
                    isNew = false;
                    Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(WindowHelper.window, Localization.GetString(StringResources.iq(1824201923)), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Warning);
                    break;
                }
            }
            // Loops until the licensing tools accept the URL. Each round asks yes or no: no ends
            // the click with nothing added, and yes runs license activation and checks again. For
            // example, a failed check, a yes and then a successful activation add the URL on the
            // second check.
            while (!Lorbenia.Beldebex.DViewerCore.Licensing.Tools.CheckLicense(url)) {
                string message = StringResources.iq(1824201966) + url + System.Environment.NewLine;
                string licenseKey = null;
                if (!Lorbenia.Beldebex.DViewerCore.Tools.ShowMessageYesNo(WindowHelper.window, Localization.GetString(StringResources.iq(1824201795)), message, Localization.GetString(StringResources.iq(1824201745)), Localization.GetString(StringResources.iq(1824201763)), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Warning)) {
                    return;
                }
                Lorbenia.Beldebex.DViewerCore.Licensing.Tools.ActivateLicense(WindowHelper.window, licenseKey);
            }
            // Only a new URL is added, with an empty version, and the entry box is cleared; a
            // duplicate stays in the box.
            if (isNew) {
                this.UrlList.Items.Add(new Lorbenia.Beldebex.DViewerCore.VisualUpdate() { Url = url, Version = string.Empty });
                this.UrlTextBox.Text = string.Empty;
            }
        }
        
        private void RemoveUrlClick(object sender, System.Windows.RoutedEventArgs e) {
            // With nothing selected, the user is warned and the list stays as it is.
            if (this.UrlList.SelectedItems.Count == 0) {
                Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(WindowHelper.window, Localization.GetString(StringResources.iq(1824202740)), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Warning);
                return;
            }
            // Removes one item, the one at SelectedIndex. The change stays on screen only until
            // Save stores the list.
            this.UrlList.Items.RemoveAt(this.UrlList.SelectedIndex);
        }
        
        private void UrlSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            // SelectedIndex is -1 when nothing is selected, which disables Remove.
            this.RemoveUrlButton.IsEnabled = this.UrlList.SelectedIndex >= 0;
        }
        
        private void UrlTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
            // Whitespace-only text keeps Add disabled, matching the trim in AddUrlClick.
            this.AddUrlButton.IsEnabled = this.UrlTextBox.Text.Trim().Length > 0;
        }
        
        private void ApplyLocalization() {
            // Runs on every Loaded event, so a reload picks up the current strings. BrowseButton
            // uses the same string for its content and its tooltip.
            this.TitleText.Text = Localization.GetString(StringResources.iq(1824202626));
            this.LanguageLabel.Content = Localization.GetString(StringResources.iq(1824202662));
            this.FolderLabel.Content = Localization.GetString(StringResources.iq(1824202611));
            this.UrlsLabel.Content = Localization.GetString(StringResources.iq(1824202522));
            this.BrowseButton.Content = Localization.GetString(StringResources.iq(1824202529));
            this.BrowseButton.ToolTip = Localization.GetString(StringResources.iq(1824202529));
            this.PathHintText.Text = Localization.GetString(StringResources.iq(1824202446));
            this.UrlHintText.Text = Localization.GetString(StringResources.iq(1824202392));
            this.UrlLabel.Content = Localization.GetString(StringResources.iq(1824202406));
            this.AddUrlButton.Content = Localization.GetString(StringResources.iq(1824202318));
            this.RemoveUrlButton.Content = Localization.GetString(StringResources.iq(1824202259));
            this.AllowOfflineCheck.Content = Localization.GetString(StringResources.iq(1824202299));
            this.ClearCacheButton.Content = Localization.GetString(StringResources.iq(1824201205));
            this.SaveButton.Content = Localization.GetString(StringResources.iq(1824201099));
        }
        
        /// <summary>
        /// Uppercases only the first character, using the current culture; null or empty text comes
        /// back as it is. For example, русский becomes Русский.
        /// </summary>
        private static string Capitalize(string text) {
            if (string.IsNullOrEmpty(text)) {
                return text;
            }
            if (text.Length == 1) {
                return text.ToUpper();
            }
            return char.ToUpper(text[0]).ToString() + text.Substring(1);
        }
        
        private void CancelClick(object sender, System.Windows.RoutedEventArgs e) {
            WindowHelper.UpdateView(false);
        }
        
        private void ClearCacheClick(object sender, System.Windows.RoutedEventArgs e) {
            // These messages are owned by the window that holds this panel, found with
            // Window.GetWindow, not by WindowHelper.window. The result of DeleteCache picks an
            // info or an error message.
            if (Lorbenia.Beldebex.DViewerCore.Cache.CacheManager.DeleteCache()) {
                Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localization.GetString(StringResources.iq(1824201134)), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Info);
                return;
            }
            Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localization.GetString(StringResources.iq(1824201082)), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(StringResources.iq(1824200969), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Ids follow the element order in the markup. Id 1 wires OnLoaded to the panel itself, and
        /// each handler is attached when its element is assigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((App.Certificates.SettingsPanel)(target)).Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
            return;
            case 2:
            this.TitleText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.LanguageLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.LanguageGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.FolderLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 6:
            this.UrlsLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 7:
            this.LanguageCombo = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 8:
            this.PathTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 9:
            this.BrowseButton = ((System.Windows.Controls.Button)(target));
            this.BrowseButton.Click += new System.Windows.RoutedEventHandler(this.BrowseClick);
            return;
            case 10:
            this.EnableCheck = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 11:
            this.PathHintText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 12:
            this.UrlHintText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 13:
            this.UrlGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 14:
            this.UrlLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 15:
            this.UrlTextBox = ((System.Windows.Controls.TextBox)(target));
            // The TextChanged and SelectionChanged handlers keep the Add and Remove buttons'
            // enabled state in step with the inputs.
            this.UrlTextBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.UrlTextChanged);
            return;
            case 16:
            this.AddUrlButton = ((System.Windows.Controls.Button)(target));
            this.AddUrlButton.Click += new System.Windows.RoutedEventHandler(this.AddUrlClick);
            return;
            case 17:
            this.UrlList = ((System.Windows.Controls.ListBox)(target));
            this.UrlList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.UrlSelectionChanged);
            return;
            case 18:
            this.RemoveUrlButton = ((System.Windows.Controls.Button)(target));
            this.RemoveUrlButton.Click += new System.Windows.RoutedEventHandler(this.RemoveUrlClick);
            return;
            case 19:
            this.AllowOfflineCheck = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 20:
            this.ButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 21:
            this.ClearCacheButton = ((System.Windows.Controls.Button)(target));
            this.ClearCacheButton.Click += new System.Windows.RoutedEventHandler(this.ClearCacheClick);
            return;
            case 22:
            this.SaveButton = ((System.Windows.Controls.Button)(target));
            this.SaveButton.Click += new System.Windows.RoutedEventHandler(this.SaveClick);
            return;
            }
            // Reached only for an id with no case; it marks the markup as loaded.
            this.contentLoaded = true;
        }
    }
}

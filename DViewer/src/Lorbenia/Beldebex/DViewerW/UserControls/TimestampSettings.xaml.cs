/*
 * Edits the list of timestamp server (TSA) settings taken from AppSettings.GetTsaServers(), one
 * entry at a time. The combo box holds the entries' names in the same order as tsaSettings, so a
 * combo index is also a list index. tsaSettingIndex marks the entry whose values fill the editors,
 * and each selection change first writes the editors back into that entry, then loads the newly
 * selected one. isTsaLoaded stays false while the combo box is filled, so the handlers neither
 * save nor mark changes during loading. The save button marks the selected entry as the default
 * and persists everything through AppSettings.SaveSettings, and the radio buttons pick the
 * authentication type and show its panel and URI box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using App.Certificates;
using Lorbenia.Commons.Cryptography;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.Utils.Tsa;
using Lorbenia.Beldebex.DViewerW.Utils;
using Lorbenia.Beldebex.DViewerW.UserControls;
using static Lorbenia.Beldebex.DViewerCore.Utils.Tsa.TsaServer;
using Tools = Lorbenia.Beldebex.DViewerCore.Tools; // not DViewerCore.Utils.Tools, the WinForms viewer's


namespace Lorbenia.Beldebex.DViewerW.UserControls
{
    /// <summary>
    /// Interaction logic for TimestampSettings.xaml
    /// </summary>
    internal sealed partial class TimestampSettings : UserControl
    {
        /// <summary>
        /// False while Window_Loaded fills the combo box, so the selection handler skips
        /// SaveSetting and does not enable the apply button, and Radio_Checked returns early.
        /// </summary>
        private bool isTsaLoaded; // TSA configurations is loaded
        /// <summary>
        /// Index into both tsaSettings and the combo items of the entry whose values the editors
        /// currently show; -1 means none, and SaveSetting ignores -1.
        /// </summary>
        private int tsaSettingIndex = -1;
        private List<TsaServer> tsaSettings = AppSettings.GetTsaServers();

        public TimestampSettings()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                loadLanguage();

                // Reset before refilling, so a selection change raised while clearing the items
                // has no entry to save into and isTsaLoaded blocks saving.
                this.tsaSettingIndex = -1;
                this.isTsaLoaded = false;
                this.serverComboBox.Items.Clear();

                // load TSA settings into the combo box
                for (int i = 0; i < this.tsaSettings.Count; i++)
                {
                    // Names are added in list order, which keeps combo index i pointing at
                    // tsaSettings[i]; the other handlers rely on this.
                    this.serverComboBox.Items.Add(this.tsaSettings[i].TsaName);
                    // If several entries are marked Default the last one wins; if none is, the
                    // index stays -1 and nothing is selected.
                    if (this.tsaSettings[i].Default)
                        this.tsaSettingIndex = i;
                }
                this.serverComboBox.SelectedIndex = this.tsaSettingIndex;

                // Set only after the combo box holds every entry, so any later selection or radio
                // change counts as a user edit.
                this.isTsaLoaded = true;

                // Radio changes made while loading were ignored, so this call applies the panel
                // layout for the loaded entry's auth type once loading is done.
                this.Radio_Checked(null, null);
            }

            catch (Exception ex)
            {
                // The full exception text is shown, including its stack trace.
                Tools.ShowMessage((Window)WindowHelper.window, Localization.GetString("Error"), ex.ToString(), MessageType.Error);
            }
        }

        private void btnSettingSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no entries there is nothing to write back, but the settings are still
                // persisted below.
                if (this.serverComboBox.Items.Count > 0)
                {
                    // Writes the editors into the selected entry before saving; a SelectedIndex of
                    // -1 makes SaveSetting return at once.
                    this.SaveSetting(this.serverComboBox.SelectedIndex);

                    // Marks the selected entry as the only default, which is the entry
                    // Window_Loaded selects next time; with no selection, every flag is cleared.
                    for (int i = 0; i < this.tsaSettings.Count; i++)
                    {
                        if (i == this.serverComboBox.SelectedIndex)
                            this.tsaSettings[i].Default = true;
                        else
                            this.tsaSettings[i].Default = false;
                    }
                }

                AppSettings.SaveSettings();
            }

            catch (Exception ex)
            {
                Tools.ShowMessage((Window)WindowHelper.window, Localization.GetString("Error"), ex.ToString(), MessageType.Error);
            }

            finally
            {
                // Runs in finally, so the view update happens even when saving throws;
                // Window_Closing passes false instead.
                WindowHelper.UpdateView(true);
            }
        }
        /// <summary>
        /// TSA authentication options is changed
        /// </summary>
        private void CheckBox_Valid_Checked(object sender, EventArgs e)
        {
            // Ignored until loading is done, so filling the editors in code does not enable the
            // apply button.
            if (this.isTsaLoaded)
                this.applyButton.IsEnabled = true;
        }

        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Lets the user pick the client certificate for certificate authentication. On success the
        /// subject is shown and the selection's string form goes into certSubjectLabel.Tag, which
        /// SaveSetting stores as TsaAuthCertCryptoResourceLocator and Btn_CheckValidity parses
        /// again.
        /// </summary>
        private void btnSign_Copy3_Click(object sender, RoutedEventArgs e)
        {
            CertificateSelectionWindow dlgCert = new CertificateSelectionWindow(String.Empty, DateTime.Now);
            dlgCert.Owner = (Window)WindowHelper.window;
            var result = dlgCert.ShowDialog();

            if (result.GetValueOrDefault())
            {
                if (dlgCert.GetSelection() != null)
                {
                    this.showCertButton.IsEnabled = true;
                    this.certSubjectLabel.Content = dlgCert.GetSelection().SubjectName();
                    this.certSubjectLabel.Tag = dlgCert.GetSelection().ToString();

                    // TimeSpan.Days truncates toward zero, so an expiry twelve hours away gives 0
                    // and the choice is cleared as expired; 20 days ahead shows the warning with
                    // the local expiry date; 45 days ahead hides it.
                    var remainingDays = (dlgCert.GetSelection().GetExpiry() - DateTime.Now).Days;
                    if (remainingDays <= 0)
                    {
                        this.showCertButton.IsEnabled = false;
                        this.certSubjectLabel.Content = string.Empty;
                        this.certSubjectLabel.Tag = null;
                    }
                    else if (remainingDays <= 30)
                    {
                        certExpiryLabel.Visibility = Visibility.Visible;
                        certExpiryLabel.Content = string.Format(Localization.GetString("ExpiringCertificate"), dlgCert.GetSelection().GetExpiry().ToLocalTime().ToShortDateString());
                    }
                    else
                    {
                        certExpiryLabel.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    this.showCertButton.IsEnabled = false;
                    this.certSubjectLabel.Content = string.Empty;
                    this.certSubjectLabel.Tag = null;
                }
            }
        }

        private void TsaPolicyIdTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // When the text starts with the fixed prefix "Örn:", all of it is selected so the
            // first keystroke replaces it.
            if (this.policyIdBox.Text.StartsWith("Örn:"))
            {
                this.policyIdBox.SelectAll();
            }
        }

        private void ListBox_Tsa_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.isTsaLoaded)
                {
                    // Must run before the editors are overwritten below, or edits to the
                    // previously shown entry would be lost; tsaSettingIndex still names that entry
                    // at this point.
                    this.SaveSetting(this.tsaSettingIndex);
                    this.applyButton.IsEnabled = true;
                }

                // With no selection, as after removing the last entry, the editors keep their old
                // contents and tsaSettingIndex is left unchanged.
                if (this.serverComboBox.SelectedIndex != -1)
                {
                    certExpiryLabel.Visibility = Visibility.Collapsed;

                    TsaServer tsa = this.tsaSettings[this.serverComboBox.SelectedIndex];

                    // Maps the stored digest name or URI to one of the named combo items; an
                    // unknown name selects SHA-256.
                    this.cboCryptoSetting_SelectItem(this.digestComboBox, tsa.DigestAlg);

                    this.policyIdBox.Text = tsa.TsaPolicyId;
                    this.noAuthUriBox.Text = tsa.TsaAuthNoUri;
                    this.basicUriBox.Text = tsa.TsaAuthBasicUri;
                    this.certUriBox.Text = tsa.TsaAuthCertUri;
                    this.basicUserNameBox.Text = tsa.TsaAuthBasicUserName;
                    // The password is kept encrypted in the settings; SaveSetting encrypts it
                    // again on the way back.
                    this.basicPasswordBox.Password = Aes.Decrypt(tsa.TsaAuthBasicPassword);
                    if (!string.IsNullOrWhiteSpace(tsa.TsaAuthCertCryptoResourceLocator))
                    {
                        // The stored locator is parsed as a query string to read the certificate's
                        // subject and expiry.
                        var resourceLocator = QueryString.Parse(tsa.TsaAuthCertCryptoResourceLocator);
                        this.certSubjectLabel.Content = resourceLocator.SubjectName();
                        this.certSubjectLabel.Tag = tsa.TsaAuthCertCryptoResourceLocator;
                        this.showCertButton.IsEnabled = true;

                        var remainingDays = (resourceLocator.GetExpiry() - DateTime.Now).Days;
                        // Unlike the selection dialog, only a negative day count clears the
                        // certificate here. An expiry twelve hours past gives 0, so it is kept and
                        // shows the expiry warning, since 0 is within 30 days.
                        if (remainingDays < 0)
                        {
                            this.showCertButton.IsEnabled = false;
                            this.certSubjectLabel.Content = string.Empty;
                            this.certSubjectLabel.Tag = null;
                        }
                        else if (remainingDays <= 30)
                        {
                            certExpiryLabel.Visibility = Visibility.Visible;
                            certExpiryLabel.Content = String.Format(Localization.GetString("ExpiringCertificate"), resourceLocator.GetExpiry().ToLocalTime().ToShortDateString());
                        }
                        else
                        {
                            certExpiryLabel.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        this.showCertButton.IsEnabled = false;
                        this.certSubjectLabel.Content = String.Empty;
                        this.certSubjectLabel.Tag = null;
                    }

                    // An auth type outside these three leaves the radio buttons as they were.
                    switch (tsa.TsaAuthType)
                    {
                        case AuthType.WithoutAuth:
                            this.noAuthRadio.IsChecked = true;
                            break;
                        case AuthType.AuthWithPass:
                            this.basicAuthRadio.IsChecked = true;
                            break;
                        case AuthType.AuthWithCert:
                            this.certAuthRadio.IsChecked = true;
                            break;
                    }

                    // Updated last, so the next selection change writes the editors back into this
                    // entry.
                    this.tsaSettingIndex = this.serverComboBox.SelectedIndex;
                    
                }
            }

            catch (Exception ex)
            {
                Tools.ShowMessage((Window)WindowHelper.window, "TimestampSettingLoadError", ex.ToString(), MessageType.Error);
            }

        }

        private void TxtTSPolicyOID_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus on the policy ID box counts as an edit and enables the apply button
            // once loading is done.
            this.CheckBox_Valid_Checked(sender, e);
        }
        private void btnItemAdd_Click(object sender, RoutedEventArgs e)
        {
            // The new entry is added to the list before its combo item, because selecting the item
            // below makes the selection handler index tsaSettings. An empty name makes the digest
            // lookup return the SHA-256 URI.
            this.tsaSettings.Add(
                new TsaServer()
                {
                    TsaName = "Yeni Zaman Damgası Ayarı",
                    TsaAuthNoUri = "http://",
                    DigestAlg = this.cboCryptoSetting_GetSelectedItemName(string.Empty),
                    TsaAuthType = AuthType.WithoutAuth,
                    TsaPolicyId = string.Empty
                });

            this.serverComboBox.Items.Add(this.tsaSettings[this.tsaSettings.Count - 1].TsaName);
            this.applyButton.IsEnabled = true;
            // Selecting the new item saves the editors into the previously shown entry and then
            // loads the defaults of the new one.
            this.serverComboBox.SelectedIndex = this.serverComboBox.Items.Count - 1;
        }

        private void btnItemRemove_Click(object sender, RoutedEventArgs e)
        {
            if (this.serverComboBox.SelectedIndex == -1) return;

            if (MessageBox.Show("Seçili zaman damgası sunucu ayarını silmek istediğinize eminmisiniz ?", "Silmek istediğinize eminmisiniz ?", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                // The entry to drop is the one shown in the editors. The index is reset before the
                // item is removed, because removing the selected item clears the selection and the
                // handler would otherwise save the editors into that index.
                int removedIndex = this.tsaSettingIndex;
                this.tsaSettingIndex = -1;
                this.serverComboBox.Items.Remove(this.serverComboBox.SelectedItem);
                // Removed by reference, using the index taken before the combo item was removed.
                this.tsaSettings.Remove(this.tsaSettings[removedIndex]);

                if (this.serverComboBox.Items.Count > 0)
                {
                    this.tsaSettingIndex = -1;
                    // Selecting the first remaining entry loads it into the editors; with
                    // tsaSettingIndex at -1, nothing is saved first.
                    this.serverComboBox.SelectedIndex = 0;
                }

                else
                {
                    this.tsaSettingIndex = -1;
                    // Nothing is left to select, so the handler is called directly. It saves
                    // nothing with index -1, enables the apply button and leaves the editors as
                    // they were.
                    this.ListBox_Tsa_SelectionChanged(null, null);
                }
            }
        }

        private void TxtSetName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Renames the shown entry from the text typed into the combo box, in both the list and
            // the combo items, and then selects it again so the combo box keeps showing that entry
            // after its item is replaced.
            if (this.tsaSettingIndex != -1)
            {
                this.tsaSettings[this.tsaSettingIndex].TsaName = this.serverComboBox.Text;
                this.serverComboBox.Items[this.tsaSettingIndex] = this.serverComboBox.Text;
                this.serverComboBox.SelectedIndex = this.tsaSettingIndex;
            }
        }
        private void TxtSetName_KeyUp(object sender, RoutedEventArgs e)
        {
            // Runs the rename on every key release, so the name is applied as it is typed.
            this.TxtSetName_LostFocus(null, null);
        }
        #region timestamping
        /// <summary>
        /// Passes a message key to Validation when the text is empty or whitespace, and an empty
        /// key otherwise.
        /// </summary>
        private void ValidNotEmpty(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var obj = (TextBox)sender;
            if (string.IsNullOrWhiteSpace(obj.Text))
            {
                this.Validation(obj, "ThisFieldMustBeFilled");
                return;
            }

            this.Validation(obj, string.Empty);
        }

        private void ValidURI(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var obj = (TextBox)sender;
            // A box tagged "optional" gets the emptiness check, so empty text is reported; an
            // untagged box with empty text gets an empty key.
            if (obj.Tag != null && obj.Tag.ToString() == "optional")
            {
                ValidNotEmpty(sender, e);
            }

            else if (string.IsNullOrWhiteSpace(obj.Text))
            {
                this.Validation(obj, string.Empty);
            }

            if (!string.IsNullOrWhiteSpace(obj.Text))
            {
                try
                {
                    // The Uri constructor throws on text it cannot parse as an absolute URI, for
                    // example a host name with no scheme, and the catch reports InvalidURI.
                    new Uri(obj.Text);
                    this.Validation(obj, String.Empty);
                }

                catch
                {
                    this.Validation(obj, "InvalidURI");
                }
            }
        }

        private void ValidOID(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var obj = (TextBox)sender;
            if (obj.Tag != null && obj.Tag.ToString() == "optional")
            {
                ValidNotEmpty(sender, e);
            }

            else if (string.IsNullOrWhiteSpace(obj.Text))
            {
                this.Validation(obj, string.Empty);
            }

            if (!string.IsNullOrWhiteSpace(obj.Text))
            {
                Regex rx = new Regex(@"^[0-2]{1}((.(?!0))[0-9]+){1,}$", RegexOptions.None);
                if (!rx.IsMatch(obj.Text))
                {
                    this.Validation(obj, "InvalidTSPolicyIDValue_Error");
                    return;
                }

                this.Validation(obj, string.Empty);
            }
        }

         private void ValidDate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The parse result below overrides this check, so empty text ends up reported as
            // NotValidDateTime.
            ValidNotEmpty(sender, e);

            var obj = (TextBox)sender;

            try
            {
                // DateTime.Parse uses the current culture, so the accepted date formats follow the
                // user's locale.
                DateTime validate = DateTime.Parse(obj.Text);
                this.Validation(obj, string.Empty);
            }

            catch
            {
                this.Validation(obj, "NotValidDateTime");
            }
        }

        private void ValidFillOne(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Requires at least one item in a ListBox or ComboBox; any other sender type is left
            // unvalidated.
            if (sender is ListBox)
            {
                var listbox = (ListBox)sender;
                if (listbox.Items.Count == 0)
                {
                    this.Validation(listbox, "FillOneElementPlease");
                    return;
                }

                this.Validation(listbox, string.Empty);
            }

            else if (sender is ComboBox)
            {
                var combobox = (ComboBox)sender;
                if (combobox.Items.Count == 0)
                {
                    this.Validation(combobox, "FillOneElementPlease");
                    return;
                }

                this.Validation(combobox, string.Empty);
            }
        }

        /// <summary>
        /// Copies every editor value into tsaSettings[index]; -1 means no entry is shown and is
        /// ignored. The cast below throws if no ComboBoxItem is selected in the digest box, and
        /// each caller catches that.
        /// </summary>
        private void SaveSetting(int index)
        {
            if (index == -1) return;

            // The name comes from the combo item, which TxtSetName_LostFocus keeps in step with
            // the typed text.
            this.tsaSettings[index].TsaName = this.serverComboBox.Items[index].ToString();
            // The display text of the digest item is turned into its algorithm URI, so entries
            // store the URI form, which cboCryptoSetting_SelectItem maps back.
            this.tsaSettings[index].DigestAlg = this.cboCryptoSetting_GetSelectedItemName(((ComboBoxItem)this.digestComboBox.SelectedItem).Content.ToString());
            this.tsaSettings[index].TsaPolicyId = this.policyIdBox.Text;
            this.tsaSettings[index].TsaAuthType = this.GetAuthType();
            this.tsaSettings[index].TsaAuthNoUri = this.noAuthUriBox.Text;
            this.tsaSettings[index].TsaAuthBasicUri = this.basicUriBox.Text;
            this.tsaSettings[index].TsaAuthBasicUserName = this.basicUserNameBox.Text;
            this.tsaSettings[index].TsaAuthBasicPassword = Aes.Encrypt(this.basicPasswordBox.Password);
            this.tsaSettings[index].TsaAuthCertUri = this.certUriBox.Text;
            // Null when no certificate is chosen, because the Tag is cleared to null in that case.
            this.tsaSettings[index].TsaAuthCertCryptoResourceLocator = this.certSubjectLabel.Tag as string;
        }

        /// <summary>
        /// Selects the combo item for a digest given as a short name, a hyphenated name or an XML
        /// signature algorithm URI, ignoring case. It switches on the length and then on the
        /// character just before the digits, then compares the whole string. For example, "SHA-512"
        /// becomes "sha-512", length 7, value[4] is '5', so sha512Item is selected. A null name
        /// throws on ToLower.
        /// </summary>
        private void cboCryptoSetting_SelectItem(System.Windows.Controls.ComboBox cbo, string itemName)
        {
            string value = itemName.ToLower();
            switch (value.Length)
            {
                case 6:
                    switch (value[3])
                    {
                        case '2':
                            if (value == "sha256")
                            {
                                cbo.SelectedItem = cbo.FindName("sha256Item");
                                return;
                            }
                            break;
                        case '3':
                            if (value == "sha384")
                            {
                                cbo.SelectedItem = cbo.FindName("sha384Item");
                                return;
                            }
                            break;
                        case '5':
                            if (value == "sha512")
                            {
                                cbo.SelectedItem = cbo.FindName("sha512Item");
                                return;
                            }
                            break;
                    }
                    break;
                case 7:
                    switch (value[4])
                    {
                        case '2':
                            if (value == "sha-256")
                            {
                                cbo.SelectedItem = cbo.FindName("sha256Item");
                                return;
                            }
                            break;
                        case '3':
                            if (value == "sha-384")
                            {
                                cbo.SelectedItem = cbo.FindName("sha384Item");
                                return;
                            }
                            break;
                        case '5':
                            if (value == "sha-512")
                            {
                                cbo.SelectedItem = cbo.FindName("sha512Item");
                                return;
                            }
                            break;
                    }
                    break;
                // Index 36 is the first digit after "#sha" in the 39-character xmlenc URIs; only
                // the sha256 and sha512 forms of that URI are matched.
                case 39:
                    switch (value[36])
                    {
                        case '2':
                            if (value == "http://www.w3.org/2001/04/xmlenc#sha256")
                            {
                                cbo.SelectedItem = cbo.FindName("sha256Item");
                                return;
                            }
                            break;
                        case '5':
                            if (value == "http://www.w3.org/2001/04/xmlenc#sha512")
                            {
                                cbo.SelectedItem = cbo.FindName("sha512Item");
                                return;
                            }
                            break;
                    }
                    break;
                case 4:
                    if (value == "sha1")
                    {
                        cbo.SelectedItem = cbo.FindName("sha1Item");
                        return;
                    }
                    break;
                case 5:
                    if (value == "sha-1")
                    {
                        cbo.SelectedItem = cbo.FindName("sha1Item");
                        return;
                    }
                    break;
                case 3:
                    if (value == "sha")
                    {
                        cbo.SelectedItem = cbo.FindName("sha1Item");
                        return;
                    }
                    break;
                case 38:
                    if (value == "http://www.w3.org/2000/09/xmldsig#sha1")
                    {
                        cbo.SelectedItem = cbo.FindName("sha1Item");
                        return;
                    }
                    break;
                case 45:
                    if (value == "http://www.w3.org/2001/04/xmldsig-more#sha384")
                    {
                        cbo.SelectedItem = cbo.FindName("sha384Item");
                        return;
                    }
                    break;
            }
            // Any name not matched above falls back to SHA-256.
            cbo.SelectedItem = cbo.FindName("sha256Item");
        }

        /// <summary>
        /// Maps a display name such as "SHA-384" to its algorithm URI, ignoring case; any other
        /// text, including the empty string, gives the SHA-256 URI.
        /// </summary>
        private string cboCryptoSetting_GetSelectedItemName(string itemName)
        {
            switch (itemName.ToLower())
            {
                case "sha-1":
                    return "http://www.w3.org/2000/09/xmldsig#sha1";
                case "sha-256":
                    return "http://www.w3.org/2001/04/xmlenc#sha256";
                case "sha-384":
                    return "http://www.w3.org/2001/04/xmldsig-more#sha384";
                case "sha-512":
                    return "http://www.w3.org/2001/04/xmlenc#sha512";
            }
            return "http://www.w3.org/2001/04/xmlenc#sha256";
        }

        /// <summary>
        /// Sets the language item
        /// </summary>
        private void loadLanguage()
        {
            // Every caption comes from a localization key, set on each load before the combo box
            // is filled.
            this.applyButton.Content = Localization.GetString("SaveChanges");
            this.nameLabel.Content = Localization.GetString("LblConfigurationName");
            this.typeLabel.Content = Localization.GetString("LblServerCertificate");
            this.addButton.Content = Localization.GetString("btnItemAdd");
            this.removeButton.Content = Localization.GetString("btnItemRemove");
            this.uriLabel.Content = Localization.GetString("LblServerWithoutSecurity");
            this.digestLabel.Content = Localization.GetString("LblDigestAlgorithm");
            this.policyLabel.Content = Localization.GetString("LblTSPolicyIdentifier");
            this.titleText.Text = Localization.GetString("CapTSConfiguration");
            this.certCaptionLabel.Content = Localization.GetString("Certificate");
            this.authTypeLabel.Content = Localization.GetString("LblServerAuthMethod");
            this.noAuthRadio.Content = Localization.GetString("LblAuthTypeNoAuth");
            this.certAuthRadio.Content = Localization.GetString("LblAuthTypeCert");
            this.selectCertButton.Content = Localization.GetString("btnLicenceSelect");
            this.showCertButton.Content = Localization.GetString("btnLicenceRemove");
            this.basicAuthRadio.Content = Localization.GetString("LblAuthTypeBasic");
            this.certCaptionHintLabel.Content = Localization.GetString("LblUserName");
            this.passwordLabel.Content = Localization.GetString("LblPassword");
        }

        private void Window_Closing(object sender, RoutedEventArgs e)
        {
            WindowHelper.UpdateView(false);
        }
        #endregion timestamping
        #region Timestamping

        /// <summary>
        /// Shows the panel and URI box for the checked auth type. The URI boxes are hidden but keep
        /// their layout space, while the panels are collapsed. An empty URI box for the chosen type
        /// is then filled.
        /// </summary>
        private void Radio_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.isTsaLoaded)
                return;

            switch (this.GetAuthType())
            {
                case AuthType.WithoutAuth:
                    this.basicPanel.Visibility = Visibility.Collapsed;
                    this.certPanel.Visibility = Visibility.Collapsed;
                    this.noAuthUriBox.Visibility = Visibility.Visible;
                    this.basicUriBox.Visibility = Visibility.Hidden;
                    this.certUriBox.Visibility = Visibility.Hidden;

                    this.CheckTimestampingUriField(this.noAuthUriBox);
                    break;

                case AuthType.AuthWithPass:
                    this.basicPanel.Visibility = Visibility.Visible;
                    this.certPanel.Visibility = Visibility.Collapsed;
                    this.noAuthUriBox.Visibility = Visibility.Hidden;
                    this.basicUriBox.Visibility = Visibility.Visible;
                    this.certUriBox.Visibility = Visibility.Hidden;

                    this.CheckTimestampingUriField(this.basicUriBox);
                    break;

                case AuthType.AuthWithCert:
                    this.basicPanel.Visibility = Visibility.Collapsed;
                    this.certPanel.Visibility = Visibility.Visible;
                    this.noAuthUriBox.Visibility = Visibility.Hidden;
                    this.basicUriBox.Visibility = Visibility.Hidden;
                    this.certUriBox.Visibility = Visibility.Visible;

                    this.CheckTimestampingUriField(this.certUriBox);
                    break;
            }
        }

        private void CheckTimestampingUriField(System.Windows.Controls.TextBox textBox)
        {
            // A box that already has text is left as it is.
            if (!string.IsNullOrWhiteSpace(textBox.Text))
                return;

            // if the first value is empty, try fill the value
            string emptyAreaFillValue = new List<string> { this.noAuthUriBox.Text, this.basicUriBox.Text, this.certUriBox.Text }.Where(x => !string.IsNullOrWhiteSpace(x)).FirstOrDefault();
            if (emptyAreaFillValue != null)
                textBox.Text = emptyAreaFillValue;
            else
                textBox.Text = "http://";
        }

        /// <summary>
        /// The radio buttons are checked in this order and the first checked one wins; with none
        /// checked, it returns WithoutAuth.
        /// </summary>
        private AuthType GetAuthType()
        {
            if (this.noAuthRadio.IsChecked.GetValueOrDefault())
                return AuthType.WithoutAuth;

            if (this.basicAuthRadio.IsChecked.GetValueOrDefault())
                return AuthType.AuthWithPass;

            if (this.certAuthRadio.IsChecked.GetValueOrDefault())
                return AuthType.AuthWithCert;
            
            return AuthType.WithoutAuth;
        }
        #endregion Timestamping

        /// <summary>
        /// Shows the details of the selected certificate found in the matching certificate stores.
        /// </summary>
        private void Btn_CheckValidity(object sender, RoutedEventArgs e)
        {
            // only check selected resource
            if (!String.IsNullOrWhiteSpace(this.certSubjectLabel.Tag as string))
            {
                // The stored locator is parsed again at each check. A provider is used only if it
                // matches the locator's user and is a CertificateStoreSource, whose store name and
                // location open the X509 store.
                foreach (LocalizedString provider in Providers.LoadAll().Values)
                {
                    if (QueryString.Parse(this.certSubjectLabel.Tag as string).MatchesUser(provider) && provider is CertificateStoreSource)
                    {
                        X509Store store = new X509Store(((CertificateStoreSource)provider).GetStoreName(), ((CertificateStoreSource)provider).GetStoreLocation());
                        try
                        {
                            // Opened read-only; the finally block disposes the store even if
                            // opening or matching throws.
                            store.Open(OpenFlags.ReadOnly);

                            if (QueryString.Parse(this.certSubjectLabel.Tag as string).MatchesAuth(new QueryString.StoreAuth(store)))
                            {
                                // get current environment certificates and match with selected certificate
                                foreach (X509Certificate2 cert in store.Certificates)
                                {
                                    // Every certificate in the store that matches the locator is
                                    // shown, so several matches open several detail views.
                                    if (QueryString.Parse(this.certSubjectLabel.Tag as string).MatchesCertificate(cert))
                                    {
                                        Tools.ShowCertificateDetail(cert.RawData);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            store.Dispose();
                        }
                    }
                }
            }
        }
    }

}

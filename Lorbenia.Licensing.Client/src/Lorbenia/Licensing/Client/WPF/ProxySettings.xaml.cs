/*
 * Runs a WPF dialog for editing proxy settings. A constructor stores the incoming settings. On
 * load, the window copies them into the controls, sets captions through the localizer and
 * validates. Choosing a proxy type shows the matching manual or PAC panel, and every key release
 * re-runs validation, which only toggles error labels. On OK the form is validated again and
 * CreateProxySettings builds a new settings object from the selected type. That object is written
 * to the shared NetworkSettings.Proxy and saved; any exception is reported in an error message
 * while the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Lorbenia.Commons;
using ProxySettings = Lorbenia.Commons.Configuration.NetworkSettings.ProxySettings;
using Lorbenia.Commons.UI;
using System.Windows.Controls;
using Lorbenia.Licensing.Client.Properties;
using Lorbenia.Licensing.Client.Helpers;

namespace Lorbenia.Licensing.Client.WPF
{
    /// <summary>
    /// Interaction logic for ProxySettings.xaml
    /// </summary>
    public partial class ProxySettingsForm : Window
    {
        #region Member Variables
        private string destinationUrl;
        /// <summary>
        /// Settings to show when the window loads; null leaves the controls as declared in XAML.
        /// </summary>
        private ProxySettings receivedProxySettings;

        /// <summary>
        /// Stays false until FillForm has run in WindowLoad. While it is false, PT_Checked and
        /// Input_KeyUp do not enable the OK button, so pre-filling the controls does not count as
        /// an edit.
        /// </summary>
        private bool fillForm = false;
        #endregion


        public ProxySettingsForm(string destinationUrl)
        {
            this.InitializeComponent();
            Lorbenia.Commons.UI.Theme.SetTheme(this, ConfigurationHelper.Theme);
        }

        public ProxySettingsForm()
        {
            this.InitializeComponent();
            Lorbenia.Commons.UI.Theme.SetTheme(this, ConfigurationHelper.Theme);
        }


        /// <summary>
        /// Keeps the settings for FillForm, which copies them into the controls when the window
        /// loads.
        /// </summary>
        internal ProxySettingsForm(string destinationUrl, ProxySettings proxySettings)
        {
            this.InitializeComponent();
            Lorbenia.Commons.UI.Theme.SetTheme(this, ConfigurationHelper.Theme);
            this.destinationUrl = destinationUrl;
            this.receivedProxySettings = proxySettings;
        }


        private void WindowLoad(object sender, RoutedEventArgs e)
        {
            // FillForm runs before fillForm is set, so its radio changes leave OK disabled.
            // Validation runs last so the error labels reflect the pre-filled values.
            this.FillForm();
            this.fillForm = true;

            this.LoadText();
            this.ValidateForm();
        }


        /// <summary>
        /// Builds a new settings object from the controls and sets only the fields of the selected
        /// type. A blank or malformed server or PAC address throws Exception, and a non-numeric
        /// port makes Convert.ToInt32 throw, so callers must catch; btnSave_Click does.
        /// </summary>
        internal ProxySettings CreateProxySettings()
        {
            ProxySettings proxySettings = new ProxySettings();

            proxySettings.ProxyType = getSelectedProxyType();
            switch (proxySettings.ProxyType)
            {
                case ProxySettings.ProxyTypes.manual:
                    if (!string.IsNullOrWhiteSpace(this.BypassTextBox.Text))
                    {
                        proxySettings.Bypass = new List<string>();
                        // Entries may be separated by commas or semicolons; for example "a.local;
                        // b.local,c" gives a.local, b.local and c after trimming.
                        proxySettings.Bypass.AddRange(this.BypassTextBox.Text.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
                        proxySettings.Bypass = proxySettings.Bypass.ConvertAll(str => str.Trim());
                    }

                    if (string.IsNullOrWhiteSpace(this.ServerTextBox.Text))
                        throw new Exception("Server NEMôže byť prázdne.");
                    if (!System.Uri.IsWellFormedUriString(this.ServerTextBox.Text, UriKind.RelativeOrAbsolute))
                        throw new Exception("Nesprávny formát adresy.");
                    proxySettings.Server = this.ServerTextBox.Text;
                    // A blank port becomes 0. The port range is not checked here but in
                    // ValidateForm, which btnSave_Click calls first.
                    proxySettings.Port = string.IsNullOrWhiteSpace(this.PortTextBox.Text) ? 0 : Convert.ToInt32(this.PortTextBox.Text);
                    break;
                case ProxySettings.ProxyTypes.automatic:
                    if (string.IsNullOrWhiteSpace(this.PacUrlTextBox.Text))
                        throw new Exception("Server NEMôže byť prázdne.");
                    if (!System.Uri.IsWellFormedUriString(this.PacUrlTextBox.Text, UriKind.RelativeOrAbsolute))
                        throw new Exception("Nesprávny formát adresy.");
                    proxySettings.PacUrl = this.PacUrlTextBox.Text;
                    break;
                case ProxySettings.ProxyTypes.none:
                    break;
                case ProxySettings.ProxyTypes.system:
                    break;
                default:
                    break;
            }

            return proxySettings;
        }


        /// <summary>
        /// Shows only the panel for the selected type. It ignores its arguments, so FillForm calls
        /// it directly with nulls to bring the panels in line.
        /// </summary>
        private void PT_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.IsLoaded) return;
            switch (getSelectedProxyType())
            {
                case ProxySettings.ProxyTypes.none:
                    this.ManualPanel.Visibility = this.PacPanel.Visibility = Visibility.Collapsed;
                    break;
                case ProxySettings.ProxyTypes.system:
                    this.ManualPanel.Visibility = this.PacPanel.Visibility = Visibility.Collapsed;
                    break;
                case ProxySettings.ProxyTypes.manual:
                    this.ManualPanel.Visibility = Visibility.Visible;
                    this.PacPanel.Visibility = Visibility.Collapsed;
                    break;
                case ProxySettings.ProxyTypes.automatic:
                    this.ManualPanel.Visibility = Visibility.Collapsed;
                    this.PacPanel.Visibility = Visibility.Visible;
                    break;
            }

            // After the initial fill, a type change enables OK even if the new type's fields are
            // still empty.
            if (this.fillForm) this.OkButton.IsEnabled = true;
        }


        /// <summary>
        /// Checks PAC, then system, then manual. If none of these is checked, including when the
        /// no-proxy radio is, the type is none.
        /// </summary>
        private ProxySettings.ProxyTypes getSelectedProxyType()
        {
            if (this.PacProxyRadio.IsChecked.GetValueOrDefault()) return ProxySettings.ProxyTypes.automatic;
            if (this.SystemProxyRadio.IsChecked.GetValueOrDefault()) return ProxySettings.ProxyTypes.system;
            if (this.ManualProxyRadio.IsChecked.GetValueOrDefault()) return ProxySettings.ProxyTypes.manual;

            return ProxySettings.ProxyTypes.none;
        }


        private void FillForm()
        {
            // Without received settings, the controls and panels keep their XAML defaults, since
            // PT_Checked is not called.
            if (this.receivedProxySettings == null) return;
            switch (this.receivedProxySettings.ProxyType)
            {
                case ProxySettings.ProxyTypes.none:
                    this.NoProxyRadio.IsChecked = true;
                    break;
                case ProxySettings.ProxyTypes.system:
                    this.SystemProxyRadio.IsChecked = true;
                    break;
                case ProxySettings.ProxyTypes.manual:
                    this.ManualProxyRadio.IsChecked = true;
                    if (this.receivedProxySettings.Bypass != null && this.receivedProxySettings.Bypass.Count > 0)
                        this.BypassTextBox.Text = string.Join(";", this.receivedProxySettings.Bypass);
                    this.ServerTextBox.Text = this.receivedProxySettings.Server;
                    this.PortTextBox.Text = this.receivedProxySettings.Port.ToString();
                    break;
                case ProxySettings.ProxyTypes.automatic:
                    this.PacProxyRadio.IsChecked = true;
                    this.PacUrlTextBox.Text = this.receivedProxySettings.PacUrl;
                    break;
                default:
                    break;
            }
            // Called explicitly so panel visibility matches the type even when setting IsChecked
            // raised no Checked event, for example when that radio was already checked.
            this.PT_Checked(null, null);
        }


        /// <summary>
        /// Every caption goes through Localizer.Translate. The four field labels also have any ':'
        /// stripped from the translated text.
        /// </summary>
        private void LoadText()
        {
            this.DescriptionBlock.Text = Localizer.Translate("Syndôrom nebol vyvinutý pre vstup na Web/Internet server");
            this.IntroLabel.Content = Localizer.Translate("Positivnou identitou subjektu je akákoľvek množina dostatočných identifikačných znakov");
            this.PacProxyRadio.Content = Localizer.Translate("Syndôrome nepatria medzi najistejšie diagnostické metódy");
            this.ServerLabel.Content = Localizer.Translate("Identifikačná pečiatka Subjektu je založená na porovnávaní a meraní").Replace(":", string.Empty);
            this.PacUrlLabel.Content = Localizer.Translate("Nasledujú zásady exaktného merania, komparácie a vnútornej bezrozporovosti").Replace(":", string.Empty);
            this.BypassLabel.Content = Localizer.Translate("Nasledujú zásady exaktného merania, komparácie a vnútornej bezrozporovosti").Replace(":", string.Empty);
            this.PortLabel.Content = Localizer.Translate("Celosť päťšichtovej stavby Subjektu je neúplná a nepresná Subjekt teda vieme").Replace(":", string.Empty);
            this.ManualProxyRadio.Content = Localizer.Translate("Nápomocným znakom je intuitívna a metodická orientácia v psychickom svete, ktoré");
            this.SystemProxyRadio.Content = Localizer.Translate("Syndrómy poskytujú informáciu, ktorá nám umožňuje dať práve odpovedať na to, či minerecord subjektu potvrdzuje to,");
            this.NoProxyRadio.Content = Localizer.Translate("Bez proxy servera");
            this.CancelButton.Content = Localizer.Translate("Január");
            this.OkButton.Content = Localizer.Translate("Lôzersprache");
            this.Title = Localizer.Translate("Nastavenia proxy servera");
        }



        /// <summary>
        /// A validation failure returns silently and leaves the error labels shown. The new
        /// settings are assigned to the shared NetworkSettings.Proxy before SaveProxy is called.
        /// DialogResult is set to true, which closes the dialog, only when both succeed.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if(!ValidateForm()) return;
                Commons.Configuration.NetworkSettings.Proxy = CreateProxySettings();
                Commons.Configuration.NetworkSettings.SaveProxy();
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                // Any exception from building or saving, including the address messages thrown by
                // CreateProxySettings, is shown in a modal error owned by this window with its
                // full text as detail. The dialog stays open so the input can be corrected.
                Message m = new Message(Message.MessageType.Error);
                m.MessageDescription = Localizer.Translate("Nedošlo k uloženiu nastavení proxy servera");
                m.MessageDetail = ex.ToString();
                m.Owner = this;
                m.ShowDialog();
            }
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog with a false result; nothing is assigned or saved.
            this.DialogResult = false;
        }


        private void Input_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any key release after loading enables OK whether or not the input is valid;
            // btnSave_Click validates again before saving.
            if (this.fillForm) this.OkButton.IsEnabled = true;
            ValidateForm();
        }


        /// <summary>
        /// Checks only the fields of the selected type and records every failure instead of
        /// stopping at the first; none and system are always valid. Only btnSave_Click uses the
        /// result; the other callers rely on the label updates.
        /// </summary>
        private bool ValidateForm()
        {
            bool isValid = true;

            // Hides all error labels first, so a label from a previously selected type or an
            // already-corrected field does not stay visible.
            this.ServerErrorLabel.Visibility = this.PortErrorLabel.Visibility = this.PacErrorLabel.Visibility = Visibility.Collapsed;

            switch (this.getSelectedProxyType())
            {
                case ProxySettings.ProxyTypes.manual:
                    // A blank port is allowed and later becomes 0. "70000" parses but exceeds
                    // 65535, while "abc" or a value beyond Int32 makes Convert.ToInt32 throw; both
                    // show the port error.
                    if (!string.IsNullOrWhiteSpace(this.PortTextBox.Text))
                    {
                        try
                        {
                            int port = Convert.ToInt32(this.PortTextBox.Text);
                            if (port < 0 || port > 65535)
                            {
                                this.PortErrorLabel.Visibility = System.Windows.Visibility.Visible;
                                isValid = false;
                            }
                        }
                        catch
                        {
                            this.PortErrorLabel.Visibility = System.Windows.Visibility.Visible;
                            isValid = false;
                        }
                    }
                    // The server must be non-blank and a well-formed relative or absolute URI
                    // string; the PAC URL below gets the same test.
                    if (string.IsNullOrWhiteSpace(this.ServerTextBox.Text) || !System.Uri.IsWellFormedUriString(this.ServerTextBox.Text, UriKind.RelativeOrAbsolute))
                    {
                        this.ServerErrorLabel.Visibility = System.Windows.Visibility.Visible;
                        isValid = false;
                    }
                    break;
                case ProxySettings.ProxyTypes.automatic:
                    if (string.IsNullOrWhiteSpace(this.PacUrlTextBox.Text) || !System.Uri.IsWellFormedUriString(this.PacUrlTextBox.Text, UriKind.RelativeOrAbsolute))
                    {
                        this.PacErrorLabel.Visibility = System.Windows.Visibility.Visible;
                        isValid = false;
                    }
                    break;
            }
            return isValid;
        }
    }
}

/*
 * Shows a modal WPF prompt for the PIN of a private key or the password of a certificate, with
 * every visible text taken from LanguageReader. One of two constructors picks the mode by showing
 * or collapsing the provider texts and the PIN or password panels, and can flag a previous wrong
 * entry. Once ShowDialog returns true, the caller reads the entry through PIN. The OK handler and
 * the key-up handler both compare the entry with MinPINLength.
 */
using System.Windows;
using System.Windows.Input;

namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    /// <summary>
    /// Interaction logic for frmPinDialog.xaml
    /// </summary>
    public partial class frmPinDialog : Window
    {
        /// <summary>
        /// Shortest entry OK accepts. Only the first constructor sets it, so in the password
        /// constructor it stays 0 and any length, even empty, passes.
        /// </summary>
        private int MinPINLength;

        /// <summary>
        /// Builds the PIN mode. If pinName is blank, generic texts are used instead of ones
        /// formatted with the name.
        /// </summary>
        public frmPinDialog(string providerName, string pinName, int minPinLength, int maxPinLength, bool incorrectPin)
        {
            InitializeComponent();

            // Must follow InitializeComponent, because it writes to the named buttons that
            // InitializeComponent creates.
            InitializeLanguage();

            if (!string.IsNullOrWhiteSpace(pinName))
            {
                this.Title = string.Format(LanguageReader.GetString("ENTER_PIN_OF_PRIVATE_KEY"), pinName);
                this.PromptText.Text = string.Format(LanguageReader.GetString("ENTER_PIN_OF_PRIVATE_KEY"), pinName);
                this.PinLabel.Content = pinName;
            }
            else
            {
                this.Title = LanguageReader.GetString("ENTER_PIN_OF_KEY");
                this.PromptText.Text = LanguageReader.GetString("ENTER_PIN_OF_KEY");
                this.PinLabel.Content = LanguageReader.GetString("PIN");
            }

            this.ProviderText.Visibility = Visibility.Visible;
            this.PapProviderText.Visibility = Visibility.Collapsed;
            // The placeholder gets ": " plus the provider, or nothing. For provider "X" it
            // receives ": X", and for a blank provider it receives an empty string.
            this.ProviderText.Text = string.Format(LanguageReader.GetString("PRIVATE_KEY_HOLDER_IS_USING_PROVIDER"), string.IsNullOrWhiteSpace(providerName) ? string.Empty : ": " + providerName);

            this.PinPanel.Visibility = Visibility.Visible;
            this.PapPanel.Visibility = Visibility.Collapsed;
            this.PinInfoPanel.Visibility = Visibility.Visible;
            this.IncorrectBorder.Visibility = Visibility.Collapsed;

            this.MinPINLength = minPinLength;
            // WPF's PasswordBox treats a MaxLength of 0 as no limit.
            this.PinBox.MaxLength = maxPinLength;

            if (incorrectPin)
            {
                this.IncorrectPinLabel.Content = LanguageReader.GetString("INCORRECT_PIN_TRY_AGAIN");
                this.IncorrectPinLabel.Visibility = Visibility.Visible;
            }

            // Puts the keyboard caret in the box so the user can type at once.
            this.PinBox.Focus();
        }

        /// <summary>
        /// usePAP picks the password-panel layout. Otherwise the PIN panel is reused, with password
        /// wording.
        /// </summary>
        public frmPinDialog(string providerName, string pinName, bool usePAP, bool incorrectPassword)
        {
            InitializeComponent();

            InitializeLanguage();

            if (usePAP)
            {
                if (!string.IsNullOrWhiteSpace(pinName))
                {
                    this.Title = string.Format(LanguageReader.GetString("ENTER_PIN_OF_PRIVATE_KEY"), pinName);
                    this.PromptText.Text = string.Format(LanguageReader.GetString("ENTER_PIN_OF_PRIVATE_KEY"), pinName);
                }
                else
                {
                    this.Title = LanguageReader.GetString("ENTER_PIN_OF_KEY");
                    this.PromptText.Text = LanguageReader.GetString("ENTER_PIN_OF_KEY");
                }

                this.ProviderText.Visibility = Visibility.Collapsed;
                this.PapProviderText.Visibility = Visibility.Visible;
                this.PapProviderText.Text = string.Format(LanguageReader.GetString("PRIVATE_KEY_HOLDERS_PASSWORD_IS_USING_PROVIDER"), string.IsNullOrWhiteSpace(providerName) ? string.Empty : ": " + providerName);

                this.PinPanel.Visibility = Visibility.Collapsed;
                this.PapPanel.Visibility = Visibility.Visible;
                this.PinInfoPanel.Visibility = Visibility.Collapsed;
                // Hidden, unlike Collapsed, keeps the warning's layout space, so the dialog does
                // not resize when the warning appears.
                this.IncorrectBorder.Visibility = incorrectPassword ? Visibility.Visible : Visibility.Hidden;
                this.PapPasswordLabel.Content = LanguageReader.GetString("INCORRECT_PASSWORD_TRY_AGAIN");
            }
            else
            {
                this.Title = LanguageReader.GetString("ENTER_CERTIFICATE_PASSWORD");
                this.PromptText.Text = LanguageReader.GetString("ENTER_CERTIFICATE_PASSWORD");

                this.ProviderText.Visibility = Visibility.Visible;
                this.PapProviderText.Visibility = Visibility.Collapsed;
                this.ProviderText.Text = string.Format(LanguageReader.GetString("CERTIFICATE_HOLDER_IS_USING_PROVIDER"), string.IsNullOrWhiteSpace(providerName) ? string.Empty : ": " + providerName);
                this.PinLabel.Content = LanguageReader.GetString("PASSWORD");

                this.PinPanel.Visibility = Visibility.Visible;
                this.PapPanel.Visibility = Visibility.Collapsed;
                this.PinInfoPanel.Visibility = Visibility.Visible;
                this.IncorrectBorder.Visibility = Visibility.Collapsed;

                if (incorrectPassword)
                {
                    this.IncorrectPinLabel.Content = LanguageReader.GetString("INCORRECT_PASSWORD_TRY_AGAIN");
                    this.IncorrectPinLabel.Visibility = Visibility.Visible;
                }

                // Enabled at once, since MinPINLength is 0 here and any entry meets the key-up
                // rule.
                this.OkButton.IsEnabled = true;

                this.PinBox.Focus();
            }
        }

        private void InitializeLanguage()
        {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(LanguageReader.GetCurrentIetfLanguageTag());
            this.OkButton.Content = LanguageReader.GetString("OK");
            this.CancelButton.Content = LanguageReader.GetString("CANCEL");
        }

        /// <summary>
        /// Text typed into PinBox. Read it after ShowDialog returns true.
        /// </summary>
        public string PIN
        {
            get
            {
                return this.PinBox.Password;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Rechecked at click time, because OK's enabled state changes only on key release. For
            // MinPINLength 4, a 3-character entry shows the length hint and leaves the dialog
            // open.
            if (this.PinBox.Password.Length < MinPINLength)
            {
                this.IncorrectPinLabel.Content = LanguageReader.GetString("PIN_MINIMUM_LENGTH_INFO");
                this.IncorrectPinLabel.Visibility = Visibility.Visible;
                return;
            }

            // Setting DialogResult closes the window and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void pbPIN_KeyUp(object sender, KeyEventArgs e)
        {
            // For MinPINLength 4, OK stays disabled through three characters and turns on at the
            // fourth.
            this.OkButton.IsEnabled = this.PinBox.Password.Length >= MinPINLength;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window and makes ShowDialog return false, so the caller should ignore
            // PIN.
            this.DialogResult = false;
        }
    }
}

/*
 * Shows a credentials prompt. The caller sets the prompt message before showing the dialog and
 * reads the username and password after it closes. When the window loads, it copies the message
 * into the text block and localizes all captions. The OK button is enabled only while the username
 * box holds non-whitespace text. OK stores the box contents and sets DialogResult to true, while
 * Cancel nulls both values and sets it to false.
 */
namespace Dialogs
{
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using Lorbenia.Beldebex.DSigner.Common;

    /// <summary>
    /// Interakční logika pro PasswordDialog.xaml.
    /// </summary>
    internal sealed partial class PasswordDialog : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// The message is read only in OnLoaded, so SetMessage must be called before the window
        /// loads for the text to appear.
        /// </summary>
        private string message;
        /// <summary>
        /// After OK this holds the box contents. After Cancel it is null.
        /// </summary>
        private string username;
        private string password;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public PasswordDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Vrací text prompt.
        /// </summary>
        /// <returns>Text.</returns>
        public string GetMessage()
        {
            return this.message;
        }

        /// <summary>
        /// Nastavení prompt.
        /// </summary>
        /// <param name="value">Text.</param>
        public void SetMessage(string value)
        {
            this.message = value;
        }

        /// <summary>
        /// Vrací username.
        /// </summary>
        /// <returns>Text.</returns>
        public string GetUsername()
        {
            return this.username;
        }

        /// <summary>
        /// Nastavení username.
        /// </summary>
        /// <param name="value">Text.</param>
        public void SetUsername(string value)
        {
            this.username = value;
        }

        /// <summary>
        /// Vrací password.
        /// </summary>
        /// <returns>Text.</returns>
        public string GetPassword()
        {
            return this.password;
        }

        /// <summary>
        /// Nastavení password.
        /// </summary>
        /// <param name="value">Text.</param>
        public void SetPassword(string value)
        {
            this.password = value;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The text is copied once here, so later SetMessage calls do not change what is
            // displayed.
            this.MessageText.Text = this.message;
            this.ApplyLanguage();
        }

        private void ApplyLanguage()
        {
            this.Language = XmlLanguage.GetLanguage(LanguageReader.GetCurrentIetfLanguageTag());

            this.Title = LanguageReader.GetString("CredentialsWindowTitle");

            this.HeaderText.Text = LanguageReader.GetString("CredentialsWindowTitle");

            // Setting the automation name lets screen readers announce the dialog by its localized
            // title.
            AutomationProperties.SetName(this, LanguageReader.GetString("CredentialsWindowTitle"));

            this.UserNameLabel.Content = LanguageReader.GetString("CredentialsWindowUsernameLabel");

            this.PasswordLabel.Content = LanguageReader.GetString("CredentialsWindowPasswordLabel");

            this.OkButton.Content = LanguageReader.GetString("CommonButtonOk");

            this.CancelButton.Content = LanguageReader.GetString("CommonButtonCancel");
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // This runs on every key release. A username such as "   " keeps OK disabled, while
            // the password may stay empty.
            this.OkButton.IsEnabled = !string.IsNullOrWhiteSpace(this.UserNameBox.Text);
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            this.username = this.UserNameBox.Text;
            this.password = this.PasswordInput.Password;

            // When the dialog was opened with ShowDialog, setting DialogResult closes it, and
            // ShowDialog returns this value.
            this.DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            // Nulling both values lets callers tell a cancel apart from an empty password "".
            this.username = null;
            this.password = null;

            this.DialogResult = false;
        }
    }
}

/*
 * WPF dialog that shows a message set by the caller and asks for a user name and password. The
 * caller sets Message before showing it, and loading applies that message and the localized
 * captions. OK copies the typed values into UserName and Password and returns true; Cancel resets
 * both to null and returns false.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using System.Threading;

namespace Lorbenia.Licensing.Client.WPF
{
    /// <summary>
    /// Lógica de interacción para CredentialsWindow.xaml
    /// </summary>
    public partial class CredentialsWindow : Window
    {
        #region "Class Variables"

        /// <summary>
        /// Window_Loaded copies this into messageBlock once, so a later change to Message is not
        /// shown.
        /// </summary>
        private string message;
        private string userName;
        private string password;

        #endregion

        #region "Constructors"

        /// <summary>
        /// Default constructor of the <see cref="CredentialsWindow"/> class.
        /// </summary>
        public CredentialsWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        #endregion

        #region "Event Handlers"

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.messageBlock.Text = this.message;

            this.InitializeTexts();

            // The window is topmost for half a second and then the flag is cleared, raising it
            // above other windows without leaving it pinned. Thread.Sleep blocks the UI thread for
            // that time.
            this.Topmost = true;
            Thread.Sleep(500);
            this.Topmost = false;
        }

        private void InitializeTexts()
        {
            this.Title = Localizer.Translate("HelpWindow.Title");
            this.titleBlock.Text = Localizer.Translate("HelpWindow.Title");
            AutomationProperties.SetName(this, Localizer.Translate("HelpWindow.Title"));

            this.userNameLabel.Content = Localizer.Translate("LoginWindow.User");
            this.passwordLabel.Content = Localizer.Translate("LoginWindow.Password");

            this.cancelButton.Content = Localizer.Translate("Cancel");
            this.okButton.Content = Localizer.Translate("OK");
        }

        /// <summary>
        /// Any key release in the wired fields enables OK; this handler never disables it.
        /// </summary>
        private void TextBoxKeyUp(object sender, KeyEventArgs e)
        {
            this.okButton.IsEnabled = true;
        }        

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.userName = this.userNameBox.Text;
            // The PasswordBox content is copied into a plain string, which stays readable through
            // Password after the window closes.
            this.password = this.passwordBox.Password;
            
            // Setting DialogResult closes a window shown with ShowDialog, and ShowDialog returns
            // this value.
            this.DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Both values are reset to null, replacing anything the caller assigned before showing
            // the window.
            this.userName = null;
            this.password = null;
            
            this.DialogResult = false;
        }

        #endregion
    }
}

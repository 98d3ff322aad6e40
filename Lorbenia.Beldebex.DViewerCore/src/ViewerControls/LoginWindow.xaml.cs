/*
 * A modal dialog that asks for a user name and a password, shows a message set beforehand, and
 * hands the entries back through getters. OK copies the box contents and closes with DialogResult
 * true. Cancel sets both values to null and closes with false.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace ViewerControls
{
    internal sealed partial class LoginWindow : Window
    {
        private string _message;
        private string _userName;
        private string _password;

        public LoginWindow()
        {
            InitializeComponent();            
        }

        public string GetMessage()
        {
            return _message;
        }

        public void SetMessage(string message)
        {
            this._message = message;
        }

        public string GetUserName()
        {
            return _userName;
        }

        /// <summary>
        /// Only stores the value; the text box is not filled from it, and OK_Click overwrites it
        /// with the box contents.
        /// </summary>
        public void SetUserName(string userName)
        {
            this._userName = userName;
        }

        public string GetPassword()
        {
            return _password;
        }

        public void SetPassword(string password)
        {
            this._password = password;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The message is copied only here, so SetMessage must be called before the window
            // loads for it to appear.
            MessageText.Text = _message;

            this.SetText();

            // Setting Topmost and clearing it after a 500 ms sleep pulls the window in front of
            // others; the sleep blocks the UI thread for that half second.
            Topmost = true;

            System.Threading.Thread.Sleep(500);

            Topmost = false;
        }

        private void SetText()
        {
            this.Language = XmlLanguage.GetLanguage(Localizer.GetActualLanguage());
            Title = Localizer.GetProperty("ucMain.SmartCardIdWindow.SmartCardIdTitle");
            TitleText.Text = Localizer.GetProperty("ucMain.SmartCardIdWindow.SmartCardIdTitle");
            AutomationProperties.SetName(this, Localizer.GetProperty("ucMain.SmartCardIdWindow.SmartCardIdTitle"));
            UserNameCaption.Content = Localizer.GetProperty("ucMain.SmartCardIdWindow.lblAccessPin");
            PasswordCaption.Content = Localizer.GetProperty("ucMain.SmartCardIdWindow.lblSignPin");
            OkButton.Content = Localizer.GetProperty("Generic.OK");
            CancelButton.Content = Localizer.GetProperty("Generic.Cancel");
        }

        /// <summary>
        /// Any key release routed to this handler enables OK, and nothing in this class disables it
        /// again.
        /// </summary>
        private void OK_KeyUp(object sender, KeyEventArgs e)
        {
            OkButton.IsEnabled = true;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this._userName = UserNameBox.Text;
            this._password = PasswordBox.Password;

            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Clearing both fields means that after Cancel, callers get null from the getters
            // rather than whatever was typed.
            this._userName = null;
            this._password = null;
            this.DialogResult = false;
        }
    }
}

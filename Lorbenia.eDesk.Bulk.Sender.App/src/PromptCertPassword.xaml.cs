/*
 * A modal password prompt owned by a given window. The static Prompt method shows it and returns
 * the entered password after OK, or null after Cancel or any other way of closing.
 */
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App
{
    /// <summary>
    /// Interaction logic for PromptCertPassword.xaml
    /// </summary>
    public partial class PromptCertPassword : Window
    {
        public PromptCertPassword(Window owner)
        {
            InitializeComponent();
            Owner = owner;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult records the outcome that Prompt reads after ShowDialog returns.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        public static string Prompt(Window owner)
        {
            PromptCertPassword dlg = new PromptCertPassword(owner);
            dlg.ShowDialog();
            // DialogResult is a nullable bool, so closing from the title bar leaves it null, and
            // that case returns null like Cancel.
            if (dlg.DialogResult == true)
            {
                return dlg.txtPasswordResponse.Password;
            }
            else
            {
                return null;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focuses the password box on load so the user can type at once.
            this.txtPasswordResponse.Focus();
        }
    }
}

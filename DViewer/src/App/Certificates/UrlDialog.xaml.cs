/*
 * A modal dialog for entering text. OK is enabled only while the box holds non-whitespace text.
 * Clicking OK stores the text and closes the dialog with DialogResult true, after which
 * GetEnteredText returns the stored text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace App.Certificates
{
    /// <summary>
    /// Interaction logic for TextInputDialog.xaml
    /// </summary>
    public sealed partial class TextInputDialog : Window
    {
        private string _result;

        public TextInputDialog()
        {
            this.InitializeComponent();
            this.Language = XmlLanguage.GetLanguage(Localization.GetLanguageName());
        }

        /// <summary>
        /// Returns null if OK was never clicked.
        /// </summary>
        public string GetEnteredText()
        {
            return this._result;
        }

        #region Event handlers

        void OnOKClicked(object sender, RoutedEventArgs e)
        {
            this._result = InputBox.Text;
            this.DialogResult = true;
        }

        void txtUrl_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(InputBox.Text))
            {
                OkButton.IsEnabled = false;
            }
            else
            {
                OkButton.IsEnabled = true;
            }
        }
        #endregion
    }
}

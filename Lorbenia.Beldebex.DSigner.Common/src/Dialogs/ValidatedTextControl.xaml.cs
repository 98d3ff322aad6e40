/*
 * A text box showing a value, with a button that saves the text through Tools.SaveTextFile and
 * shows an error message with the returned text if that fails. A leading "*" on the value disables
 * the button and is removed before display. Focusing the box clears the selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lorbenia.Beldebex.DSigner.Common;

namespace Dialogs
{
    /// <summary>
    /// Interaction logic for ValidatedTextControl.xaml
    /// </summary>
    internal sealed partial class ValidatedTextControl : UserControl
    {
        public ValidatedTextControl(string value)
        {
            InitializeComponent();
            Language();
            // The value must not be null. Only one leading star is removed, so "*abc" shows "abc"
            // with the button disabled.
            if (value.StartsWith("*"))
            {
                ValidateButton.IsEnabled = false;
                value = value.Substring(1);
            }
            InputTextBox.Text = value;
        }

        private void Language()
        {
            ValidateButton.Content = LanguageReader.GetString("VALIDATE");
            ValidateButton.ToolTip = LanguageReader.GetString("CHECK_VALUE_IN_CLPBRD");
            DescriptionBlock.Text = LanguageReader.GetString("INFO_PASTE_ON_SIGNATURE_VALIDATION");
        }

        private void btnReadOnly_Click(object sender, RoutedEventArgs e)
        {            
            string strMessage = string.Empty;
            if (!Tools.SaveTextFile(InputTextBox.Text, out strMessage))
            {
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString("ERROR_CHECK_VALUE_IN_CLPBRD"), strMessage, Tools.MessageType.Error);
            }
        }

        private void txtValue_GotFocus(object sender, RoutedEventArgs e)
        {
            // Places the caret at the start with nothing selected.
            InputTextBox.Select(0, 0);
        }

    }
}

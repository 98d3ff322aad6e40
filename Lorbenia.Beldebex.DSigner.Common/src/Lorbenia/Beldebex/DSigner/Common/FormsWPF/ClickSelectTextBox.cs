using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    /// <summary>
    /// A text box that selects all its text when it gets the keyboard focus, so a typed value
    /// replaces the old one (day, month, year and port fields).
    /// </summary>
    public class ClickSelectTextBox : TextBox
    {
        public ClickSelectTextBox()
        {
            AddHandler(GotKeyboardFocusEvent, new RoutedEventHandler((sender, e) => SelectAll()), true);
        }
    }
}

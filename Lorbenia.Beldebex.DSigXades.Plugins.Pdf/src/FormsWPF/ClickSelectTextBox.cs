using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    /// <summary>
    /// Page number box of the visualizers: selects its whole text when it gets the keyboard focus,
    /// so a typed number replaces the shown one.
    /// </summary>
    public class ClickSelectTextBox : TextBox
    {
        public ClickSelectTextBox()
        {
            AddHandler(GotKeyboardFocusEvent, new RoutedEventHandler((s, e) => SelectAll()), true);
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lorbenia.Beldebex.DViewerCore.WPF.Theme
{
  /// <summary>
  /// A text box that selects all its text when it gains keyboard focus or is double-clicked.
  /// </summary>
  public class ClickSelectTextBox : TextBox
  {
    public ClickSelectTextBox()
    {
      // This event will fire whenever the TextBox is clicked, or otherwise
      // focused.
      AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(TextBox_MouseDown), true);
      AddHandler(GotKeyboardFocusEvent, new RoutedEventHandler(TextBox_SelectAll), true);
      AddHandler(
        MouseDoubleClickEvent, new RoutedEventHandler(TextBox_SelectAll), true);
    }

    private static void TextBox_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // Find the TextBox
      DependencyObject parent = e.OriginalSource as UIElement;
      // The click may land on an inner part of the template, so the search walks up the visual
      // tree to the owning TextBox.
      while (parent != null && !(parent is TextBox))
        parent = VisualTreeHelper.GetParent(parent);

      if (parent != null)
      {
        var textBox = (TextBox)parent;
        if (!textBox.IsKeyboardFocusWithin)
        {
          // If the text box is not yet focused, give it the focus and
          // stop further processing of this click event.
          textBox.Focus();
          // Handling the first click stops the caret from being placed, which would clear the
          // selection that focusing just made.
          e.Handled = true;
        }
      }
    }

    private static void TextBox_SelectAll(object sender, RoutedEventArgs e)
    {
      // Acts only when the event came from the TextBox itself, not from a child element.
      var textBox = e.OriginalSource as TextBox;
      if (textBox != null)
      {
        textBox.SelectAll();
      }
    }
  }
}

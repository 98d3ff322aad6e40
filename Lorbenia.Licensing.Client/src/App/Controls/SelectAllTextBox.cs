/*
 * A WPF text box that selects all of its text when it gets keyboard focus or is double-clicked,
 * and turns the first left click on an unfocused box into a focus change. All three handlers are
 * added with handledEventsToo set to true, so they still run when the base TextBox or its template
 * parts have already marked the event handled.
 */
namespace App.Controls {
    internal sealed class SelectAllTextBox : System.Windows.Controls.TextBox {
        public SelectAllTextBox() {
            this.AddHandler(System.Windows.UIElement.PreviewMouseLeftButtonDownEvent, new System.Windows.Input.MouseButtonEventHandler(OnPreviewMouseLeftButtonDown), true);
            this.AddHandler(System.Windows.UIElement.GotKeyboardFocusEvent, new System.Windows.RoutedEventHandler(OnSelectAll), true);
            this.AddHandler(System.Windows.Controls.Control.MouseDoubleClickEvent, new System.Windows.RoutedEventHandler(OnSelectAll), true);
        }
        private static void OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // OriginalSource is usually an inner part of the box's template, so the loop walks up
            // the visual tree to the owning TextBox; if the source is not a UIElement, element
            // starts as null and the click goes on unchanged.
            System.Windows.DependencyObject element = e.OriginalSource as System.Windows.UIElement;
            while (element != null && !(element is System.Windows.Controls.TextBox)) {
                element = System.Windows.Media.VisualTreeHelper.GetParent(element);
            }
            if (element != null) {
                System.Windows.Controls.TextBox textBox = (System.Windows.Controls.TextBox)element;
                if (!textBox.IsKeyboardFocusWithin) {
                    textBox.Focus();
                    // Marking the click handled stops the default handling from placing the caret,
                    // which would undo the select-all done when focus arrives; once the box has
                    // focus, later clicks behave normally.
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Shared by focus and double-click; a non-TextBox OriginalSource is ignored.
        /// </summary>
        private static void OnSelectAll(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.TextBox textBox = e.OriginalSource as System.Windows.Controls.TextBox;
            if (textBox != null) {
                textBox.SelectAll();
            }
        }
    }
}

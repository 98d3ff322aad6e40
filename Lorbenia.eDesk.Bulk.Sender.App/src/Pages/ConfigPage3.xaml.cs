/*
 * Code-behind for a configuration page that sends keyboard focus back to a textbox whenever that
 * textbox raises a validation error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.App.Pages
{
    /// <summary>
    /// Interaction logic for ConfigPage3.xaml
    /// </summary>
    public partial class ConfigPage3 : UserControl
    {
        public ConfigPage3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Focus is queued on the dispatcher at Background priority, so it runs after the current
        /// event handling finishes rather than in the middle of it.
        /// </summary>
        private void Txtlogfolder_Error(object sender, ValidationErrorEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            textBox.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
               (Action)(() => Keyboard.Focus(textBox)));
        }
    }
}

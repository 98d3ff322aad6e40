/*
 * A loading window whose only logic is localization: it sets the WPF language from the current
 * IETF tag and uses the LOADING string for its message, title and automation text.
 */
using System.Text;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Automation;
using Lorbenia.Beldebex.DSigner.Common;

namespace Dialogs
{
    /// <summary>
    /// Interaction logic for LoadingWindow.xaml
    /// </summary>
    internal sealed partial class LoadingWindow : Window
    {
        public LoadingWindow()
        {
            InitializeComponent();
            CustomInitializeComponent();
        }

        private void CustomInitializeComponent()
        {
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(LanguageReader.GetCurrentIetfLanguageTag());
            MessageLabel.Content = LanguageReader.GetString("LOADING");
            this.Title = LanguageReader.GetString("LOADING");
            AutomationProperties.SetName(this, LanguageReader.GetString("LOADING"));
            AutomationProperties.SetHelpText(this, LanguageReader.GetString("LOADING"));
        }
    }
}

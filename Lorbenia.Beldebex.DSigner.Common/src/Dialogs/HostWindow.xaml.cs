/*
 * Hosts a caller-supplied UserControl in a window. The constructor loads the XAML, sets the
 * control as the window content, and then applies the current UI language and a localized title.
 */
namespace Dialogs
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Lorbenia.Beldebex.DSigner.Common;

    /// <summary>
    /// Interakční logika pro HostWindow.xaml.
    /// </summary>
    internal sealed partial class HostWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="userControl">UserControl.</param>
        public HostWindow(UserControl userControl)
        {
            this.InitializeComponent();
            this.SetContent(userControl);

            this.ApplyLanguage();
        }

        private void ApplyLanguage()
        {
            // Setting the window Language to the current IETF tag makes culture-dependent
            // formatting inside the hosted control follow that language.
            this.Language = XmlLanguage.GetLanguage(LanguageReader.GetCurrentIetfLanguageTag());

            // The title always comes from the "PolicyViewTitle" key, whatever control is hosted.
            this.Title = LanguageReader.GetString("PolicyViewTitle");
        }

        /// <summary>
        /// Nastavení UserControl.
        /// </summary>
        /// <param name="userControl">UserControl.</param>
        public void SetContent(UserControl userControl)
        {
            this.Content = userControl;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}

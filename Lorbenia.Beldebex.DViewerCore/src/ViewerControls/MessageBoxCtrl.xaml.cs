/*
 * Builds a modal message dialog whose icon and default title come from the message type, with
 * optional message text, collapsible details, custom button captions and a prefilled input box.
 * The constructor localizes captions first, so any non-blank argument applied afterwards replaces
 * the localized default. A blank message or blank details collapse that element and drop its row's
 * minimum height so the layout closes up. One shared flag drives the details toggle, and the OK
 * handler sets a true dialog result.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for MessageBoxCtrl.xaml.
    /// </summary>
    internal sealed partial class MessageWindow2 : Window
    {
        /// <summary>
        /// True means the details are expanded, so the next toggle collapses them. The constructor
        /// sets it true before the first toggle so the dialog opens collapsed.
        /// </summary>
        private bool _isMaximized;
        public MessageWindow2(MessageType type, string Message,
            string details, string Title = null, string B1 = null, string B2 = null, string Webcheck = null)
        {
            InitializeComponent();

            LocalizeUI();

            // A type outside these three cases leaves the icon empty and the title unset unless
            // Title is given.
            switch (type)
            {
                case MessageType.Info:
                    IconImage.Source = this.FindResource("info.sign.v2") as ImageSource;
                    this.Title = Localizer.GetString("infoCaption");
                    break;
                case MessageType.Warning:
                    IconImage.Source = this.FindResource("warning.v2") as ImageSource;
                    this.Title = Localizer.GetString("warningCaption");
                    break;
                case MessageType.Error:
                    IconImage.Source = this.FindResource("erorraz.v2") as ImageSource;
                    this.Title = Localizer.GetString("errorCaption");
                    break;

            }
            if (!string.IsNullOrWhiteSpace(Title))
            {
                this.Title = Title;
            }
            if (!string.IsNullOrWhiteSpace(Message))
            {
                this.MessageText.Text = Message;
                this.MessageText.Visibility = Visibility.Visible;
            }
            else
            {
                this.MessageText.Visibility = Visibility.Collapsed;
                this.HeaderRow.MinHeight = 0;
            }
            if (!string.IsNullOrWhiteSpace(details))
            {
                this.DetailText.Text = details;
                this.DetailText.Visibility = Visibility.Visible;

            }
            else
            {
                this.DetailText.Visibility = Visibility.Collapsed;
                this.DetailRow.MinHeight = 0;
            }

            // The spacer row above the message is 8 units tall only when there is a message,
            // otherwise 0.
            if (string.IsNullOrWhiteSpace(Message))
                MessageRow.Height = new GridLength(0);
            else
                MessageRow.Height = new GridLength(8);

            // This overwrites the localized button captions set in LocalizeUI. A null B1 or B2
            // keeps that button's localized caption.
            if (B1 != null)
                this.OkButton.Content = B1;
            if (B2 != null)
                this.CancelButton.Content = B2;
            // A blank Webcheck hides the input panel entirely; otherwise its text prefills the
            // box.
            if (string.IsNullOrWhiteSpace(Webcheck))
            {
                this.InputPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.InputBox.Text = Webcheck;
            }
            _isMaximized = true;
            TglDetails();
        }

        private void LocalizeUI()
        {
             this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(Localizer.GetLang());
            
            OkButton.Content = Localizer.GetString("btnOK");
            CancelButton.Content = Localizer.GetString("btnCancel");
            this.ToggleText.Text = Localizer.GetString("moreInfo");
            this.ToggleText.ToolTip = Localizer.GetString("moreInfoExtTooltip");
        }

        /// <summary>
        /// Sets DialogResult to true, which closes the window when it was opened with ShowDialog.
        /// </summary>
        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void tglDetails_Click(object sender, RoutedEventArgs e)
        {
            TglDetails();
        }

        /// <summary>
        /// Each call flips the state. From expanded it collapses the panel, sets the arrow to 0°
        /// and shows "moreInfo". From collapsed it shows the panel, rotates the arrow 180° around
        /// (6, 3.5) and shows "lessInfo".
        /// </summary>
        private void TglDetails()
        {
            if (_isMaximized)
            {
                this.ArrowImage.RenderTransform = new RotateTransform(0, 6, 3.5);
                this.DetailsPanel.Visibility = Visibility.Collapsed;
                this.ToggleText.Text = Localizer.GetString("moreInfo");
            }
            else
            {
                this.ArrowImage.RenderTransform = new RotateTransform(180, 6, 3.5);
                this.DetailsPanel.Visibility = Visibility.Visible;
                this.ToggleText.Text = Localizer.GetString("lessInfo");
            }
            _isMaximized = !_isMaximized;
        }
    }
}

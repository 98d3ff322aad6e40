/*
 * A message box with an icon chosen by message type, a primary text, a secondary text and an
 * optional copyable details area behind a more/less toggle. Callers set the three texts before
 * showing the window, because the Loaded handler reads them once to hide empty parts and later
 * setter calls do not refresh the view. _showMoreInfo starts true, and Loaded calls ToggleMoreInfo
 * once, so the dialog opens collapsed. Copying to the clipboard happens at most once per
 * activation, guarded by _clipboardEnabled, which Window_Activated clears.
 */
using Lorbenia.Beldebex.DSigner.Common;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Dialogs
{
    /// <summary>
    /// Interaction logic for MessageDialog.xaml
    /// </summary>
    internal sealed partial class MessageDialog : Window
    {
        private string _userMessage;
        private string _details;
        private string _copyDetails;
        private bool _showMoreInfo;
        private bool _clipboardEnabled;
        public MessageDialog(Tools.MessageType messageType)
        {
            InitializeComponent();            
            CustomInitializeComponent();

            // Info keeps the NOTIFICATION title set in CustomInitializeComponent, while Warning
            // and Error replace it. Any other type shows no icon.
            switch (messageType)
            {
                case Tools.MessageType.Info:
                    IconImage.Source = this.FindResource("imgMsgInfo") as ImageSource;
                    break;
                case Tools.MessageType.Warning:
                    IconImage.Source = this.FindResource("imgMsgWarning") as ImageSource;
                    this.Title = LanguageReader.GetString("WARNINGS");
                    break;
                case Tools.MessageType.Error:
                    IconImage.Source = this.FindResource("imgMsgError") as ImageSource;
                    this.Title = LanguageReader.GetString("ERROR");
                    break;
                default:
                    break;
            }
            // Set true so that the first ToggleMoreInfo call from Loaded collapses the expanded
            // area.
            _showMoreInfo = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Without detail text the details grid and copy button are hidden, and the close
            // button takes the accept style.
            if (String.IsNullOrWhiteSpace(_copyDetails))
            {
                DetailsGrid.Visibility = Visibility.Collapsed;
                CopyButton.Visibility = Visibility.Collapsed;
                CloseButton.Style = this.FindResource("buttonAcceptStyle") as Style;      
            }
            else
            {
                DetailsTextBox.Text = _copyDetails;
                CopyButton.Visibility = Visibility.Visible;
            }

            if (!String.IsNullOrWhiteSpace(_userMessage))
            {
                PrimaryTextBlock.Text = _userMessage;
                PrimaryTextBlock.Visibility = Visibility.Visible;
            }
            else
            {
                PrimaryTextBlock.Visibility = Visibility.Collapsed;
                PrimaryRow.MinHeight = 0.0;
            }

            if (!String.IsNullOrWhiteSpace(_details))
            {
                SecondaryTextBlock.Text = _details;
                SecondaryTextBlock.Visibility = Visibility.Visible;
            }
            else
            {
                SecondaryTextBlock.Visibility = Visibility.Collapsed;
                SecondaryRow.MinHeight = 0.0;
            }       
            // The separator gets 8 units of height only when a primary text is shown.
            if (String.IsNullOrWhiteSpace(_userMessage))
            {
                SeparatorRow.Height = new GridLength((double)0);                
            }
            else
            {
                SeparatorRow.Height = new GridLength((double)8);
            }       
            ToggleMoreInfo();
        }

        
        private void btnMoreInfoClick(object sender, RoutedEventArgs e)
        {
            ToggleMoreInfo();
        }

        /// <summary>
        /// The flag means "the next toggle collapses". Expanding rotates the arrow 180 degrees
        /// about the point (6, 3.5), and collapsing returns it to 0. UpdateLayout forces a layout
        /// pass right away.
        /// </summary>
        private void ToggleMoreInfo()
        {
            if (_showMoreInfo)
            {
                ToggleArrow.RenderTransform = new RotateTransform(0, 6, 3.5);
                ExpandedGrid.Visibility = Visibility.Collapsed;
                ToggleTextBlock.Text = LanguageReader.GetString("MORE_INFORMATION");
                DetailsLink.SetValue(AutomationProperties.HelpTextProperty, LanguageReader.GetString("MORE_INFORMATION"));
            }
            else
            {
                ToggleArrow.RenderTransform = new RotateTransform(180, 6, 3.5);
                ExpandedGrid.Visibility = Visibility.Visible;
                ToggleTextBlock.Text = LanguageReader.GetString("LESS_INFORMATION");
                DetailsLink.SetValue(AutomationProperties.HelpTextProperty, LanguageReader.GetString("LESS_INFORMATION"));
            }
            _showMoreInfo = !_showMoreInfo;
            this.UpdateLayout();
        }

     

        private void CustomInitializeComponent()
        {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(LanguageReader.GetCurrentIetfLanguageTag());

            CloseButton.Content = LanguageReader.GetString("ACCEPT");
            CloseButton.ToolTip = LanguageReader.GetString("CLOSE");

            ToggleTextBlock.Text = LanguageReader.GetString("MORE_INFORMATION");
            ToggleTextBlock.ToolTip = LanguageReader.GetString("SEE_MORE");

            DetailsLink.SetValue(AutomationProperties.HelpTextProperty, LanguageReader.GetString("MORE_INFORMATION"));

            CopyButton.Content = LanguageReader.GetString("COPY_TO_CLIPBOARD");        

            this.Title = LanguageReader.GetString("NOTIFICATION");
        }

        public string GetPrimaryText()
        {
            return _userMessage;
        }

        /// <summary>
        /// Takes effect only if called before the window loads.
        /// </summary>
        public void SetPrimaryText(string value)
        {
            _userMessage = value;
        }

        public string GetSecondaryText()
        {
            return _details;
        }

        public void SetSecondaryText(string value)
        {
            _details = value;
        }

        public string GetDetailText()
        {
            return _copyDetails;
        }

        public void SetDetailText(string value)
        {
            _copyDetails = value;
        }

        private void btnCopyDetails_Click(object sender, RoutedEventArgs e)
        {                        
            try
            {
                // After one successful copy, further clicks do nothing until the window is
                // activated again. If Clipboard.SetText throws, the flag stays false so the next
                // click retries. The copied text is the primary message and the details; the
                // secondary text is left out.
                if (_clipboardEnabled) return;
                Clipboard.SetText(_userMessage + Environment.NewLine + _copyDetails);
                _clipboardEnabled = true;
            }
            catch
            {
                _clipboardEnabled = false;
            }            
        }

        private void Window_Activated(object sender, System.EventArgs e)
        {
            _clipboardEnabled = false;
        }
    }
}

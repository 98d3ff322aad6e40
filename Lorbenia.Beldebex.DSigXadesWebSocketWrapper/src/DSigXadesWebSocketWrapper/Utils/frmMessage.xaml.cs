/*
 * A message window that shows an icon and title chosen by message type, a description, and an
 * optional collapsible detail panel. Callers set MessageDescription and MessageDetail after
 * construction. Those values are copied into the controls only when frmInfo_Load runs, so values
 * set afterwards are not shown. Each call to setDetailVisibility flips the detail panel and the
 * visibleDetail flag together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Utils
{
    /// <summary>
    /// Interaction logic for frmMessage.xaml
    /// </summary>
    public partial class frmMessage : Window
    {
        public enum MessageType { Info, Warning, Error }

        private string messageDescription;
        private string messageDetail;
        private bool visibleDetail;

        public frmMessage(MessageType mt)
        {
            InitializeComponent();

            switch (mt)
            {
                case (MessageType.Info):
                    pbMessage.Source = this.FindResource("InfoIcon") as ImageSource;
                    Title = "Informácia";
                    break;
                case (MessageType.Warning):
                    pbMessage.Source = this.FindResource("WarningIcon") as ImageSource;
                    Title = "Upozornenie";
                    break;
                case (MessageType.Error):
                    pbMessage.Source = this.FindResource("ErrorIcon") as ImageSource;
                    Title = "Chyba";
                    break;

            }

            // Starts true so that the toggle in frmInfo_Load collapses the detail panel; the
            // window therefore opens with the detail hidden.
            this.visibleDetail = true;
        }

        private void frmInfo_Load(object sender, RoutedEventArgs e)
        {
            // A null or empty detail hides the detail button entirely; the panel is still
            // collapsed by the toggle below.
            if (this.messageDetail == null || this.messageDetail == "") this.gBtnDetail.Visibility = Visibility.Collapsed;
            else this.tbMessageDetail.Text = this.messageDetail;
            this.lblMessage.Text = this.messageDescription;
            this.setDetailVisibility();
        }

        private void btnDetail_Click(object sender, RoutedEventArgs e)
        {
            this.setDetailVisibility();
        }

        #region helpers

        private void setDetailVisibility()
        {
            if (this.visibleDetail)
            {
                // Rotates the arrow image 180 degrees about the point (6, 3.5) to mark the
                // collapsed state; 0 degrees marks the expanded one.
                this.imgArrow.RenderTransform = new RotateTransform(180, 6, 3.5);
                this.gMessageDetail.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.imgArrow.RenderTransform = new RotateTransform(0, 6, 3.5);
                this.gMessageDetail.Visibility = Visibility.Visible;
            }
            this.visibleDetail = !this.visibleDetail;
        }
        #endregion

        #region properties

        public string MessageDescription
        {
            get { return this.messageDescription; }
            set { this.messageDescription = value; }
        }
        public string MessageDetail
        {
            get { return this.messageDetail; }
            set { this.messageDetail = value; }
        }
        #endregion
    }
}

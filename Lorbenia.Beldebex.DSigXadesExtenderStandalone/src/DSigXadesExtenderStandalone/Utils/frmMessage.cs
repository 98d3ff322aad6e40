/*
 * Shows a message dialog whose title follows the MessageType. Its lower detail panel collapses or
 * expands by changing the client height. Callers must set MessageDescription and MessageDetail
 * before the form loads, because Load copies them into the controls only once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils
{
    internal partial class frmMessage : Form
    {
        public enum MessageType { Info, Warning, Error};

        string messageDescription;
        public string MessageDescription
        {
            get { return messageDescription; }
            set { messageDescription = value; }
        }

        string messageDetail;
        public string MessageDetail
        {
            get { return messageDetail; }
            set { messageDetail = value; }
        }

        /// <summary>
        /// Holds the state that setDetailVisibility will apply next, not the current one. Starting
        /// at true makes the first call, in Load, collapse the panel.
        /// </summary>
        bool visibleDeatil;

        public frmMessage(MessageType mt)
        {
            InitializeComponent();
            switch (mt)
            {
                case MessageType.Info:
                    this.Text = "Informácia";
                    break;
                case MessageType.Warning:
                    this.Text = "Upozornenie"; break;
                case MessageType.Error:
                    this.Text = "Chyba"; break;
            }
            visibleDeatil = true;
        }

        private void frmMessage_Load(object sender, EventArgs e)
        {
            // With no detail text the toggle button is hidden, so the dialog stays collapsed.
            if ((messageDetail == null) || (messageDetail == ""))
            {
                btnDetail.Visible = false;
            }
            else
            {
                tbMessageDetail.Text = messageDetail;
            }
            lblMessage.Text = messageDescription;
            setDetailVisibility();
        }

        private void btnDetail_Click(object sender, EventArgs e)
        {
            setDetailVisibility();
        }

        /// <summary>
        /// Example: starting from true, Load sets the height to 98 and flips the flag to false. The
        /// first click then sets 293 (248 + 45) and flips it back to true.
        /// </summary>
        private void setDetailVisibility()
        {
            if (visibleDeatil)
            {
                this.btnDetail.Text = "Detail >>";
                this.ClientSize = new Size(this.ClientSize.Width, 98);
            }
            else
            {
                this.btnDetail.Text = "<< Detail";
                this.ClientSize = new Size(this.ClientSize.Width, 248 + 45);
            }
            visibleDeatil = !visibleDeatil;
        }

        private void frmMessage_Shown(object sender, EventArgs e)
        {
            // Briefly raising TopMost pulls the dialog in front. Clearing it afterwards stops the
            // dialog staying above other windows.
            TopMost = true;
            this.Focus();
            this.BringToFront();
            TopMost = false;
        }
    }
}

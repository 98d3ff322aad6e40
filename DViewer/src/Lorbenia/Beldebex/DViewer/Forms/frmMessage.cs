/*
 * Shows a message window with an icon and title chosen from a MessageType, a short description and
 * an optional detail text that can be expanded or collapsed. Callers construct it, set
 * MessageDescription and MessageDetail, then show it. Load copies those values into the controls,
 * so changing them after Load has run does not change the window. A single flag drives
 * setDetailVisibility, which switches the window height between a collapsed and an expanded size.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Lorbenia.Beldebex.DViewer.Utils;

namespace Lorbenia.Beldebex.DViewer.Forms
{
    public partial class frmMessage : Form
    {
        string messageDescription = null;
        string messageDetail = null;

        /// <summary>
        /// True means the next setDetailVisibility call collapses the detail area. The constructor
        /// sets it to true so the call from Load starts the window collapsed, and each click flips
        /// it.
        /// </summary>
        bool visibleDeatil = false;

        public frmMessage(MessageType mt)
        {
            InitializeComponent();

            setText();
            // Any other value leaves the picture empty and keeps the title set in the designer.
            switch (mt)
            {
                case MessageType.Info:
                    pbMessage.Image = Properties.Resources.info32x32;
                    this.Text = LanguageReader.GetString("Forms.frmMessage.Code.Info");
                    break;
                case MessageType.Warning:
                    pbMessage.Image = Properties.Resources.warning32x32;
                    this.Text = LanguageReader.GetString("Forms.frmMessage.Code.Warning");
                    break;
                case MessageType.Error:
                    pbMessage.Image = Properties.Resources.error32x32;
                    this.Text = LanguageReader.GetString("Forms.frmMessage.Code.Error");
                    break;
                default:
                    break;
            }

            visibleDeatil = true;
        }

        private void frmMessage_Load(object sender, EventArgs e)
        {
            
            // With no detail text the button is hidden, and the collapse done by
            // setDetailVisibility below leaves only the description and the close button visible.
            if ((messageDetail == null) || (messageDetail == ""))
            {
                btnDetail.Visible = false;
            }
            else
            {
                tbMessageDetail.Text = messageDetail;
            }

            lblMessage.Text = messageDescription;

            // This also replaces the button caption set in setText with the arrowed form.
            setDetailVisibility();

        }

        private void btnDetail_Click(object sender, EventArgs e)
        {
            setDetailVisibility();
        }

        private void setDetailVisibility()
        {
            if (visibleDeatil)
            {
                btnDetail.Text = LanguageReader.GetString("Forms.frmMessage.Code.Detail") + " >>";
                // Height 98 cuts the window off just below the buttons, which end at y 90, and
                // hides the detail group box that starts at y 96.
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, 98);
            }
            else
            {
                btnDetail.Text = "<< " + LanguageReader.GetString("Forms.frmMessage.Code.Detail");
                // Height 293 shows the whole group box, which reaches y 278.
                ClientSize = new System.Drawing.Size(ClientSize.Width, 293);
            }

            visibleDeatil = !visibleDeatil;
        }

        public string MessageDescription
        {
            get { return messageDescription; }
            set { messageDescription = value; }
        }

        public string MessageDetail
        {
            get { return messageDetail; }
            set { messageDetail = value; }
        }

        private void frmMessage_Shown(object sender, EventArgs e)
        {
            // Toggling TopMost pulls the window in front of other windows and then lets it behave
            // as a normal window again.
            TopMost = true;
            this.Focus();
            this.BringToFront();
            TopMost = false;
        }

        private void setText()
        {
            btnDetail.Text = LanguageReader.GetString("Forms.frmMessage.btnDetail.Text");
            ttMessage.SetToolTip(btnDetail, LanguageReader.GetString("Forms.frmMessage.btnDetail.ToolTip"));

            btnClose.Text = LanguageReader.GetString("Forms.frmMessage.btnClose.Text");
            ttMessage.SetToolTip(btnClose, LanguageReader.GetString("Forms.frmMessage.btnClose.ToolTip"));

            gbMessage.Text = LanguageReader.GetString("Forms.frmMessage.gbMessage.Text");

        }
    }
}

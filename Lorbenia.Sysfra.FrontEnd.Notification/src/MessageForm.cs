/*
 * Shows a dialog with an icon, a short message and an optional detail text box that can be shown
 * or hidden. The type-based constructor picks the icon and caption. Callers set MessageDescription
 * and MessageDetail before the form loads, because the Load handler copies them into the controls
 * once. Each call to setDetailVisibility applies the current visibleDeatil state and then inverts
 * it, so the detail button switches the form between a short and a tall height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorbenia.Sysfra.FrontEnd.Notification.Properties;

namespace Lorbenia.Sysfra.FrontEnd.Notification
{
    public class MessageForm : Form
    {
        private string messageDescription;
        private string messageDetail;
        /// <summary>
        /// True means the next setDetailVisibility call collapses the form. The parameterless
        /// constructor leaves it false, so that form opens expanded.
        /// </summary>
        private bool visibleDeatil;

        private IContainer components;
        private PictureBox pbMessage;
        private TextBox tbMessageDetail;
        private Button btnClose;
        private Button btnDetail;
        private GroupBox gbMessage;
        private Label lblMessage;
        private ToolTip ttMessage;

        public MessageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null or empty Title falls back to a caption chosen by message type. Any other type
        /// keeps the designer's Info icon and caption.
        /// </summary>
        public MessageForm(Tools.MessageType mt, string Title = null)
        {
            InitializeComponent();

            switch (mt)
            {
                case Tools.MessageType.Info:
                    pbMessage.Image = Resources.Icon_Info;
                    if (!string.IsNullOrEmpty(Title))
                    {
                        Text = Title;
                    }
                    else
                    {
                        Text = "Informácia";
                    }
                    break;
                case Tools.MessageType.Warning:
                    pbMessage.Image = Resources.Icon_Warning;
                    if (!string.IsNullOrEmpty(Title)) {
                        Text = Title;
                    } else {
                        Text = "Upozornenie";
                    }
                    break;
                case Tools.MessageType.Error:
                    pbMessage.Image = Resources.Icon_Error;
                    if (!string.IsNullOrEmpty(Title)) {
                        Text = Title;
                    } else {
                        Text = "Chyba";
                    }
                    break;
            }

            // Makes the first call, from Load, collapse the detail area.
            visibleDeatil = true;
        }

        private void frmInfo_Load(object sender, EventArgs e)
        {
            if (messageDetail == null || messageDetail == "")
            {
                btnDetail.Visible = false;

                // With the detail button hidden, the close button moves 58 pixels left, from X 229
                // to 171.
                btnClose.Location = new Point(btnClose.Location.X - 58, btnClose.Location.Y);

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


        private void setDetailVisibility()
        {
            if (visibleDeatil)
            {
                btnDetail.Image = Resources.Button_Detail;
                // A height of 108 still shows the buttons, which end at 53 + 47 = 100, but cuts
                // off the group box that starts at 122.
                ClientSize = new Size(ClientSize.Width, 108);
            }
            else
            {
                btnDetail.Image = Resources.Button_Skryt_Detail;
                // A height of 303 shows the whole group box, which ends at 122 + 173 = 295.
                ClientSize = new Size(ClientSize.Width, 303);
                
            }
            visibleDeatil = !visibleDeatil;
        }

        /// <summary>
        /// Read only in Load, so later changes have no effect on a form that is already shown.
        /// </summary>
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            tbMessageDetail = new TextBox();
            gbMessage = new GroupBox();
            lblMessage = new Label();
            ttMessage = new ToolTip(components);
            btnClose = new Button();
            btnDetail = new Button();
            pbMessage = new PictureBox();
            gbMessage.SuspendLayout();
            ((ISupportInitialize)pbMessage).BeginInit();
            SuspendLayout();

            tbMessageDetail.Dock = DockStyle.Fill;
            tbMessageDetail.Location = new Point(3, 16);
            tbMessageDetail.MaxLength = 0;
            tbMessageDetail.Multiline = true;
            tbMessageDetail.Name = "tbMessageDetail";
            tbMessageDetail.ScrollBars = ScrollBars.Vertical;
            tbMessageDetail.Size = new Size(420, 154);
            tbMessageDetail.TabIndex = 2;

            gbMessage.Controls.Add(tbMessageDetail);
            gbMessage.Location = new Point(12, 122);
            gbMessage.Name = "gbMessage";
            gbMessage.Size = new Size(426, 173);
            gbMessage.TabIndex = 5;
            gbMessage.TabStop = false;
            gbMessage.Text = "Detail";

            lblMessage.Location = new Point(60, 5);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(318, 45);
            lblMessage.TabIndex = 7;
            lblMessage.TextAlign = ContentAlignment.MiddleCenter;

            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.FlatAppearance.BorderColor = SystemColors.Control;
            btnClose.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            btnClose.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Image = Resources.Button_Zavriet;
            btnClose.Location = new Point(229, 53);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(104, 47);
            btnClose.TabIndex = 3;
            ttMessage.SetToolTip(btnClose, "Zavrieť okno.");
            btnClose.UseVisualStyleBackColor = true;

            btnDetail.FlatAppearance.BorderColor = SystemColors.Control;
            btnDetail.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            btnDetail.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            btnDetail.FlatStyle = FlatStyle.Flat;
            btnDetail.Image = Resources.Button_Skryt_Detail;
            btnDetail.Location = new Point(97, 53);
            btnDetail.Name = "btnDetail";
            btnDetail.Size = new Size(116, 47);
            btnDetail.TabIndex = 4;
            ttMessage.SetToolTip(btnDetail, "Zobraziť/skryť detailný popis udalosti.");
            btnDetail.UseVisualStyleBackColor = true;
            btnDetail.Click += new EventHandler(btnDetail_Click);

            pbMessage.Image = Resources.Icon_Info;
            pbMessage.Location = new Point(2, 5);
            pbMessage.Name = "pbMessage";
            pbMessage.Size = new Size(52, 45);
            pbMessage.SizeMode = PictureBoxSizeMode.CenterImage;
            pbMessage.TabIndex = 0;
            pbMessage.TabStop = false;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            CancelButton = btnClose;
            ClientSize = new Size(450, 307);
            Controls.Add(lblMessage);
            Controls.Add(gbMessage);
            Controls.Add(btnDetail);
            Controls.Add(btnClose);
            Controls.Add(pbMessage);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MessageForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = " Informácia";
            TopMost = true;
            Load += new EventHandler(frmInfo_Load);
            gbMessage.ResumeLayout(false);
            gbMessage.PerformLayout();
            ((ISupportInitialize)pbMessage).EndInit();
            ResumeLayout(false);
        }
    }
}

/*
 * Modal message dialog whose title follows the message type and which shows a short description
 * with an optional expandable detail text. Callers set MessageDescription and MessageDetail before
 * ShowDialog, since both are copied into the controls only on Load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DSigXadesStandalone.Utils
{
	internal class frmMessage : Form
	{
		internal enum MessageType
		{
			Info,
			Warning,
			Error
		}
		private string messageDescription;
		private string messageDetail;
		private bool visibleDeatil;
		private IContainer components;
		private System.Windows.Forms.TextBox tbMessageDetail;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnDetail;
		private System.Windows.Forms.GroupBox gbMessage;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.ToolTip ttMessage;
		public frmMessage(frmMessage.MessageType mt)
		{
			this.InitializeComponent();
			switch (mt)
			{
			case frmMessage.MessageType.Info:
				this.Text = "Informácia";
				break;
			case frmMessage.MessageType.Warning:
				this.Text = "Upozornenie";
				break;
			case frmMessage.MessageType.Error:
				this.Text = "Chyba";
				break;
			}
			// Starts true so the setDetailVisibility call on Load collapses the dialog.
			this.visibleDeatil = true;
		}
		private void frmInfo_Load(object sender, EventArgs e)
		{
			// A null or empty detail hides the Detail button, leaving the panel collapsed.
			if (this.messageDetail == null || this.messageDetail == "")
			{
				this.btnDetail.Visible = false;
			}
			else
			{
				this.tbMessageDetail.Text = this.messageDetail;
			}
			this.lblMessage.Text = this.messageDescription;
			this.setDetailVisibility();
		}
		private void btnDetail_Click(object sender, EventArgs e)
		{
			this.setDetailVisibility();
		}
		/// <summary>
		/// Toggles the detail panel by resizing the client area: true shrinks it to height 98,
		/// hiding the group box that starts at y 97, false grows it to 293 to show the text box;
		/// the flag is then flipped to name the next state.
		/// </summary>
		private void setDetailVisibility()
		{
			if (this.visibleDeatil)
			{
				this.btnDetail.Text = "Detail >>";
				this.ClientSize = new Size(this.ClientSize.Width, 98);
			}
			else
			{
				this.btnDetail.Text = "<< Detail";
				this.ClientSize = new Size(this.ClientSize.Width, 293);
			}
			this.visibleDeatil = !this.visibleDeatil;
		}
		public string MessageDescription
		{
			get
			{
				return this.messageDescription;
			}
			set
			{
				this.messageDescription = value;
			}
		}
		public string MessageDetail
		{
			get
			{
				return this.messageDetail;
			}
			set
			{
				this.messageDetail = value;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMessage));
            this.tbMessageDetail = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnDetail = new System.Windows.Forms.Button();
            this.gbMessage = new System.Windows.Forms.GroupBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.ttMessage = new System.Windows.Forms.ToolTip(this.components);
            this.gbMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbMessageDetail
            // 
            this.tbMessageDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbMessageDetail.Location = new System.Drawing.Point(3, 16);
            this.tbMessageDetail.Multiline = true;
            this.tbMessageDetail.Name = "tbMessageDetail";
            this.tbMessageDetail.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbMessageDetail.Size = new System.Drawing.Size(370, 163);
            this.tbMessageDetail.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(313, 68);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Zavrieť";
            this.ttMessage.SetToolTip(this.btnClose, "Zavrieť okno.");
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnDetail
            // 
            this.btnDetail.Location = new System.Drawing.Point(232, 68);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new System.Drawing.Size(75, 23);
            this.btnDetail.TabIndex = 4;
            this.btnDetail.Text = "Detail";
            this.ttMessage.SetToolTip(this.btnDetail, "Zobraziť/skryť detailný popis udalosti.");
            this.btnDetail.UseVisualStyleBackColor = true;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // gbMessage
            // 
            this.gbMessage.Controls.Add(this.tbMessageDetail);
            this.gbMessage.Location = new System.Drawing.Point(12, 97);
            this.gbMessage.Name = "gbMessage";
            this.gbMessage.Size = new System.Drawing.Size(376, 182);
            this.gbMessage.TabIndex = 5;
            this.gbMessage.TabStop = false;
            this.gbMessage.Text = "Detail";
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(15, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(373, 50);
            this.lblMessage.TabIndex = 7;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(400, 291);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.gbMessage);
            this.Controls.Add(this.btnDetail);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMessage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " Informácia";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmInfo_Load);
            this.gbMessage.ResumeLayout(false);
            this.gbMessage.PerformLayout();
            this.ResumeLayout(false);

		}
	}
}

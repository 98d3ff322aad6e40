namespace Lorbenia.Beldebex.DViewer.Forms
{
    partial class frmMessage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbMessage = new System.Windows.Forms.PictureBox();
            this.ttMessage = new System.Windows.Forms.ToolTip(this.components);
            this.btnDetail = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.tbMessageDetail = new System.Windows.Forms.TextBox();
            this.gbMessage = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbMessage)).BeginInit();
            this.gbMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbMessage
            // 
            this.pbMessage.Location = new System.Drawing.Point(11, 11);
            this.pbMessage.Name = "pbMessage";
            this.pbMessage.Size = new System.Drawing.Size(52, 50);
            this.pbMessage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbMessage.TabIndex = 18;
            this.pbMessage.TabStop = false;
            // 
            // btnDetail
            // 
            this.btnDetail.Location = new System.Drawing.Point(231, 67);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new System.Drawing.Size(75, 23);
            this.btnDetail.TabIndex = 15;
            this.btnDetail.Text = "Detail";
            this.ttMessage.SetToolTip(this.btnDetail, "Zobraziť/skryť detailný popis udalosti.");
            this.btnDetail.UseVisualStyleBackColor = true;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(312, 67);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 14;
            this.btnClose.Text = "Zavrieť";
            this.ttMessage.SetToolTip(this.btnClose, "Zavrieť okno.");
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(69, 11);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(318, 50);
            this.lblMessage.TabIndex = 17;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbMessageDetail
            // 
            this.tbMessageDetail.BackColor = System.Drawing.SystemColors.Window;
            this.tbMessageDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbMessageDetail.Location = new System.Drawing.Point(3, 16);
            this.tbMessageDetail.Multiline = true;
            this.tbMessageDetail.Name = "tbMessageDetail";
            this.tbMessageDetail.ReadOnly = true;
            this.tbMessageDetail.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbMessageDetail.Size = new System.Drawing.Size(370, 163);
            this.tbMessageDetail.TabIndex = 2;
            // 
            // gbMessage
            // 
            this.gbMessage.Controls.Add(this.tbMessageDetail);
            this.gbMessage.Location = new System.Drawing.Point(11, 96);
            this.gbMessage.Name = "gbMessage";
            this.gbMessage.Size = new System.Drawing.Size(376, 182);
            this.gbMessage.TabIndex = 16;
            this.gbMessage.TabStop = false;
            this.gbMessage.Text = "Detail";
            // 
            // frmMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(398, 289);
            this.Controls.Add(this.pbMessage);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.gbMessage);
            this.Controls.Add(this.btnDetail);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmMessage";
            this.Load += new System.EventHandler(this.frmMessage_Load);
            this.Shown += new System.EventHandler(this.frmMessage_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pbMessage)).EndInit();
            this.gbMessage.ResumeLayout(false);
            this.gbMessage.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox pbMessage;
        private System.Windows.Forms.ToolTip ttMessage;
        private System.Windows.Forms.Button btnDetail;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.TextBox tbMessageDetail;
        private System.Windows.Forms.GroupBox gbMessage;
    }
}

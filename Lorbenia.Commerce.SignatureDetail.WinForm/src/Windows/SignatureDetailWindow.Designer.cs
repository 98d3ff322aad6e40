namespace Lorbenia.Commerce.SignatureDetail.WinForm.Windows
{
    partial class SignatureDetailWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainerMain = new DevExpress.XtraEditors.SplitContainerControl();
            this.signatureTree = new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.SignatureTree();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.signatureDetailCtrl = new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.SignatureDetailControl();
            this.timeStampDetailCtrl = new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.TimeStampDetailControl();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.signatureTree);
            this.splitContainerMain.Panel1.Text = "Panel1";
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.tableLayoutPanel1);
            this.splitContainerMain.Panel2.Text = "Panel2";
            this.splitContainerMain.Size = new System.Drawing.Size(800, 450);
            this.splitContainerMain.SplitterPosition = 212;
            this.splitContainerMain.TabIndex = 0;
            // 
            // signatureTree
            // 
            this.signatureTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signatureTree.Location = new System.Drawing.Point(0, 0);
            this.signatureTree.Name = "signatureTree";
            this.signatureTree.Padding = new System.Windows.Forms.Padding(5);
            this.signatureTree.Size = new System.Drawing.Size(212, 450);
            this.signatureTree.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(578, 450);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.signatureDetailCtrl);
            this.panel1.Controls.Add(this.timeStampDetailCtrl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(572, 309);
            this.panel1.TabIndex = 0;
            // 
            // signatureDetailCtrl
            // 
            this.signatureDetailCtrl.AutoSize = true;
            this.signatureDetailCtrl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.signatureDetailCtrl.BackColor = System.Drawing.Color.White;
            this.signatureDetailCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signatureDetailCtrl.Location = new System.Drawing.Point(0, 0);
            this.signatureDetailCtrl.Name = "signatureDetailCtrl";
            this.signatureDetailCtrl.Size = new System.Drawing.Size(572, 309);
            this.signatureDetailCtrl.TabIndex = 1;
            this.signatureDetailCtrl.Visible = false;
            // 
            // timeStampDetailCtrl
            // 
            this.timeStampDetailCtrl.AutoSize = true;
            this.timeStampDetailCtrl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.timeStampDetailCtrl.BackColor = System.Drawing.Color.White;
            this.timeStampDetailCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timeStampDetailCtrl.Location = new System.Drawing.Point(0, 0);
            this.timeStampDetailCtrl.Name = "timeStampDetailCtrl";
            this.timeStampDetailCtrl.Size = new System.Drawing.Size(572, 309);
            this.timeStampDetailCtrl.TabIndex = 0;
            this.timeStampDetailCtrl.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Location = new System.Drawing.Point(462, 407);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 3, 20, 20);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Zavrieť ";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // SignatureDetailWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.splitContainerMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignatureDetailWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Detail Podpisu";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainerMain;
        private UserControls.SignatureTree signatureTree;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private UserControls.TimeStampDetailControl timeStampDetailCtrl;
        private UserControls.SignatureDetailControl signatureDetailCtrl;
        private System.Windows.Forms.Button btnClose;
    }
}

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    partial class ucCertificate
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDetail = new System.Windows.Forms.Button();
            this.lblSubject = new System.Windows.Forms.Label();
            this.lblSerNumHex = new System.Windows.Forms.Label();
            this.lblIssuer = new System.Windows.Forms.Label();
            this.lblValidTo = new System.Windows.Forms.Label();
            this.lblValidFrom = new System.Windows.Forms.Label();
            this.lblValidFromText = new System.Windows.Forms.Label();
            this.lblSerNumHexText = new System.Windows.Forms.Label();
            this.lblIssuerText = new System.Windows.Forms.Label();
            this.lblValidToText = new System.Windows.Forms.Label();
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblSerNumDec = new System.Windows.Forms.Label();
            this.lblSerNumDecText = new System.Windows.Forms.Label();
            this.lblSubjectText = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.separator1 = new Separator();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tblLPMain.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSave.Location = new System.Drawing.Point(381, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Uložiť";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDetail
            // 
            this.btnDetail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnDetail.Location = new System.Drawing.Point(300, 3);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new System.Drawing.Size(75, 23);
            this.btnDetail.TabIndex = 1;
            this.btnDetail.Text = "Detail";
            this.btnDetail.UseVisualStyleBackColor = true;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // lblSubject
            // 
            this.lblSubject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(46, 8);
            this.lblSubject.Margin = new System.Windows.Forms.Padding(3);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(63, 13);
            this.lblSubject.TabIndex = 2;
            this.lblSubject.Text = "Vydaný pre:";
            // 
            // lblSerNumHex
            // 
            this.lblSerNumHex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSerNumHex.AutoSize = true;
            this.lblSerNumHex.Location = new System.Drawing.Point(11, 27);
            this.lblSerNumHex.Margin = new System.Windows.Forms.Padding(3);
            this.lblSerNumHex.Name = "lblSerNumHex";
            this.lblSerNumHex.Size = new System.Drawing.Size(98, 13);
            this.lblSerNumHex.TabIndex = 3;
            this.lblSerNumHex.Text = "Sériové číslo (hex):";
            // 
            // lblIssuer
            // 
            this.lblIssuer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIssuer.AutoSize = true;
            this.lblIssuer.Location = new System.Drawing.Point(50, 65);
            this.lblIssuer.Margin = new System.Windows.Forms.Padding(3);
            this.lblIssuer.Name = "lblIssuer";
            this.lblIssuer.Size = new System.Drawing.Size(59, 13);
            this.lblIssuer.TabIndex = 4;
            this.lblIssuer.Text = "Vydavateľ:";
            // 
            // lblValidTo
            // 
            this.lblValidTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValidTo.AutoSize = true;
            this.lblValidTo.Location = new System.Drawing.Point(55, 103);
            this.lblValidTo.Margin = new System.Windows.Forms.Padding(3);
            this.lblValidTo.Name = "lblValidTo";
            this.lblValidTo.Size = new System.Drawing.Size(54, 13);
            this.lblValidTo.TabIndex = 5;
            this.lblValidTo.Text = "Platný do:";
            // 
            // lblValidFrom
            // 
            this.lblValidFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValidFrom.AutoSize = true;
            this.lblValidFrom.Location = new System.Drawing.Point(55, 84);
            this.lblValidFrom.Margin = new System.Windows.Forms.Padding(3);
            this.lblValidFrom.Name = "lblValidFrom";
            this.lblValidFrom.Size = new System.Drawing.Size(54, 13);
            this.lblValidFrom.TabIndex = 6;
            this.lblValidFrom.Text = "Platný od:";
            // 
            // lblValidFromText
            // 
            this.lblValidFromText.AutoSize = true;
            this.lblValidFromText.Location = new System.Drawing.Point(115, 84);
            this.lblValidFromText.Margin = new System.Windows.Forms.Padding(3);
            this.lblValidFromText.Name = "lblValidFromText";
            this.lblValidFromText.Size = new System.Drawing.Size(10, 13);
            this.lblValidFromText.TabIndex = 8;
            this.lblValidFromText.Text = ".";
            // 
            // lblSerNumHexText
            // 
            this.lblSerNumHexText.AutoSize = true;
            this.lblSerNumHexText.Location = new System.Drawing.Point(115, 27);
            this.lblSerNumHexText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSerNumHexText.Name = "lblSerNumHexText";
            this.lblSerNumHexText.Size = new System.Drawing.Size(10, 13);
            this.lblSerNumHexText.TabIndex = 9;
            this.lblSerNumHexText.Text = ".";
            // 
            // lblIssuerText
            // 
            this.lblIssuerText.AutoSize = true;
            this.lblIssuerText.Location = new System.Drawing.Point(115, 65);
            this.lblIssuerText.Margin = new System.Windows.Forms.Padding(3);
            this.lblIssuerText.Name = "lblIssuerText";
            this.lblIssuerText.Size = new System.Drawing.Size(10, 13);
            this.lblIssuerText.TabIndex = 10;
            this.lblIssuerText.Text = ".";
            // 
            // lblValidToText
            // 
            this.lblValidToText.AutoSize = true;
            this.lblValidToText.Location = new System.Drawing.Point(115, 103);
            this.lblValidToText.Margin = new System.Windows.Forms.Padding(3);
            this.lblValidToText.Name = "lblValidToText";
            this.lblValidToText.Size = new System.Drawing.Size(10, 13);
            this.lblValidToText.TabIndex = 11;
            this.lblValidToText.Text = ".";
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 112F));
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblSubject, 0, 0);
            this.tblLPMain.Controls.Add(this.lblSerNumHex, 0, 1);
            this.tblLPMain.Controls.Add(this.lblSerNumHexText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblValidTo, 0, 5);
            this.tblLPMain.Controls.Add(this.lblValidToText, 1, 5);
            this.tblLPMain.Controls.Add(this.lblValidFrom, 0, 4);
            this.tblLPMain.Controls.Add(this.lblValidFromText, 1, 4);
            this.tblLPMain.Controls.Add(this.lblIssuer, 0, 3);
            this.tblLPMain.Controls.Add(this.lblIssuerText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblSerNumDec, 0, 2);
            this.tblLPMain.Controls.Add(this.lblSerNumDecText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblSubjectText, 1, 0);
            this.tblLPMain.Controls.Add(this.pnlButtons, 1, 7);
            this.tblLPMain.Controls.Add(this.separator1, 0, 6);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 7;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.Size = new System.Drawing.Size(577, 238);
            this.tblLPMain.TabIndex = 12;
            // 
            // lblSerNumDec
            // 
            this.lblSerNumDec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSerNumDec.AutoSize = true;
            this.lblSerNumDec.Location = new System.Drawing.Point(10, 46);
            this.lblSerNumDec.Margin = new System.Windows.Forms.Padding(3);
            this.lblSerNumDec.Name = "lblSerNumDec";
            this.lblSerNumDec.Size = new System.Drawing.Size(99, 13);
            this.lblSerNumDec.TabIndex = 12;
            this.lblSerNumDec.Text = "Sériové číslo (dec):";
            // 
            // lblSerNumDecText
            // 
            this.lblSerNumDecText.AutoSize = true;
            this.lblSerNumDecText.Location = new System.Drawing.Point(115, 46);
            this.lblSerNumDecText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSerNumDecText.Name = "lblSerNumDecText";
            this.lblSerNumDecText.Size = new System.Drawing.Size(10, 13);
            this.lblSerNumDecText.TabIndex = 13;
            this.lblSerNumDecText.Text = ".";
            // 
            // lblSubjectText
            // 
            this.lblSubjectText.AutoSize = true;
            this.lblSubjectText.Location = new System.Drawing.Point(115, 8);
            this.lblSubjectText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSubjectText.Name = "lblSubjectText";
            this.lblSubjectText.Size = new System.Drawing.Size(10, 13);
            this.lblSubjectText.TabIndex = 14;
            this.lblSubjectText.Text = ".";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnDetail);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlButtons.Location = new System.Drawing.Point(115, 127);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(459, 108);
            this.pnlButtons.TabIndex = 15;
            // 
            // separator1
            // 
            this.separator1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tblLPMain.SetColumnSpan(this.separator1, 2);
            this.separator1.Location = new System.Drawing.Point(3, 119);
            this.separator1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(571, 2);
            this.separator1.TabIndex = 16;
            // 
            // ucCertificate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucCertificate";
            this.Size = new System.Drawing.Size(577, 238);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDetail;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Label lblSerNumHex;
        private System.Windows.Forms.Label lblIssuer;
        private System.Windows.Forms.Label lblValidTo;
        private System.Windows.Forms.Label lblValidFrom;
        private System.Windows.Forms.Label lblValidFromText;
        private System.Windows.Forms.Label lblSerNumHexText;
        private System.Windows.Forms.Label lblIssuerText;
        private System.Windows.Forms.Label lblValidToText;
        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblSerNumDec;
        private System.Windows.Forms.Label lblSerNumDecText;
        private System.Windows.Forms.Label lblSubjectText;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.ToolTip toolTip1;
        private Separator separator1;
    
    }
}

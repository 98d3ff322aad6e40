namespace Lorbenia.Beldebex.DViewerCore.UIControls.Xades {
    partial class ucCrlRef {

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblDigestMethodText = new System.Windows.Forms.Label();
            this.lblDigestValueText = new System.Windows.Forms.Label();
            this.lblIssuerDNText = new System.Windows.Forms.Label();
            this.lblDigestMethod = new System.Windows.Forms.Label();
            this.lblDigestValue = new System.Windows.Forms.Label();
            this.lblIssuerDN = new System.Windows.Forms.Label();
            this.lblIssueTime = new System.Windows.Forms.Label();
            this.lblIssueTimeText = new System.Windows.Forms.Label();
            this.lblSerialNumberText = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblHashValuesInfo = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 152F));
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblHashValuesInfo, 0, 5);
            this.tblLPMain.Controls.Add(this.lblDigestMethodText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblDigestValueText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblIssuerDNText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblDigestMethod, 0, 0);
            this.tblLPMain.Controls.Add(this.lblDigestValue, 0, 1);
            this.tblLPMain.Controls.Add(this.lblIssuerDN, 0, 2);
            this.tblLPMain.Controls.Add(this.lblIssueTime, 0, 3);
            this.tblLPMain.Controls.Add(this.lblIssueTimeText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblSerialNumberText, 1, 4);
            this.tblLPMain.Controls.Add(this.lblSerialNumber, 0, 4);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 6;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.Size = new System.Drawing.Size(409, 170);
            this.tblLPMain.TabIndex = 0;
            // 
            // lblDigestMethodText
            // 
            this.lblDigestMethodText.AutoSize = true;
            this.lblDigestMethodText.Location = new System.Drawing.Point(155, 8);
            this.lblDigestMethodText.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestMethodText.Name = "lblDigestMethodText";
            this.lblDigestMethodText.Size = new System.Drawing.Size(10, 13);
            this.lblDigestMethodText.TabIndex = 0;
            this.lblDigestMethodText.Text = ".";
            // 
            // lblDigestValueText
            // 
            this.lblDigestValueText.AutoSize = true;
            this.lblDigestValueText.Location = new System.Drawing.Point(155, 27);
            this.lblDigestValueText.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestValueText.Name = "lblDigestValueText";
            this.lblDigestValueText.Size = new System.Drawing.Size(10, 13);
            this.lblDigestValueText.TabIndex = 1;
            this.lblDigestValueText.Text = ".";
            // 
            // lblIssuerDNText
            // 
            this.lblIssuerDNText.AutoSize = true;
            this.lblIssuerDNText.Location = new System.Drawing.Point(155, 46);
            this.lblIssuerDNText.Margin = new System.Windows.Forms.Padding(3);
            this.lblIssuerDNText.Name = "lblIssuerDNText";
            this.lblIssuerDNText.Size = new System.Drawing.Size(10, 13);
            this.lblIssuerDNText.TabIndex = 2;
            this.lblIssuerDNText.Text = ".";
            // 
            // lblDigestMethod
            // 
            this.lblDigestMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDigestMethod.AutoSize = true;
            this.lblDigestMethod.Location = new System.Drawing.Point(47, 8);
            this.lblDigestMethod.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestMethod.Name = "lblDigestMethod";
            this.lblDigestMethod.Size = new System.Drawing.Size(102, 13);
            this.lblDigestMethod.TabIndex = 6;
            this.lblDigestMethod.Text = "Algoritmus odtlačku:";
            this.lblDigestMethod.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDigestValue
            // 
            this.lblDigestValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDigestValue.AutoSize = true;
            this.lblDigestValue.Location = new System.Drawing.Point(54, 27);
            this.lblDigestValue.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestValue.Name = "lblDigestValue";
            this.lblDigestValue.Size = new System.Drawing.Size(95, 13);
            this.lblDigestValue.TabIndex = 5;
            this.lblDigestValue.Text = "Hodnota odtlačku:";
            this.lblDigestValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblIssuerDN
            // 
            this.lblIssuerDN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIssuerDN.AutoSize = true;
            this.lblIssuerDN.Location = new System.Drawing.Point(90, 46);
            this.lblIssuerDN.Margin = new System.Windows.Forms.Padding(3);
            this.lblIssuerDN.Name = "lblIssuerDN";
            this.lblIssuerDN.Size = new System.Drawing.Size(59, 13);
            this.lblIssuerDN.TabIndex = 4;
            this.lblIssuerDN.Text = "Vydavateľ:";
            this.lblIssuerDN.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblIssueTime
            // 
            this.lblIssueTime.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblIssueTime.AutoSize = true;
            this.lblIssueTime.Location = new System.Drawing.Point(39, 65);
            this.lblIssueTime.Margin = new System.Windows.Forms.Padding(3);
            this.lblIssueTime.Name = "lblIssueTime";
            this.lblIssueTime.Size = new System.Drawing.Size(110, 13);
            this.lblIssueTime.TabIndex = 9;
            this.lblIssueTime.Text = "Dátum a čas vydania:";
            // 
            // lblIssueTimeText
            // 
            this.lblIssueTimeText.AutoSize = true;
            this.lblIssueTimeText.Location = new System.Drawing.Point(155, 65);
            this.lblIssueTimeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblIssueTimeText.Name = "lblIssueTimeText";
            this.lblIssueTimeText.Size = new System.Drawing.Size(0, 13);
            this.lblIssueTimeText.TabIndex = 10;
            // 
            // lblSerialNumberText
            // 
            this.lblSerialNumberText.AutoSize = true;
            this.lblSerialNumberText.Location = new System.Drawing.Point(155, 84);
            this.lblSerialNumberText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSerialNumberText.Name = "lblSerialNumberText";
            this.lblSerialNumberText.Size = new System.Drawing.Size(10, 13);
            this.lblSerialNumberText.TabIndex = 8;
            this.lblSerialNumberText.Text = ".";
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Location = new System.Drawing.Point(91, 84);
            this.lblSerialNumber.Margin = new System.Windows.Forms.Padding(3);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(58, 13);
            this.lblSerialNumber.TabIndex = 7;
            this.lblSerialNumber.Text = "Číslo CRL:";
            this.lblSerialNumber.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblHashValuesInfo
            // 
            this.tblLPMain.SetColumnSpan(this.lblHashValuesInfo, 2);
            this.lblHashValuesInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHashValuesInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblHashValuesInfo.Location = new System.Drawing.Point(3, 113);
            this.lblHashValuesInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lblHashValuesInfo.Name = "lblHashValuesInfo";
            this.lblHashValuesInfo.Size = new System.Drawing.Size(403, 54);
            this.lblHashValuesInfo.TabIndex = 11;
            this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elek" +
                "tronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť.";
            this.lblHashValuesInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ucCrlRef
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucCrlRef";
            this.Size = new System.Drawing.Size(409, 170);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblDigestMethodText;
        private System.Windows.Forms.Label lblDigestValueText;
        private System.Windows.Forms.Label lblIssuerDNText;
        private System.Windows.Forms.Label lblDigestMethod;
        private System.Windows.Forms.Label lblDigestValue;
        private System.Windows.Forms.Label lblIssuerDN;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblSerialNumberText;
        private System.Windows.Forms.Label lblIssueTime;
        private System.Windows.Forms.Label lblIssueTimeText;
        private System.Windows.Forms.Label lblHashValuesInfo;
    }
}

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Cades
{
    public partial class ucSignatureParams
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblSignatureValueText = new System.Windows.Forms.Label();
            this.lblSignatureMethodText = new System.Windows.Forms.Label();
            this.lblSignatureMethod = new System.Windows.Forms.Label();
            this.lblSignatureValue = new System.Windows.Forms.Label();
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
            this.tblLPMain.Controls.Add(this.lblHashValuesInfo, 0, 2);
            this.tblLPMain.Controls.Add(this.lblSignatureValueText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblSignatureMethodText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblSignatureMethod, 0, 0);
            this.tblLPMain.Controls.Add(this.lblSignatureValue, 0, 1);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 3;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.Size = new System.Drawing.Size(409, 170);
            this.tblLPMain.TabIndex = 0;
            // 
            // lblSignatureValueText
            // 
            this.lblSignatureValueText.AutoSize = true;
            this.lblSignatureValueText.Location = new System.Drawing.Point(155, 27);
            this.lblSignatureValueText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureValueText.Name = "lblSignatureValueText";
            this.lblSignatureValueText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureValueText.TabIndex = 8;
            this.lblSignatureValueText.Text = ".";
            // 
            // lblSignatureMethodText
            // 
            this.lblSignatureMethodText.AutoSize = true;
            this.lblSignatureMethodText.Location = new System.Drawing.Point(155, 8);
            this.lblSignatureMethodText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureMethodText.Name = "lblSignatureMethodText";
            this.lblSignatureMethodText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureMethodText.TabIndex = 1;
            this.lblSignatureMethodText.Text = ".";
            // 
            // lblSignatureMethod
            // 
            this.lblSignatureMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignatureMethod.AutoSize = true;
            this.lblSignatureMethod.Location = new System.Drawing.Point(51, 8);
            this.lblSignatureMethod.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureMethod.Name = "lblSignatureMethod";
            this.lblSignatureMethod.Size = new System.Drawing.Size(98, 13);
            this.lblSignatureMethod.TabIndex = 5;
            this.lblSignatureMethod.Text = "Algoritmus podpisu:";
            this.lblSignatureMethod.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSignatureValue
            // 
            this.lblSignatureValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignatureValue.AutoSize = true;
            this.lblSignatureValue.Location = new System.Drawing.Point(58, 27);
            this.lblSignatureValue.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureValue.Name = "lblSignatureValue";
            this.lblSignatureValue.Size = new System.Drawing.Size(91, 13);
            this.lblSignatureValue.TabIndex = 7;
            this.lblSignatureValue.Text = "Hodnota podpisu:";
            this.lblSignatureValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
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
            this.lblHashValuesInfo.TabIndex = 9;
            this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elektronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť.";
            this.lblHashValuesInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ucSignatureParams
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucSignatureParams";
            this.Size = new System.Drawing.Size(409, 170);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblSignatureMethodText;
        private System.Windows.Forms.Label lblSignatureMethod;
        private System.Windows.Forms.Label lblSignatureValue;
        private System.Windows.Forms.Label lblSignatureValueText;
        private System.Windows.Forms.Label lblHashValuesInfo;
    }
}

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Cades
{
    internal partial class ucSignerInfo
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
            this.lblSignatureType = new System.Windows.Forms.Label();
            this.lblSignatureTypeText = new System.Windows.Forms.Label();
            this.lblSignatureVersion = new System.Windows.Forms.Label();
            this.lblSignaturePolicyDigestValue = new System.Windows.Forms.Label();
            this.lblSignaturePolicyDigestMethod = new System.Windows.Forms.Label();
            this.lblSignaturePolicyIdentifier = new System.Windows.Forms.Label();
            this.lblSignatureDT = new System.Windows.Forms.Label();
            this.lblSignatureId = new System.Windows.Forms.Label();
            this.lblSignatureConfomanceLevel = new System.Windows.Forms.Label();
            this.lblSignatureVersionText = new System.Windows.Forms.Label();
            this.lblSignaturePolicyDigestValueText = new System.Windows.Forms.Label();
            this.lblSignaturePolicyDigestMethodText = new System.Windows.Forms.Label();
            this.lblSignaturePolicyIdentifierText = new System.Windows.Forms.Label();
            this.lblSignatureDTText = new System.Windows.Forms.Label();
            this.lblSignatureIdText = new System.Windows.Forms.Label();
            this.lblSignatureConfomanceLevelText = new System.Windows.Forms.Label();
            this.lblHashValuesInfo = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 133F));
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblHashValuesInfo, 0, 8);
            this.tblLPMain.Controls.Add(this.lblSignatureType, 0, 0);
            this.tblLPMain.Controls.Add(this.lblSignatureTypeText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblSignatureVersion, 0, 7);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyDigestValue, 0, 6);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyDigestMethod, 0, 5);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyIdentifier, 0, 4);
            this.tblLPMain.Controls.Add(this.lblSignatureDT, 0, 3);
            this.tblLPMain.Controls.Add(this.lblSignatureId, 0, 2);
            this.tblLPMain.Controls.Add(this.lblSignatureConfomanceLevel, 0, 1);
            this.tblLPMain.Controls.Add(this.lblSignatureVersionText, 1, 7);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyDigestValueText, 1, 6);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyDigestMethodText, 1, 5);
            this.tblLPMain.Controls.Add(this.lblSignaturePolicyIdentifierText, 1, 4);
            this.tblLPMain.Controls.Add(this.lblSignatureDTText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblSignatureIdText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblSignatureConfomanceLevelText, 1, 1);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 9;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.Size = new System.Drawing.Size(610, 308);
            this.tblLPMain.TabIndex = 0;
            // 
            // lblSignatureType
            // 
            this.lblSignatureType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignatureType.AutoSize = true;
            this.lblSignatureType.Location = new System.Drawing.Point(62, 8);
            this.lblSignatureType.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureType.Name = "lblSignatureType";
            this.lblSignatureType.Size = new System.Drawing.Size(68, 13);
            this.lblSignatureType.TabIndex = 2;
            this.lblSignatureType.Text = "Typ podpisu:";
            // 
            // lblSignatureTypeText
            // 
            this.lblSignatureTypeText.AutoSize = true;
            this.lblSignatureTypeText.Location = new System.Drawing.Point(136, 8);
            this.lblSignatureTypeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureTypeText.Name = "lblSignatureTypeText";
            this.lblSignatureTypeText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureTypeText.TabIndex = 0;
            this.lblSignatureTypeText.Text = ".";
            // 
            // lblSignatureVersion
            // 
            this.lblSignatureVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignatureVersion.AutoSize = true;
            this.lblSignatureVersion.Location = new System.Drawing.Point(51, 141);
            this.lblSignatureVersion.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureVersion.Name = "lblSignatureVersion";
            this.lblSignatureVersion.Size = new System.Drawing.Size(79, 13);
            this.lblSignatureVersion.TabIndex = 11;
            this.lblSignatureVersion.Text = "Verzia podpisu:";
            // 
            // lblSignaturePolicyDigestValue
            // 
            this.lblSignaturePolicyDigestValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignaturePolicyDigestValue.AutoSize = true;
            this.lblSignaturePolicyDigestValue.Location = new System.Drawing.Point(18, 122);
            this.lblSignaturePolicyDigestValue.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyDigestValue.Name = "lblSignaturePolicyDigestValue";
            this.lblSignaturePolicyDigestValue.Size = new System.Drawing.Size(112, 13);
            this.lblSignaturePolicyDigestValue.TabIndex = 10;
            this.lblSignaturePolicyDigestValue.Text = "Hodnota odtlačku PP:";
            // 
            // lblSignaturePolicyDigestMethod
            // 
            this.lblSignaturePolicyDigestMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignaturePolicyDigestMethod.AutoSize = true;
            this.lblSignaturePolicyDigestMethod.Location = new System.Drawing.Point(11, 103);
            this.lblSignaturePolicyDigestMethod.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyDigestMethod.Name = "lblSignaturePolicyDigestMethod";
            this.lblSignaturePolicyDigestMethod.Size = new System.Drawing.Size(119, 13);
            this.lblSignaturePolicyDigestMethod.TabIndex = 7;
            this.lblSignaturePolicyDigestMethod.Text = "Algoritmus odtlačku PP:";
            // 
            // lblSignaturePolicyIdentifier
            // 
            this.lblSignaturePolicyIdentifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignaturePolicyIdentifier.AutoSize = true;
            this.lblSignaturePolicyIdentifier.Location = new System.Drawing.Point(48, 84);
            this.lblSignaturePolicyIdentifier.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyIdentifier.Name = "lblSignaturePolicyIdentifier";
            this.lblSignaturePolicyIdentifier.Size = new System.Drawing.Size(82, 13);
            this.lblSignaturePolicyIdentifier.TabIndex = 5;
            this.lblSignaturePolicyIdentifier.Text = "Identifikátor PP:";
            // 
            // lblSignatureDT
            // 
            this.lblSignatureDT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignatureDT.AutoSize = true;
            this.lblSignatureDT.Location = new System.Drawing.Point(20, 65);
            this.lblSignatureDT.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureDT.Name = "lblSignatureDT";
            this.lblSignatureDT.Size = new System.Drawing.Size(110, 13);
            this.lblSignatureDT.TabIndex = 3;
            this.lblSignatureDT.Text = "Dátum a čas podpisu:";
            // 
            // lblSignatureId
            // 
            this.lblSignatureId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignatureId.AutoSize = true;
            this.lblSignatureId.Location = new System.Drawing.Point(69, 46);
            this.lblSignatureId.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureId.Name = "lblSignatureId";
            this.lblSignatureId.Size = new System.Drawing.Size(61, 13);
            this.lblSignatureId.TabIndex = 2;
            this.lblSignatureId.Text = "ID podpisu:";
            // 
            // lblSignatureConfomanceLevel
            // 
            this.lblSignatureConfomanceLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSignatureConfomanceLevel.AutoSize = true;
            this.lblSignatureConfomanceLevel.Location = new System.Drawing.Point(26, 27);
            this.lblSignatureConfomanceLevel.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureConfomanceLevel.Name = "lblSignatureConfomanceLevel";
            this.lblSignatureConfomanceLevel.Size = new System.Drawing.Size(104, 13);
            this.lblSignatureConfomanceLevel.TabIndex = 2;
            this.lblSignatureConfomanceLevel.Text = "Súlad s úrovňou BP:";
            // 
            // lblSignatureVersionText
            // 
            this.lblSignatureVersionText.AutoSize = true;
            this.lblSignatureVersionText.Location = new System.Drawing.Point(136, 141);
            this.lblSignatureVersionText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureVersionText.Name = "lblSignatureVersionText";
            this.lblSignatureVersionText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureVersionText.TabIndex = 12;
            this.lblSignatureVersionText.Text = ".";
            // 
            // lblSignaturePolicyDigestValueText
            // 
            this.lblSignaturePolicyDigestValueText.AutoSize = true;
            this.lblSignaturePolicyDigestValueText.Location = new System.Drawing.Point(136, 122);
            this.lblSignaturePolicyDigestValueText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyDigestValueText.Name = "lblSignaturePolicyDigestValueText";
            this.lblSignaturePolicyDigestValueText.Size = new System.Drawing.Size(10, 13);
            this.lblSignaturePolicyDigestValueText.TabIndex = 9;
            this.lblSignaturePolicyDigestValueText.Text = ".";
            // 
            // lblSignaturePolicyDigestMethodText
            // 
            this.lblSignaturePolicyDigestMethodText.AutoSize = true;
            this.lblSignaturePolicyDigestMethodText.Location = new System.Drawing.Point(136, 103);
            this.lblSignaturePolicyDigestMethodText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyDigestMethodText.Name = "lblSignaturePolicyDigestMethodText";
            this.lblSignaturePolicyDigestMethodText.Size = new System.Drawing.Size(10, 13);
            this.lblSignaturePolicyDigestMethodText.TabIndex = 6;
            this.lblSignaturePolicyDigestMethodText.Text = ".";
            // 
            // lblSignaturePolicyIdentifierText
            // 
            this.lblSignaturePolicyIdentifierText.AutoSize = true;
            this.lblSignaturePolicyIdentifierText.Location = new System.Drawing.Point(136, 84);
            this.lblSignaturePolicyIdentifierText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePolicyIdentifierText.Name = "lblSignaturePolicyIdentifierText";
            this.lblSignaturePolicyIdentifierText.Size = new System.Drawing.Size(10, 13);
            this.lblSignaturePolicyIdentifierText.TabIndex = 4;
            this.lblSignaturePolicyIdentifierText.Text = ".";
            // 
            // lblSignatureDTText
            // 
            this.lblSignatureDTText.AutoSize = true;
            this.lblSignatureDTText.Location = new System.Drawing.Point(136, 65);
            this.lblSignatureDTText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureDTText.Name = "lblSignatureDTText";
            this.lblSignatureDTText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureDTText.TabIndex = 1;
            this.lblSignatureDTText.Text = ".";
            // 
            // lblSignatureIdText
            // 
            this.lblSignatureIdText.AutoSize = true;
            this.lblSignatureIdText.Location = new System.Drawing.Point(136, 46);
            this.lblSignatureIdText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureIdText.Name = "lblSignatureIdText";
            this.lblSignatureIdText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureIdText.TabIndex = 0;
            this.lblSignatureIdText.Text = ".";
            // 
            // lblSignatureConfomanceLevelText
            // 
            this.lblSignatureConfomanceLevelText.AutoSize = true;
            this.lblSignatureConfomanceLevelText.Location = new System.Drawing.Point(136, 27);
            this.lblSignatureConfomanceLevelText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureConfomanceLevelText.Name = "lblSignatureConfomanceLevelText";
            this.lblSignatureConfomanceLevelText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureConfomanceLevelText.TabIndex = 0;
            this.lblSignatureConfomanceLevelText.Text = ".";
            // 
            // lblHashValuesInfo
            // 
            this.tblLPMain.SetColumnSpan(this.lblHashValuesInfo, 2);
            this.lblHashValuesInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHashValuesInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblHashValuesInfo.Location = new System.Drawing.Point(3, 251);
            this.lblHashValuesInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lblHashValuesInfo.Name = "lblHashValuesInfo";
            this.lblHashValuesInfo.Size = new System.Drawing.Size(604, 54);
            this.lblHashValuesInfo.TabIndex = 13;
            this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elektronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť.";
            this.lblHashValuesInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ucSignerInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucSignerInfo";
            this.Size = new System.Drawing.Size(610, 308);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblSignatureIdText;
        private System.Windows.Forms.Label lblSignatureDTText;
        private System.Windows.Forms.Label lblSignatureId;
        private System.Windows.Forms.Label lblSignatureDT;
        private System.Windows.Forms.Label lblSignaturePolicyIdentifierText;
        private System.Windows.Forms.Label lblSignaturePolicyIdentifier;
        private System.Windows.Forms.Label lblSignaturePolicyDigestMethod;
        private System.Windows.Forms.Label lblSignaturePolicyDigestMethodText;
        private System.Windows.Forms.Label lblSignaturePolicyDigestValueText;
        private System.Windows.Forms.Label lblSignaturePolicyDigestValue;
        private System.Windows.Forms.Label lblSignatureVersion;
        private System.Windows.Forms.Label lblSignatureVersionText;
        private System.Windows.Forms.Label lblSignatureType;
        private System.Windows.Forms.Label lblSignatureTypeText;
        private System.Windows.Forms.Label lblSignatureConfomanceLevel;
        private System.Windows.Forms.Label lblSignatureConfomanceLevelText;
        private System.Windows.Forms.Label lblHashValuesInfo;
    }
}

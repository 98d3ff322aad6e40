namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    partial class ucAsic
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
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblSignatureFilesCount = new System.Windows.Forms.Label();
            this.lblSignatureCount = new System.Windows.Forms.Label();
            this.lblAsicType = new System.Windows.Forms.Label();
            this.lblTimestampCount = new System.Windows.Forms.Label();
            this.lblSignedDataObjectsCount = new System.Windows.Forms.Label();
            this.lblAsicTypeText = new System.Windows.Forms.Label();
            this.lblSignatureCountText = new System.Windows.Forms.Label();
            this.lblTimestampCountText = new System.Windows.Forms.Label();
            this.lblSignedDataObjectsCountText = new System.Windows.Forms.Label();
            this.lblSignatureFilesCountText = new System.Windows.Forms.Label();
            this.lblUnsignedDataObjectsCount = new System.Windows.Forms.Label();
            this.lblUnsignedDataObjectsCountText = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.Controls.Add(this.lblSignatureFilesCount, 0, 1);
            this.tblLPMain.Controls.Add(this.lblSignatureCount, 0, 2);
            this.tblLPMain.Controls.Add(this.lblAsicType, 0, 0);
            this.tblLPMain.Controls.Add(this.lblTimestampCount, 0, 3);
            this.tblLPMain.Controls.Add(this.lblSignedDataObjectsCount, 0, 4);
            this.tblLPMain.Controls.Add(this.lblAsicTypeText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblSignatureCountText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblTimestampCountText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblSignedDataObjectsCountText, 1, 4);
            this.tblLPMain.Controls.Add(this.lblSignatureFilesCountText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblUnsignedDataObjectsCount, 0, 5);
            this.tblLPMain.Controls.Add(this.lblUnsignedDataObjectsCountText, 1, 5);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 7;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.TabIndex = 0;
            // 
            // lblSignatureFilesCount
            // 
            this.lblSignatureFilesCount.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSignatureFilesCount.AutoSize = true;
            this.lblSignatureFilesCount.Location = new System.Drawing.Point(78, 27);
            this.lblSignatureFilesCount.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureFilesCount.Name = "lblSignatureFilesCount";
            this.lblSignatureFilesCount.Size = new System.Drawing.Size(131, 13);
            this.lblSignatureFilesCount.TabIndex = 0;
            this.lblSignatureFilesCount.Text = "Počet súborov s podpismi:";
            // 
            // lblSignatureCount
            // 
            this.lblSignatureCount.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSignatureCount.AutoSize = true;
            this.lblSignatureCount.Location = new System.Drawing.Point(125, 46);
            this.lblSignatureCount.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureCount.Name = "lblSignatureCount";
            this.lblSignatureCount.Size = new System.Drawing.Size(84, 13);
            this.lblSignatureCount.TabIndex = 1;
            this.lblSignatureCount.Text = "Počet podpisov:";
            // 
            // lblAsicType
            // 
            this.lblAsicType.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblAsicType.AutoSize = true;
            this.lblAsicType.Location = new System.Drawing.Point(181, 8);
            this.lblAsicType.Margin = new System.Windows.Forms.Padding(3);
            this.lblAsicType.Name = "lblAsicType";
            this.lblAsicType.Size = new System.Drawing.Size(28, 13);
            this.lblAsicType.TabIndex = 2;
            this.lblAsicType.Text = "Typ:";
            // 
            // lblTimestampCount
            // 
            this.lblTimestampCount.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblTimestampCount.AutoSize = true;
            this.lblTimestampCount.Location = new System.Drawing.Point(78, 66);
            this.lblTimestampCount.Margin = new System.Windows.Forms.Padding(3);
            this.lblTimestampCount.Name = "lblTimestampCount";
            this.lblTimestampCount.Size = new System.Drawing.Size(131, 13);
            this.lblTimestampCount.TabIndex = 3;
            this.lblTimestampCount.Text = "Počet časových pečiatok:";
            // 
            // lblSignedDataObjectsCount
            // 
            this.lblSignedDataObjectsCount.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSignedDataObjectsCount.AutoSize = true;
            this.lblSignedDataObjectsCount.Location = new System.Drawing.Point(15, 86);
            this.lblSignedDataObjectsCount.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignedDataObjectsCount.Name = "lblSignedDataObjectsCount";
            this.lblSignedDataObjectsCount.Size = new System.Drawing.Size(194, 13);
            this.lblSignedDataObjectsCount.TabIndex = 4;
            this.lblSignedDataObjectsCount.Text = "Počet podpísaných dátových objektov:";
            // 
            // lblAsicTypeText
            // 
            this.lblAsicTypeText.AutoSize = true;
            this.lblAsicTypeText.Location = new System.Drawing.Point(215, 8);
            this.lblAsicTypeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblAsicTypeText.Name = "lblAsicTypeText";
            this.lblAsicTypeText.Size = new System.Drawing.Size(10, 13);
            this.lblAsicTypeText.TabIndex = 5;
            this.lblAsicTypeText.Text = ".";
            // 
            // lblSignatureCountText
            // 
            this.lblSignatureCountText.AutoSize = true;
            this.lblSignatureCountText.Location = new System.Drawing.Point(215, 46);
            this.lblSignatureCountText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureCountText.Name = "lblSignatureCountText";
            this.lblSignatureCountText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureCountText.TabIndex = 7;
            this.lblSignatureCountText.Text = ".";
            // 
            // lblTimestampCountText
            // 
            this.lblTimestampCountText.AutoSize = true;
            this.lblTimestampCountText.Location = new System.Drawing.Point(215, 66);
            this.lblTimestampCountText.Margin = new System.Windows.Forms.Padding(3);
            this.lblTimestampCountText.Name = "lblTimestampCountText";
            this.lblTimestampCountText.Size = new System.Drawing.Size(10, 13);
            this.lblTimestampCountText.TabIndex = 8;
            this.lblTimestampCountText.Text = ".";
            // 
            // lblSignedDataObjectsCountText
            // 
            this.lblSignedDataObjectsCountText.AutoSize = true;
            this.lblSignedDataObjectsCountText.Location = new System.Drawing.Point(215, 86);
            this.lblSignedDataObjectsCountText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignedDataObjectsCountText.Name = "lblSignedDataObjectsCountText";
            this.lblSignedDataObjectsCountText.Size = new System.Drawing.Size(10, 13);
            this.lblSignedDataObjectsCountText.TabIndex = 9;
            this.lblSignedDataObjectsCountText.Text = ".";
            // 
            // lblSignatureFilesCountText
            // 
            this.lblSignatureFilesCountText.AutoSize = true;
            this.lblSignatureFilesCountText.Location = new System.Drawing.Point(215, 27);
            this.lblSignatureFilesCountText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureFilesCountText.Name = "lblSignatureFilesCountText";
            this.lblSignatureFilesCountText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureFilesCountText.TabIndex = 6;
            this.lblSignatureFilesCountText.Text = ".";
            // 
            // lblUnsignedDataObjectsCount
            // 
            this.lblUnsignedDataObjectsCount.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblUnsignedDataObjectsCount.AutoSize = true;
            this.lblUnsignedDataObjectsCount.Location = new System.Drawing.Point(3, 106);
            this.lblUnsignedDataObjectsCount.Margin = new System.Windows.Forms.Padding(3);
            this.lblUnsignedDataObjectsCount.Name = "lblUnsignedDataObjectsCount";
            this.lblUnsignedDataObjectsCount.Size = new System.Drawing.Size(206, 13);
            this.lblUnsignedDataObjectsCount.TabIndex = 4;
            this.lblUnsignedDataObjectsCount.Text = "Počet nepodpísaných dátových objektov:";
            // 
            // lblUnsignedDataObjectsCountText
            // 
            this.lblUnsignedDataObjectsCountText.AutoSize = true;
            this.lblUnsignedDataObjectsCountText.Location = new System.Drawing.Point(215, 106);
            this.lblUnsignedDataObjectsCountText.Margin = new System.Windows.Forms.Padding(3);
            this.lblUnsignedDataObjectsCountText.Name = "lblUnsignedDataObjectsCountText";
            this.lblUnsignedDataObjectsCountText.Size = new System.Drawing.Size(10, 13);
            this.lblUnsignedDataObjectsCountText.TabIndex = 9;
            this.lblUnsignedDataObjectsCountText.Text = ".";
            // 
            // ucAsic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucAsic";
            this.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblSignatureFilesCount;
        private System.Windows.Forms.Label lblSignatureCount;
        private System.Windows.Forms.Label lblAsicType;
        private System.Windows.Forms.Label lblTimestampCount;
        private System.Windows.Forms.Label lblSignedDataObjectsCount;
        private System.Windows.Forms.Label lblAsicTypeText;
        private System.Windows.Forms.Label lblSignatureFilesCountText;
        private System.Windows.Forms.Label lblSignatureCountText;
        private System.Windows.Forms.Label lblTimestampCountText;
        private System.Windows.Forms.Label lblSignedDataObjectsCountText;
        private System.Windows.Forms.Label lblUnsignedDataObjectsCount;
        private System.Windows.Forms.Label lblUnsignedDataObjectsCountText;

    }
}

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Cades
{
    partial class ucZipBeldebexF
    {
        /// <summary> 
        /// Vyžaduje sa premenná konštruktora.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Uvoľnenie všetkých používaných prostriedkov.
        /// </summary>
        /// <param name="disposing">hodnota true, ak by sa mali spravované prostriedky odstrániť; inak hodnota false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kód vygenerovaný v Návrhárovi komponentov

        /// <summary> 
        /// Metóda vyžadovaná pre podporu Návrhára - neupravovať
        /// obsah tejto metódy v editore kódu.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblSignedFilesNum = new System.Windows.Forms.Label();
            this.lblSimpleSignatureNum = new System.Windows.Forms.Label();
            this.lblCreationDate = new System.Windows.Forms.Label();
            this.lblIntegritySignatureNum = new System.Windows.Forms.Label();
            this.lblOtherFileNum = new System.Windows.Forms.Label();
            this.lblCreationDateText = new System.Windows.Forms.Label();
            this.lblSignedFilesNumText = new System.Windows.Forms.Label();
            this.lblSimpleSignatureNumText = new System.Windows.Forms.Label();
            this.lblIntegritySignatureNumText = new System.Windows.Forms.Label();
            this.lblOtherFileNumText = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.Controls.Add(this.lblSignedFilesNum, 0, 1);
            this.tblLPMain.Controls.Add(this.lblSimpleSignatureNum, 0, 2);
            this.tblLPMain.Controls.Add(this.lblCreationDate, 0, 0);
            this.tblLPMain.Controls.Add(this.lblIntegritySignatureNum, 0, 3);
            this.tblLPMain.Controls.Add(this.lblOtherFileNum, 0, 4);
            this.tblLPMain.Controls.Add(this.lblCreationDateText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblSignedFilesNumText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblSimpleSignatureNumText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblIntegritySignatureNumText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblOtherFileNumText, 1, 4);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 6;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.TabIndex = 0;
            // 
            // lblSignedFilesNum
            // 
            this.lblSignedFilesNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSignedFilesNum.AutoSize = true;
            this.lblSignedFilesNum.Location = new System.Drawing.Point(3, 27);
            this.lblSignedFilesNum.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignedFilesNum.Name = "lblSignedFilesNum";
            this.lblSignedFilesNum.Size = new System.Drawing.Size(154, 13);
            this.lblSignedFilesNum.TabIndex = 0;
            this.lblSignedFilesNum.Text = "Počet súborov v MIME obálke:";
            // 
            // lblSimpleSignatureNum
            // 
            this.lblSimpleSignatureNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSimpleSignatureNum.AutoSize = true;
            this.lblSimpleSignatureNum.Location = new System.Drawing.Point(3, 46);
            this.lblSimpleSignatureNum.Margin = new System.Windows.Forms.Padding(3);
            this.lblSimpleSignatureNum.Name = "lblSimpleSignatureNum";
            this.lblSimpleSignatureNum.Size = new System.Drawing.Size(154, 13);
            this.lblSimpleSignatureNum.TabIndex = 1;
            this.lblSimpleSignatureNum.Text = "Počet jednoduchých podpisov:";
            // 
            // lblCreationDate
            // 
            this.lblCreationDate.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCreationDate.AutoSize = true;
            this.lblCreationDate.Location = new System.Drawing.Point(64, 8);
            this.lblCreationDate.Margin = new System.Windows.Forms.Padding(3);
            this.lblCreationDate.Name = "lblCreationDate";
            this.lblCreationDate.Size = new System.Drawing.Size(93, 13);
            this.lblCreationDate.TabIndex = 2;
            this.lblCreationDate.Text = "Dátum vytvorenia:";
            // 
            // lblIntegritySignatureNum
            // 
            this.lblIntegritySignatureNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblIntegritySignatureNum.AutoSize = true;
            this.lblIntegritySignatureNum.Location = new System.Drawing.Point(16, 66);
            this.lblIntegritySignatureNum.Margin = new System.Windows.Forms.Padding(3);
            this.lblIntegritySignatureNum.Name = "lblIntegritySignatureNum";
            this.lblIntegritySignatureNum.Size = new System.Drawing.Size(141, 13);
            this.lblIntegritySignatureNum.TabIndex = 3;
            this.lblIntegritySignatureNum.Text = "Počet integritných podpisov:";
            // 
            // lblOtherFileNum
            // 
            this.lblOtherFileNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblOtherFileNum.AutoSize = true;
            this.lblOtherFileNum.Location = new System.Drawing.Point(22, 86);
            this.lblOtherFileNum.Margin = new System.Windows.Forms.Padding(3);
            this.lblOtherFileNum.Name = "lblOtherFileNum";
            this.lblOtherFileNum.Size = new System.Drawing.Size(135, 13);
            this.lblOtherFileNum.TabIndex = 4;
            this.lblOtherFileNum.Text = "Počet priložených súborov:";
            // 
            // lblCreationDateText
            // 
            this.lblCreationDateText.AutoSize = true;
            this.lblCreationDateText.Location = new System.Drawing.Point(163, 8);
            this.lblCreationDateText.Margin = new System.Windows.Forms.Padding(3);
            this.lblCreationDateText.Name = "lblCreationDateText";
            this.lblCreationDateText.Size = new System.Drawing.Size(10, 13);
            this.lblCreationDateText.TabIndex = 5;
            this.lblCreationDateText.Text = ".";
            // 
            // lblSignedFilesNumText
            // 
            this.lblSignedFilesNumText.AutoSize = true;
            this.lblSignedFilesNumText.Location = new System.Drawing.Point(163, 27);
            this.lblSignedFilesNumText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignedFilesNumText.Name = "lblSignedFilesNumText";
            this.lblSignedFilesNumText.Size = new System.Drawing.Size(10, 13);
            this.lblSignedFilesNumText.TabIndex = 6;
            this.lblSignedFilesNumText.Text = ".";
            // 
            // lblSimpleSignatureNumText
            // 
            this.lblSimpleSignatureNumText.AutoSize = true;
            this.lblSimpleSignatureNumText.Location = new System.Drawing.Point(163, 46);
            this.lblSimpleSignatureNumText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSimpleSignatureNumText.Name = "lblSimpleSignatureNumText";
            this.lblSimpleSignatureNumText.Size = new System.Drawing.Size(10, 13);
            this.lblSimpleSignatureNumText.TabIndex = 7;
            this.lblSimpleSignatureNumText.Text = ".";
            // 
            // lblIntegritySignatureNumText
            // 
            this.lblIntegritySignatureNumText.AutoSize = true;
            this.lblIntegritySignatureNumText.Location = new System.Drawing.Point(163, 66);
            this.lblIntegritySignatureNumText.Margin = new System.Windows.Forms.Padding(3);
            this.lblIntegritySignatureNumText.Name = "lblIntegritySignatureNumText";
            this.lblIntegritySignatureNumText.Size = new System.Drawing.Size(10, 13);
            this.lblIntegritySignatureNumText.TabIndex = 8;
            this.lblIntegritySignatureNumText.Text = ".";
            // 
            // lblOtherFileNumText
            // 
            this.lblOtherFileNumText.AutoSize = true;
            this.lblOtherFileNumText.Location = new System.Drawing.Point(163, 86);
            this.lblOtherFileNumText.Margin = new System.Windows.Forms.Padding(3);
            this.lblOtherFileNumText.Name = "lblOtherFileNumText";
            this.lblOtherFileNumText.Size = new System.Drawing.Size(10, 13);
            this.lblOtherFileNumText.TabIndex = 9;
            this.lblOtherFileNumText.Text = ".";
            // 
            // ucZipBeldebexF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucZipBeldebexF";
            this.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblSignedFilesNum;
        private System.Windows.Forms.Label lblSimpleSignatureNum;
        private System.Windows.Forms.Label lblCreationDate;
        private System.Windows.Forms.Label lblIntegritySignatureNum;
        private System.Windows.Forms.Label lblOtherFileNum;
        private System.Windows.Forms.Label lblCreationDateText;
        private System.Windows.Forms.Label lblSignedFilesNumText;
        private System.Windows.Forms.Label lblSimpleSignatureNumText;
        private System.Windows.Forms.Label lblIntegritySignatureNumText;
        private System.Windows.Forms.Label lblOtherFileNumText;
    }
}

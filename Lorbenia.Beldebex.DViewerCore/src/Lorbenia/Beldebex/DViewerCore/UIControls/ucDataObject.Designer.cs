namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    partial class ucDataObject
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblSizeText = new System.Windows.Forms.Label();
            this.lblEncodingText = new System.Windows.Forms.Label();
            this.lblMimeTypeText = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblNameText = new System.Windows.Forms.Label();
            this.lblMimetype = new System.Windows.Forms.Label();
            this.lblEncoding = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.separator1 = new Separator();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 164F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblSizeText, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblEncodingText, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblMimeTypeText, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblNameText, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblMimetype, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblEncoding, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblSize, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.separator1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panelButtons, 0, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(495, 198);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblSizeText
            // 
            this.lblSizeText.AutoSize = true;
            this.lblSizeText.Location = new System.Drawing.Point(167, 60);
            this.lblSizeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSizeText.Name = "lblSizeText";
            this.lblSizeText.Size = new System.Drawing.Size(10, 13);
            this.lblSizeText.TabIndex = 7;
            this.lblSizeText.Text = ".";
            // 
            // lblEncodingText
            // 
            this.lblEncodingText.AutoSize = true;
            this.lblEncodingText.Location = new System.Drawing.Point(167, 41);
            this.lblEncodingText.Margin = new System.Windows.Forms.Padding(3);
            this.lblEncodingText.Name = "lblEncodingText";
            this.lblEncodingText.Size = new System.Drawing.Size(10, 13);
            this.lblEncodingText.TabIndex = 6;
            this.lblEncodingText.Text = ".";
            // 
            // lblMimeTypeText
            // 
            this.lblMimeTypeText.AutoSize = true;
            this.lblMimeTypeText.Location = new System.Drawing.Point(167, 22);
            this.lblMimeTypeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblMimeTypeText.Name = "lblMimeTypeText";
            this.lblMimeTypeText.Size = new System.Drawing.Size(10, 13);
            this.lblMimeTypeText.TabIndex = 5;
            this.lblMimeTypeText.Text = ".";
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(82, 3);
            this.lblName.Margin = new System.Windows.Forms.Padding(3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(79, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Názov objektu:";
            // 
            // lblNameText
            // 
            this.lblNameText.AutoSize = true;
            this.lblNameText.Location = new System.Drawing.Point(167, 3);
            this.lblNameText.Margin = new System.Windows.Forms.Padding(3);
            this.lblNameText.Name = "lblNameText";
            this.lblNameText.Size = new System.Drawing.Size(10, 13);
            this.lblNameText.TabIndex = 1;
            this.lblNameText.Text = ".";
            // 
            // lblMimetype
            // 
            this.lblMimetype.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMimetype.AutoSize = true;
            this.lblMimetype.Location = new System.Drawing.Point(106, 22);
            this.lblMimetype.Margin = new System.Windows.Forms.Padding(3);
            this.lblMimetype.Name = "lblMimetype";
            this.lblMimetype.Size = new System.Drawing.Size(55, 13);
            this.lblMimetype.TabIndex = 2;
            this.lblMimetype.Text = "Mimetype:";
            // 
            // lblEncoding
            // 
            this.lblEncoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEncoding.AutoSize = true;
            this.lblEncoding.Location = new System.Drawing.Point(106, 41);
            this.lblEncoding.Margin = new System.Windows.Forms.Padding(3);
            this.lblEncoding.Name = "lblEncoding";
            this.lblEncoding.Size = new System.Drawing.Size(55, 13);
            this.lblEncoding.TabIndex = 3;
            this.lblEncoding.Text = "Encoding:";
            // 
            // lblSize
            // 
            this.lblSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new System.Drawing.Point(75, 60);
            this.lblSize.Margin = new System.Windows.Forms.Padding(3);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(86, 13);
            this.lblSize.TabIndex = 4;
            this.lblSize.Text = "Veľkosť objektu:";
            // 
            // separator1
            // 
            this.separator1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.separator1, 2);
            this.separator1.Location = new System.Drawing.Point(3, 79);
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(489, 2);
            this.separator1.TabIndex = 8;
            // 
            // panelButtons
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panelButtons, 2);
            this.panelButtons.Controls.Add(this.btnSave);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelButtons.Location = new System.Drawing.Point(3, 87);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(489, 108);
            this.panelButtons.TabIndex = 9;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSave.Location = new System.Drawing.Point(411, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Uložiť";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // ucDataObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ucDataObject";
            this.Size = new System.Drawing.Size(495, 198);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblNameText;
        private System.Windows.Forms.Label lblMimetype;
        private System.Windows.Forms.Label lblSizeText;
        private System.Windows.Forms.Label lblEncodingText;
        private System.Windows.Forms.Label lblMimeTypeText;
        private System.Windows.Forms.Label lblEncoding;
        private System.Windows.Forms.Label lblSize;
        private Separator separator1;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnSave;
    }
}

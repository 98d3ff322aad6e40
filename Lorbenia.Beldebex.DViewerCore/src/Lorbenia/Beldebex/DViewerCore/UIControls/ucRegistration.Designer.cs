namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    partial class ucRegistration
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
            this.lblBusinessIdentifierText = new System.Windows.Forms.Label();
            this.lblExternalIdentifierText = new System.Windows.Forms.Label();
            this.lblDescriptionText = new System.Windows.Forms.Label();
            this.lblUriText = new System.Windows.Forms.Label();
            this.lblId = new System.Windows.Forms.Label();
            this.lblUri = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblExternalIdentifier = new System.Windows.Forms.Label();
            this.lblBusinessIdentifier = new System.Windows.Forms.Label();
            this.lblIdText = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 146F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblBusinessIdentifierText, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblExternalIdentifierText, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblDescriptionText, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblUriText, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblId, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblUri, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDescription, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblExternalIdentifier, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblBusinessIdentifier, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblIdText, 1, 0);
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
            this.tableLayoutPanel1.Size = new System.Drawing.Size(589, 297);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblBusinessIdentifierText
            // 
            this.lblBusinessIdentifierText.AutoSize = true;
            this.lblBusinessIdentifierText.Location = new System.Drawing.Point(149, 79);
            this.lblBusinessIdentifierText.Margin = new System.Windows.Forms.Padding(3);
            this.lblBusinessIdentifierText.Name = "lblBusinessIdentifierText";
            this.lblBusinessIdentifierText.Size = new System.Drawing.Size(10, 13);
            this.lblBusinessIdentifierText.TabIndex = 9;
            this.lblBusinessIdentifierText.Text = ".";
            // 
            // lblExternalIdentifierText
            // 
            this.lblExternalIdentifierText.AutoSize = true;
            this.lblExternalIdentifierText.Location = new System.Drawing.Point(149, 60);
            this.lblExternalIdentifierText.Margin = new System.Windows.Forms.Padding(3);
            this.lblExternalIdentifierText.Name = "lblExternalIdentifierText";
            this.lblExternalIdentifierText.Size = new System.Drawing.Size(10, 13);
            this.lblExternalIdentifierText.TabIndex = 8;
            this.lblExternalIdentifierText.Text = ".";
            // 
            // lblDescriptionText
            // 
            this.lblDescriptionText.AutoSize = true;
            this.lblDescriptionText.Location = new System.Drawing.Point(149, 41);
            this.lblDescriptionText.Margin = new System.Windows.Forms.Padding(3);
            this.lblDescriptionText.Name = "lblDescriptionText";
            this.lblDescriptionText.Size = new System.Drawing.Size(10, 13);
            this.lblDescriptionText.TabIndex = 7;
            this.lblDescriptionText.Text = ".";
            // 
            // lblUriText
            // 
            this.lblUriText.AutoSize = true;
            this.lblUriText.Location = new System.Drawing.Point(149, 22);
            this.lblUriText.Margin = new System.Windows.Forms.Padding(3);
            this.lblUriText.Name = "lblUriText";
            this.lblUriText.Size = new System.Drawing.Size(10, 13);
            this.lblUriText.TabIndex = 6;
            this.lblUriText.Text = ".";
            // 
            // lblId
            // 
            this.lblId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblId.AutoSize = true;
            this.lblId.Location = new System.Drawing.Point(122, 3);
            this.lblId.Margin = new System.Windows.Forms.Padding(3);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(21, 13);
            this.lblId.TabIndex = 0;
            this.lblId.Text = "ID:";
            // 
            // lblUri
            // 
            this.lblUri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUri.AutoSize = true;
            this.lblUri.Location = new System.Drawing.Point(114, 22);
            this.lblUri.Margin = new System.Windows.Forms.Padding(3);
            this.lblUri.Name = "lblUri";
            this.lblUri.Size = new System.Drawing.Size(29, 13);
            this.lblUri.TabIndex = 1;
            this.lblUri.Text = "URI:";
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(107, 41);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(36, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Popis:";
            // 
            // lblExternalIdentifier
            // 
            this.lblExternalIdentifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExternalIdentifier.AutoSize = true;
            this.lblExternalIdentifier.Location = new System.Drawing.Point(41, 60);
            this.lblExternalIdentifier.Margin = new System.Windows.Forms.Padding(3);
            this.lblExternalIdentifier.Name = "lblExternalIdentifier";
            this.lblExternalIdentifier.Size = new System.Drawing.Size(102, 13);
            this.lblExternalIdentifier.TabIndex = 3;
            this.lblExternalIdentifier.Text = "Externý identifikátor:";
            // 
            // lblBusinessIdentifier
            // 
            this.lblBusinessIdentifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBusinessIdentifier.AutoSize = true;
            this.lblBusinessIdentifier.Location = new System.Drawing.Point(49, 79);
            this.lblBusinessIdentifier.Margin = new System.Windows.Forms.Padding(3);
            this.lblBusinessIdentifier.Name = "lblBusinessIdentifier";
            this.lblBusinessIdentifier.Size = new System.Drawing.Size(94, 13);
            this.lblBusinessIdentifier.TabIndex = 4;
            this.lblBusinessIdentifier.Text = "Biznis identifikátor:";
            // 
            // lblIdText
            // 
            this.lblIdText.AutoSize = true;
            this.lblIdText.Location = new System.Drawing.Point(149, 3);
            this.lblIdText.Margin = new System.Windows.Forms.Padding(3);
            this.lblIdText.Name = "lblIdText";
            this.lblIdText.Size = new System.Drawing.Size(10, 13);
            this.lblIdText.TabIndex = 5;
            this.lblIdText.Text = ".";
            // 
            // ucRegistration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ucRegistration";
            this.Size = new System.Drawing.Size(589, 297);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.Label lblUri;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblExternalIdentifier;
        private System.Windows.Forms.Label lblBusinessIdentifier;
        private System.Windows.Forms.Label lblBusinessIdentifierText;
        private System.Windows.Forms.Label lblExternalIdentifierText;
        private System.Windows.Forms.Label lblDescriptionText;
        private System.Windows.Forms.Label lblUriText;
        private System.Windows.Forms.Label lblIdText;

    }
}

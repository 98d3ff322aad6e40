namespace Lorbenia.eGOV.DBulkSignerClient
{
    partial class frmParametrePodpisuPades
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmParametrePodpisuPades));
            this.buttonStorno = new System.Windows.Forms.Button();
            this.buttonUlozit = new System.Windows.Forms.Button();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelReason = new System.Windows.Forms.Panel();
            this.txtReasonInfo = new System.Windows.Forms.TextBox();
            this.lblReasonInfo = new System.Windows.Forms.Label();
            this.panelLocation = new System.Windows.Forms.Panel();
            this.txtLocation = new System.Windows.Forms.TextBox();
            this.lblLocation = new System.Windows.Forms.Label();
            this.panelPdfLevel = new System.Windows.Forms.Panel();
            this.lblPdfA1Level = new System.Windows.Forms.Label();
            this.cmbPdfA1Level = new System.Windows.Forms.ComboBox();
            this.ckbVytvoritAddRevocInfoAttrV = new System.Windows.Forms.CheckBox();
            this.panelDles = new System.Windows.Forms.Panel();
            this.lblTypInformaceDles = new System.Windows.Forms.Label();
            this.txtTypInformaceDles = new System.Windows.Forms.TextBox();
            this.panelContactInfo = new System.Windows.Forms.Panel();
            this.txtContactInfo = new System.Windows.Forms.TextBox();
            this.lblContactInfo = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelHeader = new System.Windows.Forms.Panel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.btnDefaultDles = new System.Windows.Forms.Button();
            this.tableLayoutPanel.SuspendLayout();
            this.panelReason.SuspendLayout();
            this.panelLocation.SuspendLayout();
            this.panelPdfLevel.SuspendLayout();
            this.panelDles.SuspendLayout();
            this.panelContactInfo.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonStorno
            // 
            this.buttonStorno.AccessibleDescription = ResourceStrings.ResolveString(-69120244);
            this.buttonStorno.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonStorno.FlatAppearance.BorderSize = 0;
            this.buttonStorno.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonStorno.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonStorno.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStorno.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.ResolveString(-69122419))));
            this.buttonStorno.Location = new System.Drawing.Point(601, 362);
            this.buttonStorno.Margin = new System.Windows.Forms.Padding(4);
            this.buttonStorno.Name = ResourceStrings.ResolveString(-69122405);
            this.buttonStorno.Size = new System.Drawing.Size(81, 48);
            this.buttonStorno.TabIndex = 7;
            this.buttonStorno.UseVisualStyleBackColor = true;
            this.buttonStorno.Click += new System.EventHandler(this.buttonStorno_Click);
            // 
            // buttonUlozit
            // 
            this.buttonUlozit.AccessibleDescription = ResourceStrings.ResolveString(-69114582);
            this.buttonUlozit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonUlozit.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonUlozit.FlatAppearance.BorderSize = 0;
            this.buttonUlozit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonUlozit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonUlozit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUlozit.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.ResolveString(-69115931))));
            this.buttonUlozit.Location = new System.Drawing.Point(498, 362);
            this.buttonUlozit.Margin = new System.Windows.Forms.Padding(4);
            this.buttonUlozit.Name = ResourceStrings.ResolveString(-69115919);
            this.buttonUlozit.Size = new System.Drawing.Size(95, 48);
            this.buttonUlozit.TabIndex = 6;
            this.buttonUlozit.UseVisualStyleBackColor = true;
            this.buttonUlozit.Click += new System.EventHandler(this.SaveParameters);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65.57143F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 1.142857F));
            this.tableLayoutPanel.Controls.Add(this.panelReason, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.panelLocation, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.panelPdfLevel, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.panelDles, 0, 0);
            this.tableLayoutPanel.Location = new System.Drawing.Point(3, 26);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel.Name = ResourceStrings.ResolveString(-69114610);
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 54.28571F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 45.71429F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(700, 150);
            this.tableLayoutPanel.TabIndex = 1;
            // 
            // panelReason
            // 
            this.panelReason.Controls.Add(this.txtReasonInfo);
            this.panelReason.Controls.Add(this.lblReasonInfo);
            this.panelReason.Location = new System.Drawing.Point(4, 85);
            this.panelReason.Margin = new System.Windows.Forms.Padding(4);
            this.panelReason.Name = ResourceStrings.ResolveString(-69111940);
            this.panelReason.Size = new System.Drawing.Size(225, 61);
            this.panelReason.TabIndex = 3;
            // 
            // txtReasonInfo
            // 
            this.txtReasonInfo.AccessibleDescription = ResourceStrings.ResolveString(-69114394);
            this.txtReasonInfo.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.txtReasonInfo.Location = new System.Drawing.Point(24, 33);
            this.txtReasonInfo.Margin = new System.Windows.Forms.Padding(4);
            this.txtReasonInfo.Name = ResourceStrings.ResolveString(-69114382);
            this.txtReasonInfo.Size = new System.Drawing.Size(180, 21);
            this.txtReasonInfo.TabIndex = 1;
            // 
            // lblReasonInfo
            // 
            this.lblReasonInfo.AutoSize = true;
            this.lblReasonInfo.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblReasonInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblReasonInfo.Location = new System.Drawing.Point(20, 9);
            this.lblReasonInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblReasonInfo.Name = ResourceStrings.ResolveString(-69123333);
            this.lblReasonInfo.Size = new System.Drawing.Size(49, 17);
            this.lblReasonInfo.TabIndex = 0;
            this.lblReasonInfo.Text = ResourceStrings.ResolveString(-69114417);
            // 
            // panelLocation
            // 
            this.panelLocation.Controls.Add(this.txtLocation);
            this.panelLocation.Controls.Add(this.lblLocation);
            this.panelLocation.Location = new System.Drawing.Point(237, 85);
            this.panelLocation.Margin = new System.Windows.Forms.Padding(4);
            this.panelLocation.Name = ResourceStrings.ResolveString(-69112942);
            this.panelLocation.Size = new System.Drawing.Size(450, 61);
            this.panelLocation.TabIndex = 4;
            // 
            // txtLocation
            // 
            this.txtLocation.AccessibleDescription = ResourceStrings.ResolveString(-69114413);
            this.txtLocation.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.txtLocation.Location = new System.Drawing.Point(25, 33);
            this.txtLocation.Margin = new System.Windows.Forms.Padding(4);
            this.txtLocation.Name = ResourceStrings.ResolveString(-69114443);
            this.txtLocation.Size = new System.Drawing.Size(256, 21);
            this.txtLocation.TabIndex = 1;
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLocation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblLocation.Location = new System.Drawing.Point(22, 9);
            this.lblLocation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLocation.Name = ResourceStrings.ResolveString(-69123513);
            this.lblLocation.Size = new System.Drawing.Size(86, 17);
            this.lblLocation.TabIndex = 0;
            this.lblLocation.Text = ResourceStrings.ResolveString(-69114484);
            // 
            // panelPdfLevel
            // 
            this.panelPdfLevel.Controls.Add(this.lblPdfA1Level);
            this.panelPdfLevel.Controls.Add(this.cmbPdfA1Level);
            this.panelPdfLevel.Controls.Add(this.ckbVytvoritAddRevocInfoAttrV);
            this.panelPdfLevel.Location = new System.Drawing.Point(237, 4);
            this.panelPdfLevel.Margin = new System.Windows.Forms.Padding(4);
            this.panelPdfLevel.Name = ResourceStrings.ResolveString(-69114151);
            this.panelPdfLevel.Size = new System.Drawing.Size(450, 73);
            this.panelPdfLevel.TabIndex = 2;
            // 
            // lblPdfA1Level
            // 
            this.lblPdfA1Level.AutoSize = true;
            this.lblPdfA1Level.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPdfA1Level.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblPdfA1Level.Location = new System.Drawing.Point(22, 11);
            this.lblPdfA1Level.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPdfA1Level.Name = ResourceStrings.ResolveString(-69114466);
            this.lblPdfA1Level.Size = new System.Drawing.Size(99, 17);
            this.lblPdfA1Level.TabIndex = 5;
            this.lblPdfA1Level.Text = ResourceStrings.ResolveString(-69115801);
            // 
            // cmbPdfA1Level
            // 
            this.cmbPdfA1Level.AccessibleDescription = ResourceStrings.ResolveString(-69114772);
            this.cmbPdfA1Level.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.cmbPdfA1Level.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPdfA1Level.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmbPdfA1Level.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.cmbPdfA1Level.FormattingEnabled = true;
            this.cmbPdfA1Level.Location = new System.Drawing.Point(25, 35);
            this.cmbPdfA1Level.Margin = new System.Windows.Forms.Padding(4);
            this.cmbPdfA1Level.Name = ResourceStrings.ResolveString(-69114803);
            this.cmbPdfA1Level.Size = new System.Drawing.Size(151, 23);
            this.cmbPdfA1Level.TabIndex = 1;
            // 
            // ckbVytvoritAddRevocInfoAttrV
            // 
            this.ckbVytvoritAddRevocInfoAttrV.AccessibleDescription = ResourceStrings.ResolveString(-69115633);
            this.ckbVytvoritAddRevocInfoAttrV.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckbVytvoritAddRevocInfoAttrV.AutoSize = true;
            this.ckbVytvoritAddRevocInfoAttrV.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ckbVytvoritAddRevocInfoAttrV.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ckbVytvoritAddRevocInfoAttrV.Location = new System.Drawing.Point(206, 34);
            this.ckbVytvoritAddRevocInfoAttrV.Name = ResourceStrings.ResolveString(-69114791);
            this.ckbVytvoritAddRevocInfoAttrV.Size = new System.Drawing.Size(104, 21);
            this.ckbVytvoritAddRevocInfoAttrV.TabIndex = 2;
            this.ckbVytvoritAddRevocInfoAttrV.Text = ResourceStrings.ResolveString(-69115400);
            this.ckbVytvoritAddRevocInfoAttrV.UseVisualStyleBackColor = true;
            // 
            // panelDles
            // 
            this.panelDles.Controls.Add(this.lblTypInformaceDles);
            this.panelDles.Controls.Add(this.txtTypInformaceDles);
            this.panelDles.Location = new System.Drawing.Point(4, 4);
            this.panelDles.Margin = new System.Windows.Forms.Padding(4);
            this.panelDles.Name = ResourceStrings.ResolveString(-69114825);
            this.panelDles.Size = new System.Drawing.Size(225, 73);
            this.panelDles.TabIndex = 1;
            // 
            // lblTypInformaceDles
            // 
            this.lblTypInformaceDles.AutoSize = true;
            this.lblTypInformaceDles.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTypInformaceDles.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblTypInformaceDles.Location = new System.Drawing.Point(20, 11);
            this.lblTypInformaceDles.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTypInformaceDles.Name = ResourceStrings.ResolveString(-69118894);
            this.lblTypInformaceDles.Size = new System.Drawing.Size(126, 17);
            this.lblTypInformaceDles.TabIndex = 0;
            this.lblTypInformaceDles.Text = ResourceStrings.ResolveString(-69115000);
            // 
            // txtTypInformaceDles
            // 
            this.txtTypInformaceDles.AccessibleDescription = ResourceStrings.ResolveString(-69114875);
            this.txtTypInformaceDles.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.txtTypInformaceDles.Location = new System.Drawing.Point(24, 37);
            this.txtTypInformaceDles.Margin = new System.Windows.Forms.Padding(4);
            this.txtTypInformaceDles.Name = ResourceStrings.ResolveString(-69114644);
            this.txtTypInformaceDles.Size = new System.Drawing.Size(184, 21);
            this.txtTypInformaceDles.TabIndex = 1;
            // 
            // panelContactInfo
            // 
            this.panelContactInfo.Controls.Add(this.txtContactInfo);
            this.panelContactInfo.Controls.Add(this.lblContactInfo);
            this.panelContactInfo.Location = new System.Drawing.Point(4, 184);
            this.panelContactInfo.Margin = new System.Windows.Forms.Padding(4);
            this.panelContactInfo.Name = ResourceStrings.ResolveString(-69114165);
            this.panelContactInfo.Size = new System.Drawing.Size(228, 60);
            this.panelContactInfo.TabIndex = 5;
            // 
            // txtContactInfo
            // 
            this.txtContactInfo.AccessibleDescription = ResourceStrings.ResolveString(-69114631);
            this.txtContactInfo.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.txtContactInfo.Location = new System.Drawing.Point(27, 35);
            this.txtContactInfo.Margin = new System.Windows.Forms.Padding(4);
            this.txtContactInfo.Name = ResourceStrings.ResolveString(-69114716);
            this.txtContactInfo.Size = new System.Drawing.Size(184, 21);
            this.txtContactInfo.TabIndex = 1;
            // 
            // lblContactInfo
            // 
            this.lblContactInfo.AutoSize = true;
            this.lblContactInfo.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblContactInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblContactInfo.Location = new System.Drawing.Point(23, 14);
            this.lblContactInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblContactInfo.Name = ResourceStrings.ResolveString(-69121019);
            this.lblContactInfo.Size = new System.Drawing.Size(141, 17);
            this.lblContactInfo.TabIndex = 0;
            this.lblContactInfo.Text = ResourceStrings.ResolveString(-69114702);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.lblTitle.Location = new System.Drawing.Point(27, 38);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = ResourceStrings.ResolveString(-69114731);
            this.lblTitle.Size = new System.Drawing.Size(328, 22);
            this.lblTitle.TabIndex = 24;
            this.lblTitle.Text = ResourceStrings.ResolveString(-69114725);
            this.lblTitle.Click += new System.EventHandler(this.lbPrint_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(ResourceStrings.ResolveString(-69116981))));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, ResourceStrings.ResolveString(-69108926));
            this.imageList.Images.SetKeyName(1, ResourceStrings.ResolveString(-69108960));
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.lblTitle);
            this.panelHeader.Location = new System.Drawing.Point(6, 1);
            this.panelHeader.Name = ResourceStrings.ResolveString(-69120052);
            this.panelHeader.Size = new System.Drawing.Size(707, 80);
            this.panelHeader.TabIndex = 25;
            // 
            // panelContent
            // 
            this.panelContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
            this.panelContent.Controls.Add(this.tableLayoutPanel);
            this.panelContent.Controls.Add(this.panelContactInfo);
            this.panelContent.Location = new System.Drawing.Point(6, 87);
            this.panelContent.Name = ResourceStrings.ResolveString(-69120417);
            this.panelContent.Size = new System.Drawing.Size(702, 268);
            this.panelContent.TabIndex = 1;
            this.panelContent.Paint += new System.Windows.Forms.PaintEventHandler(this.frmSetUp_Paint);
            // 
            // btnDefaultDles
            // 
            this.btnDefaultDles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDefaultDles.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnDefaultDles.Image = LocalizedResources.GetBitmap11();
            this.btnDefaultDles.Location = new System.Drawing.Point(33, 365);
            this.btnDefaultDles.Name = ResourceStrings.ResolveString(-69108987);
            this.btnDefaultDles.Size = new System.Drawing.Size(214, 40);
            this.btnDefaultDles.TabIndex = 7;
            this.btnDefaultDles.UseVisualStyleBackColor = true;
            this.btnDefaultDles.Click += new System.EventHandler(this.btnDefaultDles_Click);
            // 
            // frmParametrePodpisuPades
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(714, 417);
            this.Controls.Add(this.btnDefaultDles);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.buttonStorno);
            this.Controls.Add(this.buttonUlozit);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ResourceStrings.ResolveString(-69108982);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = ResourceStrings.ResolveString(-69108982);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSetUp_FormClosed);
            this.Load += new System.EventHandler(this.frm_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.panelReason.ResumeLayout(false);
            this.panelReason.PerformLayout();
            this.panelLocation.ResumeLayout(false);
            this.panelLocation.PerformLayout();
            this.panelPdfLevel.ResumeLayout(false);
            this.panelPdfLevel.PerformLayout();
            this.panelDles.ResumeLayout(false);
            this.panelDles.PerformLayout();
            this.panelContactInfo.ResumeLayout(false);
            this.panelContactInfo.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonStorno;
        private System.Windows.Forms.Button buttonUlozit;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panelReason;
        private System.Windows.Forms.TextBox txtReasonInfo;
        private System.Windows.Forms.Label lblReasonInfo;
        private System.Windows.Forms.Panel panelLocation;
        private System.Windows.Forms.TextBox txtLocation;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Panel panelContactInfo;
        private System.Windows.Forms.TextBox txtContactInfo;
        private System.Windows.Forms.Label lblContactInfo;
        private System.Windows.Forms.Panel panelPdfLevel;
        private System.Windows.Forms.TextBox txtTypInformaceDles;
        private System.Windows.Forms.Label lblTypInformaceDles;
        private System.Windows.Forms.Panel panelDles;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.CheckBox ckbVytvoritAddRevocInfoAttrV;
        private System.Windows.Forms.Label lblPdfA1Level;
        private System.Windows.Forms.ComboBox cmbPdfA1Level;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Button btnDefaultDles;
    }
}

namespace Lorbenia.Beldebex.DViewer.Forms
{
    partial class frmAppConfig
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
            this.gbActConfig = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblUrlProxy = new System.Windows.Forms.Label();
            this.txtUrlProxy = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRemoveUrl = new System.Windows.Forms.Button();
            this.btnAddUrl = new System.Windows.Forms.Button();
            this.lbUrls = new System.Windows.Forms.ListBox();
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.lblUrlUpdate = new System.Windows.Forms.Label();
            this.lblUserAccountDomain = new System.Windows.Forms.Label();
            this.chckAcceptInvalidSSLConnection = new System.Windows.Forms.CheckBox();
            this.lblProxyPassword = new System.Windows.Forms.Label();
            this.txtUserAccountDomain = new System.Windows.Forms.TextBox();
            this.lblProxyLogin = new System.Windows.Forms.Label();
            this.txtProxyPassword = new System.Windows.Forms.TextBox();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.txtProxyLogin = new System.Windows.Forms.TextBox();
            this.nudProxyPort = new System.Windows.Forms.NumericUpDown();
            this.gbAppConfig = new System.Windows.Forms.GroupBox();
            this.chckShowExpandedTree = new System.Windows.Forms.CheckBox();
            this.chckShowCert = new System.Windows.Forms.CheckBox();
            this.btnStartDirSelect = new System.Windows.Forms.Button();
            this.txtStartDir = new System.Windows.Forms.TextBox();
            this.lblStartDir = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbLanguage = new System.Windows.Forms.GroupBox();
            this.gbActConfig.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudProxyPort)).BeginInit();
            this.gbAppConfig.SuspendLayout();
            this.gbLanguage.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbActConfig
            // 
            this.gbActConfig.Controls.Add(this.tableLayoutPanel1);
            this.gbActConfig.Location = new System.Drawing.Point(12, 65);
            this.gbActConfig.Name = "gbActConfig";
            this.gbActConfig.Size = new System.Drawing.Size(559, 331);
            this.gbActConfig.TabIndex = 0;
            this.gbActConfig.TabStop = false;
            this.gbActConfig.Text = "Komunikácia";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.lblUrlProxy, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtUrlProxy, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblUrlUpdate, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblUserAccountDomain, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.chckAcceptInvalidSSLConnection, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblProxyPassword, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtUserAccountDomain, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblProxyLogin, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtProxyPassword, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblProxyPort, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtProxyLogin, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.nudProxyPort, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(553, 312);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblUrlProxy
            // 
            this.lblUrlProxy.AutoSize = true;
            this.lblUrlProxy.Location = new System.Drawing.Point(3, 143);
            this.lblUrlProxy.Margin = new System.Windows.Forms.Padding(3);
            this.lblUrlProxy.Name = "lblUrlProxy";
            this.lblUrlProxy.Size = new System.Drawing.Size(121, 13);
            this.lblUrlProxy.TabIndex = 0;
            this.lblUrlProxy.Text = "Adresa pre proxy server:";
            // 
            // txtUrlProxy
            // 
            this.txtUrlProxy.Location = new System.Drawing.Point(135, 143);
            this.txtUrlProxy.MaxLength = 255;
            this.txtUrlProxy.Name = "txtUrlProxy";
            this.txtUrlProxy.Size = new System.Drawing.Size(300, 20);
            this.txtUrlProxy.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnRemoveUrl);
            this.panel1.Controls.Add(this.btnAddUrl);
            this.panel1.Controls.Add(this.lbUrls);
            this.panel1.Controls.Add(this.txtUrl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(135, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(415, 134);
            this.panel1.TabIndex = 12;
            // 
            // btnRemoveUrl
            // 
            this.btnRemoveUrl.Enabled = false;
            this.btnRemoveUrl.Location = new System.Drawing.Point(337, 36);
            this.btnRemoveUrl.Name = "btnRemoveUrl";
            this.btnRemoveUrl.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveUrl.TabIndex = 13;
            this.btnRemoveUrl.Text = "Odobrať";
            this.btnRemoveUrl.UseVisualStyleBackColor = true;
            this.btnRemoveUrl.Click += new System.EventHandler(this.btnRemoveUrl_Click);
            // 
            // btnAddUrl
            // 
            this.btnAddUrl.Enabled = false;
            this.btnAddUrl.Location = new System.Drawing.Point(337, 3);
            this.btnAddUrl.Name = "btnAddUrl";
            this.btnAddUrl.Size = new System.Drawing.Size(75, 23);
            this.btnAddUrl.TabIndex = 12;
            this.btnAddUrl.Text = "Pridať";
            this.btnAddUrl.UseVisualStyleBackColor = true;
            this.btnAddUrl.Click += new System.EventHandler(this.btnAddUrl_Click);
            // 
            // lbUrls
            // 
            this.lbUrls.FormattingEnabled = true;
            this.lbUrls.Location = new System.Drawing.Point(4, 36);
            this.lbUrls.Name = "lbUrls";
            this.lbUrls.Size = new System.Drawing.Size(327, 95);
            this.lbUrls.TabIndex = 11;
            this.lbUrls.SelectedIndexChanged += new System.EventHandler(this.lbUrls_SelectedIndexChanged);
            // 
            // txtUrl
            // 
            this.txtUrl.Location = new System.Drawing.Point(4, 4);
            this.txtUrl.MaxLength = 255;
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new System.Drawing.Size(327, 20);
            this.txtUrl.TabIndex = 10;
            this.txtUrl.TextChanged += new System.EventHandler(this.txtUrl_TextChanged);
            // 
            // lblUrlUpdate
            // 
            this.lblUrlUpdate.AutoSize = true;
            this.lblUrlUpdate.Location = new System.Drawing.Point(3, 3);
            this.lblUrlUpdate.Margin = new System.Windows.Forms.Padding(3);
            this.lblUrlUpdate.Name = "lblUrlUpdate";
            this.lblUrlUpdate.Size = new System.Drawing.Size(119, 13);
            this.lblUrlUpdate.TabIndex = 9;
            this.lblUrlUpdate.Text = "Adresy pre aktualizácie:";
            // 
            // lblUserAccountDomain
            // 
            this.lblUserAccountDomain.AutoSize = true;
            this.lblUserAccountDomain.Location = new System.Drawing.Point(3, 247);
            this.lblUserAccountDomain.Margin = new System.Windows.Forms.Padding(3);
            this.lblUserAccountDomain.Name = "lblUserAccountDomain";
            this.lblUserAccountDomain.Size = new System.Drawing.Size(50, 13);
            this.lblUserAccountDomain.TabIndex = 3;
            this.lblUserAccountDomain.Text = "Doména:";
            // 
            // chckAcceptInvalidSSLConnection
            // 
            this.chckAcceptInvalidSSLConnection.AutoSize = true;
            this.chckAcceptInvalidSSLConnection.Location = new System.Drawing.Point(135, 273);
            this.chckAcceptInvalidSSLConnection.Name = "chckAcceptInvalidSSLConnection";
            this.chckAcceptInvalidSSLConnection.Size = new System.Drawing.Size(202, 17);
            this.chckAcceptInvalidSSLConnection.TabIndex = 4;
            this.chckAcceptInvalidSSLConnection.Text = "Akceptovať nevalidné SSL pripojenie";
            this.chckAcceptInvalidSSLConnection.UseVisualStyleBackColor = true;
            // 
            // lblProxyPassword
            // 
            this.lblProxyPassword.AutoSize = true;
            this.lblProxyPassword.Location = new System.Drawing.Point(3, 221);
            this.lblProxyPassword.Margin = new System.Windows.Forms.Padding(3);
            this.lblProxyPassword.Name = "lblProxyPassword";
            this.lblProxyPassword.Size = new System.Drawing.Size(125, 13);
            this.lblProxyPassword.TabIndex = 2;
            this.lblProxyPassword.Text = "Proxy heslo používateľa:";
            // 
            // txtUserAccountDomain
            // 
            this.txtUserAccountDomain.Location = new System.Drawing.Point(135, 247);
            this.txtUserAccountDomain.MaxLength = 50;
            this.txtUserAccountDomain.Name = "txtUserAccountDomain";
            this.txtUserAccountDomain.Size = new System.Drawing.Size(300, 20);
            this.txtUserAccountDomain.TabIndex = 8;
            // 
            // lblProxyLogin
            // 
            this.lblProxyLogin.AutoSize = true;
            this.lblProxyLogin.Location = new System.Drawing.Point(3, 195);
            this.lblProxyLogin.Margin = new System.Windows.Forms.Padding(3);
            this.lblProxyLogin.Name = "lblProxyLogin";
            this.lblProxyLogin.Size = new System.Drawing.Size(126, 13);
            this.lblProxyLogin.TabIndex = 1;
            this.lblProxyLogin.Text = "Proxy meno používateľa:";
            // 
            // txtProxyPassword
            // 
            this.txtProxyPassword.Location = new System.Drawing.Point(135, 221);
            this.txtProxyPassword.MaxLength = 50;
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.PasswordChar = '*';
            this.txtProxyPassword.Size = new System.Drawing.Size(300, 20);
            this.txtProxyPassword.TabIndex = 7;
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.AutoSize = true;
            this.lblProxyPort.Location = new System.Drawing.Point(3, 169);
            this.lblProxyPort.Margin = new System.Windows.Forms.Padding(3);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(107, 13);
            this.lblProxyPort.TabIndex = 0;
            this.lblProxyPort.Text = "Port pre proxy server:";
            // 
            // txtProxyLogin
            // 
            this.txtProxyLogin.Location = new System.Drawing.Point(135, 195);
            this.txtProxyLogin.MaxLength = 50;
            this.txtProxyLogin.Name = "txtProxyLogin";
            this.txtProxyLogin.Size = new System.Drawing.Size(300, 20);
            this.txtProxyLogin.TabIndex = 6;
            // 
            // nudProxyPort
            // 
            this.nudProxyPort.Location = new System.Drawing.Point(135, 169);
            this.nudProxyPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudProxyPort.Name = "nudProxyPort";
            this.nudProxyPort.Size = new System.Drawing.Size(101, 20);
            this.nudProxyPort.TabIndex = 13;
            // 
            // gbAppConfig
            // 
            this.gbAppConfig.Controls.Add(this.chckShowExpandedTree);
            this.gbAppConfig.Controls.Add(this.chckShowCert);
            this.gbAppConfig.Controls.Add(this.btnStartDirSelect);
            this.gbAppConfig.Controls.Add(this.txtStartDir);
            this.gbAppConfig.Controls.Add(this.lblStartDir);
            this.gbAppConfig.Location = new System.Drawing.Point(12, 402);
            this.gbAppConfig.Name = "gbAppConfig";
            this.gbAppConfig.Size = new System.Drawing.Size(559, 102);
            this.gbAppConfig.TabIndex = 1;
            this.gbAppConfig.TabStop = false;
            this.gbAppConfig.Text = "Nastavenie aplikácie";
            // 
            // chckShowExpandedTree
            // 
            this.chckShowExpandedTree.AutoSize = true;
            this.chckShowExpandedTree.Location = new System.Drawing.Point(18, 72);
            this.chckShowExpandedTree.Name = "chckShowExpandedTree";
            this.chckShowExpandedTree.Size = new System.Drawing.Size(308, 17);
            this.chckShowExpandedTree.TabIndex = 5;
            this.chckShowExpandedTree.Text = "Zobrazovanie rozbaleného stromu podpísaného dokumentu";
            this.chckShowExpandedTree.UseVisualStyleBackColor = true;
            // 
            // chckShowCert
            // 
            this.chckShowCert.AutoSize = true;
            this.chckShowCert.Location = new System.Drawing.Point(18, 49);
            this.chckShowCert.Name = "chckShowCert";
            this.chckShowCert.Size = new System.Drawing.Size(248, 17);
            this.chckShowCert.TabIndex = 4;
            this.chckShowCert.Text = "Zobrazenie podpisového certifikátu dokumentu";
            this.chckShowCert.UseVisualStyleBackColor = true;
            // 
            // btnStartDirSelect
            // 
            this.btnStartDirSelect.Location = new System.Drawing.Point(522, 19);
            this.btnStartDirSelect.Name = "btnStartDirSelect";
            this.btnStartDirSelect.Size = new System.Drawing.Size(31, 26);
            this.btnStartDirSelect.TabIndex = 2;
            this.btnStartDirSelect.Text = "...";
            this.btnStartDirSelect.UseVisualStyleBackColor = true;
            this.btnStartDirSelect.Click += new System.EventHandler(this.btnStartDirSelect_Click);
            // 
            // txtStartDir
            // 
            this.txtStartDir.Enabled = false;
            this.txtStartDir.Location = new System.Drawing.Point(130, 23);
            this.txtStartDir.Name = "txtStartDir";
            this.txtStartDir.Size = new System.Drawing.Size(386, 20);
            this.txtStartDir.TabIndex = 1;
            // 
            // lblStartDir
            // 
            this.lblStartDir.AutoSize = true;
            this.lblStartDir.Location = new System.Drawing.Point(15, 26);
            this.lblStartDir.Name = "lblStartDir";
            this.lblStartDir.Size = new System.Drawing.Size(109, 13);
            this.lblStartDir.TabIndex = 0;
            this.lblStartDir.Text = "Predvolený priečinok:";
            // 
            // cbLanguage
            // 
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Location = new System.Drawing.Point(181, 19);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(186, 21);
            this.cbLanguage.TabIndex = 7;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(415, 510);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Uložiť";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(496, 510);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Zrušiť";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gbLanguage
            // 
            this.gbLanguage.Controls.Add(this.cbLanguage);
            this.gbLanguage.Location = new System.Drawing.Point(12, 12);
            this.gbLanguage.Name = "gbLanguage";
            this.gbLanguage.Size = new System.Drawing.Size(559, 47);
            this.gbLanguage.TabIndex = 4;
            this.gbLanguage.TabStop = false;
            this.gbLanguage.Text = "Jazyk aplikácie";
            // 
            // frmAppConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 540);
            this.Controls.Add(this.gbLanguage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gbAppConfig);
            this.Controls.Add(this.gbActConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAppConfig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Možnosti";
            this.Load += new System.EventHandler(this.frmAppConfig_Load);
            this.gbActConfig.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudProxyPort)).EndInit();
            this.gbAppConfig.ResumeLayout(false);
            this.gbAppConfig.PerformLayout();
            this.gbLanguage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbActConfig;
        private System.Windows.Forms.GroupBox gbAppConfig;
        private System.Windows.Forms.Button btnStartDirSelect;
        private System.Windows.Forms.TextBox txtStartDir;
        private System.Windows.Forms.Label lblStartDir;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chckShowCert;
        private System.Windows.Forms.CheckBox chckShowExpandedTree;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblUserAccountDomain;
        private System.Windows.Forms.Label lblProxyPassword;
        private System.Windows.Forms.Label lblProxyLogin;
        private System.Windows.Forms.Label lblUrlProxy;
        private System.Windows.Forms.CheckBox chckAcceptInvalidSSLConnection;
        private System.Windows.Forms.TextBox txtUserAccountDomain;
        private System.Windows.Forms.TextBox txtProxyPassword;
        private System.Windows.Forms.TextBox txtProxyLogin;
        private System.Windows.Forms.TextBox txtUrlProxy;
        private System.Windows.Forms.Label lblUrlUpdate;
        private System.Windows.Forms.TextBox txtUrl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnRemoveUrl;
        private System.Windows.Forms.Button btnAddUrl;
        private System.Windows.Forms.ListBox lbUrls;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.GroupBox gbLanguage;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.NumericUpDown nudProxyPort;
    }
}

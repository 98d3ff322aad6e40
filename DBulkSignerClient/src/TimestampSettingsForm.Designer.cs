using System.Windows.Forms;

partial class TimestampSettingsForm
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
		this.headerLayout = new System.Windows.Forms.TableLayoutPanel();
		this.headerPanel = new System.Windows.Forms.Panel();
		this.titleLabel = new System.Windows.Forms.Label();
		this.tsaProviderComboBox = new System.Windows.Forms.ComboBox();
		this.tsaProviderLabel = new System.Windows.Forms.Label();
		this.buttonsPanel = new System.Windows.Forms.Panel();
		this.cancelButton = new System.Windows.Forms.Button();
		this.saveButton = new System.Windows.Forms.Button();
		this.MainLayout = new System.Windows.Forms.TableLayoutPanel();
		this.tsaPolicyPanel = new System.Windows.Forms.Panel();
		this.tsaPolicySectionLabel = new System.Windows.Forms.Label();
		this.tsaPolicyTextBox = new System.Windows.Forms.TextBox();
		this.tsaPolicyLabel = new System.Windows.Forms.Label();
		this.authPanel = new System.Windows.Forms.Panel();
		this.authSeparatorPanel = new System.Windows.Forms.Panel();
		this.authSectionLabel = new System.Windows.Forms.Label();
		this.noCertificateRadioButton = new System.Windows.Forms.RadioButton();
		this.tokenRadioButton = new System.Windows.Forms.RadioButton();
		this.certificateRadioButton = new System.Windows.Forms.RadioButton();
		this.certificateFilePanel = new System.Windows.Forms.Panel();
		this.certificatePasswordTextBox = new System.Windows.Forms.TextBox();
		this.certificatePasswordLabel = new System.Windows.Forms.Label();
		this.browseCertificateButton = new System.Windows.Forms.Button();
		this.certificatePathTextBox = new System.Windows.Forms.TextBox();
		this.certificatePathLabel = new System.Windows.Forms.Label();
		this.tokenPanel = new System.Windows.Forms.Panel();
		this.selectCertificateButton = new System.Windows.Forms.Button();
		this.certificateSubjectTextBox = new System.Windows.Forms.TextBox();
		this.certificateSubjectLabel = new System.Windows.Forms.Label();
		this.basicAuthPanel = new System.Windows.Forms.Panel();
		this.basicPasswordTextBox = new System.Windows.Forms.TextBox();
		this.basicPasswordLabel = new System.Windows.Forms.Label();
		this.basicUserNameTextBox = new System.Windows.Forms.TextBox();
		this.basicUserNameLabel = new System.Windows.Forms.Label();
		this.serverPanel = new System.Windows.Forms.Panel();
		this.serverSeparatorPanel = new System.Windows.Forms.Panel();
		this.serverSectionLabel = new System.Windows.Forms.Label();
		this.acceptInvalidSslCheckBox = new System.Windows.Forms.CheckBox();
		this.digitalStampComboBox = new System.Windows.Forms.ComboBox();
		this.digitalStampLabel = new System.Windows.Forms.Label();
		this.serverAddressTextBox = new System.Windows.Forms.TextBox();
		this.serverAddressLabel = new System.Windows.Forms.Label();
		this.buttonsCoverPanel = new System.Windows.Forms.Panel();
		this.headerLayout.SuspendLayout();
		this.headerPanel.SuspendLayout();
		this.buttonsPanel.SuspendLayout();
		this.MainLayout.SuspendLayout();
		this.tsaPolicyPanel.SuspendLayout();
		this.authPanel.SuspendLayout();
		this.certificateFilePanel.SuspendLayout();
		this.tokenPanel.SuspendLayout();
		this.basicAuthPanel.SuspendLayout();
		this.serverPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// tableLayoutPanel1
		// 
		this.headerLayout.ColumnCount = 2;
		this.headerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0.9027081F));
		this.headerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 99.09729F));
		this.headerLayout.Controls.Add(this.headerPanel, 1, 0);
		this.headerLayout.Location = new System.Drawing.Point(-4, 4);
		this.headerLayout.Name = "tableLayoutPanel1";
		this.headerLayout.RowCount = 1;
		this.headerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.headerLayout.Size = new System.Drawing.Size(1005, 100);
		this.headerLayout.TabIndex = 0;
		// 
		// panel3
		// 
		this.headerPanel.BackColor = System.Drawing.Color.White;
		this.headerPanel.Controls.Add(this.titleLabel);
		this.headerPanel.Controls.Add(this.tsaProviderComboBox);
		this.headerPanel.Controls.Add(this.tsaProviderLabel);
		this.headerPanel.Location = new System.Drawing.Point(9, 0);
		this.headerPanel.Margin = new System.Windows.Forms.Padding(0);
		this.headerPanel.Name = "panel3";
		this.headerPanel.Size = new System.Drawing.Size(741, 100);
		this.headerPanel.TabIndex = 1;
		// 
		// label9
		// 
		this.titleLabel.AutoSize = true;
		this.titleLabel.Font = new System.Drawing.Font("Open Sans", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
		this.titleLabel.ForeColor = System.Drawing.Color.Black;
		this.titleLabel.Location = new System.Drawing.Point(5, 5);
		this.titleLabel.Name = "label9";
		this.titleLabel.Size = new System.Drawing.Size(204, 29);
		this.titleLabel.TabIndex = 8;
		this.titleLabel.Text = "Nastavenie aplikácie";
		// 
		// comboBox1
		// 
		this.tsaProviderComboBox.AccessibleDescription = "TSARux";
		this.tsaProviderComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.tsaProviderComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.tsaProviderComboBox.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.tsaProviderComboBox.FormattingEnabled = true;
		this.tsaProviderComboBox.Location = new System.Drawing.Point(9, 71);
		this.tsaProviderComboBox.Margin = new System.Windows.Forms.Padding(4);
		this.tsaProviderComboBox.Name = "comboBox1";
		this.tsaProviderComboBox.Size = new System.Drawing.Size(382, 23);
		this.tsaProviderComboBox.TabIndex = 1;
		// 
		// label1
		// 
		this.tsaProviderLabel.AutoSize = true;
		this.tsaProviderLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.tsaProviderLabel.ForeColor = System.Drawing.Color.Black;
		this.tsaProviderLabel.Location = new System.Drawing.Point(6, 50);
		this.tsaProviderLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.tsaProviderLabel.Name = "label1";
		this.tsaProviderLabel.Size = new System.Drawing.Size(200, 17);
		this.tsaProviderLabel.TabIndex = 3;
		this.tsaProviderLabel.Text = "Poskytovateľ Časovej pečiatky";
		// 
		// panel1
		// 
		this.buttonsPanel.Controls.Add(this.cancelButton);
		this.buttonsPanel.Controls.Add(this.saveButton);
		this.buttonsPanel.Location = new System.Drawing.Point(488, 382);
		this.buttonsPanel.Name = "panel1";
		this.buttonsPanel.Size = new System.Drawing.Size(242, 94);
		this.buttonsPanel.TabIndex = 7;
		this.buttonsPanel.Visible = false;
		// 
		// button2
		// 
		this.cancelButton.AccessibleDescription = "BtnCancel";
		this.cancelButton.FlatAppearance.BorderSize = 0;
		this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.cancelButton.Image = global::Lorbenia.eGOV.DBulkSignerClient.Resources.Storno80;
		this.cancelButton.Location = new System.Drawing.Point(134, 24);
		this.cancelButton.Name = "button2";
		this.cancelButton.Size = new System.Drawing.Size(98, 46);
		this.cancelButton.TabIndex = 2;
		this.cancelButton.UseVisualStyleBackColor = true;
		this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
		// 
		// button1
		// 
		this.saveButton.AccessibleDescription = "BtnSave";
		this.saveButton.FlatAppearance.BorderSize = 0;
		this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.saveButton.Image = global::Lorbenia.eGOV.DBulkSignerClient.Resources.Save80;
		this.saveButton.Location = new System.Drawing.Point(32, 24);
		this.saveButton.Name = "button1";
		this.saveButton.Size = new System.Drawing.Size(94, 46);
		this.saveButton.TabIndex = 1;
		this.saveButton.UseVisualStyleBackColor = true;
		this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
		// 
		// tableLayoutPanel2
		// 
		this.MainLayout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241))))); //243, 242, 241
		this.MainLayout.ColumnCount = 2;
		this.MainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0.7960199F));
		this.MainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 99.20398F));
		this.MainLayout.Controls.Add(this.tsaPolicyPanel, 1, 2);
		this.MainLayout.Controls.Add(this.authPanel, 1, 1);
		this.MainLayout.Controls.Add(this.serverPanel, 1, 0);
		this.MainLayout.Location = new System.Drawing.Point(-4, 110);
		this.MainLayout.Name = "tableLayoutPanel2";
		this.MainLayout.RowCount = 3;
		this.MainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.46154F));
		this.MainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.84616F));
		this.MainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 32.69231F));
		this.MainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
		this.MainLayout.Size = new System.Drawing.Size(750, 272);
		this.MainLayout.TabIndex = 1;
		// 
		// panel3
		// 
		this.tsaPolicyPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
		this.tsaPolicyPanel.Controls.Add(this.tsaPolicySectionLabel);
		this.tsaPolicyPanel.Controls.Add(this.tsaPolicyTextBox);
		this.tsaPolicyPanel.Controls.Add(this.tsaPolicyLabel);
		this.tsaPolicyPanel.Location = new System.Drawing.Point(5, 183);
		this.tsaPolicyPanel.Margin = new System.Windows.Forms.Padding(0);
		this.tsaPolicyPanel.Name = "panel3";
		this.tsaPolicyPanel.Size = new System.Drawing.Size(745, 84);
		this.tsaPolicyPanel.TabIndex = 5;
		// 
		// label17
		// 
		this.tsaPolicySectionLabel.AutoSize = true;
		this.tsaPolicySectionLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
		this.tsaPolicySectionLabel.ForeColor = System.Drawing.Color.Black;
		this.tsaPolicySectionLabel.Location = new System.Drawing.Point(8, 9);
		this.tsaPolicySectionLabel.Name = "label17";
		this.tsaPolicySectionLabel.Size = new System.Drawing.Size(275, 17);
		this.tsaPolicySectionLabel.TabIndex = 25;
		this.tsaPolicySectionLabel.Text = "2. Nastavenie TSA - Identifikátor politiky:";
		// 
		// textBox10
		// 
		this.tsaPolicyTextBox.AccessibleDescription = "TxtTSAPolicy";
		this.tsaPolicyTextBox.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.tsaPolicyTextBox.Location = new System.Drawing.Point(9, 55);
		this.tsaPolicyTextBox.Margin = new System.Windows.Forms.Padding(4);
		this.tsaPolicyTextBox.Name = "textBox10";
		this.tsaPolicyTextBox.Size = new System.Drawing.Size(251, 21);
		this.tsaPolicyTextBox.TabIndex = 1;
		// 
		// label7
		// 
		this.tsaPolicyLabel.AutoSize = true;
		this.tsaPolicyLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.tsaPolicyLabel.ForeColor = System.Drawing.Color.Black;
		this.tsaPolicyLabel.Location = new System.Drawing.Point(8, 32);
		this.tsaPolicyLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.tsaPolicyLabel.Name = "label7";
		this.tsaPolicyLabel.Size = new System.Drawing.Size(159, 17);
		this.tsaPolicyLabel.TabIndex = 4;
		this.tsaPolicyLabel.Text = "Identifikátor politiky:";
		// 
		// panel2
		// 
		this.authPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
		this.authPanel.Controls.Add(this.authSeparatorPanel);
		this.authPanel.Controls.Add(this.authSectionLabel);
		this.authPanel.Controls.Add(this.noCertificateRadioButton);
		this.authPanel.Controls.Add(this.tokenRadioButton);
		this.authPanel.Controls.Add(this.certificateRadioButton);
		this.authPanel.Controls.Add(this.certificateFilePanel);
		this.authPanel.Controls.Add(this.tokenPanel);
		this.authPanel.Controls.Add(this.basicAuthPanel);
		this.authPanel.Location = new System.Drawing.Point(5, 91);
		this.authPanel.Margin = new System.Windows.Forms.Padding(0);
		this.authPanel.Name = "panel2";
		this.authPanel.Size = new System.Drawing.Size(745, 88);
		this.authPanel.TabIndex = 3;
		// 
		// panel6
		// 
		this.authSeparatorPanel.BackColor = System.Drawing.Color.White;
		this.authSeparatorPanel.Location = new System.Drawing.Point(1, 78);
		this.authSeparatorPanel.Name = "panel6";
		this.authSeparatorPanel.Size = new System.Drawing.Size(744, 10);
		this.authSeparatorPanel.TabIndex = 9;
		// 
		// label16
		// 
		this.authSectionLabel.AutoSize = true;
		this.authSectionLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
		this.authSectionLabel.ForeColor = System.Drawing.Color.Black;
		this.authSectionLabel.Location = new System.Drawing.Point(8, 13);
		this.authSectionLabel.Name = "label16";
		this.authSectionLabel.Size = new System.Drawing.Size(178, 17);
		this.authSectionLabel.TabIndex = 24;
		this.authSectionLabel.Text = "1. Spôsob autentifikácie:";
		// 
		// pictureBox4
		// 
		this.noCertificateRadioButton.AccessibleDescription = "RdoNoAuth";
		this.noCertificateRadioButton.Appearance = System.Windows.Forms.Appearance.Button;
		this.noCertificateRadioButton.AutoSize = true;
		this.noCertificateRadioButton.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
		this.noCertificateRadioButton.FlatAppearance.BorderSize = 0;
		this.noCertificateRadioButton.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		this.noCertificateRadioButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
		this.noCertificateRadioButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
		this.noCertificateRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.noCertificateRadioButton.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.noCertificateRadioButton.ForeColor = System.Drawing.Color.Black;
		this.noCertificateRadioButton.Image = global::Lorbenia.eGOV.DBulkSignerClient.Resources.RadioButtonUnselected16x16;
		this.noCertificateRadioButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.noCertificateRadioButton.Location = new System.Drawing.Point(174, 35);
		this.noCertificateRadioButton.Name = "pictureBox4";
		this.noCertificateRadioButton.Size = new System.Drawing.Size(124, 30);
		this.noCertificateRadioButton.TabIndex = 3;
		this.noCertificateRadioButton.TabStop = true;
		this.noCertificateRadioButton.Text = "Bez certifikátu";
		this.noCertificateRadioButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.noCertificateRadioButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.noCertificateRadioButton.UseVisualStyleBackColor = true;
		this.noCertificateRadioButton.CheckedChanged += new System.EventHandler(this.noCertificateRadioButton_CheckedChanged);
		// 
		// pictureBox2
		// 
		this.tokenRadioButton.AccessibleDescription = "RdoToken";
		this.tokenRadioButton.Appearance = System.Windows.Forms.Appearance.Button;
		this.tokenRadioButton.AutoSize = true;
		this.tokenRadioButton.FlatAppearance.BorderSize = 0;
		this.tokenRadioButton.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		this.tokenRadioButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
		this.tokenRadioButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
		this.tokenRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.tokenRadioButton.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.tokenRadioButton.ForeColor = System.Drawing.Color.Black;
		this.tokenRadioButton.Image = global::Lorbenia.eGOV.DBulkSignerClient.Resources.RadioButtonUnselected16x16;
		this.tokenRadioButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.tokenRadioButton.Location = new System.Drawing.Point(78, 35);
		this.tokenRadioButton.Name = "pictureBox2";
		this.tokenRadioButton.Size = new System.Drawing.Size(101, 30);
		this.tokenRadioButton.TabIndex = 2;
		this.tokenRadioButton.TabStop = true;
		this.tokenRadioButton.Text = "Token/Karta";
		this.tokenRadioButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.tokenRadioButton.UseVisualStyleBackColor = true;
		this.tokenRadioButton.CheckedChanged += new System.EventHandler(this.tokenRadioButton_CheckedChanged);
		// 
		// pictureBox1
		// 
		this.certificateRadioButton.AccessibleDescription = "RdoCertificate";
		this.certificateRadioButton.Appearance = System.Windows.Forms.Appearance.Button;
		this.certificateRadioButton.AutoSize = true;
		this.certificateRadioButton.Checked = true;
		this.certificateRadioButton.FlatAppearance.BorderSize = 0;
		this.certificateRadioButton.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		this.certificateRadioButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
		this.certificateRadioButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
		this.certificateRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.certificateRadioButton.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.certificateRadioButton.ForeColor = System.Drawing.Color.Black;
		this.certificateRadioButton.Image = global::Lorbenia.eGOV.DBulkSignerClient.Resources.RadioButtonSelected16x16;
		this.certificateRadioButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.certificateRadioButton.Location = new System.Drawing.Point(8, 35);
		this.certificateRadioButton.Name = "pictureBox1";
		this.certificateRadioButton.Size = new System.Drawing.Size(70, 30);
		this.certificateRadioButton.TabIndex = 1;
		this.certificateRadioButton.TabStop = true;
		this.certificateRadioButton.Text = "Certifikát";
		this.certificateRadioButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.certificateRadioButton.UseVisualStyleBackColor = true;
		this.certificateRadioButton.CheckedChanged += new System.EventHandler(this.certificateRadioButton_CheckedChanged);
		// 
		// panel4
		// 
		this.certificateFilePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
		this.certificateFilePanel.Controls.Add(this.certificatePasswordTextBox);
		this.certificateFilePanel.Controls.Add(this.certificatePasswordLabel);
		this.certificateFilePanel.Controls.Add(this.browseCertificateButton);
		this.certificateFilePanel.Controls.Add(this.certificatePathTextBox);
		this.certificateFilePanel.Controls.Add(this.certificatePathLabel);
		this.certificateFilePanel.Location = new System.Drawing.Point(294, 0);
		this.certificateFilePanel.Name = "panel4";
		this.certificateFilePanel.Size = new System.Drawing.Size(442, 81);
		this.certificateFilePanel.TabIndex = 4;
		// 
		// textBox2
		// 
		this.certificatePasswordTextBox.AccessibleDescription = "TxtCertPass";
		this.certificatePasswordTextBox.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.certificatePasswordTextBox.Location = new System.Drawing.Point(273, 42);
		this.certificatePasswordTextBox.Margin = new System.Windows.Forms.Padding(4);
		this.certificatePasswordTextBox.Name = "textBox2";
		this.certificatePasswordTextBox.PasswordChar = '*';
		this.certificatePasswordTextBox.Size = new System.Drawing.Size(156, 21);
		this.certificatePasswordTextBox.TabIndex = 3;
		this.certificatePasswordTextBox.UseSystemPasswordChar = true;
		// 
		// LblSertPass
		// 
		this.certificatePasswordLabel.AutoSize = true;
		this.certificatePasswordLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.certificatePasswordLabel.ForeColor = System.Drawing.Color.Black;
		this.certificatePasswordLabel.Location = new System.Drawing.Point(275, 24);
		this.certificatePasswordLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.certificatePasswordLabel.Name = "LblSertPass";
		this.certificatePasswordLabel.Size = new System.Drawing.Size(44, 17);
		this.certificatePasswordLabel.TabIndex = 21;
		this.certificatePasswordLabel.Text = "Heslo:";
		// 
		// BtnSWitch
		// 
		this.browseCertificateButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.browseCertificateButton.FlatAppearance.BorderSize = 0;
		this.browseCertificateButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
		this.browseCertificateButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
		this.browseCertificateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.browseCertificateButton.Font = new System.Drawing.Font("Open Sans", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
		this.browseCertificateButton.Image = global::Lorbenia.eGOV.DBulkSignerClient.Resources.Search_plus;
		this.browseCertificateButton.Location = new System.Drawing.Point(228, 36);
		this.browseCertificateButton.Margin = new System.Windows.Forms.Padding(4);
		this.browseCertificateButton.Name = "BtnSWitch";
		this.browseCertificateButton.Size = new System.Drawing.Size(40, 34);
		this.browseCertificateButton.TabIndex = 2;
		this.browseCertificateButton.UseVisualStyleBackColor = true;
		this.browseCertificateButton.Click += new System.EventHandler(this.browseCertificateButton_Click);
		// 
		// textBox1
		// 
		this.certificatePathTextBox.AccessibleDescription = "TxtCertPath";
		this.certificatePathTextBox.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.certificatePathTextBox.Location = new System.Drawing.Point(10, 42);
		this.certificatePathTextBox.Margin = new System.Windows.Forms.Padding(4);
		this.certificatePathTextBox.Name = "textBox1";
		this.certificatePathTextBox.Size = new System.Drawing.Size(217, 21);
		this.certificatePathTextBox.TabIndex = 1;
		// 
		// label10
		// 
		this.certificatePathLabel.AutoSize = true;
		this.certificatePathLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.certificatePathLabel.ForeColor = System.Drawing.Color.Black;
		this.certificatePathLabel.Location = new System.Drawing.Point(12, 24);
		this.certificatePathLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.certificatePathLabel.Name = "label10";
		this.certificatePathLabel.Size = new System.Drawing.Size(96, 17);
		this.certificatePathLabel.TabIndex = 18;
		this.certificatePathLabel.Text = "Cesta certifikátu:";
		// 
		// panel5
		// 
		this.tokenPanel.Controls.Add(this.selectCertificateButton);
		this.tokenPanel.Controls.Add(this.certificateSubjectTextBox);
		this.tokenPanel.Controls.Add(this.certificateSubjectLabel);
		this.tokenPanel.Location = new System.Drawing.Point(297, 0);
		this.tokenPanel.Name = "panel5";
		this.tokenPanel.Size = new System.Drawing.Size(442, 81);
		this.tokenPanel.TabIndex = 7;
		// 
		// button1
		// 
		this.selectCertificateButton.FlatAppearance.BorderSize = 0;
		this.selectCertificateButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
		this.selectCertificateButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
		this.selectCertificateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.selectCertificateButton.Font = new System.Drawing.Font("Open Sans", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
		this.selectCertificateButton.Image = global::Lorbenia.eGOV.DBulkSignerClient.Resources.Search_plus;
		this.selectCertificateButton.Location = new System.Drawing.Point(369, 36);
		this.selectCertificateButton.Margin = new System.Windows.Forms.Padding(4);
		this.selectCertificateButton.Name = "button1";
		this.selectCertificateButton.Size = new System.Drawing.Size(40, 34);
		this.selectCertificateButton.TabIndex = 21;
		this.selectCertificateButton.UseVisualStyleBackColor = true;
		this.selectCertificateButton.Click += new System.EventHandler(this.selectCertificateButton_Click);
		// 
		// textBox4
		// 
		this.certificateSubjectTextBox.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.certificateSubjectTextBox.Location = new System.Drawing.Point(10, 42);
		this.certificateSubjectTextBox.Margin = new System.Windows.Forms.Padding(4);
		this.certificateSubjectTextBox.Name = "textBox4";
		this.certificateSubjectTextBox.Size = new System.Drawing.Size(351, 21);
		this.certificateSubjectTextBox.TabIndex = 19;
		// 
		// label12
		// 
		this.certificateSubjectLabel.AutoSize = true;
		this.certificateSubjectLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.certificateSubjectLabel.ForeColor = System.Drawing.Color.Black;
		this.certificateSubjectLabel.Location = new System.Drawing.Point(8, 23);
		this.certificateSubjectLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.certificateSubjectLabel.Name = "label12";
		this.certificateSubjectLabel.Size = new System.Drawing.Size(146, 17);
		this.certificateSubjectLabel.TabIndex = 18;
		this.certificateSubjectLabel.Text = "Certifikát - “subject”:";
		// 
		// panel7
		// 
		this.basicAuthPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
		this.basicAuthPanel.Controls.Add(this.basicPasswordTextBox);
		this.basicAuthPanel.Controls.Add(this.basicPasswordLabel);
		this.basicAuthPanel.Controls.Add(this.basicUserNameTextBox);
		this.basicAuthPanel.Controls.Add(this.basicUserNameLabel);
		this.basicAuthPanel.Location = new System.Drawing.Point(300, 0);
		this.basicAuthPanel.Name = "panel7";
		this.basicAuthPanel.Size = new System.Drawing.Size(442, 81);
		this.basicAuthPanel.TabIndex = 23;
		// 
		// textBox3
		// 
		this.basicPasswordTextBox.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.basicPasswordTextBox.Location = new System.Drawing.Point(236, 42);
		this.basicPasswordTextBox.Margin = new System.Windows.Forms.Padding(4);
		this.basicPasswordTextBox.Name = "textBox3";
		this.basicPasswordTextBox.PasswordChar = '*';
		this.basicPasswordTextBox.Size = new System.Drawing.Size(193, 21);
		this.basicPasswordTextBox.TabIndex = 22;
		this.basicPasswordTextBox.UseSystemPasswordChar = true;
		// 
		// label14
		// 
		this.basicPasswordLabel.AutoSize = true;
		this.basicPasswordLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.basicPasswordLabel.ForeColor = System.Drawing.Color.Black;
		this.basicPasswordLabel.Location = new System.Drawing.Point(239, 24);
		this.basicPasswordLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.basicPasswordLabel.Name = "label14";
		this.basicPasswordLabel.Size = new System.Drawing.Size(44, 17);
		this.basicPasswordLabel.TabIndex = 21;
		this.basicPasswordLabel.Text = "Heslo:";
		// 
		// textBox5
		// 
		this.basicUserNameTextBox.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.basicUserNameTextBox.Location = new System.Drawing.Point(10, 42);
		this.basicUserNameTextBox.Margin = new System.Windows.Forms.Padding(4);
		this.basicUserNameTextBox.Name = "textBox5";
		this.basicUserNameTextBox.Size = new System.Drawing.Size(217, 21);
		this.basicUserNameTextBox.TabIndex = 19;
		// 
		// label13
		// 
		this.basicUserNameLabel.AutoSize = true;
		this.basicUserNameLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.basicUserNameLabel.ForeColor = System.Drawing.Color.Black;
		this.basicUserNameLabel.Location = new System.Drawing.Point(12, 24);
		this.basicUserNameLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.basicUserNameLabel.Name = "label13";
		this.basicUserNameLabel.Size = new System.Drawing.Size(43, 17);
		this.basicUserNameLabel.TabIndex = 18;
		this.basicUserNameLabel.Text = "Meno:";
		// 
		// panel4
		// 
		this.serverPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
		this.serverPanel.Controls.Add(this.serverSeparatorPanel);
		this.serverPanel.Controls.Add(this.serverSectionLabel);
		this.serverPanel.Controls.Add(this.acceptInvalidSslCheckBox);
		this.serverPanel.Controls.Add(this.digitalStampComboBox);
		this.serverPanel.Controls.Add(this.digitalStampLabel);
		this.serverPanel.Controls.Add(this.serverAddressTextBox);
		this.serverPanel.Controls.Add(this.serverAddressLabel);
		this.serverPanel.Location = new System.Drawing.Point(5, 0);
		this.serverPanel.Margin = new System.Windows.Forms.Padding(0);
		this.serverPanel.Name = "panel4";
		this.serverPanel.Size = new System.Drawing.Size(745, 84);
		this.serverPanel.TabIndex = 2;
		this.serverPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.serverPanel_Paint);
		// 
		// panel2
		// 
		this.serverSeparatorPanel.BackColor = System.Drawing.Color.White;
		this.serverSeparatorPanel.Location = new System.Drawing.Point(-8, 71);
		this.serverSeparatorPanel.Name = "panel2";
		this.serverSeparatorPanel.Size = new System.Drawing.Size(755, 10);
		this.serverSeparatorPanel.TabIndex = 11;
		// 
		// label11
		// 
		this.serverSectionLabel.AutoSize = true;
		this.serverSectionLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
		this.serverSectionLabel.ForeColor = System.Drawing.Color.Black;
		this.serverSectionLabel.Location = new System.Drawing.Point(8, 4);
		this.serverSectionLabel.Name = "label11";
		this.serverSectionLabel.Size = new System.Drawing.Size(143, 17);
		this.serverSectionLabel.TabIndex = 9;
		this.serverSectionLabel.Text = "3. Odtlačok pečiatky:";
		// 
		// checkBox1
		// 
		this.acceptInvalidSslCheckBox.AccessibleDescription = "ChbIgnoreSSL";
		this.acceptInvalidSslCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
		this.acceptInvalidSslCheckBox.AutoSize = true;
		this.acceptInvalidSslCheckBox.FlatAppearance.BorderSize = 0;
		this.acceptInvalidSslCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
		this.acceptInvalidSslCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
		this.acceptInvalidSslCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
		this.acceptInvalidSslCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.acceptInvalidSslCheckBox.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.acceptInvalidSslCheckBox.ForeColor = System.Drawing.Color.Black;
		this.acceptInvalidSslCheckBox.Image = global::Lorbenia.eGOV.DBulkSignerClient.Resources.shield;
		this.acceptInvalidSslCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.acceptInvalidSslCheckBox.Location = new System.Drawing.Point(480, 38);
		this.acceptInvalidSslCheckBox.Name = "checkBox1";
		this.acceptInvalidSslCheckBox.Size = new System.Drawing.Size(218, 30);
		this.acceptInvalidSslCheckBox.TabIndex = 3;
		this.acceptInvalidSslCheckBox.Text = "Akceptovať neplatné SSL";
		this.acceptInvalidSslCheckBox.UseVisualStyleBackColor = true;
		this.acceptInvalidSslCheckBox.CheckedChanged += new System.EventHandler(this.acceptInvalidSslCheckBox_CheckedChanged);
		// 
		// comboBox2
		// 
		this.digitalStampComboBox.AccessibleDescription = "CboDigitalStamp";
		this.digitalStampComboBox.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.digitalStampComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.digitalStampComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
		this.digitalStampComboBox.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.digitalStampComboBox.FormattingEnabled = true;
		this.digitalStampComboBox.Location = new System.Drawing.Point(276, 42);
		this.digitalStampComboBox.Margin = new System.Windows.Forms.Padding(4);
		this.digitalStampComboBox.Name = "comboBox2";
		this.digitalStampComboBox.Size = new System.Drawing.Size(197, 23);
		this.digitalStampComboBox.TabIndex = 2;
		this.digitalStampComboBox.SelectedIndexChanged += new System.EventHandler(this.digitalStampComboBox_SelectedIndexChanged);
		// 
		// label6
		// 
		this.digitalStampLabel.AutoSize = true;
		this.digitalStampLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.digitalStampLabel.ForeColor = System.Drawing.Color.Black;
		this.digitalStampLabel.Location = new System.Drawing.Point(273, 21);
		this.digitalStampLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.digitalStampLabel.Name = "label6";
		this.digitalStampLabel.Size = new System.Drawing.Size(123, 17);
		this.digitalStampLabel.TabIndex = 4;
		this.digitalStampLabel.Text = "Odtlačok pečiatky:";
		// 
		// textBox8
		// 
		this.serverAddressTextBox.AccessibleDescription = "TxtServerUrl";
		this.serverAddressTextBox.Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
		this.serverAddressTextBox.Location = new System.Drawing.Point(10, 42);
		this.serverAddressTextBox.Margin = new System.Windows.Forms.Padding(4);
		this.serverAddressTextBox.Name = "textBox8";
		this.serverAddressTextBox.Size = new System.Drawing.Size(250, 21);
		this.serverAddressTextBox.TabIndex = 1;
		// 
		// label8
		// 
		this.serverAddressLabel.AutoSize = true;
		this.serverAddressLabel.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		this.serverAddressLabel.ForeColor = System.Drawing.Color.Black;
		this.serverAddressLabel.Location = new System.Drawing.Point(8, 21);
		this.serverAddressLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.serverAddressLabel.Name = "label8";
		this.serverAddressLabel.Size = new System.Drawing.Size(105, 17);
		this.serverAddressLabel.TabIndex = 2;
		this.serverAddressLabel.Text = "Adresa servera:";
		// 
		// panel8
		// 
		this.buttonsCoverPanel.BackColor = System.Drawing.Color.White;
		this.buttonsCoverPanel.Location = new System.Drawing.Point(488, 464);
		this.buttonsCoverPanel.Name = "panel8";
		this.buttonsCoverPanel.Size = new System.Drawing.Size(242, 12);
		this.buttonsCoverPanel.TabIndex = 5;
		// 
		// FrmParameters
		// 
		this.AccessibleRole = System.Windows.Forms.AccessibleRole.Dialog;
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.BackColor = System.Drawing.Color.White;
		this.ClientSize = new System.Drawing.Size(748, 475);
		this.Controls.Add(this.buttonsPanel);
		this.Controls.Add(this.buttonsCoverPanel);
		this.Controls.Add(this.MainLayout);
		this.Controls.Add(this.headerLayout);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "FrmParameters";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "FrmParameters";
		this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TimestampSettingsForm_FormClosed);
		this.Load += new System.EventHandler(this.TimestampSettingsForm_Load);
		this.headerLayout.ResumeLayout(false);
		this.headerPanel.ResumeLayout(false);
		this.headerPanel.PerformLayout();
		this.buttonsPanel.ResumeLayout(false);
		this.MainLayout.ResumeLayout(false);
		this.tsaPolicyPanel.ResumeLayout(false);
		this.tsaPolicyPanel.PerformLayout();
		this.authPanel.ResumeLayout(false);
		this.authPanel.PerformLayout();
		this.certificateFilePanel.ResumeLayout(false);
		this.certificateFilePanel.PerformLayout();
		this.tokenPanel.ResumeLayout(false);
		this.tokenPanel.PerformLayout();
		this.basicAuthPanel.ResumeLayout(false);
		this.basicAuthPanel.PerformLayout();
		this.serverPanel.ResumeLayout(false);
		this.serverPanel.PerformLayout();
		this.ResumeLayout(false);

  }

  #endregion

  private System.Windows.Forms.TableLayoutPanel headerLayout;
  private System.Windows.Forms.Panel headerPanel;
  private System.Windows.Forms.Panel tsaPolicyPanel;
  private System.Windows.Forms.Panel authPanel;
  private System.Windows.Forms.Panel serverPanel;
  private System.Windows.Forms.ComboBox tsaProviderComboBox;
  private System.Windows.Forms.Label tsaProviderLabel;
  private System.Windows.Forms.Panel buttonsPanel;
  private System.Windows.Forms.Button cancelButton;
  private System.Windows.Forms.Button saveButton;
  private System.Windows.Forms.TextBox serverAddressTextBox;
  private System.Windows.Forms.Label serverAddressLabel;
  private System.Windows.Forms.RadioButton tokenRadioButton;
  private System.Windows.Forms.RadioButton certificateRadioButton;
  private System.Windows.Forms.CheckBox acceptInvalidSslCheckBox;
  private System.Windows.Forms.ComboBox digitalStampComboBox;
  private System.Windows.Forms.Label digitalStampLabel;
  private System.Windows.Forms.TextBox tsaPolicyTextBox;
  private System.Windows.Forms.Label tsaPolicyLabel;
  protected internal System.Windows.Forms.TableLayoutPanel MainLayout;
  private System.Windows.Forms.Panel certificateFilePanel;
  private System.Windows.Forms.TextBox certificatePasswordTextBox;
  private System.Windows.Forms.Label certificatePasswordLabel;
  private System.Windows.Forms.Button browseCertificateButton;
  private System.Windows.Forms.TextBox certificatePathTextBox;
  private System.Windows.Forms.Label certificatePathLabel;
  private System.Windows.Forms.Panel tokenPanel;
  private System.Windows.Forms.TextBox certificateSubjectTextBox;
  private System.Windows.Forms.Label certificateSubjectLabel;
  private System.Windows.Forms.Button selectCertificateButton;
  private System.Windows.Forms.RadioButton noCertificateRadioButton;
  private System.Windows.Forms.Panel basicAuthPanel;
  private System.Windows.Forms.TextBox basicPasswordTextBox;
  private System.Windows.Forms.Label basicPasswordLabel;
  private System.Windows.Forms.TextBox basicUserNameTextBox;
  private System.Windows.Forms.Label basicUserNameLabel;
  private System.Windows.Forms.Panel buttonsCoverPanel;
  private System.Windows.Forms.Label titleLabel;
  private System.Windows.Forms.Label serverSectionLabel;
  private System.Windows.Forms.Label tsaPolicySectionLabel;
  private System.Windows.Forms.Label authSectionLabel;
  private System.Windows.Forms.Panel authSeparatorPanel;
  private System.Windows.Forms.Panel serverSeparatorPanel;
}

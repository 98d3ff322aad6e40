partial class EFormSettingsForm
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

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EFormSettingsForm));
        this.label1 = new System.Windows.Forms.Label();
        this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
        this.panelTextXSL = new System.Windows.Forms.Panel();
        this.textBoxUriXSD = new System.Windows.Forms.TextBox();
        this.labelUriXSD = new System.Windows.Forms.Label();
        this.panelComboBoxLanguage = new System.Windows.Forms.Panel();
        this.labelTitleLanguageID = new System.Windows.Forms.Label();
        this.labelTitleDot = new System.Windows.Forms.Label();
        this.textBoxMinorVersion = new System.Windows.Forms.TextBox();
        this.comboBoxLanguageID = new System.Windows.Forms.ComboBox();
        this.textBoxMajorVersion = new System.Windows.Forms.TextBox();
        this.labelTitleVersion = new System.Windows.Forms.Label();
        this.panelComboBoxTransformationType = new System.Windows.Forms.Panel();
        this.comboBoxTransformType = new System.Windows.Forms.ComboBox();
        this.labelTitleTransformationType = new System.Windows.Forms.Label();
        this.panelDateTimePickerGoodFrom = new System.Windows.Forms.Panel();
        this.dateTimePickerGoodFrom = new System.Windows.Forms.DateTimePicker();
        this.labelTitleGoodFrom = new System.Windows.Forms.Label();
        this.panelTextXSD = new System.Windows.Forms.Panel();
        this.textBoxUriXSL = new System.Windows.Forms.TextBox();
        this.labelUriXSL = new System.Windows.Forms.Label();
        this.panelTextBoxFileXSL = new System.Windows.Forms.Panel();
        this.buttonSelectFile = new System.Windows.Forms.Button();
        this.textBoxFileXSL = new System.Windows.Forms.TextBox();
        this.labelFileXSL = new System.Windows.Forms.Label();
        this.panelTextBoxDescription = new System.Windows.Forms.Panel();
        this.textBoxDescription = new System.Windows.Forms.TextBox();
        this.labelTitleDescription = new System.Windows.Forms.Label();
        this.panelTextBoxFileXSD = new System.Windows.Forms.Panel();
        this.buttonSelectFileXSD = new System.Windows.Forms.Button();
        this.textBoxFileXSD = new System.Windows.Forms.TextBox();
        this.labelTitleFileXSD = new System.Windows.Forms.Label();
        this.panelTextBoxIdentifier = new System.Windows.Forms.Panel();
        this.textBoxIdentifier = new System.Windows.Forms.TextBox();
        this.labelTitleIdentifier = new System.Windows.Forms.Label();
        this.buttonHideDesign = new System.Windows.Forms.Button();
        this.buttonCreate = new System.Windows.Forms.Button();
        this.panelRadioButton = new System.Windows.Forms.Panel();
        this.radioButtonEKRzipFiles = new System.Windows.Forms.RadioButton();
        this.radioButtonLocalFile = new System.Windows.Forms.RadioButton();
        this.radioButtonLoadEForm = new System.Windows.Forms.RadioButton();
        this.radioButtonAutomaticDownload = new System.Windows.Forms.RadioButton();
        this.panelEGov = new System.Windows.Forms.Panel();
        this.buttonSelectFileZipForm = new System.Windows.Forms.Button();
        this.textBoxLocalFile = new System.Windows.Forms.TextBox();
        this.labelTitleLocalForm = new System.Windows.Forms.Label();
        this.panelMessageProcess = new System.Windows.Forms.Panel();
        this.labelTitleProccess = new System.Windows.Forms.Label();
        this.backgroundWorkerDownload = new System.ComponentModel.BackgroundWorker();
        this.labelProccess = new System.Windows.Forms.Label();
        this.panelTop = new System.Windows.Forms.Panel();
        this.panelButton = new System.Windows.Forms.Panel();
        this.labelProccessEKR = new System.Windows.Forms.Label();
        this.backgroundWorkerDownloadEKR = new System.ComponentModel.BackgroundWorker();
        this.panelMessageProcessEKR = new System.Windows.Forms.Panel();
        this.InfoEKR = new System.Windows.Forms.Label();
        this.tableLayoutPanelMain.SuspendLayout();
        this.panelTextXSL.SuspendLayout();
        this.panelComboBoxLanguage.SuspendLayout();
        this.panelComboBoxTransformationType.SuspendLayout();
        this.panelDateTimePickerGoodFrom.SuspendLayout();
        this.panelTextXSD.SuspendLayout();
        this.panelTextBoxFileXSL.SuspendLayout();
        this.panelTextBoxDescription.SuspendLayout();
        this.panelTextBoxFileXSD.SuspendLayout();
        this.panelTextBoxIdentifier.SuspendLayout();
        this.panelRadioButton.SuspendLayout();
        this.panelEGov.SuspendLayout();
        this.panelMessageProcess.SuspendLayout();
        this.panelTop.SuspendLayout();
        this.panelButton.SuspendLayout();
        this.panelMessageProcessEKR.SuspendLayout();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
        this.label1.Location = new System.Drawing.Point(64, 26);
        this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(184, 29);
        this.label1.TabIndex = 0;
        this.label1.Text = "Formulárová sada";
        // 
        // tableLayoutPanelMain
        // 
        this.tableLayoutPanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
        this.tableLayoutPanelMain.ColumnCount = 2;
        this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 52.46132F));
        this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47.53868F));
        this.tableLayoutPanelMain.Controls.Add(this.panelTextXSL, 1, 3);
        this.tableLayoutPanelMain.Controls.Add(this.panelComboBoxLanguage, 1, 0);
        this.tableLayoutPanelMain.Controls.Add(this.panelDateTimePickerGoodFrom, 0, 0);
        this.tableLayoutPanelMain.Controls.Add(this.panelTextXSD, 0, 3);
        this.tableLayoutPanelMain.Controls.Add(this.panelTextBoxFileXSL, 1, 1);
        this.tableLayoutPanelMain.Controls.Add(this.panelTextBoxDescription, 0, 1);
        this.tableLayoutPanelMain.Controls.Add(this.panelTextBoxFileXSD, 1, 2);
        this.tableLayoutPanelMain.Controls.Add(this.panelTextBoxIdentifier, 0, 4);
        this.tableLayoutPanelMain.Controls.Add(this.panelComboBoxTransformationType, 0, 2);
        this.tableLayoutPanelMain.Location = new System.Drawing.Point(3, 151);
        this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
        this.tableLayoutPanelMain.RowCount = 5;
        this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 24.72727F));
        this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 24.72727F));
        this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
        this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
        this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 68F));
        this.tableLayoutPanelMain.Size = new System.Drawing.Size(951, 418);
        this.tableLayoutPanelMain.TabIndex = 6;
        // 
        // panelTextXSL
        // 
        this.panelTextXSL.Controls.Add(this.textBoxUriXSD);
        this.panelTextXSL.Controls.Add(this.labelUriXSD);
        this.panelTextXSL.Location = new System.Drawing.Point(501, 263);
        this.panelTextXSL.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelTextXSL.Name = "panelTextXSL";
        this.panelTextXSL.Size = new System.Drawing.Size(445, 81);
        this.panelTextXSL.TabIndex = 8;
        // 
        // textBoxUriXSD
        // 
        this.textBoxUriXSD.AccessibleDescription = ResourceStrings.ResolveString(-69118333);
        this.textBoxUriXSD.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.textBoxUriXSD.Location = new System.Drawing.Point(16, 37);
        this.textBoxUriXSD.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxUriXSD.Name = "textBoxUriXSD";
        this.textBoxUriXSD.Size = new System.Drawing.Size(339, 21);
        this.textBoxUriXSD.TabIndex = 1;
        // 
        // labelUriXSD
        // 
        this.labelUriXSD.AutoSize = true;
        this.labelUriXSD.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelUriXSD.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelUriXSD.Location = new System.Drawing.Point(19, 9);
        this.labelUriXSD.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelUriXSD.Name = "labelUriXSD";
        this.labelUriXSD.Size = new System.Drawing.Size(68, 18);
        this.labelUriXSD.TabIndex = 6;
        this.labelUriXSD.Text = "Verejné  URI XSD:";
        // 
        // panelComboBoxLanguage
        // 
        this.panelComboBoxLanguage.Controls.Add(this.labelTitleLanguageID);
        this.panelComboBoxLanguage.Controls.Add(this.labelTitleDot);
        this.panelComboBoxLanguage.Controls.Add(this.textBoxMinorVersion);
        this.panelComboBoxLanguage.Controls.Add(this.comboBoxLanguageID);
        this.panelComboBoxLanguage.Controls.Add(this.textBoxMajorVersion);
        this.panelComboBoxLanguage.Controls.Add(this.labelTitleVersion);
        this.panelComboBoxLanguage.Location = new System.Drawing.Point(501, 2);
        this.panelComboBoxLanguage.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelComboBoxLanguage.Name = "panelComboBoxLanguage";
        this.panelComboBoxLanguage.Size = new System.Drawing.Size(445, 79);
        this.panelComboBoxLanguage.TabIndex = 3;
        // 
        // labelTitleLanguageID
        // 
        this.labelTitleLanguageID.AutoSize = true;
        this.labelTitleLanguageID.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelTitleLanguageID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelTitleLanguageID.Location = new System.Drawing.Point(11, 9);
        this.labelTitleLanguageID.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitleLanguageID.Name = "labelTitleLanguageID";
        this.labelTitleLanguageID.Size = new System.Drawing.Size(47, 18);
        this.labelTitleLanguageID.TabIndex = 8;
        this.labelTitleLanguageID.Text = "Jazyk ID:";
        // 
        // labelTitleDot
        // 
        this.labelTitleDot.AutoSize = true;
        this.labelTitleDot.Location = new System.Drawing.Point(253, 44);
        this.labelTitleDot.Name = "labelTitleDot";
        this.labelTitleDot.Size = new System.Drawing.Size(13, 17);
        this.labelTitleDot.TabIndex = 11;
        this.labelTitleDot.Text = ".";
        // 
        // textBoxMinorVersion
        // 
        this.textBoxMinorVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.textBoxMinorVersion.Location = new System.Drawing.Point(273, 39);
        this.textBoxMinorVersion.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxMinorVersion.Name = "textBoxMinorVersion";
        this.textBoxMinorVersion.Size = new System.Drawing.Size(81, 21);
        this.textBoxMinorVersion.TabIndex = 3;
        this.textBoxMinorVersion.TextChanged += new System.EventHandler(this.textBoxMinorVersion_TextChanged);
        // 
        // comboBoxLanguageID
        // 
        this.comboBoxLanguageID.AccessibleDescription = "LanguageID";
        this.comboBoxLanguageID.Cursor = System.Windows.Forms.Cursors.Arrow;
        this.comboBoxLanguageID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxLanguageID.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.comboBoxLanguageID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.comboBoxLanguageID.FormattingEnabled = true;
        this.comboBoxLanguageID.Location = new System.Drawing.Point(16, 37);
        this.comboBoxLanguageID.Margin = new System.Windows.Forms.Padding(4);
        this.comboBoxLanguageID.Name = "comboBoxLanguageID";
        this.comboBoxLanguageID.Size = new System.Drawing.Size(100, 23);
        this.comboBoxLanguageID.TabIndex = 1;
        // 
        // textBoxMajorVersion
        // 
        this.textBoxMajorVersion.AccessibleDescription = "Version.Major";
        this.textBoxMajorVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.textBoxMajorVersion.Location = new System.Drawing.Point(167, 39);
        this.textBoxMajorVersion.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxMajorVersion.Name = "textBoxMajorVersion";
        this.textBoxMajorVersion.Size = new System.Drawing.Size(77, 21);
        this.textBoxMajorVersion.TabIndex = 2;
        // 
        // labelTitleVersion
        // 
        this.labelTitleVersion.AutoSize = true;
        this.labelTitleVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelTitleVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelTitleVersion.Location = new System.Drawing.Point(161, 9);
        this.labelTitleVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitleVersion.Name = "labelTitleVersion";
        this.labelTitleVersion.Size = new System.Drawing.Size(49, 18);
        this.labelTitleVersion.TabIndex = 4;
        this.labelTitleVersion.Text = "Verzia:";
        // 
        // panelComboBoxTransformationType
        // 
        this.panelComboBoxTransformationType.Controls.Add(this.comboBoxTransformType);
        this.panelComboBoxTransformationType.Controls.Add(this.panelMessageProcess);
        this.panelComboBoxTransformationType.Controls.Add(this.labelTitleTransformationType);
        this.panelComboBoxTransformationType.Location = new System.Drawing.Point(3, 176);
        this.panelComboBoxTransformationType.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelComboBoxTransformationType.Name = "panelComboBoxTransformationType";
        this.panelComboBoxTransformationType.Size = new System.Drawing.Size(491, 79);
        this.panelComboBoxTransformationType.TabIndex = 5;
        // 
        // comboBoxTransformType
        // 
        this.comboBoxTransformType.AccessibleDescription = "TypeTransformationType";
        this.comboBoxTransformType.Cursor = System.Windows.Forms.Cursors.Arrow;
        this.comboBoxTransformType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxTransformType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.comboBoxTransformType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.comboBoxTransformType.FormattingEnabled = true;
        this.comboBoxTransformType.Location = new System.Drawing.Point(68, 33);
        this.comboBoxTransformType.Margin = new System.Windows.Forms.Padding(4);
        this.comboBoxTransformType.Name = "comboBoxTransformType";
        this.comboBoxTransformType.Size = new System.Drawing.Size(380, 23);
        this.comboBoxTransformType.TabIndex = 1;
        // 
        // labelTitleTransformationType
        // 
        this.labelTitleTransformationType.AutoSize = true;
        this.labelTitleTransformationType.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelTitleTransformationType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelTitleTransformationType.Location = new System.Drawing.Point(67, 6);
        this.labelTitleTransformationType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitleTransformationType.Name = "labelTitleTransformationType";
        this.labelTitleTransformationType.Size = new System.Drawing.Size(127, 18);
        this.labelTitleTransformationType.TabIndex = 6;
        this.labelTitleTransformationType.Text = "Typ XSLT:";
        // 
        // panelDateTimePickerGoodFrom
        // 
        this.panelDateTimePickerGoodFrom.Controls.Add(this.dateTimePickerGoodFrom);
        this.panelDateTimePickerGoodFrom.Controls.Add(this.labelTitleGoodFrom);
        this.panelDateTimePickerGoodFrom.Location = new System.Drawing.Point(3, 2);
        this.panelDateTimePickerGoodFrom.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelDateTimePickerGoodFrom.Name = "panelDateTimePickerGoodFrom";
        this.panelDateTimePickerGoodFrom.Size = new System.Drawing.Size(491, 79);
        this.panelDateTimePickerGoodFrom.TabIndex = 2;
        // 
        // dateTimePickerGoodFrom
        // 
        this.dateTimePickerGoodFrom.AccessibleDescription = "DatumPlatnostiOd";
        this.dateTimePickerGoodFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.dateTimePickerGoodFrom.Location = new System.Drawing.Point(68, 39);
        this.dateTimePickerGoodFrom.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.dateTimePickerGoodFrom.Name = "dateTimePickerGoodFrom";
        this.dateTimePickerGoodFrom.Size = new System.Drawing.Size(380, 21);
        this.dateTimePickerGoodFrom.TabIndex = 1;
        // 
        // labelTitleGoodFrom
        // 
        this.labelTitleGoodFrom.AutoSize = true;
        this.labelTitleGoodFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelTitleGoodFrom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelTitleGoodFrom.Location = new System.Drawing.Point(67, 15);
        this.labelTitleGoodFrom.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitleGoodFrom.Name = "labelTitleGoodFrom";
        this.labelTitleGoodFrom.Size = new System.Drawing.Size(72, 18);
        this.labelTitleGoodFrom.TabIndex = 12;
        this.labelTitleGoodFrom.Text = "Platný od:";
        // 
        // panelTextXSD
        // 
        this.panelTextXSD.Controls.Add(this.textBoxUriXSL);
        this.panelTextXSD.Controls.Add(this.labelUriXSL);
        this.panelTextXSD.Location = new System.Drawing.Point(3, 263);
        this.panelTextXSD.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelTextXSD.Name = "panelTextXSD";
        this.panelTextXSD.Size = new System.Drawing.Size(491, 81);
        this.panelTextXSD.TabIndex = 7;
        // 
        // textBoxUriXSL
        // 
        this.textBoxUriXSL.AccessibleDescription = "Identifikator";
        this.textBoxUriXSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.textBoxUriXSL.Location = new System.Drawing.Point(68, 37);
        this.textBoxUriXSL.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxUriXSL.Name = "textBoxUriXSL";
        this.textBoxUriXSL.Size = new System.Drawing.Size(380, 21);
        this.textBoxUriXSL.TabIndex = 1;
        // 
        // labelUriXSL
        // 
        this.labelUriXSL.AutoSize = true;
        this.labelUriXSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelUriXSL.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelUriXSL.Location = new System.Drawing.Point(65, 9);
        this.labelUriXSL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelUriXSL.Name = "labelUriXSL";
        this.labelUriXSL.Size = new System.Drawing.Size(65, 18);
        this.labelUriXSL.TabIndex = 4;
        this.labelUriXSL.Text = "Verejné URI XSL:";
        // 
        // panelTextBoxFileXSL
        // 
        this.panelTextBoxFileXSL.Controls.Add(this.buttonSelectFile);
        this.panelTextBoxFileXSL.Controls.Add(this.textBoxFileXSL);
        this.panelTextBoxFileXSL.Controls.Add(this.labelFileXSL);
        this.panelTextBoxFileXSL.Location = new System.Drawing.Point(501, 89);
        this.panelTextBoxFileXSL.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelTextBoxFileXSL.Name = "panelTextBoxFileXSL";
        this.panelTextBoxFileXSL.Size = new System.Drawing.Size(445, 79);
        this.panelTextBoxFileXSL.TabIndex = 4;
        // 
        // buttonSelectFile
        // 
        this.buttonSelectFile.AccessibleDescription = "SelectXSL";
        this.buttonSelectFile.Cursor = System.Windows.Forms.Cursors.Hand;
        this.buttonSelectFile.FlatAppearance.BorderSize = 0;
        this.buttonSelectFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
        this.buttonSelectFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
        this.buttonSelectFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.buttonSelectFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
        this.buttonSelectFile.Image = ((System.Drawing.Image)(resources.GetObject("buttonSelectFile.Image")));
        this.buttonSelectFile.Location = new System.Drawing.Point(368, 39);
        this.buttonSelectFile.Margin = new System.Windows.Forms.Padding(4);
        this.buttonSelectFile.Name = "buttonSelectFile";
        this.buttonSelectFile.Size = new System.Drawing.Size(48, 34);
        this.buttonSelectFile.TabIndex = 2;
        this.buttonSelectFile.UseVisualStyleBackColor = true;
        this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
        // 
        // textBoxFileXSL
        // 
        this.textBoxFileXSL.AccessibleDescription = "PathXSL";
        this.textBoxFileXSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.textBoxFileXSL.Location = new System.Drawing.Point(16, 43);
        this.textBoxFileXSL.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxFileXSL.Name = "textBoxFileXSL";
        this.textBoxFileXSL.Size = new System.Drawing.Size(339, 21);
        this.textBoxFileXSL.TabIndex = 1;
        // 
        // labelFileXSL
        // 
        this.labelFileXSL.AutoSize = true;
        this.labelFileXSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelFileXSL.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelFileXSL.Location = new System.Drawing.Point(19, 15);
        this.labelFileXSL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelFileXSL.Name = "labelFileXSL";
        this.labelFileXSL.Size = new System.Drawing.Size(45, 18);
        this.labelFileXSL.TabIndex = 21;
        this.labelFileXSL.Text = "XSLT:";
        // 
        // panelTextBoxDescription
        // 
        this.panelTextBoxDescription.Controls.Add(this.textBoxDescription);
        this.panelTextBoxDescription.Controls.Add(this.labelTitleDescription);
        this.panelTextBoxDescription.Location = new System.Drawing.Point(3, 89);
        this.panelTextBoxDescription.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelTextBoxDescription.Name = "panelTextBoxDescription";
        this.panelTextBoxDescription.Size = new System.Drawing.Size(491, 79);
        this.panelTextBoxDescription.TabIndex = 3;
        // 
        // textBoxDescription
        // 
        this.textBoxDescription.AccessibleDescription = "TextDescription";
        this.textBoxDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.textBoxDescription.Location = new System.Drawing.Point(68, 43);
        this.textBoxDescription.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxDescription.Name = "textBoxDescription";
        this.textBoxDescription.Size = new System.Drawing.Size(380, 21);
        this.textBoxDescription.TabIndex = 1;
        // 
        // labelTitleDescription
        // 
        this.labelTitleDescription.AutoSize = true;
        this.labelTitleDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelTitleDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelTitleDescription.Location = new System.Drawing.Point(64, 15);
        this.labelTitleDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitleDescription.Name = "labelTitleDescription";
        this.labelTitleDescription.Size = new System.Drawing.Size(113, 18);
        this.labelTitleDescription.TabIndex = 2;
        this.labelTitleDescription.Text = "Popis:";
        // 
        // panelTextBoxFileXSD
        // 
        this.panelTextBoxFileXSD.Controls.Add(this.buttonSelectFileXSD);
        this.panelTextBoxFileXSD.Controls.Add(this.textBoxFileXSD);
        this.panelTextBoxFileXSD.Controls.Add(this.labelTitleFileXSD);
        this.panelTextBoxFileXSD.Location = new System.Drawing.Point(501, 176);
        this.panelTextBoxFileXSD.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelTextBoxFileXSD.Name = "panelTextBoxFileXSD";
        this.panelTextBoxFileXSD.Size = new System.Drawing.Size(445, 79);
        this.panelTextBoxFileXSD.TabIndex = 6;
        // 
        // buttonSelectFileXSD
        // 
        this.buttonSelectFileXSD.AccessibleDescription = "SelectXSD";
        this.buttonSelectFileXSD.Cursor = System.Windows.Forms.Cursors.Hand;
        this.buttonSelectFileXSD.FlatAppearance.BorderSize = 0;
        this.buttonSelectFileXSD.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
        this.buttonSelectFileXSD.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
        this.buttonSelectFileXSD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.buttonSelectFileXSD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
        this.buttonSelectFileXSD.Image = ((System.Drawing.Image)(resources.GetObject("buttonSelectFileXSD.Image")));
        this.buttonSelectFileXSD.Location = new System.Drawing.Point(368, 30);
        this.buttonSelectFileXSD.Margin = new System.Windows.Forms.Padding(4);
        this.buttonSelectFileXSD.Name = "buttonSelectFileXSD";
        this.buttonSelectFileXSD.Size = new System.Drawing.Size(48, 34);
        this.buttonSelectFileXSD.TabIndex = 2;
        this.buttonSelectFileXSD.UseVisualStyleBackColor = true;
        this.buttonSelectFileXSD.Click += new System.EventHandler(this.buttonSelectFileXSD_Click);
        // 
        // textBoxFileXSD
        // 
        this.textBoxFileXSD.AccessibleDescription = "PathXSD";
        this.textBoxFileXSD.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.textBoxFileXSD.Location = new System.Drawing.Point(15, 37);
        this.textBoxFileXSD.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxFileXSD.Name = "textBoxFileXSD";
        this.textBoxFileXSD.Size = new System.Drawing.Size(339, 21);
        this.textBoxFileXSD.TabIndex = 1;
        // 
        // labelTitleFileXSD
        // 
        this.labelTitleFileXSD.AutoSize = true;
        this.labelTitleFileXSD.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelTitleFileXSD.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelTitleFileXSD.Location = new System.Drawing.Point(19, 11);
        this.labelTitleFileXSD.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitleFileXSD.Name = "labelTitleFileXSD";
        this.labelTitleFileXSD.Size = new System.Drawing.Size(39, 18);
        this.labelTitleFileXSD.TabIndex = 21;
        this.labelTitleFileXSD.Text = "XSD:";
        // 
        // panelTextBoxIdentifier
        // 
        this.panelTextBoxIdentifier.Controls.Add(this.textBoxIdentifier);
        this.panelTextBoxIdentifier.Controls.Add(this.labelTitleIdentifier);
        this.panelTextBoxIdentifier.Location = new System.Drawing.Point(4, 352);
        this.panelTextBoxIdentifier.Margin = new System.Windows.Forms.Padding(4);
        this.panelTextBoxIdentifier.Name = "panelTextBoxIdentifier";
        this.panelTextBoxIdentifier.Size = new System.Drawing.Size(488, 62);
        this.panelTextBoxIdentifier.TabIndex = 9;
        // 
        // textBoxIdentifier
        // 
        this.textBoxIdentifier.AccessibleDescription = "Identifikator";
        this.textBoxIdentifier.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.textBoxIdentifier.Location = new System.Drawing.Point(68, 34);
        this.textBoxIdentifier.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxIdentifier.Name = "textBoxIdentifier";
        this.textBoxIdentifier.Size = new System.Drawing.Size(380, 21);
        this.textBoxIdentifier.TabIndex = 6;
        // 
        // labelTitleIdentifier
        // 
        this.labelTitleIdentifier.AutoSize = true;
        this.labelTitleIdentifier.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelTitleIdentifier.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelTitleIdentifier.Location = new System.Drawing.Point(65, 14);
        this.labelTitleIdentifier.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitleIdentifier.Name = "labelTitleIdentifier";
        this.labelTitleIdentifier.Size = new System.Drawing.Size(83, 18);
        this.labelTitleIdentifier.TabIndex = 5;
        this.labelTitleIdentifier.Text = "Názov:";
        // 
        // buttonHideDesign
        // 
        this.buttonHideDesign.Cursor = System.Windows.Forms.Cursors.Hand;
        this.buttonHideDesign.FlatAppearance.BorderSize = 0;
        this.buttonHideDesign.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
        this.buttonHideDesign.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
        this.buttonHideDesign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.buttonHideDesign.Image = ((System.Drawing.Image)(resources.GetObject("buttonHideDesign.Image")));
        this.buttonHideDesign.Location = new System.Drawing.Point(768, 14);
        this.buttonHideDesign.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.buttonHideDesign.Name = "buttonHideDesign";
        this.buttonHideDesign.Size = new System.Drawing.Size(108, 59);
        this.buttonHideDesign.TabIndex = 2;
        this.buttonHideDesign.UseVisualStyleBackColor = true;
        this.buttonHideDesign.Click += new System.EventHandler(this.buttonClose_Click);
        // 
        // buttonCreate
        // 
        this.buttonCreate.Cursor = System.Windows.Forms.Cursors.Hand;
        this.buttonCreate.FlatAppearance.BorderColor = System.Drawing.Color.White;
        this.buttonCreate.FlatAppearance.BorderSize = 0;
        this.buttonCreate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
        this.buttonCreate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
        this.buttonCreate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.buttonCreate.Image = ((System.Drawing.Image)(resources.GetObject("buttonCreate.Image")));
        this.buttonCreate.Location = new System.Drawing.Point(648, 14);
        this.buttonCreate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.buttonCreate.Name = "buttonCreate";
        this.buttonCreate.Size = new System.Drawing.Size(109, 59);
        this.buttonCreate.TabIndex = 1;
        this.buttonCreate.UseVisualStyleBackColor = true;
        this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
        // 
        // panelRadioButton
        // 
        this.panelRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
        this.panelRadioButton.Controls.Add(this.radioButtonEKRzipFiles);
        this.panelRadioButton.Controls.Add(this.radioButtonLocalFile);
        this.panelRadioButton.Controls.Add(this.radioButtonLoadEForm);
        this.panelRadioButton.Controls.Add(this.radioButtonAutomaticDownload);
        this.panelRadioButton.Location = new System.Drawing.Point(-9, 78);
        this.panelRadioButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelRadioButton.Name = "panelRadioButton";
        this.panelRadioButton.Size = new System.Drawing.Size(960, 69);
        this.panelRadioButton.TabIndex = 1;
        // 
        // radioButtonEKRzipFiles
        // 
        this.radioButtonEKRzipFiles.AccessibleDescription = "EKRzip";
        this.radioButtonEKRzipFiles.AutoSize = true;
        this.radioButtonEKRzipFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
        this.radioButtonEKRzipFiles.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.radioButtonEKRzipFiles.Location = new System.Drawing.Point(737, 20);
        this.radioButtonEKRzipFiles.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.radioButtonEKRzipFiles.Name = "radioButtonEKRzipFiles";
        this.radioButtonEKRzipFiles.Size = new System.Drawing.Size(166, 22);
        this.radioButtonEKRzipFiles.TabIndex = 4;
        this.radioButtonEKRzipFiles.Text = "EKR download";
        this.radioButtonEKRzipFiles.UseVisualStyleBackColor = true;
        // 
        // radioButtonLocalFile
        // 
        this.radioButtonLocalFile.AccessibleDescription = "LocalFile";
        this.radioButtonLocalFile.AutoSize = true;
        this.radioButtonLocalFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
        this.radioButtonLocalFile.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.radioButtonLocalFile.Location = new System.Drawing.Point(307, 20);
        this.radioButtonLocalFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.radioButtonLocalFile.Name = "radioButtonLocalFile";
        this.radioButtonLocalFile.Size = new System.Drawing.Size(166, 22);
        this.radioButtonLocalFile.TabIndex = 2;
        this.radioButtonLocalFile.Text = "Import lokál";
        this.radioButtonLocalFile.UseVisualStyleBackColor = true;
        this.radioButtonLocalFile.CheckedChanged += new System.EventHandler(this.radioButtonLocalFile_CheckChanged);
        // 
        // radioButtonLoadEForm
        // 
        this.radioButtonLoadEForm.AccessibleDescription = "GoFormPortal";
        this.radioButtonLoadEForm.AutoSize = true;
        this.radioButtonLoadEForm.Checked = true;
        this.radioButtonLoadEForm.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
        this.radioButtonLoadEForm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.radioButtonLoadEForm.Location = new System.Drawing.Point(548, 20);
        this.radioButtonLoadEForm.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.radioButtonLoadEForm.Name = "radioButtonLoadEForm";
        this.radioButtonLoadEForm.Size = new System.Drawing.Size(151, 22);
        this.radioButtonLoadEForm.TabIndex = 1;
        this.radioButtonLoadEForm.TabStop = true;
        this.radioButtonLoadEForm.Text = "Generované";
        this.radioButtonLoadEForm.UseVisualStyleBackColor = true;
        this.radioButtonLoadEForm.CheckedChanged += new System.EventHandler(this.radioButtonLoadEForm_CheckChanged);
        // 
        // radioButtonAutomaticDownload
        // 
        this.radioButtonAutomaticDownload.AccessibleDescription = "ManualForm";
        this.radioButtonAutomaticDownload.AutoSize = true;
        this.radioButtonAutomaticDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
        this.radioButtonAutomaticDownload.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.radioButtonAutomaticDownload.Location = new System.Drawing.Point(83, 20);
        this.radioButtonAutomaticDownload.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.radioButtonAutomaticDownload.Name = "radioButtonAutomaticDownload";
        this.radioButtonAutomaticDownload.Size = new System.Drawing.Size(154, 22);
        this.radioButtonAutomaticDownload.TabIndex = 3;
        this.radioButtonAutomaticDownload.Text = "Manuálny download ";
        this.radioButtonAutomaticDownload.UseVisualStyleBackColor = true;
        this.radioButtonAutomaticDownload.CheckedChanged += new System.EventHandler(this.radioButtonAutomaticDownload_CheckedChanged);
        // 
        // panelEGov
        // 
        this.panelEGov.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
        this.panelEGov.Controls.Add(this.buttonSelectFileZipForm);
        this.panelEGov.Controls.Add(this.textBoxLocalFile);
        this.panelEGov.Controls.Add(this.labelTitleLocalForm);
        this.panelEGov.Location = new System.Drawing.Point(3, 575);
        this.panelEGov.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelEGov.Name = "panelEGov";
        this.panelEGov.Size = new System.Drawing.Size(948, 87);
        this.panelEGov.TabIndex = 9;
        // 
        // buttonSelectFileZipForm
        // 
        this.buttonSelectFileZipForm.AccessibleDescription = "SelectLocalFile";
        this.buttonSelectFileZipForm.Cursor = System.Windows.Forms.Cursors.Hand;
        this.buttonSelectFileZipForm.FlatAppearance.BorderSize = 0;
        this.buttonSelectFileZipForm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
        this.buttonSelectFileZipForm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
        this.buttonSelectFileZipForm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.buttonSelectFileZipForm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
        this.buttonSelectFileZipForm.Image = ((System.Drawing.Image)(resources.GetObject("buttonSelectFileZipForm.Image")));
        this.buttonSelectFileZipForm.Location = new System.Drawing.Point(868, 26);
        this.buttonSelectFileZipForm.Margin = new System.Windows.Forms.Padding(4);
        this.buttonSelectFileZipForm.Name = "buttonSelectFileZipForm";
        this.buttonSelectFileZipForm.Size = new System.Drawing.Size(48, 34);
        this.buttonSelectFileZipForm.TabIndex = 2;
        this.buttonSelectFileZipForm.UseVisualStyleBackColor = true;
        this.buttonSelectFileZipForm.Click += new System.EventHandler(this.buttonLocalFile_Click);
        // 
        // textBoxLocalFile
        // 
        this.textBoxLocalFile.AccessibleDescription = "LocalFilePath";
        this.textBoxLocalFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.textBoxLocalFile.Location = new System.Drawing.Point(71, 34);
        this.textBoxLocalFile.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxLocalFile.Name = "textBoxLocalFile";
        this.textBoxLocalFile.Size = new System.Drawing.Size(783, 21);
        this.textBoxLocalFile.TabIndex = 1;
        // 
        // labelTitleLocalForm
        // 
        this.labelTitleLocalForm.AutoSize = true;
        this.labelTitleLocalForm.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        this.labelTitleLocalForm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
        this.labelTitleLocalForm.Location = new System.Drawing.Point(69, 6);
        this.labelTitleLocalForm.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitleLocalForm.Name = "labelTitleLocalForm";
        this.labelTitleLocalForm.Size = new System.Drawing.Size(30, 18);
        this.labelTitleLocalForm.TabIndex = 21;
        this.labelTitleLocalForm.Text = "Priečinok s formulárom:";
        // 
        // panelMessageProcess
        // 
        this.panelMessageProcess.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
        this.panelMessageProcess.Controls.Add(this.labelTitleProccess);
        this.panelMessageProcess.Location = new System.Drawing.Point(0, 10);
        this.panelMessageProcess.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelMessageProcess.Name = "panelMessageProcess";
        this.panelMessageProcess.Size = new System.Drawing.Size(948, 73);
        this.panelMessageProcess.TabIndex = 2;
        // 
        // labelTitleProccess
        // 
        this.labelTitleProccess.AutoSize = true;
        this.labelTitleProccess.Location = new System.Drawing.Point(321, 18);
        this.labelTitleProccess.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitleProccess.Name = "labelTitleProccess";
        this.labelTitleProccess.Size = new System.Drawing.Size(342, 17);
        this.labelTitleProccess.TabIndex = 0;
        this.labelTitleProccess.Text = ": Prebieha import generovaných formulárov.";
        // 
        // backgroundWorkerDownload
        // 
        this.backgroundWorkerDownload.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDownload_DoWork);
        this.backgroundWorkerDownload.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerDownload_RunWorkerCompleted);
        // 
        // labelProccess
        // 
        this.labelProccess.AutoSize = true;
        this.labelProccess.Location = new System.Drawing.Point(67, 33);
        this.labelProccess.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelProccess.Name = "labelProccess";
        this.labelProccess.Size = new System.Drawing.Size(214, 17);
        this.labelProccess.TabIndex = 27;
        this.labelProccess.Text = ". Prebieha download generovaných formulárov.";
        this.labelProccess.Visible = false;
        // 
        // panelTop
        // 
        this.panelTop.BackColor = System.Drawing.Color.White;
        this.panelTop.Controls.Add(this.label1);
        this.panelTop.Location = new System.Drawing.Point(4, -1);
        this.panelTop.Margin = new System.Windows.Forms.Padding(4);
        this.panelTop.Name = "panelTop";
        this.panelTop.Size = new System.Drawing.Size(948, 82);
        this.panelTop.TabIndex = 0;
        // 
        // panelButton
        // 
        this.panelButton.BackColor = System.Drawing.Color.White;
        this.panelButton.Controls.Add(this.labelProccessEKR);
        this.panelButton.Controls.Add(this.labelProccess);
        this.panelButton.Controls.Add(this.buttonHideDesign);
        this.panelButton.Controls.Add(this.buttonCreate);
        this.panelButton.Location = new System.Drawing.Point(3, 668);
        this.panelButton.Margin = new System.Windows.Forms.Padding(4);
        this.panelButton.Name = "panelButton";
        this.panelButton.Size = new System.Drawing.Size(963, 86);
        this.panelButton.TabIndex = 10;
        // 
        // labelProccessEKR
        // 
        this.labelProccessEKR.AutoSize = true;
        this.labelProccessEKR.Location = new System.Drawing.Point(73, 33);
        this.labelProccessEKR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelProccessEKR.Name = "labelProccessEKR";
        this.labelProccessEKR.Size = new System.Drawing.Size(208, 17);
        this.labelProccessEKR.TabIndex = 29;
        this.labelProccessEKR.Text = "Prebieha report zisťovania stavu.";
        this.labelProccessEKR.Visible = false;
        // 
        // backgroundWorkerDownloadEKR
        // 
        this.backgroundWorkerDownloadEKR.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDownloadEKR_DoWork);
        this.backgroundWorkerDownloadEKR.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerDownloadEKR_RunWorkerCompleted);
        // 
        // panelMessageProcessEKR
        // 
        this.panelMessageProcessEKR.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
        this.panelMessageProcessEKR.Controls.Add(this.InfoEKR);
        this.panelMessageProcessEKR.Location = new System.Drawing.Point(-2, 331);
        this.panelMessageProcessEKR.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.panelMessageProcessEKR.Name = "panelMessageProcessEKR";
        this.panelMessageProcessEKR.Size = new System.Drawing.Size(948, 73);
        this.panelMessageProcessEKR.TabIndex = 4;
        this.panelMessageProcessEKR.Visible = false;
        // 
        // InfoEKR
        // 
        this.InfoEKR.AutoSize = true;
        this.InfoEKR.Location = new System.Drawing.Point(257, 14);
        this.InfoEKR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.InfoEKR.Name = "InfoEKR";
        this.InfoEKR.Size = new System.Drawing.Size(349, 17);
        this.InfoEKR.TabIndex = 0;
        this.InfoEKR.Text = "Prebieha import formulárov z governmentálneho repozitára.";
        // 
        // EFormSettingsForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
        this.ClientSize = new System.Drawing.Size(948, 748);
        this.Controls.Add(this.panelMessageProcessEKR);
        this.Controls.Add(this.panelButton);
        this.Controls.Add(this.panelTop);
        this.Controls.Add(this.panelEGov);
        this.Controls.Add(this.panelRadioButton);
        this.Controls.Add(this.tableLayoutPanelMain);
        this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.Name = "EFormSettingsForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "EFormSettingsForm";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EFormSettingsForm_FormClosed);
        this.Load += new System.EventHandler(this.EFormSettingsForm_Load);
        this.tableLayoutPanelMain.ResumeLayout(false);
        this.panelTextXSL.ResumeLayout(false);
        this.panelTextXSL.PerformLayout();
        this.panelComboBoxLanguage.ResumeLayout(false);
        this.panelComboBoxLanguage.PerformLayout();
        this.panelComboBoxTransformationType.ResumeLayout(false);
        this.panelComboBoxTransformationType.PerformLayout();
        this.panelDateTimePickerGoodFrom.ResumeLayout(false);
        this.panelDateTimePickerGoodFrom.PerformLayout();
        this.panelTextXSD.ResumeLayout(false);
        this.panelTextXSD.PerformLayout();
        this.panelTextBoxFileXSL.ResumeLayout(false);
        this.panelTextBoxFileXSL.PerformLayout();
        this.panelTextBoxDescription.ResumeLayout(false);
        this.panelTextBoxDescription.PerformLayout();
        this.panelTextBoxFileXSD.ResumeLayout(false);
        this.panelTextBoxFileXSD.PerformLayout();
        this.panelTextBoxIdentifier.ResumeLayout(false);
        this.panelTextBoxIdentifier.PerformLayout();
        this.panelRadioButton.ResumeLayout(false);
        this.panelRadioButton.PerformLayout();
        this.panelEGov.ResumeLayout(false);
        this.panelEGov.PerformLayout();
        this.panelMessageProcess.ResumeLayout(false);
        this.panelMessageProcess.PerformLayout();
        this.panelTop.ResumeLayout(false);
        this.panelTop.PerformLayout();
        this.panelButton.ResumeLayout(false);
        this.panelButton.PerformLayout();
        this.panelMessageProcessEKR.ResumeLayout(false);
        this.panelMessageProcessEKR.PerformLayout();
        this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
    private System.Windows.Forms.Button buttonHideDesign;
    private System.Windows.Forms.Button buttonCreate;
    private System.Windows.Forms.Panel panelTextBoxDescription;
    private System.Windows.Forms.TextBox textBoxDescription;
    private System.Windows.Forms.Label labelTitleDescription;
    private System.Windows.Forms.Panel panelTextXSL;
    private System.Windows.Forms.Panel panelComboBoxLanguage;
    private System.Windows.Forms.Panel panelDateTimePickerGoodFrom;
    private System.Windows.Forms.Panel panelTextBoxFileXSD;
    private System.Windows.Forms.Button buttonSelectFileXSD;
    private System.Windows.Forms.TextBox textBoxFileXSD;
    private System.Windows.Forms.Label labelTitleFileXSD;
    private System.Windows.Forms.Panel panelComboBoxTransformationType;
    private System.Windows.Forms.Panel panelTextBoxFileXSL;
    private System.Windows.Forms.Button buttonSelectFile;
    private System.Windows.Forms.TextBox textBoxFileXSL;
    private System.Windows.Forms.Label labelFileXSL;
    private System.Windows.Forms.Panel panelTextXSD;
    private System.Windows.Forms.TextBox textBoxUriXSD;
    private System.Windows.Forms.Label labelUriXSD;
    private System.Windows.Forms.DateTimePicker dateTimePickerGoodFrom;
    private System.Windows.Forms.Label labelTitleGoodFrom;
    private System.Windows.Forms.TextBox textBoxUriXSL;
    private System.Windows.Forms.Label labelUriXSL;
    private System.Windows.Forms.Label labelTitleDot;
    private System.Windows.Forms.TextBox textBoxMinorVersion;
    private System.Windows.Forms.ComboBox comboBoxLanguageID;
    private System.Windows.Forms.Label labelTitleLanguageID;
    private System.Windows.Forms.TextBox textBoxMajorVersion;
    private System.Windows.Forms.Label labelTitleVersion;
    private System.Windows.Forms.ComboBox comboBoxTransformType;
    private System.Windows.Forms.Label labelTitleTransformationType;
    private System.Windows.Forms.Panel panelRadioButton;
    private System.Windows.Forms.RadioButton radioButtonLoadEForm;
    private System.Windows.Forms.RadioButton radioButtonLocalFile;
    private System.Windows.Forms.RadioButton radioButtonAutomaticDownload;
    private System.Windows.Forms.Panel panelEGov;
    private System.Windows.Forms.Button buttonSelectFileZipForm;
    private System.Windows.Forms.TextBox textBoxLocalFile;
    private System.Windows.Forms.Label labelTitleLocalForm;
    private System.Windows.Forms.Panel panelMessageProcess;
    private System.Windows.Forms.Label labelTitleProccess;
    private System.ComponentModel.BackgroundWorker backgroundWorkerDownload;
    private System.Windows.Forms.Label labelProccess;
    private System.Windows.Forms.Panel panelTop;
    private System.Windows.Forms.Panel panelButton;
    private System.Windows.Forms.Panel panelTextBoxIdentifier;
    private System.Windows.Forms.TextBox textBoxIdentifier;
    private System.Windows.Forms.Label labelTitleIdentifier;
    private System.ComponentModel.BackgroundWorker backgroundWorkerDownloadEKR;
    private System.Windows.Forms.RadioButton radioButtonEKRzipFiles;
    private System.Windows.Forms.Label labelProccessEKR;
    private System.Windows.Forms.Panel panelMessageProcessEKR;
    private System.Windows.Forms.Label InfoEKR;
}

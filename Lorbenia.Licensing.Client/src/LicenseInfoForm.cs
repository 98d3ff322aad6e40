/*
 * Shows license details in a fixed-size dialog whose labels get translated text from Localizer
 * after the designer layout is built. ActivationKey is only stored here and handed to
 * SupportInfoForm when the support button is clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class LicenseInfoForm : Form
{
    /// <summary>
    /// Set by the caller before the support button is used; this form only passes it on.
    /// </summary>
    private string _activationKey;

    private IContainer components;

    private Button btnOK;

    private Label lblSecureId;

    private Label lblActivationNumber;

    private Label lblSerialNumber;

    private Label lblDescription1;

    private Label lblIcon;

    private Label lblEdition;

    private Button btnSupport;

    private Label lblInfo;

    private Label lblLicenseId;

    private Label lblMaxConcurrentLinks;

    private Label lblMaxAuditedComputers;

    public LicenseInfoForm()
    {
        this.InitializeComponent();
        this.SatisfyUILanguage();
    }

    public string ActivationKey
    {
        get
        {
            return this._activationKey;
        }
        set
        {
            this._activationKey = value;
        }
    }

    /// <summary>
    /// The support dialog is shown modally with this form's own owner, not this form, as its
    /// parent.
    /// </summary>
    private void btnSupport_Click(object sender, EventArgs e)
    {
        new SupportInfoForm
        {
            ActivationKey = this.ActivationKey
        }.ShowDialog(base.Owner);
    }

    /// <summary>
    /// Runs after InitializeComponent and overwrites designer placeholders such as "{secureId}"
    /// with translated text.
    /// </summary>
    private void SatisfyUILanguage()
    {
        this.btnOK.Text = Localizer.Translate("ThankOk");
        this.lblSecureId.Text = Localizer.Translate("SecureId");
        this.lblActivationNumber.Text = Localizer.Translate("ActivationNumber");
        this.lblSerialNumber.Text = Localizer.Translate("SerialNumber");
        this.lblEdition.Text = Localizer.Translate("Version");
        this.btnSupport.Text = Localizer.Translate("SupportInfo");
        this.lblLicenseId.Text = Localizer.Translate("ServerLicenseFileLicenseId");
        this.lblInfo.Text = Localizer.Translate("LicenseSmthRecordsInFileInfo");
        this.lblMaxConcurrentLinks.Text = Localizer.Translate("MaxConcurrentLinks");
        this.lblMaxAuditedComputers.Text = Localizer.Translate("MaxAuditedComputers");
        this.lblDescription1.Text = Localizer.Translate("LicenseInfoDescription");
        this.Text = Localizer.Translate("Info");
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// OK returns DialogResult.Yes and is the AcceptButton; no CancelButton is assigned.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(LicenseInfoForm));
        this.btnOK = new Button();
        this.lblSecureId = new Label();
        this.lblIcon = new Label();
        this.lblEdition = new Label();
        this.btnSupport = new Button();
        this.lblInfo = new Label();
        this.lblActivationNumber = new Label();
        this.lblLicenseId = new Label();
        this.lblSerialNumber = new Label();
        this.lblMaxAuditedComputers = new Label();
        this.lblDescription1 = new Label();
        this.lblMaxConcurrentLinks = new Label();
        this.SuspendLayout();
        this.btnOK.DialogResult = DialogResult.Yes;
        this.btnOK.Location = new Point(178, 322);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new System.Drawing.Size(75, 23);
        this.btnOK.TabIndex = 10;
        this.btnOK.Text = "OK";
        this.btnOK.UseVisualStyleBackColor = true;
        this.lblSecureId.Location = new Point(85, 57);
        this.lblSecureId.Name = "lblSecureId";
        this.lblSecureId.Size = new Size(273, 27);
        this.lblSecureId.TabIndex = 2;
        this.lblSecureId.Text = "{secureId}";
        this.lblIcon.Image = (Image)resources.GetObject("lblIcon.Image");
        this.lblIcon.Location = new Point(9, 15);
        this.lblIcon.Name = "lblIcon";
        this.lblIcon.Size = new Size(70, 80);
        this.lblIcon.TabIndex = 0;
        this.lblEdition.AutoSize = true;
        this.lblEdition.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 238);
        this.lblEdition.Location = new Point(85, 35);
        this.lblEdition.Name = "lblEdition";
        this.lblEdition.Size = new Size(158, 13);
        this.lblEdition.TabIndex = 1;
        this.lblEdition.Text = "Apie produktą...";
        this.btnSupport.Location = new Point(259, 322);
        this.btnSupport.Name = "btnSupport";
        this.btnSupport.Size = new Size(117, 23);
        this.btnSupport.TabIndex = 11;
        this.btnSupport.Text = "btnSupport";
        this.btnSupport.UseVisualStyleBackColor = true;
        this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
        this.lblInfo.AutoSize = true;
        this.lblInfo.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 238);
        this.lblInfo.Location = new Point(12, 112);
        this.lblInfo.Name = "lblInfo";
        this.lblInfo.Size = new Size(184, 13);
        this.lblInfo.TabIndex = 3;
        this.lblInfo.Text = "lblInfo";
        this.lblActivationNumber.AutoSize = true;
        this.lblActivationNumber.Location = new Point(85, 136);
        this.lblActivationNumber.Name = "lblActivationNumber";
        this.lblActivationNumber.Size = new Size(220, 13);
        this.lblActivationNumber.TabIndex = 4;
        this.lblActivationNumber.Text = "{activationNumber}";
        this.lblLicenseId.AutoSize = true;
        this.lblLicenseId.Location = new Point(85, 158);
        this.lblLicenseId.Name = "lblLicenseId";
        this.lblLicenseId.Size = new Size(131, 13);
        this.lblLicenseId.TabIndex = 5;
        this.lblLicenseId.Text = "{licenseId}";
        this.lblSerialNumber.AutoSize = true;
        this.lblSerialNumber.Location = new Point(85, 180);
        this.lblSerialNumber.Name = "lblSerialNumber";
        this.lblSerialNumber.Size = new Size(153, 13);
        this.lblSerialNumber.TabIndex = 6;
        this.lblSerialNumber.Text = "{serial number label}";
        this.lblMaxAuditedComputers.AutoSize = true;
        this.lblMaxAuditedComputers.Location = new Point(85, 224);
        this.lblMaxAuditedComputers.Name = "lblMaxAuditedComputers";
        this.lblMaxAuditedComputers.Size = new Size(296, 13);
        this.lblMaxAuditedComputers.TabIndex = 8;
        this.lblMaxAuditedComputers.Text = "{max audited computers label}";
        this.lblDescription1.Location = new Point(9, 256);
        this.lblDescription1.Name = "lblDescription1";
        this.lblDescription1.Size = new Size(364, 53);
        this.lblDescription1.TabIndex = 9;
        this.lblDescription1.Text = resources.GetString("lblDescription1.Text");
        this.lblMaxConcurrentLinks.AutoSize = true;
        this.lblMaxConcurrentLinks.Location = new Point(85, 202);
        this.lblMaxConcurrentLinks.Name = "lblMaxConcurrentLinks";
        this.lblMaxConcurrentLinks.Size = new Size(213, 13);
        this.lblMaxConcurrentLinks.TabIndex = 7;
        this.lblMaxConcurrentLinks.Text = "{max concurrent links label}";
        this.lblMaxConcurrentLinks.TextAlign = ContentAlignment.TopCenter;
        this.AcceptButton = this.btnOK;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(388, 357);
        this.Controls.Add(this.lblMaxConcurrentLinks);
        this.Controls.Add(this.lblDescription1);
        this.Controls.Add(this.lblMaxAuditedComputers);
        this.Controls.Add(this.lblSerialNumber);
        this.Controls.Add(this.lblLicenseId);
        this.Controls.Add(this.lblActivationNumber);
        this.Controls.Add(this.lblInfo);
        this.Controls.Add(this.btnSupport);
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.lblSecureId);
        this.Controls.Add(this.lblIcon);
        this.Controls.Add(this.lblEdition);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "LicenseInfoForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Apie produktą...";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}

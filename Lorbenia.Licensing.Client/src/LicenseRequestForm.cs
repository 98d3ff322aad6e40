/*
 * Shows a request code generated from the given activation key and lets the user pick a response
 * file. The constructor builds the layout, applies translations, then writes the code into the
 * read-only box. A link copies that code to the clipboard. The path box is disabled, so only
 * Browse can fill it, and OK enables once it holds a path, which GetFilePath returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class LicenseRequestForm : Form
{
    private IContainer components;

    private Label lblSecureId;

    private Label lblActivationNumber;

    private Label lblSerialNumber;

    private Label lblDescription;

    private LinkLabel lkEdition;

    private RichTextBox txtInfo;

    private Button btnOK;

    private Button btnCancel;

    private Label lblToActivateEnterAQuerryCode;

    private TextBox txt;

    private Button btnBrowse;

    private OpenFileDialog OfdOpenResponseFile;

    /// <summary>
    /// SetInfoText must run after SatisfyUILanguage, which also writes txtInfo; in the other order
    /// the translated text would replace the generated code.
    /// </summary>
    public LicenseRequestForm(string activationKey)
    {
        this.InitializeComponent();
        this.SatisfyUILanguage();
        this.SetInfoText(activationKey);
    }

    public string GetFilePath()
    {
        return this.txt.Text;
    }

    private void txt_TextChanged(object sender, EventArgs e)
    {
        this.btnOK.Enabled = !string.IsNullOrWhiteSpace(this.txt.Text);
    }

    /// <summary>
    /// Same single-field check as the OK button, but with IsNullOrEmpty rather than
    /// IsNullOrWhiteSpace.
    /// </summary>
    public bool AreFieldsFilled()
    {
        var list = new System.Collections.Generic.List<string>();
        list.Add(this.GetFilePath());
        foreach (string text in list)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// After construction txtInfo always holds the "[KL]" block, so the text given to SetText is
    /// not empty.
    /// </summary>
    private void lkEdition_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        Clipboard.SetText(this.txtInfo.Text);
    }

    /// <summary>
    /// The code is derived from the key and this computer's name and placed between "[KL]" marker
    /// lines joined by CRLF, e.g. "[KL]\r\nCODE\r\n[KL]".
    /// </summary>
    private void SetInfoText(string secureId)
    {
        string text = ActivationCodeGenerator.Generate(secureId, Environment.MachineName);
        this.txtInfo.Text = "[KL]\r\n" + text + "\r\n[KL]";
    }

    /// <summary>
    /// Cancelling the file dialog keeps any earlier path.
    /// </summary>
    private void btnBrowse_Click(object sender, EventArgs e)
    {
        if (this.OfdOpenResponseFile.ShowDialog() == DialogResult.OK)
        {
            this.txt.Text = this.OfdOpenResponseFile.FileName;
        }
    }

    private void SatisfyUILanguage()
    {
        this.lblSecureId.Text = Localizer.Translate("SecureId");
        this.lblActivationNumber.Text = Localizer.Translate("ActivationKey");
        this.lblSerialNumber.Text = Localizer.Translate("SerialNumber");
        this.lkEdition.Text = Localizer.Translate("Version");
        this.txtInfo.Text = Localizer.Translate("CopySmthIntoClipboardRightBracket");
        this.lblDescription.Text = Localizer.Translate("LicenseSmthFileGetDescriptionToExtendCountOfPossibleClientUsers");
        this.btnCancel.Text = Localizer.Translate("Cancel");
        this.btnOK.Text = Localizer.Translate("OK");
        this.lblToActivateEnterAQuerryCode.Text = Localizer.Translate("ToActivateEnterActivationKey");
        this.btnBrowse.Text = Localizer.Translate("Browse");
        this.OfdOpenResponseFile.Filter = Localizer.Translate("UpdateFileFilter");
        this.Text = Localizer.Translate("EnterActivationKey");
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
    /// OK starts disabled and returns DialogResult.OK; Cancel is the CancelButton, so Escape
    /// returns DialogResult.Cancel.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(LicenseRequestForm));
        this.lblSecureId = new Label();
        this.lblActivationNumber = new Label();
        this.lblSerialNumber = new Label();
        this.lkEdition = new LinkLabel();
        this.txtInfo = new RichTextBox();
        this.lblDescription = new Label();
        this.btnCancel = new Button();
        this.btnOK = new Button();
        this.lblToActivateEnterAQuerryCode = new Label();
        this.txt = new TextBox();
        this.btnBrowse = new Button();
        this.OfdOpenResponseFile = new OpenFileDialog();
        this.SuspendLayout();
        this.lblSecureId.Font = new System.Drawing.Font("Tahoma", 10f, FontStyle.Bold, GraphicsUnit.Point, 238);
        this.lblSecureId.Location = new Point(13, 13);
        this.lblSecureId.Name = "lblSecureId";
        this.lblSecureId.Size = new Size(243, 23);
        this.lblSecureId.TabIndex = 0;
        this.lblSecureId.Text = "{label}";
        this.lblActivationNumber.Location = new Point(16, 40);
        this.lblActivationNumber.Name = "lblActivationNumber";
        this.lblActivationNumber.Size = new Size(478, 51);
        this.lblActivationNumber.TabIndex = 1;
        this.lblActivationNumber.Text = resources.GetString("lblActivationNumber.Text");
        this.lblSerialNumber.AutoSize = true;
        this.lblSerialNumber.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 238);
        this.lblSerialNumber.Location = new Point(13, 104);
        this.lblSerialNumber.Name = "lblSerialNumber";
        this.lblSerialNumber.Size = new Size(84, 13);
        this.lblSerialNumber.TabIndex = 2;
        this.lblSerialNumber.Text = "{serial number label}";
        this.lkEdition.AutoSize = true;
        this.lkEdition.Location = new Point(439, 104);
        this.lkEdition.Name = "lkEdition";
        this.lkEdition.Size = new Size(55, 13);
        this.lkEdition.TabIndex = 3;
        this.lkEdition.TabStop = true;
        this.lkEdition.Text = "{version link}";
        this.lkEdition.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkEdition_LinkClicked);
        this.txtInfo.Location = new Point(16, 129);
        this.txtInfo.Name = "txtInfo";
        this.txtInfo.ReadOnly = true;
        this.txtInfo.Size = new Size(475, 90);
        this.txtInfo.TabIndex = 4;
        this.txtInfo.Text = "";
        this.lblDescription.Location = new Point(16, 249);
        this.lblDescription.Name = "lblDescription";
        this.lblDescription.Size = new Size(478, 37);
        this.lblDescription.TabIndex = 5;
        this.lblDescription.Text = "lblDescription";
        this.btnCancel.DialogResult = DialogResult.Cancel;
        this.btnCancel.Location = new Point(416, 330);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(75, 23);
        this.btnCancel.TabIndex = 10;
        this.btnCancel.Text = "Atšaukti";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnOK.DialogResult = DialogResult.OK;
        this.btnOK.Enabled = false;
        this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 238);
        this.btnOK.Location = new Point(335, 330);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new System.Drawing.Size(75, 23);
        this.btnOK.TabIndex = 9;
        this.btnOK.Text = "Pasirinkti";
        this.btnOK.UseVisualStyleBackColor = true;
        this.lblToActivateEnterAQuerryCode.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 238);
        this.lblToActivateEnterAQuerryCode.Location = new Point(13, 298);
        this.lblToActivateEnterAQuerryCode.Name = "lblToActivateEnterAQuerryCode";
        this.lblToActivateEnterAQuerryCode.Size = new Size(100, 23);
        this.lblToActivateEnterAQuerryCode.TabIndex = 6;
        this.lblToActivateEnterAQuerryCode.Text = "{label}";
        this.txt.CharacterCasing = CharacterCasing.Upper;
        this.txt.Enabled = false;
        this.txt.Location = new Point(101, 295);
        this.txt.Name = "txt";
        this.txt.Size = new System.Drawing.Size(299, 20);
        this.txt.TabIndex = 7;
        this.txt.TextChanged += new System.EventHandler(this.txt_TextChanged);
        this.btnBrowse.Location = new Point(406, 293);
        this.btnBrowse.Name = "btnBrowse";
        this.btnBrowse.Size = new System.Drawing.Size(85, 23);
        this.btnBrowse.TabIndex = 8;
        this.btnBrowse.Text = "Naršyti...";
        this.btnBrowse.UseVisualStyleBackColor = true;
        this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
        this.OfdOpenResponseFile.Filter = "DSAA atsakymo failai (*.xml)|*.xml";
        this.AcceptButton = this.btnOK;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.CancelButton = this.btnCancel;
        this.ClientSize = new System.Drawing.Size(506, 366);
        this.Controls.Add(this.btnBrowse);
        this.Controls.Add(this.txt);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.lblToActivateEnterAQuerryCode);
        this.Controls.Add(this.lblDescription);
        this.Controls.Add(this.txtInfo);
        this.Controls.Add(this.lkEdition);
        this.Controls.Add(this.lblSerialNumber);
        this.Controls.Add(this.lblActivationNumber);
        this.Controls.Add(this.lblSecureId);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Icon = (Icon)resources.GetObject("$this.Icon");
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "LicenseRequestForm";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Įveskite aktyvacinį kodą";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}

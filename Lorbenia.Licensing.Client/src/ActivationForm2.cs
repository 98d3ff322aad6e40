/*
 * Collects a license activation key in a modal WinForms dialog. A caller can prefill a key through
 * ActivationKey, which shows only a masked tail and marks the box so the user's first key press or
 * clipboard paste replaces it. OK is enabled only while the box holds non-whitespace text. When
 * the form appears, the purchase link is shown only if SetLinkUrl supplied a well-formed URI. The
 * settings button opens proxy settings with the path passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorbenia.Commons.Configuration;
using Lorbenia.Licensing.Client.UI;

internal sealed class ActivationForm2 : Form
{
    /// <summary>
    /// True while the box holds the masked key written by the ActivationKey setter rather than user
    /// input; KeyDown and the clipboard link clear the box and reset it.
    /// </summary>
    private bool _textBoxDefaultValueRemains;

    private string _proxyServerConfigPath;
    private string _buyLink;

    private IContainer components;

    private Label label1;

    public Label instructionLabel;

    private Label label3;

    private Label label4;

    private LinkLabel skMainLink;

    private TextBox txtActivationKey;

    private Button btnOK;

    private Button btnCancel;

    private LinkLabel linkLabel1;

    private Button btnSettings;

    private Label label7;

    private Label lblStatus;

    /// <summary>
    /// SatisfyUILanguage must follow InitializeComponent, since it writes to controls created there
    /// and replaces their designer text.
    /// </summary>
    public ActivationForm2(string proxyServerConfigPath)
    {
        this.InitializeComponent();
        this.SatisfyUILanguage();
        this._proxyServerConfigPath = proxyServerConfigPath;
    }

    /// <summary>
    /// The getter returns what the box shows, so after a prefill it yields the masked form, not the
    /// key passed in.
    /// </summary>
    public string ActivationKey
    {
        get
        {
            return this.txtActivationKey.Text;
        }
        set
        {
            // Null or whitespace leaves the current text as it is. Other values need at least five
            // characters, or Substring throws ArgumentOutOfRangeException; "ABCDE12345" is shown
            // as "...12345".
            if (!string.IsNullOrWhiteSpace(value))
            {
                this.txtActivationKey.Text = "..." + value.Substring(value.Length - 5);
                this._textBoxDefaultValueRemains = true;
            }
        }
    }

    public string GetLinkUrl()
    {
        return this._buyLink;
    }

    public void SetLinkUrl(string buyLink)
    {
        this._buyLink = buyLink;
    }

    public void ShowStatus(string status)
    {
        this.lblStatus.Text = status;
    }

    /// <summary>
    /// Resetting the flag keeps a later key press from wiping the pasted key; an empty clipboard
    /// leaves the box empty and OK disabled.
    /// </summary>
    private void skMainLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        if (this._textBoxDefaultValueRemains)
        {
            this.txtActivationKey.Clear();
            this._textBoxDefaultValueRemains = false;
        }
        this.txtActivationKey.Text = Clipboard.GetText();
    }

    private void txtActivationNumber_TextChanged(object sender, EventArgs e)
    {
        this.btnOK.Enabled = !string.IsNullOrWhiteSpace(this.txtActivationKey.Text);
    }

    /// <summary>
    /// KeyDown fires before the character is inserted, so the first typed character lands in an
    /// emptied box instead of after the masked key.
    /// </summary>
    private void txtActivationNumber_KeyDown(object sender, KeyEventArgs e)
    {
        if (this._textBoxDefaultValueRemains)
        {
            this.txtActivationKey.Clear();
            this._textBoxDefaultValueRemains = false;
        }
    }

    /// <summary>
    /// Any failure to start the URL is swallowed, so the click then does nothing.
    /// </summary>
    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            if (!string.IsNullOrEmpty(GetLinkUrl()))
            {
                System.Diagnostics.Process.Start(GetLinkUrl());
            }
        }
        catch
        { }
    }

    /// <summary>
    /// IsNullOrEmpty lets a whitespace-only key pass here, while the TextChanged handler keeps OK
    /// disabled for it.
    /// </summary>
    public bool AreFieldsFilled()
    {
        var list = new List<string> { this.ActivationKey };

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
    /// Runs only from the Shown event, so SetLinkUrl must be called before the form is shown; later
    /// calls do not change visibility.
    /// </summary>
    private void linkLabel1_Visible(object sender, EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(GetLinkUrl())
            || !Uri.IsWellFormedUriString(GetLinkUrl(), UriKind.RelativeOrAbsolute))
        {
            this.linkLabel1.Visible = false;
            return;
        }
        this.linkLabel1.Visible = true;
    }

    private void btnSettings_Click(object sender, EventArgs e)
    {
        new ProxySettingsForm(this._proxyServerConfigPath, NetworkSettings.Proxy)
        {
            Owner = this
        }.ShowDialog();
    }

    private void SatisfyUILanguage()
    {
        this.label1.Text = Localizer.Translate("LicensesActivation");
        this.instructionLabel.Text = Localizer.Translate("EnterLicenseActivationKeyRetrievedFromTheAdministratorOfYourPremisesLicensingServer");
        this.label3.Text = Localizer.Translate("ActivationKeyHint");
        this.label4.Text = Localizer.Translate("ActivationKey");
        this.txtActivationKey.AccessibleName = Localizer.Translate("ActivationKey");
        this.skMainLink.Text = Localizer.Translate("CopyFromClipboard");
        this.btnOK.Text = Localizer.Translate("OkButton");
        this.btnCancel.Text = Localizer.Translate("CancelButton");
        this.linkLabel1.Text = Localizer.Translate("BuyForSpam");
        this.btnSettings.Text = Localizer.Translate("Settings");
        this.label7.Text = Localizer.Translate("OrMayChooseLicensingOptionsAmongThoseAvailableForPurchaseOnOurWebSite");
        this.Text = Localizer.Translate("LicenseActivationAt");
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
    /// OK starts disabled and, as AcceptButton with DialogResult.OK, closes the dialog on Enter
    /// once a key is present.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ActivationForm2));
        this.label1 = new Label();
        this.instructionLabel = new Label();
        this.label3 = new Label();
        this.label4 = new Label();
        this.skMainLink = new LinkLabel();
        this.txtActivationKey = new TextBox();
        this.btnOK = new Button();
        this.btnCancel = new Button();
        this.linkLabel1 = new LinkLabel();
        this.btnSettings = new Button();
        this.label7 = new Label();
        this.lblStatus = new Label();
        this.SuspendLayout();
        this.label1.AutoSize = true;
        this.label1.Font = new System.Drawing.Font("Tahoma", 10f, FontStyle.Bold);
        this.label1.Location = new Point(13, 13);
        this.label1.Name = "label1";
        this.label1.Size = new Size(142, 17);
        this.label1.TabIndex = 0;
        this.label1.Text = "Įveskite aktyvacinį kodą";
        this.instructionLabel.Location = new Point(13, 44);
        this.instructionLabel.Name = "instructionLabel";
        this.instructionLabel.Size = new Size(492, 49);
        this.instructionLabel.TabIndex = 1;
        this.instructionLabel.Text = "instructionLabel";
        this.label3.Location = new Point(13, 93);
        this.label3.Name = "label3";
        this.label3.Size = new Size(482, 32);
        this.label3.TabIndex = 3;
        this.label3.Text = "label3";
        this.label4.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Italic);
        this.label4.Location = new Point(12, 163);
        this.label4.Name = "label4";
        this.label4.Size = new Size(100, 23);
        this.label4.TabIndex = 4;
        this.label4.Text = "label4";
        this.skMainLink.AutoSize = true;
        this.skMainLink.Location = new Point(457, 163);
        this.skMainLink.Name = "skMainLink";
        this.skMainLink.Size = new Size(33, 13);
        this.skMainLink.TabIndex = 6;
        this.skMainLink.TabStop = true;
        this.skMainLink.Text = "skMainLink";
        this.skMainLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.skMainLink_LinkClicked);
        this.txtActivationKey.CharacterCasing = CharacterCasing.Upper;
        this.txtActivationKey.Location = new Point(90, 160);
        this.txtActivationKey.Name = "txtActivationKey";
        this.txtActivationKey.Size = new Size(361, 20);
        this.txtActivationKey.TabIndex = 5;
        this.txtActivationKey.TextChanged += new EventHandler(this.txtActivationNumber_TextChanged);
        this.txtActivationKey.KeyDown += new KeyEventHandler(this.txtActivationNumber_KeyDown);
        this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.btnOK.DialogResult = DialogResult.OK;
        this.btnOK.Enabled = false;
        this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25f);
        this.btnOK.Location = new Point(339, 214);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new Size(75, 23);
        this.btnOK.TabIndex = 9;
        this.btnOK.Text = "Pasirinkti";
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.btnCancel.DialogResult = DialogResult.Cancel;
        this.btnCancel.Location = new Point(420, 214);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new Size(75, 23);
        this.btnCancel.TabIndex = 10;
        this.btnCancel.Text = "Atšaukti";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.linkLabel1.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Underline);
        this.linkLabel1.ForeColor = Color.Blue;
        this.linkLabel1.Location = new Point(13, 73);
        this.linkLabel1.Name = "linkLabel1";
        this.linkLabel1.Size = new Size(236, 20);
        this.linkLabel1.TabIndex = 2;
        this.linkLabel1.TabStop = true;
        this.linkLabel1.Text = "linkLabel1";
        this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
        this.btnSettings.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.btnSettings.Location = new Point(12, 214);
        this.btnSettings.Name = "btnSettings";
        this.btnSettings.Size = new Size(136, 23);
        this.btnSettings.TabIndex = 8;
        this.btnSettings.Text = "btnSettings";
        this.btnSettings.UseVisualStyleBackColor = true;
        this.btnSettings.Click += new EventHandler(this.btnSettings_Click);
        this.label7.AutoSize = true;
        this.label7.Font = new System.Drawing.Font("Tahoma", 7f, FontStyle.Italic);
        this.label7.Location = new Point(13, 186);
        this.label7.Name = "label7";
        this.label7.Size = new Size(426, 13);
        this.label7.TabIndex = 7;
        this.label7.Text = "label7";
        this.lblStatus.Location = new Point(13, 125);
        this.lblStatus.Name = "lblStatus";
        this.lblStatus.Size = new Size(477, 32);
        this.lblStatus.TabIndex = 11;
        this.AcceptButton = this.btnOK;
        this.AutoScaleMode = AutoScaleMode.None;
        this.CancelButton = this.btnCancel;
        this.ClientSize = new Size(507, 249);
        this.Controls.Add(this.lblStatus);
        this.Controls.Add(this.btnSettings);
        this.Controls.Add(this.label7);
        this.Controls.Add(this.linkLabel1);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.txtActivationKey);
        this.Controls.Add(this.skMainLink);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.instructionLabel);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Icon = (Icon)resources.GetObject("$this.Icon");
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ActivationForm2";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Įveskite aktyvacinį kodą";
        this.Shown += new EventHandler(this.linkLabel1_Visible);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}

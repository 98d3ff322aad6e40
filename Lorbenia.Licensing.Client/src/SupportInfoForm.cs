/*
 * Support request form. The caller places a hardware key in ActivationKey, which is copied into
 * its text box when the form is shown, and the user adds contact details and a reason. Sending
 * transmits nothing: it checks the required fields and copies one formatted text block to the
 * clipboard for the user to pass on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class SupportInfoForm : Form
{
    private string _machineInfo;
    private IContainer components;
    private Label _contactNameLabel;
    private Label _phoneLabel;
    private TextBox _contactNameTextBox;
    private TextBox _phoneTextBox;
    private Label _emailLabel;
    private TextBox _emailTextBox;
    private Label _hardwareKeyLabel;
    private TextBox _hardwareKeyTextBox;
    private Label _reasonLabel;
    private TextBox _reasonTextBox;
    private Label _noticeLabel;
    private Button _sendLicenseRequestButton;
    private Label _titleLabel;

    public SupportInfoForm()
    {
        InitializeComponent();
        SetLocalizedStrings();
    }

    /// <summary>
    /// Holds the key shown in the hardware key box; set it before the form is shown, since later
    /// changes are not copied into the box.
    /// </summary>
    public string ActivationKey
    {
        get
        {
            return _machineInfo;
        }
        set
        {
            _machineInfo = value;
        }
    }

    private void SupportInfoForm_Shown(object sender, EventArgs e)
    {
        ShowHardwareKey();
    }

    private void ShowHardwareKey()
    {
        _hardwareKeyTextBox.Text = ActivationKey;
    }

    private void SendLicenseRequestButton_Click(object sender, EventArgs e)
    {
        if (!AreFieldsFilled())
        {
            LicenseMessages.ShowIncompleteDataMessage(this);
            return;
        }
        // Contact fields may be blank. With name N, phone P, email E, key K and reason R, the text
        // is "N P E", a newline, "K", a newline, then "Reason: R". It is never empty because of
        // the fixed "Reason:" part.
        Clipboard.SetText(string.Format("{0} {1} {2}\n{3}\nReason: {4}", _contactNameTextBox.Text, _phoneTextBox.Text, _emailTextBox.Text, _hardwareKeyTextBox.Text, _reasonTextBox.Text));
    }

    /// <summary>
    /// Only the hardware key box and the reason box are required. The key box is editable, so its
    /// current text is what gets checked and copied.
    /// </summary>
    public bool AreFieldsFilled()
    {
        var inputs = new List<string>();
        inputs.Add(_hardwareKeyTextBox.Text);
        inputs.Add(_reasonTextBox.Text);
        foreach (var input in inputs)
        {
            if (string.IsNullOrEmpty(input))
            {
                return false;
            }
        }
        return true;
    }

    private void SetLocalizedStrings()
    {
        _titleLabel.Text = Localizer.Translate("titleLabel");
        _contactNameLabel.Text = Localizer.Translate("contactNameLabel");
        _phoneLabel.Text = Localizer.Translate("phoneLabel");
        _emailLabel.Text = Localizer.Translate("emailLabel");
        _hardwareKeyLabel.Text = Localizer.Translate("hardwareKeyLabel");
        _reasonLabel.Text = Localizer.Translate(StringDecoder.ResolveString(-240100753));
        _noticeLabel.Text = Localizer.Translate(StringDecoder.ResolveString(-240100702));
        _sendLicenseRequestButton.Text = Localizer.Translate("sendLicenseRequestLinkLabel");
        Text = Localizer.Translate("RequestForm.Title");
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        _contactNameLabel = new Label();
        _phoneLabel = new Label();
        _contactNameTextBox = new TextBox();
        _phoneTextBox = new TextBox();
        _emailLabel = new Label();
        _emailTextBox = new TextBox();
        _hardwareKeyLabel = new Label();
        _hardwareKeyTextBox = new TextBox();
        _reasonLabel = new Label();
        _reasonTextBox = new TextBox();
        _noticeLabel = new Label();
        _sendLicenseRequestButton = new Button();
        _titleLabel = new Label();
        SuspendLayout();
        _contactNameLabel.AutoSize = true;
        _contactNameLabel.Location = new Point(12, 91);
        _contactNameLabel.Name = StringDecoder.ResolveString(-240100543);
        _contactNameLabel.Size = new Size(77, 13);
        _contactNameLabel.TabIndex = 1;
        _contactNameLabel.Text = StringDecoder.ResolveString(-240100525);
        _phoneLabel.AutoSize = true;
        _phoneLabel.Location = new Point(12, 123);
        _phoneLabel.Name = StringDecoder.ResolveString(-240100505);
        _phoneLabel.Size = new Size(43, 13);
        _phoneLabel.TabIndex = 3;
        _phoneLabel.Text = StringDecoder.ResolveString(-240100490);
        _contactNameTextBox.Location = new Point(111, 91);
        _contactNameTextBox.Name = StringDecoder.ResolveString(-240100480);
        _contactNameTextBox.Size = new Size(216, 20);
        _contactNameTextBox.TabIndex = 2;
        _phoneTextBox.Location = new Point(111, 123);
        _phoneTextBox.Name = StringDecoder.ResolveString(-240100467);
        _phoneTextBox.Size = new Size(216, 20);
        _phoneTextBox.TabIndex = 4;
        _emailLabel.AutoSize = true;
        _emailLabel.Location = new Point(12, 152);
        _emailLabel.Name = StringDecoder.ResolveString(-240100449);
        _emailLabel.Size = new Size(32, 13);
        _emailLabel.TabIndex = 5;
        _emailLabel.Text = StringDecoder.ResolveString(-240100434);
        _emailTextBox.Location = new Point(111, 149);
        _emailTextBox.Name = StringDecoder.ResolveString(-240100422);
        _emailTextBox.Size = new Size(216, 20);
        _emailTextBox.TabIndex = 6;
        _hardwareKeyLabel.AutoSize = true;
        _hardwareKeyLabel.Font = new Font(StringDecoder.ResolveString(-240120651), 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
        _hardwareKeyLabel.Location = new Point(12, 186);
        _hardwareKeyLabel.Name = StringDecoder.ResolveString(-240100412);
        _hardwareKeyLabel.Size = new Size(93, 13);
        _hardwareKeyLabel.TabIndex = 7;
        _hardwareKeyLabel.Text = StringDecoder.ResolveString(-240110414);
        _hardwareKeyTextBox.Location = new Point(111, 183);
        _hardwareKeyTextBox.Name = StringDecoder.ResolveString(-240120870);
        _hardwareKeyTextBox.Size = new Size(216, 20);
        _hardwareKeyTextBox.TabIndex = 8;
        _reasonLabel.AutoSize = true;
        _reasonLabel.Font = new Font(StringDecoder.ResolveString(-240120651), 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
        _reasonLabel.Location = new Point(12, 267);
        _reasonLabel.Name = StringDecoder.ResolveString(-240100385);
        _reasonLabel.Size = new Size(93, 13);
        _reasonLabel.TabIndex = 9;
        _reasonLabel.Text = StringDecoder.ResolveString(-240100357);
        _reasonTextBox.Location = new Point(111, 224);
        _reasonTextBox.Multiline = true;
        _reasonTextBox.Name = StringDecoder.ResolveString(-240101364);
        _reasonTextBox.Size = new Size(216, 102);
        _reasonTextBox.TabIndex = 10;
        _noticeLabel.Location = new Point(12, 348);
        _noticeLabel.Name = StringDecoder.ResolveString(-240101348);
        _noticeLabel.Size = new Size(393, 42);
        _noticeLabel.TabIndex = 11;
        _noticeLabel.Text = StringDecoder.ResolveString(-240101324);
        _sendLicenseRequestButton.Location = new Point(167, 393);
        _sendLicenseRequestButton.Name = StringDecoder.ResolveString(-240109067);
        _sendLicenseRequestButton.Size = new Size(75, 23);
        _sendLicenseRequestButton.TabIndex = 12;
        _sendLicenseRequestButton.Text = StringDecoder.ResolveString(-240122971);
        _sendLicenseRequestButton.UseVisualStyleBackColor = true;
        _sendLicenseRequestButton.Click += new EventHandler(SendLicenseRequestButton_Click);
        _titleLabel.Location = new Point(12, 20);
        _titleLabel.Name = StringDecoder.ResolveString(-240108619);
        _titleLabel.Size = new Size(393, 48);
        _titleLabel.TabIndex = 0;
        _titleLabel.Text = StringDecoder.ResolveString(-240101058);
        AcceptButton = _sendLicenseRequestButton;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(417, 433);
        Controls.Add(_titleLabel);
        Controls.Add(_sendLicenseRequestButton);
        Controls.Add(_noticeLabel);
        Controls.Add(_reasonTextBox);
        Controls.Add(_reasonLabel);
        Controls.Add(_hardwareKeyLabel);
        Controls.Add(_emailLabel);
        Controls.Add(_hardwareKeyTextBox);
        Controls.Add(_emailTextBox);
        Controls.Add(_phoneTextBox);
        Controls.Add(_contactNameTextBox);
        Controls.Add(_phoneLabel);
        Controls.Add(_contactNameLabel);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = StringDecoder.ResolveString(-240101787);
        ShowIcon = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = StringDecoder.ResolveString(-240101763);
        Shown += new EventHandler(SupportInfoForm_Shown);
        ResumeLayout(false);
        PerformLayout();
    }
}

/*
 * Modal dialog that takes an activation key. The caller reads ActivationKey after the dialog
 * closes. OK is enabled only while the box holds non-blank text, and the paste link or Ctrl+V
 * trigger OK at once, so a pasted key can close the dialog in one step. A separate button opens
 * the proxy settings dialog for the URL given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class ActivationKeyForm : Form
{
    private System.Net.IWebProxy _webProxy;
    /// <summary>
    /// Passed on unchanged to the proxy settings dialog and not used otherwise here.
    /// </summary>
    private readonly string _url;
    private IContainer components;
    private Button _cancelButton;
    private Button _okButton;
    private TextBox _modukeyTextBox;
    private LinkLabel _pasteLinkLabel;
    private Label _activationKeyLabel;
    private Label _label1;
    private Label _titleLabel;
    private Button _checkConnectionButton;
    private Label _noticeLabel;

    public ActivationKeyForm(string url)
    {
        // InitializeComponent must run before SetLocalizedStrings, because that method writes into
        // the controls it creates; the translated texts then replace the designer defaults.
        InitializeComponent();
        SetLocalizedStrings();
        _url = url;
    }

    public string ActivationKey
    {
        get
        {
            return _modukeyTextBox.Text;
        }
        set
        {
            _modukeyTextBox.Text = value;
        }
    }

    public System.Net.IWebProxy GetProxy()
    {
        return _webProxy;
    }

    private void PasteLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        _modukeyTextBox.Text = Clipboard.GetText();
        // The assignment above has already raised TextChanged, so if the clipboard held blank text
        // OK is disabled and PerformClick does nothing; otherwise the dialog closes with
        // DialogResult.OK.
        _okButton.PerformClick();
    }

    private void ActivationKeyTextBox_TextChanged(object sender, EventArgs e)
    {
        _okButton.Enabled = !string.IsNullOrWhiteSpace(_modukeyTextBox.Text);
    }

    private void ActivationKeyTextBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.V && e.Control)
        {
            _okButton.PerformClick();
        }
    }

    /// <summary>
    /// Only the key counts: null or empty gives false, but unlike the OK button rule,
    /// whitespace-only text gives true.
    /// </summary>
    public bool IsKeyComplete()
    {
        var inputs = new List<string>();
        inputs.Add(ActivationKey);
        foreach (var input in inputs)
        {
            if (string.IsNullOrEmpty(input))
            {
                return false;
            }
        }
        return true;
    }

    private void _autoConfigButton_Click(object sender, EventArgs e)
    {
        var proxySettingsForm = new Lorbenia.Licensing.Client.UI.ProxySettingsForm(_url, Lorbenia.Commons.Configuration.NetworkSettings.Proxy) { Owner = this };
        proxySettingsForm.ShowDialog();
    }

    private void SetLocalizedStrings()
    {
        _checkConnectionButton.Text = Localizer.Translate("checkConnectionButton");
        _okButton.Text = Localizer.Translate("okButton");
        _pasteLinkLabel.Text = Localizer.Translate("pasteLinkLabel");
        _activationKeyLabel.Text = Localizer.Translate("activationKeyLabel");
        _noticeLabel.Text = Localizer.Translate("noticeLabel");
        _cancelButton.Text = Localizer.Translate("cancelButton");
        _label1.Text = Localizer.Translate("label1");
        _titleLabel.Text = Localizer.Translate(StringDecoder.ResolveString(-240114741));
        Text = Localizer.Translate("ProxyForm.Title");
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
        _cancelButton = new Button();
        _okButton = new Button();
        _modukeyTextBox = new TextBox();
        _pasteLinkLabel = new LinkLabel();
        _activationKeyLabel = new Label();
        _label1 = new Label();
        _titleLabel = new Label();
        _checkConnectionButton = new Button();
        _noticeLabel = new Label();
        SuspendLayout();
        _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _cancelButton.DialogResult = DialogResult.Cancel;
        _cancelButton.Location = new Point(415, 159);
        _cancelButton.Name = StringDecoder.ResolveString(-240121829);
        _cancelButton.Size = new Size(75, 23);
        _cancelButton.TabIndex = 8;
        _cancelButton.Text = StringDecoder.ResolveString(-240111602);
        _cancelButton.UseVisualStyleBackColor = true;
        _okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _okButton.DialogResult = DialogResult.OK;
        _okButton.Enabled = false;
        _okButton.Font = new Font(StringDecoder.ResolveString(-240120651), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
        _okButton.Location = new Point(334, 159);
        _okButton.Name = StringDecoder.ResolveString(-240120852);
        _okButton.Size = new Size(75, 23);
        _okButton.TabIndex = 7;
        _okButton.Text = StringDecoder.ResolveString(-240121854);
        _okButton.UseVisualStyleBackColor = true;
        _modukeyTextBox.CharacterCasing = CharacterCasing.Upper;
        _modukeyTextBox.Location = new Point(90, 100);
        _modukeyTextBox.Name = StringDecoder.ResolveString(-240120870);
        _modukeyTextBox.Size = new Size(361, 20);
        _modukeyTextBox.TabIndex = 3;
        _modukeyTextBox.TextChanged += new EventHandler(ActivationKeyTextBox_TextChanged);
        _modukeyTextBox.KeyDown += new KeyEventHandler(ActivationKeyTextBox_KeyDown);
        _pasteLinkLabel.AutoSize = true;
        _pasteLinkLabel.Location = new Point(457, 103);
        _pasteLinkLabel.Name = StringDecoder.ResolveString(-240120905);
        _pasteLinkLabel.Size = new Size(33, 13);
        _pasteLinkLabel.TabIndex = 4;
        _pasteLinkLabel.TabStop = true;
        _pasteLinkLabel.Text = StringDecoder.ResolveString(-240120889);
        _pasteLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(PasteLinkLabel_LinkClicked);
        _activationKeyLabel.Font = new Font(StringDecoder.ResolveString(-240120651), 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(238)));
        _activationKeyLabel.Location = new Point(12, 103);
        _activationKeyLabel.Name = StringDecoder.ResolveString(-240120958);
        _activationKeyLabel.Size = new Size(100, 23);
        _activationKeyLabel.TabIndex = 2;
        _activationKeyLabel.Text = StringDecoder.ResolveString(-240120938);
        _label1.Location = new Point(12, 50);
        _label1.Name = StringDecoder.ResolveString(-240111666);
        _label1.Size = new Size(482, 49);
        _label1.TabIndex = 1;
        _label1.Text = StringDecoder.ResolveString(-240111529);
        _titleLabel.AutoSize = true;
        _titleLabel.Font = new Font(StringDecoder.ResolveString(-240120651), 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
        _titleLabel.Location = new Point(12, 19);
        _titleLabel.Name = StringDecoder.ResolveString(-240108248);
        _titleLabel.Size = new Size(223, 17);
        _titleLabel.TabIndex = 0;
        _titleLabel.Text = StringDecoder.ResolveString(-240112631);
        _checkConnectionButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        _checkConnectionButton.Location = new Point(15, 159);
        _checkConnectionButton.Name = StringDecoder.ResolveString(-240121700);
        _checkConnectionButton.Size = new Size(136, 23);
        _checkConnectionButton.TabIndex = 6;
        _checkConnectionButton.Text = StringDecoder.ResolveString(-240121673);
        _checkConnectionButton.UseVisualStyleBackColor = true;
        _checkConnectionButton.Click += new EventHandler(_autoConfigButton_Click);
        _noticeLabel.AutoSize = true;
        _noticeLabel.Font = new Font(StringDecoder.ResolveString(-240120651), 7F, FontStyle.Italic);
        _noticeLabel.Location = new Point(12, 126);
        _noticeLabel.Name = StringDecoder.ResolveString(-240121650);
        _noticeLabel.Size = new Size(456, 13);
        _noticeLabel.TabIndex = 5;
        _noticeLabel.Text = StringDecoder.ResolveString(-240115601);
        AcceptButton = _okButton;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = _cancelButton;
        ClientSize = new Size(506, 194);
        Controls.Add(_checkConnectionButton);
        Controls.Add(_noticeLabel);
        Controls.Add(_titleLabel);
        Controls.Add(_cancelButton);
        Controls.Add(_okButton);
        Controls.Add(_modukeyTextBox);
        Controls.Add(_pasteLinkLabel);
        Controls.Add(_activationKeyLabel);
        Controls.Add(_label1);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = StringDecoder.ResolveString(-240115394);
        ShowIcon = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = StringDecoder.ResolveString(-240112631);
        ResumeLayout(false);
        PerformLayout();
    }
}

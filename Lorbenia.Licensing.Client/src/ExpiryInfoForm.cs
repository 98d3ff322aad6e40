/*
 * Information dialog showing when the license expires. The caller must call SetExpiryDate before
 * showing it, because the date label is filled only in the Shown handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class ExpiryInfoForm : Form
{
    private DateTime _expiration;
    private IContainer components;
    private Label _expirationDateLabel;
    private Label _iconLabel;
    private Label _messageLabel;
    private Button _okButton;

    public ExpiryInfoForm()
    {
        InitializeComponent();
        SetLocalizedStrings();
    }

    public DateTime GetExpiryDate()
    {
        return _expiration;
    }

    public void SetExpiryDate(DateTime expiration)
    {
        _expiration = expiration;
    }

    private void ExpiryInfoForm_Shown(object sender, EventArgs e)
    {
        // DateTime.MaxValue marks a license without an end and gets the permanent text instead of
        // a date. Any other value is appended to the translated prefix after a space, formatted
        // with a format string resolved at run time.
        if (GetExpiryDate() == DateTime.MaxValue)
        {
            _expirationDateLabel.Text = Localizer.Translate("permanentLicense");
            return;
        }
        _expirationDateLabel.Text = Localizer.Translate("licenseValidUntil") + " " + GetExpiryDate().ToString(StringDecoder.ResolveString(-240101605));
    }

    private void SetLocalizedStrings()
    {
        _messageLabel.Text = Localizer.Translate("messageLabel");
        _okButton.Text = Localizer.Translate("okButton");
        Text = Localizer.Translate("TrialExpiredForm.Title");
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
        var resources = new ComponentResourceManager(typeof(ExpiryInfoForm));
        _expirationDateLabel = new Label();
        _iconLabel = new Label();
        _messageLabel = new Label();
        _okButton = new Button();
        SuspendLayout();
        _expirationDateLabel.AutoSize = true;
        _expirationDateLabel.Font = new Font(StringDecoder.ResolveString(-240120651), 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
        _expirationDateLabel.Location = new Point(88, 34);
        _expirationDateLabel.Name = StringDecoder.ResolveString(-240101464);
        _expirationDateLabel.Size = new Size(181, 13);
        _expirationDateLabel.TabIndex = 1;
        _expirationDateLabel.Text = StringDecoder.ResolveString(-240101434);
        _iconLabel.Image = (Image)resources.GetObject(StringDecoder.ResolveString(-240108280));
        _iconLabel.Location = new Point(12, 14);
        _iconLabel.Name = StringDecoder.ResolveString(-240108257);
        _iconLabel.Size = new Size(70, 80);
        _iconLabel.TabIndex = 0;
        _messageLabel.AutoSize = true;
        _messageLabel.Location = new Point(88, 56);
        _messageLabel.Name = StringDecoder.ResolveString(-240102393);
        _messageLabel.Size = new Size(237, 13);
        _messageLabel.TabIndex = 2;
        _messageLabel.Text = StringDecoder.ResolveString(-240102373);
        _okButton.DialogResult = DialogResult.OK;
        _okButton.Location = new Point(157, 84);
        _okButton.Name = StringDecoder.ResolveString(-240122828);
        _okButton.Size = new Size(75, 23);
        _okButton.TabIndex = 3;
        _okButton.Text = StringDecoder.ResolveString(-240122816);
        _okButton.UseVisualStyleBackColor = true;
        AcceptButton = _okButton;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(371, 131);
        Controls.Add(_okButton);
        Controls.Add(_messageLabel);
        Controls.Add(_iconLabel);
        Controls.Add(_expirationDateLabel);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Icon = (Icon)resources.GetObject(StringDecoder.ResolveString(-240121424));
        MaximizeBox = false;
        MinimizeBox = false;
        Name = StringDecoder.ResolveString(-240102318);
        StartPosition = FormStartPosition.CenterParent;
        Text = StringDecoder.ResolveString(-240102291);
        Shown += new EventHandler(ExpiryInfoForm_Shown);
        ResumeLayout(false);
        PerformLayout();
    }
}

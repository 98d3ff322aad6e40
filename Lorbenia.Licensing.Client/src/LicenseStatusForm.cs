/*
 * Trial status dialog. The caller sets the days left and a help URL before showing it, and the
 * Load handler turns the days into a label. The dialog result tells the caller the choice: Yes
 * from the trial button, or No from the exit button, which is also the Enter key default. Another
 * button opens SupportInfoForm on top, and the link opens the help URL.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

internal sealed class LicenseStatusForm : Form
{
    private int _trialDays;
    private string _licensingUrl;
    private IContainer components;
    private Label _titleLabel;
    private Label _daysLabel;
    private Label _editionLabel;
    private Label _messageLabel;
    private Label _warningLabel;
    private Button _trialButton;
    private Button _exitButton;
    private LinkLabel _licensingLinkLabel;
    private Button _activationButton;

    public LicenseStatusForm()
    {
        InitializeComponent();
        SetLocalizedStrings();
    }

    public int GetDaysRemaining()
    {
        return _trialDays;
    }

    public void SetDaysRemaining(int days)
    {
        _trialDays = days;
    }

    public string GetHelpUrl()
    {
        return _licensingUrl;
    }

    public void SetHelpUrl(string url)
    {
        _licensingUrl = url;
    }

    /// <summary>
    /// Picks the unit text by count: above 4 uses "days", 2 to 4 uses "days1", exactly 1 uses
    /// "day", and 0 or any negative count shows as "0" with "days". For example, 3 gives "3 " plus
    /// the "days1" translation.
    /// </summary>
    private string GetDaysString()
    {
        if (GetDaysRemaining() > 4)
        {
            return GetDaysRemaining().ToString() + " " + Localizer.Translate("days");
        }
        else if (GetDaysRemaining() > 1)
        {
            return GetDaysRemaining().ToString() + " " + Localizer.Translate("days1");
        }
        else if (GetDaysRemaining() == 1)
        {
            return GetDaysRemaining().ToString() + " " + Localizer.Translate("day");
        }

        return "0 " + Localizer.Translate("days");
    }

    private void LicenseStatusForm_Load(object sender, EventArgs e)
    {
        _daysLabel.Text = GetDaysString();
    }

    private void _activationButton_Click(object sender, EventArgs e)
    {
        var supportInfoForm = new SupportInfoForm();
        // Shown modally with this form's owner as parent rather than this form, and its result is
        // ignored.
        supportInfoForm.ShowDialog(Owner);
    }

    private void _licensingLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // An unset or empty URL makes the link do nothing; otherwise Process.Start hands the
        // string to the shell.
        if (!string.IsNullOrEmpty(GetHelpUrl()))
        {
            Process.Start(GetHelpUrl());
        }
    }

    private void SetLocalizedStrings()
    {
        _titleLabel.Text = Localizer.Translate("titleLabel");
        _editionLabel.Text = Localizer.Translate("editionLabel");
        _messageLabel.Text = Localizer.Translate("messageLabel");
        _warningLabel.Text = Localizer.Translate("warningLabel");
        _trialButton.Text = Localizer.Translate("trialButton");
        _exitButton.Text = Localizer.Translate("exitButton");
        _licensingLinkLabel.Text = Localizer.Translate("licensingLinkLabel");
        _activationButton.Text = Localizer.Translate("activationButton");
        Text = Localizer.Translate("ActivationForm.Title");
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
        _titleLabel = new Label();
        _daysLabel = new Label();
        _editionLabel = new Label();
        _messageLabel = new Label();
        _warningLabel = new Label();
        _trialButton = new Button();
        _exitButton = new Button();
        _licensingLinkLabel = new LinkLabel();
        _activationButton = new Button();
        SuspendLayout();
        _titleLabel.AutoSize = true;
        _titleLabel.Location = new Point(111, 25);
        _titleLabel.Name = StringDecoder.ResolveString(-240113039);
        _titleLabel.Size = new Size(143, 13);
        _titleLabel.TabIndex = 0;
        _titleLabel.Text = StringDecoder.ResolveString(-240113019);
        _daysLabel.AutoSize = true;
        _daysLabel.Font = new Font(StringDecoder.ResolveString(-240120651), 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
        _daysLabel.Location = new Point(260, 20);
        _daysLabel.Name = StringDecoder.ResolveString(-240112984);
        _daysLabel.Size = new Size(58, 20);
        _daysLabel.TabIndex = 1;
        _daysLabel.Text = StringDecoder.ResolveString(-240112961);
        _editionLabel.Location = new Point(13, 61);
        _editionLabel.Name = StringDecoder.ResolveString(-240112952);
        _editionLabel.Size = new Size(437, 26);
        _editionLabel.TabIndex = 2;
        _editionLabel.Text = StringDecoder.ResolveString(-240112928);
        _messageLabel.Location = new Point(13, 87);
        _messageLabel.Name = StringDecoder.ResolveString(-240112783);
        _messageLabel.Size = new Size(441, 32);
        _messageLabel.TabIndex = 3;
        _messageLabel.Text = StringDecoder.ResolveString(-240112764);
        _warningLabel.Location = new Point(13, 145);
        _warningLabel.Name = StringDecoder.ResolveString(-240113583);
        _warningLabel.Size = new Size(437, 39);
        _warningLabel.TabIndex = 5;
        _warningLabel.Text = StringDecoder.ResolveString(-240113554);
        _trialButton.DialogResult = DialogResult.Yes;
        _trialButton.Location = new Point(345, 187);
        _trialButton.Name = StringDecoder.ResolveString(-240113333);
        _trialButton.Size = new Size(101, 23);
        _trialButton.TabIndex = 8;
        _trialButton.Text = StringDecoder.ResolveString(-240113318);
        _trialButton.UseVisualStyleBackColor = true;
        _exitButton.DialogResult = DialogResult.No;
        _exitButton.Font = new Font(StringDecoder.ResolveString(-240120651), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
        _exitButton.Location = new Point(264, 187);
        _exitButton.Name = StringDecoder.ResolveString(-240122828);
        _exitButton.Size = new Size(75, 23);
        _exitButton.TabIndex = 7;
        _exitButton.Text = StringDecoder.ResolveString(-240122816);
        _exitButton.UseVisualStyleBackColor = true;
        _licensingLinkLabel.AutoSize = true;
        _licensingLinkLabel.Font = new Font(StringDecoder.ResolveString(-240120651), 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(238)));
        _licensingLinkLabel.ForeColor = Color.Blue;
        _licensingLinkLabel.Location = new Point(13, 119);
        _licensingLinkLabel.Name = StringDecoder.ResolveString(-240113277);
        _licensingLinkLabel.Size = new Size(170, 13);
        _licensingLinkLabel.TabIndex = 4;
        _licensingLinkLabel.TabStop = true;
        _licensingLinkLabel.Text = StringDecoder.ResolveString(-240121769);
        _licensingLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(_licensingLinkLabel_LinkClicked);
        _activationButton.Location = new Point(16, 187);
        _activationButton.Name = StringDecoder.ResolveString(-240108194);
        _activationButton.Size = new Size(118, 23);
        _activationButton.TabIndex = 6;
        _activationButton.Text = StringDecoder.ResolveString(-240108175);
        _activationButton.UseVisualStyleBackColor = true;
        _activationButton.Click += new EventHandler(_activationButton_Click);
        AcceptButton = _exitButton;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(458, 223);
        Controls.Add(_activationButton);
        Controls.Add(_licensingLinkLabel);
        Controls.Add(_trialButton);
        Controls.Add(_exitButton);
        Controls.Add(_warningLabel);
        Controls.Add(_messageLabel);
        Controls.Add(_editionLabel);
        Controls.Add(_daysLabel);
        Controls.Add(_titleLabel);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = StringDecoder.ResolveString(-240113261);
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = StringDecoder.ResolveString(-240113236);
        Load += new EventHandler(LicenseStatusForm_Load);
        ResumeLayout(false);
        PerformLayout();
    }
}

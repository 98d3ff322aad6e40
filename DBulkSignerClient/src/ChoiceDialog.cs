/*
 * Asks the user to pick one of three options and returns the pick by writing 1, 2 or 3 into the
 * owner form's ProcessedCount before closing. The owner must be an EFormSettingsForm, or a click
 * fails on the cast. The file-path constructor also applies Tools.SetForm and puts the file name
 * into the message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Lorbenia.Sysfra.FrontEnd.DesignUtils;

public sealed class ChoiceDialog : Form
{
    private Form owner;
    private IContainer components;
    private Label messageLabel;
    private Button firstOptionButton;
    private Button secondOptionButton;
    private Button thirdOptionButton;

public ChoiceDialog(Form owner, string filePath)
	{
		InitializeComponent();
		this.owner = owner;
		Tools.SetForm(this);
		FileInfo fileInfo = new FileInfo(filePath);
		// FileInfo.Name drops the directory, so C:\docs\a.pdf is shown as a.pdf.
		messageLabel.Text = string.Format(ResourceStrings.ResolveString(-69112234), fileInfo.Name);
	}

public ChoiceDialog(Form owner)
	{
		InitializeComponent();
		this.owner = owner;
	}

public ChoiceDialog()
	{
	}

    private void OnFirstOptionClick(object sender, EventArgs e)
    {
        ((EFormSettingsForm)owner).ProcessedCount = 1;
        Close();
    }

    private void OnSecondOptionClick(object sender, EventArgs e)
    {
        ((EFormSettingsForm)owner).ProcessedCount = 2;
        Close();
    }

    private void OnThirdOptionClick(object sender, EventArgs e)
    {
        ((EFormSettingsForm)owner).ProcessedCount = 3;
        Close();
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
		messageLabel = new Label();
		firstOptionButton = new Button();
		secondOptionButton = new Button();
		thirdOptionButton = new Button();
		this.SuspendLayout();
		messageLabel.AutoSize = true;
		messageLabel.Location = new Point(69, 26);
		messageLabel.Name = ResourceStrings.ResolveString(-69112085);
		messageLabel.Size = new Size(110, 26);
		messageLabel.TabIndex = 1;
		messageLabel.Text = ResourceStrings.ResolveString(-69112125);
		firstOptionButton.AccessibleDescription = ResourceStrings.ResolveString(-69112468);
		firstOptionButton.Location = new Point(32, 74);
		firstOptionButton.Name = ResourceStrings.ResolveString(-69112492);
		firstOptionButton.Size = new Size(107, 23);
		firstOptionButton.TabIndex = 1;
		firstOptionButton.Text = ResourceStrings.ResolveString(-69112487);
		firstOptionButton.UseVisualStyleBackColor = true;
		firstOptionButton.Click += this.OnFirstOptionClick;
		secondOptionButton.AccessibleDescription = ResourceStrings.ResolveString(-69112518);
		secondOptionButton.Location = new Point(158, 74);
		secondOptionButton.Name = ResourceStrings.ResolveString(-69112340);
		secondOptionButton.Size = new Size(122, 23);
		secondOptionButton.TabIndex = 2;
		secondOptionButton.Text = ResourceStrings.ResolveString(-69112324);
		secondOptionButton.UseVisualStyleBackColor = true;
		secondOptionButton.Click += this.OnSecondOptionClick;
		thirdOptionButton.AccessibleDescription = ResourceStrings.ResolveString(-69112359);
		thirdOptionButton.Location = new Point(298, 74);
		thirdOptionButton.Name = ResourceStrings.ResolveString(-69112445);
		thirdOptionButton.Size = new Size(116, 23);
		thirdOptionButton.TabIndex = 3;
		thirdOptionButton.Text = ResourceStrings.ResolveString(-69112429);
		thirdOptionButton.UseVisualStyleBackColor = true;
		thirdOptionButton.Click += this.OnThirdOptionClick;
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.BackColor = Color.White;
		this.ClientSize = new Size(445, 129);
		this.Controls.Add(this.thirdOptionButton);
		this.Controls.Add(this.secondOptionButton);
		this.Controls.Add(this.firstOptionButton);
		this.Controls.Add(this.messageLabel);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = ResourceStrings.ResolveString(-69112712);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = ResourceStrings.ResolveString(-69112744);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}

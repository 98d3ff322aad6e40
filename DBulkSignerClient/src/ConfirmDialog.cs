/*
 * Shows a message with OK and Cancel image buttons and reports the choice through DialogResult,
 * which the caller reads once the dialog has closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ConfirmDialog : Form
{
    private IContainer components;
    private Button okButton;
    private Label messageLabel;
    private Button cancelButton;

public ConfirmDialog(string message)
	{
		InitializeComponent();
		foreach (Control control in ControlEnumerator.GetAllControls(this))
		{
			// Swaps in the provider's font family for each enumerated control, keeping size and
			// style but reading the size as pixels, so a 14.25-point font becomes 14.25 pixels.
			control.Font = new Font(FontProvider.GetFontFamily(), control.Font.Size, control.Font.Style, GraphicsUnit.Pixel);
		}
		messageLabel.Text = message;
	}

    private void OnCancelClick(object sender, EventArgs e)
    {
        Close();
        DialogResult = DialogResult.Cancel;
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        Close();
        DialogResult = DialogResult.OK;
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
		okButton = new Button();
		messageLabel = new Label();
		cancelButton = new Button();
		this.SuspendLayout();
		okButton.AccessibleDescription = ResourceStrings.ResolveString(-69108093);
		okButton.Cursor = Cursors.Hand;
		okButton.FlatStyle = FlatStyle.Flat;
		okButton.Image = LocalizedResources.GetBitmap47();
		okButton.Location = new Point(100, 57);
		okButton.Name = ResourceStrings.ResolveString(-69115919);
		okButton.Size = new Size(187, 40);
		okButton.TabIndex = 1;
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += this.OnOkClick;
		messageLabel.Font = new Font(ResourceStrings.ResolveString(-69121977), 14.25f, FontStyle.Regular, GraphicsUnit.Point, 238);
		messageLabel.Location = new Point(17, 20);
		messageLabel.Name = ResourceStrings.ResolveString(-69108370);
		messageLabel.Size = new Size(551, 34);
		messageLabel.TabIndex = 1;
		messageLabel.Text = ResourceStrings.ResolveString(-69108356);
		messageLabel.TextAlign = ContentAlignment.TopCenter;
		cancelButton.AccessibleDescription = ResourceStrings.ResolveString(-69108409);
		cancelButton.Cursor = Cursors.Hand;
		cancelButton.FlatStyle = FlatStyle.Flat;
		cancelButton.Image = LocalizedResources.GetBitmap28();
		cancelButton.Location = new Point(294, 57);
		cancelButton.Name = ResourceStrings.ResolveString(-69122405);
		cancelButton.Size = new Size(220, 40);
		cancelButton.TabIndex = 2;
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += this.OnCancelClick;
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.BackColor = Color.White;
		this.ClientSize = new Size(580, 129);
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.messageLabel);
		this.Controls.Add(this.okButton);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = ResourceStrings.ResolveString(-69108434);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = ResourceStrings.ResolveString(-69108457);
		this.ResumeLayout(false);
	}
}

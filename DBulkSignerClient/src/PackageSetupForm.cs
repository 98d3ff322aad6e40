/*
 * A setup dialog that checks a folder through BRKonfPackages, loads packages from a chosen folder
 * or single file, and shows a four-page help strip. Each button or dialog choice calls the
 * BRKonfPackages singleton and reports the result in a message box or MessageForm. Failures are
 * caught and shown with the full exception text. The help strip is driven by currentHelpPage:
 * clicking a quarter of the picture or pressing Tab on it calls ShowHelpPage, which swaps the
 * image and caption and records the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll;
using Lorbenia.Sysfra.FrontEnd.Notification;
using DesignTools = Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools;
using NotificationTools = Lorbenia.Sysfra.FrontEnd.Notification.Tools;

public sealed partial class PackageSetupForm : Form
{
	public PackageSetupForm()
	{
		this.InitializeComponent();
		// This must run after InitializeComponent, since it writes to the help controls, and it
		// seeds currentHelpPage so Tab cycling starts from the first page.
		this.ShowHelpPage(PackageSetupForm.PackageOption.LabelHelp01);
		DesignTools.SetForm(this);
	}

	private void BrowseFolder_Click(object sender, EventArgs e)
	{
		if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
		{
			this.folderTextBox.Text = this.folderBrowserDialog.SelectedPath;
		}
	}

	private void CheckParameters_Click(object sender, EventArgs e)
	{
		try
		{
			List<string> errors;
			// On failure, errors is expected to hold the messages to show; each one is appended
			// with a trailing newline, so two errors give "a\nb\n".
			if (!BRKonfPackages.Instance.ExistKonfParameters(this.folderTextBox.Text, out errors))
			{
				string text = string.Empty;
				foreach (string error in errors)
				{
					text = text + error + Environment.NewLine;
				}
				MessageForm messageForm = NotificationTools.GetMessageForm(this, ResourceStrings.ResolveString(-69121184), text, NotificationTools.MessageType.Error, null);
				DesignTools.SetButtons(messageForm);
				messageForm.ShowDialog(this);
			}
			else
			{
				MessageForm messageForm2 = NotificationTools.GetMessageForm(this, ResourceStrings.ResolveString(-69121219), NotificationTools.MessageType.Information, null);
				DesignTools.SetButtons(messageForm2);
				messageForm2.ShowDialog(this);
			}
		}
		catch (Exception exception)
		{
			NotificationTools.ShowMessage(this, ResourceStrings.ResolveString(-69121259), exception.ToString(), NotificationTools.MessageType.Error, ResourceStrings.ResolveString(-69121038));
		}
	}

	private void LoadPackages_Click(object sender, EventArgs e)
	{
		try
		{
			if (this.packagesFolderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				// The path is written to the text box before unzipping, so it stays visible even
				// when the unzip throws.
				this.packagesFolderTextBox.Text = this.packagesFolderBrowserDialog.SelectedPath;
				BRKonfPackages.Instance.UnzipAndSetParametersPackages(this.packagesFolderTextBox.Text);
				MessageBox.Show(ResourceStrings.ResolveString(-69121062));
			}
		}
		catch (Exception exception)
		{
			MessageForm messageForm = NotificationTools.GetMessageForm(this, ResourceStrings.ResolveString(-69121259), exception.ToString(), NotificationTools.MessageType.Error, null);
			DesignTools.SetButtons(messageForm);
			messageForm.ShowDialog(this);
		}
	}

	private void LoadPackage_Click(object sender, EventArgs e)
	{
		try
		{
			if (this.openFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.packageFileTextBox.Text = this.openFileDialog.FileName;
				BRKonfPackages.Instance.UnzipAndSetParametersPackage(this.packageFileTextBox.Text);
				MessageBox.Show(ResourceStrings.ResolveString(-69121147));
			}
		}
		catch (Exception exception)
		{
			MessageForm messageForm = NotificationTools.GetMessageForm(this, ResourceStrings.ResolveString(-69121259), exception.ToString(), NotificationTools.MessageType.Error, null);
			DesignTools.SetButtons(messageForm);
			messageForm.ShowDialog(this);
		}
	}

	private void Finish_Click(object sender, EventArgs e)
	{
		MessageBox.Show(ResourceStrings.ResolveString(-69121433));
	}

	private void checkButton_Click(object sender, EventArgs e)
	{
		// Passing nulls works because CheckParameters_Click reads neither argument.
		this.CheckParameters_Click(null, null);
	}

	private void helpPictureBox_MouseClick(object sender, MouseEventArgs e)
	{
		// The width is split into four equal bands by integer division. With the designer width of
		// 405, each band is 101 wide and the bounds are 101, 202, 303 and 404, so a click at X =
		// 150 shows the second page.
		Size clientSize = this.helpPictureBox.ClientSize;
		int firstBound = clientSize.Width / 4;
		int secondBound = firstBound + clientSize.Width / 4;
		int thirdBound = secondBound + clientSize.Width / 4;
		int fourthBound = thirdBound + clientSize.Width / 4;
		if (e.X <= firstBound)
		{
			this.ShowHelpPage(PackageSetupForm.PackageOption.LabelHelp01);
			return;
		}
		if (firstBound < e.X && e.X <= secondBound)
		{
			this.ShowHelpPage(PackageSetupForm.PackageOption.LabelHelp02);
			return;
		}
		if (secondBound < e.X && e.X <= thirdBound)
		{
			this.ShowHelpPage(PackageSetupForm.PackageOption.LabelHelp03);
			return;
		}
		if (thirdBound < e.X && e.X <= fourthBound)
		{
			this.ShowHelpPage(PackageSetupForm.PackageOption.LabelHelp04);
		}
	}

	private void ShowHelpPage(PackageSetupForm.PackageOption option)
	{
		// Recording the page here keeps ProcessCmdKey in step with the shown page, whichever path
		// set it.
		this.currentHelpPage = option;
		switch (option)
		{
		case PackageSetupForm.PackageOption.LabelHelp01:
			this.helpPictureBox.Image = LocalizedResources.GetBitmap89();
			this.helpPageTextBox.Text = ResourceStrings.ResolveString(-69121466);
			// Giving the picture focus lets a following Tab reach the cycling branch in
			// ProcessCmdKey.
			this.helpPictureBox.Focus();
			return;
		case PackageSetupForm.PackageOption.LabelHelp02:
			this.helpPictureBox.Image = LocalizedResources.GetBitmap80();
			this.helpPageTextBox.Text = ResourceStrings.ResolveString(-69121464);
			this.helpPictureBox.Focus();
			return;
		case PackageSetupForm.PackageOption.LabelHelp03:
			this.helpPictureBox.Image = LocalizedResources.GetBitmap88();
			this.helpPageTextBox.Text = ResourceStrings.ResolveString(-69121454);
			this.helpPictureBox.Focus();
			return;
		case PackageSetupForm.PackageOption.LabelHelp04:
			this.helpPictureBox.Image = LocalizedResources.GetBitmap81();
			this.helpPageTextBox.Text = ResourceStrings.ResolveString(-69121500);
			this.helpPictureBox.Focus();
			return;
		default:
			return;
		}
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		// Tab is intercepted only while the picture has focus, and it advances one page, wrapping
		// from the fourth to the first. Returning true consumes the key, so focus does not move to
		// the next control.
		if (keyData == Keys.Tab && this.helpPictureBox.Focused)
		{
			switch (this.currentHelpPage)
			{
			case PackageSetupForm.PackageOption.LabelHelp01:
				this.ShowHelpPage(PackageSetupForm.PackageOption.LabelHelp02);
				break;
			case PackageSetupForm.PackageOption.LabelHelp02:
				this.ShowHelpPage(PackageSetupForm.PackageOption.LabelHelp03);
				break;
			case PackageSetupForm.PackageOption.LabelHelp03:
				this.ShowHelpPage(PackageSetupForm.PackageOption.LabelHelp04);
				break;
			case PackageSetupForm.PackageOption.LabelHelp04:
				this.ShowHelpPage(PackageSetupForm.PackageOption.LabelHelp01);
				break;
			}
			return true;
		}
		// Any other key, or Tab while another control has focus, keeps the normal handling.
		return base.ProcessCmdKey(ref msg, keyData);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			// components owns the image list created with it, so that list is disposed here as
			// well.
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the controls, sets their positions, sizes and tab order, and wires the picture click
	/// and check button handlers. The help picture starts with the same bitmap as the first help
	/// page.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PackageSetupForm));
		this.folderBrowserDialog = new FolderBrowserDialog();
		this.folderTextBox = new TextBox();
		this.openFileDialog = new OpenFileDialog();
		this.packageFileTextBox = new TextBox();
		this.packagesFolderTextBox = new TextBox();
		this.packagesFolderBrowserDialog = new FolderBrowserDialog();
		this.imageList = new ImageList(this.components);
		this.helpPictureBox = new PictureBox();
		this.checkButton = new Button();
		this.helpPageTextBox = new TextBox();
		this.helpLabel = new Label();
		((ISupportInitialize)this.helpPictureBox).BeginInit();
		base.SuspendLayout();
		this.folderTextBox.Location = new Point(16, 11);
		this.folderTextBox.Name = ResourceStrings.ResolveString(-69121490);
		this.folderTextBox.Size = new Size(666, 20);
		this.folderTextBox.TabIndex = 1;
		this.openFileDialog.FileName = ResourceStrings.ResolveString(-69121479);
		this.packageFileTextBox.Location = new Point(16, 71);
		this.packageFileTextBox.Name = ResourceStrings.ResolveString(-69121513);
		this.packageFileTextBox.Size = new Size(624, 20);
		this.packageFileTextBox.TabIndex = 5;
		this.packagesFolderTextBox.Location = new Point(17, 100);
		this.packagesFolderTextBox.Name = ResourceStrings.ResolveString(-69121309);
		this.packagesFolderTextBox.Size = new Size(623, 20);
		this.packagesFolderTextBox.TabIndex = 6;
		this.imageList.ImageStream = (ImageListStreamer)componentResourceManager.GetObject(ResourceStrings.ResolveString(-69121287));
		this.imageList.TransparentColor = Color.Transparent;
		this.imageList.Images.SetKeyName(0, ResourceStrings.ResolveString(-69121314));
		this.imageList.Images.SetKeyName(1, ResourceStrings.ResolveString(-69121354));
		this.helpPictureBox.Cursor = Cursors.Hand;
		this.helpPictureBox.Image = LocalizedResources.GetBitmap89();
		this.helpPictureBox.Location = new Point(17, 226);
		this.helpPictureBox.Name = ResourceStrings.ResolveString(-69121394);
		this.helpPictureBox.Size = new Size(405, 38);
		this.helpPictureBox.TabIndex = 12;
		this.helpPictureBox.TabStop = false;
		this.helpPictureBox.MouseClick += this.helpPictureBox_MouseClick;
		this.checkButton.Cursor = Cursors.Hand;
		this.checkButton.FlatAppearance.BorderColor = SystemColors.Control;
		this.checkButton.FlatAppearance.MouseDownBackColor = SystemColors.Control;
		this.checkButton.FlatAppearance.MouseOverBackColor = SystemColors.Control;
		this.checkButton.FlatStyle = FlatStyle.Flat;
		this.checkButton.ForeColor = SystemColors.ControlText;
		this.checkButton.Image = (Image)componentResourceManager.GetObject(ResourceStrings.ResolveString(-69121384));
		this.checkButton.Location = new Point(727, 136);
		this.checkButton.Name = ResourceStrings.ResolveString(-69121679);
		this.checkButton.Size = new Size(91, 44);
		this.checkButton.TabIndex = 8;
		this.checkButton.UseVisualStyleBackColor = true;
		this.checkButton.Click += this.checkButton_Click;
		this.helpPageTextBox.Location = new Point(230, 273);
		this.helpPageTextBox.Name = ResourceStrings.ResolveString(-69121716);
		this.helpPageTextBox.Size = new Size(192, 20);
		this.helpPageTextBox.TabIndex = 13;
		this.helpLabel.AutoSize = true;
		this.helpLabel.Location = new Point(17, 276);
		this.helpLabel.Name = ResourceStrings.ResolveString(-69121700);
		this.helpLabel.Size = new Size(171, 13);
		this.helpLabel.TabIndex = 14;
		this.helpLabel.Text = ResourceStrings.ResolveString(-69121759);
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(884, 561);
		base.Controls.Add(this.helpLabel);
		base.Controls.Add(this.helpPageTextBox);
		base.Controls.Add(this.helpPictureBox);
		base.Controls.Add(this.checkButton);
		base.Controls.Add(this.packagesFolderTextBox);
		base.Controls.Add(this.packageFileTextBox);
		base.Controls.Add(this.folderTextBox);
		base.ForeColor = SystemColors.ControlText;
		base.FormBorderStyle = FormBorderStyle.FixedDialog;
		base.HelpButton = true;
		base.KeyPreview = true;
		this.Name = ResourceStrings.ResolveString(-69121782);
		this.Text = ResourceStrings.ResolveString(-69121782);
		((ISupportInitialize)this.helpPictureBox).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	private PackageSetupForm.PackageOption currentHelpPage;

	private IContainer components;

	private FolderBrowserDialog folderBrowserDialog;

	private TextBox folderTextBox;

	private OpenFileDialog openFileDialog;

	private TextBox packageFileTextBox;

	private TextBox packagesFolderTextBox;

	private FolderBrowserDialog packagesFolderBrowserDialog;

	private Button checkButton;

	private ImageList imageList;

	private PictureBox helpPictureBox;

	private TextBox helpPageTextBox;

	private Label helpLabel;
}

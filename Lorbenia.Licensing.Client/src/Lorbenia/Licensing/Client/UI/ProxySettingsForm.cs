/*
 * Modal WinForms dialog for editing one proxy setup: system, direct, manual server or PAC script.
 * The constructors build the controls and then fill their captions through Localizer. When a
 * ProxySettings is passed in, the Load handler copies it into the controls. Radio buttons drive
 * UpdateView, which enables only the inputs the chosen mode uses, and edits enable the Save
 * button. Saving checks the inputs for the chosen mode, turns them into a new ProxySettings
 * through BuildSettings, stores it in NetworkSettings.Proxy and calls SaveProxy; only on success
 * is DialogResult set to OK, which closes a form shown modally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ProxySettings = Lorbenia.Commons.Configuration.NetworkSettings.ProxySettings;

namespace Lorbenia.Licensing.Client.UI
{
    internal sealed class ProxySettingsForm : Form
    {
        private string applicationName = null;
        /// <summary>
        /// Settings shown on load. Both public constructors leave this null, and then
        /// InitializeProxy keeps the controls at their layout defaults.
        /// </summary>
        private ProxySettings proxy = null;
        /// <summary>
        /// Stays false until the Load handler has filled the controls. Until then, CheckedChanged
        /// and ValueChanged events raised while InitializeProxy writes values cannot enable Save.
        /// </summary>
        private bool hasChanges = false;

        private IContainer components = null;
        private GroupBox proxyGroupBox;
        private RadioButton radPacProxy;
        private NumericUpDown txtProxyPort;
        private Label lblServerPort;
        private TextBox txtPacAddress;
        private Label lblPacAddress;
        private TextBox txtProxyBypass;
        private Label lblProxyBypass;
        private TextBox txtProxyAddress;
        private Label lblProxyAddress;
        private RadioButton radProxyServer;
        private RadioButton radNoProxy;
        private RadioButton radSystemProxy;
        private Button btnCancel;
        private Button btnSave;

        public ProxySettingsForm(string applicationName)
        {
            // InitializeComponent must run first because InitializeTexts writes into the controls
            // it creates.
            this.InitializeComponent();
            this.applicationName = applicationName;
            this.InitializeTexts();
        }

        public ProxySettingsForm()
        {
            this.InitializeComponent();
            this.InitializeTexts();
        }

        internal ProxySettingsForm(string applicationName, ProxySettings proxy)
        {
            this.InitializeComponent();
            this.applicationName = applicationName;
            this.proxy = proxy;
            this.InitializeTexts();
        }

        private void ProxySettingsForm_Load(object sender, EventArgs e)
        {
            this.InitializeProxy();
            // From here on, any radio change, key release or port change enables Save.
            this.hasChanges = true;
        }

        /// <summary>
        /// Builds a new ProxySettings holding only the fields the selected mode uses. It throws an
        /// Exception with message "Proxy.InvalidAddress" when the required address is blank or not
        /// a well-formed URI; btnSave_Click catches that exception and shows it.
        /// </summary>
        internal ProxySettings BuildSettings()
        {
            ProxySettings proxy = new ProxySettings();

            proxy.ProxyType = this.GetProxyType();
            switch (proxy.ProxyType)
            {
                case ProxySettings.ProxyTypes.Manual:
                    if (!string.IsNullOrWhiteSpace(this.txtProxyBypass.Text))
                    {
                        proxy.Bypass = new List<string>();
                        proxy.Bypass.AddRange(this.txtProxyBypass.Text.Split(new[] { ',', ';'}, StringSplitOptions.RemoveEmptyEntries));
                        proxy.Bypass = proxy.Bypass.ConvertAll(bypass => bypass.Trim());
                    }

                    if (string.IsNullOrWhiteSpace(this.txtProxyAddress.Text))
                        throw new Exception("Proxy.InvalidAddress");
                    // With RelativeOrAbsolute, a bare host name can pass as a relative URI, so the
                    // input need not be a full URL.
                    if (!Uri.IsWellFormedUriString(this.txtProxyAddress.Text, UriKind.RelativeOrAbsolute))
                        throw new Exception("Proxy.InvalidAddress");
                    proxy.Server = this.txtProxyAddress.Text;

                    // The NumericUpDown text is the number it displays, and a blank box maps to
                    // port 0. The layout caps the control at 0 to 65535.
                    proxy.Port = string.IsNullOrWhiteSpace(this.txtProxyPort.Text) ? 0 : Convert.ToInt32(this.txtProxyPort.Text);

                    break;
                case ProxySettings.ProxyTypes.Pac:
                    if (string.IsNullOrWhiteSpace(this.txtPacAddress.Text))
                        throw new Exception("Proxy.InvalidAddress");
                    if (!Uri.IsWellFormedUriString(this.txtPacAddress.Text, UriKind.RelativeOrAbsolute))
                        throw new Exception("Proxy.InvalidAddress");
                    proxy.PacUrl = this.txtPacAddress.Text;
                    break;
                case ProxySettings.ProxyTypes.Direct:
                    break;
                case ProxySettings.ProxyTypes.System:
                    break;
            }

            return proxy;
        }

        /// <summary>
        /// Handles CheckedChanged for all four radio buttons, and InitializeProxy also calls it
        /// directly. For Manual it enables the address, port and bypass fields, for Pac the PAC
        /// URL, and for Direct and System none of them.
        /// </summary>
        private void UpdateView(object sender, EventArgs e)
        {
            switch (this.GetProxyType())
            {
                case ProxySettings.ProxyTypes.Direct:
                case ProxySettings.ProxyTypes.System:
                    this.txtProxyAddress.Enabled = false;
                    this.txtProxyPort.Enabled = false;
                    this.txtPacAddress.Enabled = false;
                    this.txtProxyBypass.Enabled = false;
                    break;
                case ProxySettings.ProxyTypes.Manual:
                    this.txtProxyAddress.Enabled = true;
                    this.txtProxyPort.Enabled = true;
                    this.txtPacAddress.Enabled = false;
                    this.txtProxyBypass.Enabled = true;
                    break;
                case ProxySettings.ProxyTypes.Pac:
                    this.txtProxyAddress.Enabled = false;
                    this.txtProxyPort.Enabled = false;
                    this.txtPacAddress.Enabled = true;
                    this.txtProxyBypass.Enabled = false;
                    break;
            }

            // This handler only ever turns Save on; it never disables it.
            if (this.hasChanges)
            {
                this.btnSave.Enabled = true;
            }
        }

        /// <summary>
        /// The radio buttons are tested in the order Pac, Manual, Direct. If none of those is
        /// checked, including when no radio is checked at all, the result is System.
        /// </summary>
        private ProxySettings.ProxyTypes GetProxyType()
        {
            if (this.radPacProxy.Checked)
                return ProxySettings.ProxyTypes.Pac;
            else if (this.radProxyServer.Checked)
                return ProxySettings.ProxyTypes.Manual;
            else if (this.radNoProxy.Checked)
                return ProxySettings.ProxyTypes.Direct;
            else
                return ProxySettings.ProxyTypes.System;
        }

        /// <summary>
        /// Checking a radio raises CheckedChanged and so UpdateView. The explicit UpdateView call
        /// at the end still sets the fields when the radio was already checked and no event fired.
        /// </summary>
        private void InitializeProxy()
        {
            if (this.proxy == null)
                return;

            switch (this.proxy.ProxyType)
            {
                case ProxySettings.ProxyTypes.Direct:
                    this.radNoProxy.Checked = true;
                    break;
                case ProxySettings.ProxyTypes.Manual:
                    this.radProxyServer.Checked = true;
                    if (this.proxy.Bypass != null && this.proxy.Bypass.Count > 0)
                        this.txtProxyBypass.Text = string.Join(", ", this.proxy.Bypass);
                    if (!Uri.IsWellFormedUriString(this.txtProxyAddress.Text, UriKind.RelativeOrAbsolute))
                        throw new Exception("Proxy.InvalidAddress");
                    this.txtProxyAddress.Text = this.proxy.Server;
                    this.txtProxyPort.Text = this.proxy.Port.ToString();
                    break;
                case ProxySettings.ProxyTypes.Pac:
                    this.radPacProxy.Checked = true;
                    this.txtPacAddress.Text = this.proxy.PacUrl;
                    break;
                case ProxySettings.ProxyTypes.System:
                    this.radSystemProxy.Checked = true;
                    break;
            }

            this.UpdateView(null, null);
        }

        /// <summary>
        /// Sets every caption from Localizer. For labels and accessible names, all colons in the
        /// translation are removed; radio and button texts keep theirs.
        /// </summary>
        private void InitializeTexts()
        {
            #region RadioButtons

            this.radPacProxy.Text = Localizer.Translate("Proxy.AutomaticProxy");
            this.lblServerPort.Text = Localizer.Translate("Proxy.Port").Replace(":", "");
            this.txtProxyPort.AccessibleName = Localizer.Translate("Proxy.Port").Replace(":", "");
            this.lblPacAddress.Text = Localizer.Translate("Proxy.PacUrl").Replace(":", "");
            this.txtPacAddress.AccessibleName = Localizer.Translate("Proxy.PacUrl").Replace(":", "");
            this.lblProxyBypass.Text = Localizer.Translate("Proxy.Bypass").Replace(":", "");
            this.txtProxyBypass.AccessibleName = Localizer.Translate("Proxy.Bypass").Replace(":", "");
            this.lblProxyAddress.Text = Localizer.Translate("Proxy.ProxyAddress").Replace(":", "");
            this.txtProxyAddress.AccessibleName = Localizer.Translate("Proxy.ProxyAddress").Replace(":", "");
            this.radProxyServer.Text = Localizer.Translate("Proxy.ManualProxy");
            this.radNoProxy.Text = Localizer.Translate("Proxy.NoProxy");
            this.radSystemProxy.Text = Localizer.Translate("Proxy.SystemProxy");

            #endregion

            #region Buttons

            this.btnSave.Text = Localizer.Translate("Labels.Save");
            this.btnCancel.Text = Localizer.Translate("Labels.Cancel");

            #endregion

            #region Window

            this.Text = Localizer.Translate("Proxy.Title");

            #endregion
        }

        /// <summary>
        /// The inputs for the selected mode are checked first. A bad port or address shows a
        /// message and returns without saving. An exception from BuildSettings or SaveProxy is
        /// shown to the user and leaves the form open. The finally block sets DialogResult only
        /// when saved is true, so every early return leaves it unchanged.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            bool saved = false;
            try
            {
                switch (this.GetProxyType())
                {
                    case ProxySettings.ProxyTypes.Manual:
                        // This repeats the 0 to 65535 range that the layout sets on the control.
                        if (this.txtProxyPort.Value < 0 || this.txtProxyPort.Value > 65535)
                        {
                            MessageBox.Show(
                                Localizer.Translate("Proxy.InvalidPort"),
                                Localizer.Translate("Titles.Attention"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        if (!Uri.IsWellFormedUriString(this.txtProxyAddress.Text, UriKind.RelativeOrAbsolute))
                        {
                            MessageBox.Show(Localizer.Translate("Proxy.InvalidAddress"),
                                Localizer.Translate("Titles.Attention"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        break;
                    case ProxySettings.ProxyTypes.Pac:
                        if (!Uri.IsWellFormedUriString(this.txtPacAddress.Text, UriKind.RelativeOrAbsolute))
                        {
                            MessageBox.Show(Localizer.Translate("Proxy.InvalidAddress"),
                                Localizer.Translate("Titles.Attention"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        break;
                }

                // SaveProxy takes no arguments, so the settings built here reach it only by
                // assigning NetworkSettings.Proxy first.
                Lorbenia.Commons.Configuration.NetworkSettings.Proxy = this.BuildSettings();
                Lorbenia.Commons.Configuration.NetworkSettings.SaveProxy();
                saved = true;
            }
            catch (Exception exc)
            {
                // The message body is the translated heading, a blank line, then exc.ToString(),
                // which holds the exception type, message and stack trace.
                MessageBox.Show(Localizer.Translate("Proxy.ErrorSaving") + Environment.NewLine + Environment.NewLine + exc.ToString(),
                    Localizer.Translate("Proxy.ErrorSaving"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                if (saved)
                    this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Wired to KeyUp on the three text boxes. After loading, any key release enables Save,
        /// even one that leaves the text unchanged.
        /// </summary>
        private void proxyGoupBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.hasChanges)
            {
                this.btnSave.Enabled = true;
            }
        }

        /// <summary>
        /// Wired to the port control's ValueChanged event and enables Save once loading is done.
        /// </summary>
        private void proxyGoupBox_ControlAdded(object sender, EventArgs e)
        {
            if (this.hasChanges)
            {
                this.btnSave.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes the component container when one exists, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and puts all inputs inside proxyGroupBox. It wires the radio
        /// buttons' CheckedChanged to UpdateView, text box KeyUp and port ValueChanged to the
        /// Save-enabling handlers, and also Save's Click and the form's Load. Save starts disabled,
        /// and every caption stays empty until InitializeTexts runs. Cancel carries
        /// DialogResult.Cancel, so clicking it closes the dialog without running any handler here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProxySettingsForm));
            this.proxyGroupBox = new GroupBox();
            this.radPacProxy = new RadioButton();
            this.txtProxyPort = new NumericUpDown();
            this.lblServerPort = new Label();
            this.txtPacAddress = new TextBox();
            this.lblPacAddress = new Label();
            this.txtProxyBypass = new TextBox();
            this.lblProxyBypass = new Label();
            this.txtProxyAddress = new TextBox();
            this.lblProxyAddress = new Label();
            this.radProxyServer = new RadioButton();
            this.radNoProxy = new RadioButton();
            this.radSystemProxy = new RadioButton();
            this.btnCancel = new Button();
            this.btnSave = new Button();
            this.proxyGroupBox.SuspendLayout();
            ((ISupportInitialize)this.txtProxyPort).BeginInit();
            this.SuspendLayout();

            this.proxyGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.proxyGroupBox.Controls.Add(this.radPacProxy);
            this.proxyGroupBox.Controls.Add(this.txtProxyPort);
            this.proxyGroupBox.Controls.Add(this.lblServerPort);
            this.proxyGroupBox.Controls.Add(this.txtPacAddress);
            this.proxyGroupBox.Controls.Add(this.lblPacAddress);
            this.proxyGroupBox.Controls.Add(this.txtProxyBypass);
            this.proxyGroupBox.Controls.Add(this.lblProxyBypass);
            this.proxyGroupBox.Controls.Add(this.txtProxyAddress);
            this.proxyGroupBox.Controls.Add(this.lblProxyAddress);
            this.proxyGroupBox.Controls.Add(this.radProxyServer);
            this.proxyGroupBox.Controls.Add(this.radNoProxy);
            this.proxyGroupBox.Controls.Add(this.radSystemProxy);
            this.proxyGroupBox.Location = new Point(12, 12);
            this.proxyGroupBox.Name = "proxyGroupBox";
            this.proxyGroupBox.Size = new Size(444, 219);
            this.proxyGroupBox.TabIndex = 0;
            this.proxyGroupBox.TabStop = false;
            this.proxyGroupBox.Text = string.Empty;

            this.radPacProxy.AutoSize = true;
            this.radPacProxy.Location = new Point(6, 150);
            this.radPacProxy.Name = "radPacProxy";
            this.radPacProxy.Size = new Size(173, 17);
            this.radPacProxy.TabIndex = 9;
            this.radPacProxy.TabStop = true;
            this.radPacProxy.Text = string.Empty;
            this.radPacProxy.UseVisualStyleBackColor = true;
            this.radPacProxy.CheckedChanged += new EventHandler(this.UpdateView);

            this.txtProxyPort.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtProxyPort.Location = new Point(368, 88);
            this.txtProxyPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.Size = new Size(67, 20);
            this.txtProxyPort.TabIndex = 6;
            this.txtProxyPort.ValueChanged += new EventHandler(this.proxyGoupBox_ControlAdded);

            this.lblServerPort.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblServerPort.AutoSize = true;
            this.lblServerPort.Location = new Point(333, 91);
            this.lblServerPort.Name = "lblServerPort";
            this.lblServerPort.Size = new Size(29, 13);
            this.lblServerPort.TabIndex = 5;
            this.lblServerPort.Text = string.Empty;

            this.txtPacAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPacAddress.Location = new Point(126, 173);
            this.txtPacAddress.Name = "txtPacAddress";
            this.txtPacAddress.Size = new Size(309, 20);
            this.txtPacAddress.TabIndex = 11;
            this.txtPacAddress.KeyUp += new KeyEventHandler(this.proxyGoupBox_KeyUp);

            this.lblPacAddress.AutoSize = true;
            this.lblPacAddress.Location = new Point(17, 176);
            this.lblPacAddress.Name = "lblPacAddress";
            this.lblPacAddress.Size = new Size(103, 13);
            this.lblPacAddress.TabIndex = 10;
            this.lblPacAddress.Text = string.Empty;
            this.lblPacAddress.TextAlign = ContentAlignment.TopRight;

            this.txtProxyBypass.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProxyBypass.Location = new Point(126, 114);
            this.txtProxyBypass.Name = "txtProxyBypass";
            this.txtProxyBypass.Size = new Size(309, 20);
            this.txtProxyBypass.TabIndex = 8;
            this.txtProxyBypass.KeyUp += new KeyEventHandler(this.proxyGoupBox_KeyUp);

            this.lblProxyBypass.AutoSize = true;
            this.lblProxyBypass.Location = new Point(7, 117);
            this.lblProxyBypass.Name = "lblProxyBypass";
            this.lblProxyBypass.Size = new Size(113, 13);
            this.lblProxyBypass.TabIndex = 7;
            this.lblProxyBypass.Text = string.Empty;
            this.lblProxyBypass.TextAlign = ContentAlignment.TopRight;

            this.txtProxyAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProxyAddress.Location = new Point(126, 88);
            this.txtProxyAddress.Name = "txtProxyAddress";
            this.txtProxyAddress.Size = new Size(201, 20);
            this.txtProxyAddress.TabIndex = 4;
            this.txtProxyAddress.KeyUp += new KeyEventHandler(this.proxyGoupBox_KeyUp);

            this.lblProxyAddress.AutoSize = true;
            this.lblProxyAddress.Location = new Point(51, 91);
            this.lblProxyAddress.Name = "lblProxyAddress";
            this.lblProxyAddress.RightToLeft = RightToLeft.No;
            this.lblProxyAddress.Size = new Size(69, 13);
            this.lblProxyAddress.TabIndex = 3;
            this.lblProxyAddress.Text = string.Empty;
            this.lblProxyAddress.TextAlign = ContentAlignment.TopRight;

            this.radProxyServer.AutoSize = true;
            this.radProxyServer.Location = new Point(6, 65);
            this.radProxyServer.Name = "radProxyServer";
            this.radProxyServer.Size = new Size(178, 17);
            this.radProxyServer.TabIndex = 2;
            this.radProxyServer.TabStop = true;
            this.radProxyServer.Text = string.Empty;
            this.radProxyServer.UseVisualStyleBackColor = true;
            this.radProxyServer.CheckedChanged += new EventHandler(this.UpdateView);

            this.radNoProxy.AutoSize = true;
            this.radNoProxy.Location = new Point(6, 42);
            this.radNoProxy.Name = "radNoProxy";
            this.radNoProxy.Size = new Size(99, 17);
            this.radNoProxy.TabIndex = 1;
            this.radNoProxy.TabStop = true;
            this.radNoProxy.Text = string.Empty;
            this.radNoProxy.UseVisualStyleBackColor = true;
            this.radNoProxy.CheckedChanged += new EventHandler(this.UpdateView);

            this.radSystemProxy.AutoSize = true;
            this.radSystemProxy.Location = new Point(6, 19);
            this.radSystemProxy.Name = "radSystemProxy";
            this.radSystemProxy.Size = new Size(128, 17);
            this.radSystemProxy.TabIndex = 0;
            this.radSystemProxy.TabStop = true;
            this.radSystemProxy.Text = string.Empty;
            this.radSystemProxy.UseVisualStyleBackColor = true;
            this.radSystemProxy.CheckedChanged += new EventHandler(this.UpdateView);

            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(381, 237);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = string.Empty;
            this.btnCancel.UseVisualStyleBackColor = true;

            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new Point(300, 237);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = string.Empty;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(468, 272);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.proxyGroupBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProxySettingsForm";
            this.ShowInTaskbar = false;
            this.Text = string.Empty;
            this.Load += new EventHandler(this.ProxySettingsForm_Load);
            this.proxyGroupBox.ResumeLayout(false);
            this.proxyGroupBox.PerformLayout();
            ((ISupportInitialize)this.txtProxyPort).EndInit();
            this.ResumeLayout(false);
        }
    }
}

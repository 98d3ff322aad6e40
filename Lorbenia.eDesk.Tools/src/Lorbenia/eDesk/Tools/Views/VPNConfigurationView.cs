using System;
using System.IO;
using System.Windows.Forms;
using Lorbenia.eDesk.Tools.Controllers;
using Lorbenia.eDesk.Tools.Controls;
using Lorbenia.eDesk.Tools.Inf;
using Lorbenia.eDesk.Tools.Models;
using Lorbenia.eDesk.Tools.Views.BaseNonGenericViews;

namespace Lorbenia.eDesk.Tools.Views
{
    /// <summary>
    /// Záložka nastavenia VPN čítačky (Reader.Vpn); ukladá sa spolu s ostatnými nastaveniami čítačky.
    /// </summary>
    public class VPNConfigurationView : EDeskConfigurationBaseView, IEDeskConfigurationView
    {
        /// <summary>
        /// The cast needs a VPNConfigurationController attached to this view. MainForm creates one
        /// right after the view and before LoadConfiguration.
        /// </summary>
        private VPNConfigurationController _controller => (VPNConfigurationController)Controller;

        private readonly BindingSource bsVpnConfig = new BindingSource();
        private readonly CheckBox cbUseVpn = new CheckBox { Name = "cbUseVpn", Text = "Používať VPN", AutoSize = true };
        private readonly TextBox tbConnectionName = new TextBox { Name = "tbConnectionName", Width = 300 };
        private readonly TextBox tbUserName = new TextBox { Name = "tbUserName", Width = 300 };
        private readonly TextBox tbPassword = new TextBox { Name = "tbPassword", Width = 300, UseSystemPasswordChar = true };

        public VPNConfigurationView()
        {
            var tlpVpn = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(6) };
            // The checkbox goes in column 1 so it lines up with the text boxes. Rows 1 to 3 hold
            // label and field pairs.
            tlpVpn.Controls.Add(cbUseVpn, 1, 0);
            AddRow(tlpVpn, 1, "Názov pripojenia", tbConnectionName);
            AddRow(tlpVpn, 2, "Používateľ", tbUserName);
            AddRow(tlpVpn, 3, "Heslo", tbPassword);

            var btnSave = new Button { Name = "btnSaveConfiguration", Text = "Uložiť" };
            btnSave.Click += (s, e) => SaveConfiguration();
            var btnUndo = new Button { Name = "btnUndo", Text = "Zrušiť" };
            btnUndo.Click += btnUndo_Click;
            // With RightToLeft flow the first control added (Undo) sits at the right edge and Save
            // sits to its left.
            var flpButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            flpButtons.Controls.Add(btnUndo);
            flpButtons.Controls.Add(btnSave);

            // OnPropertyChanged writes every edit into the bound object at once, so Save sees the
            // values without the field losing focus.
            cbUseVpn.DataBindings.Add("Checked", bsVpnConfig, "UseVpn", true, DataSourceUpdateMode.OnPropertyChanged);
            tbConnectionName.DataBindings.Add("Text", bsVpnConfig, "ConnectionName", true, DataSourceUpdateMode.OnPropertyChanged);
            tbUserName.DataBindings.Add("Text", bsVpnConfig, "UserName", true, DataSourceUpdateMode.OnPropertyChanged);
            tbPassword.DataBindings.Add("Text", bsVpnConfig, "Password", true, DataSourceUpdateMode.OnPropertyChanged);

            Controls.Add(tlpVpn);
            Controls.Add(flpButtons);
            Name = "VPNConfigurationView";
            Dock = DockStyle.Fill;
        }

        private static void AddRow(TableLayoutPanel panel, int row, string label, Control control)
        {
            panel.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Right }, 0, row);
            panel.Controls.Add(control, 1, row);
        }

        public void ShowConfiguration(EDeskConfigurationModel model)
        {
            Model = model;
            // The controls are bound to the model's own Reader.Vpn object, so edits change the
            // model directly. Undo only closes the tab and does not restore the values.
            bsVpnConfig.DataSource = model.Data.Reader.Vpn;
        }

        /// <summary>
        /// Načíta nastavenia z konfiguračného súboru čítačky vedľa tohto programu.
        /// </summary>
        public void LoadConfiguration()
        {
            try
            {
                // The reader's .config is expected in this program's base directory. A missing
                // file is thrown here so it shows the same message as any other load failure.
                string eDeskReaderExeConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lorbenia.eDeskReader.App.exe.config");
                if (!File.Exists(eDeskReaderExeConfigPath))
                {
                    throw new FileNotFoundException("Configuration file was not found.", eDeskReaderExeConfigPath);
                }
                _controller.LoadCurrentConfiguration(eDeskReaderExeConfigPath);
            }
            catch (Exception)
            {
                // Every failure, including the missing file above, ends in this message and is not
                // rethrown.
                CenteredMessageBox.Show(this, "Pri načítaní konfigurácie nastala chyba. Viac informácií o tejto chybe nájdete v logu.", "Nastala chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void SaveConfiguration()
        {
            // When validation fails, nothing is saved and this method shows no message of its own.
            if (!_controller.ValidateConfiguration(Model.Data))
            {
                return;
            }
            // Only the boolean result decides which message appears.
            if (_controller.SaveConfiguration())
            {
                CenteredMessageBox.Show(this, "Konfiguračné parametre sa korektne uložili.", "Uložené", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                CenteredMessageBox.Show(this, "Pri ukladaní konfiguračných parametrov nastala chyba. Viac informácii o chybe nájdete v logu.", "Nastala chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnUndo_Click(object sender, EventArgs e)
        {
            // This follows the view, TabPage, TabControl nesting that MainForm.AddTab builds.
            // Outside a TabPage nothing happens.
            TabPage parent = Parent as TabPage;
            (parent?.Parent as TabControl)?.TabPages.Remove(parent);
        }
    }
}

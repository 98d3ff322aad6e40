using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorbenia.eDesk.MVC.Inf;
using Lorbenia.eDesk.Tools.Controllers;
using Lorbenia.eDesk.Tools.Controls;
using Lorbenia.eDesk.Tools.Dal;
using Lorbenia.eDesk.Tools.Helpers;
using Lorbenia.eDesk.Tools.Inf;
using Lorbenia.eDeskReader.Shared.Dol.Settings;

namespace Lorbenia.eDesk.Tools.Views
{
    /// <summary>
    /// Hlavné okno nástrojov eDesku: výber schránky a záložky jej konfigurácie, nastavenia VPN a
    /// stiahnutých správ. Záložky ležia v tabControl priamo na formulári (pohľad -> TabPage ->
    /// TabControl -> MainForm).
    /// </summary>
    public class MainForm : Form
    {
        public const string NewConfigurationItem = "<-Pridať novú konfiguráciu->";

        private readonly ComboBox cbCurrentConfig = new ComboBox { Name = "cbCurrentConfig", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "SenderID", Width = 260 };
        private readonly TabControl tabControl = new TabControl { Name = "tabControl", Dock = DockStyle.Fill };

        public Label CAInvalidInfo { get; } = new Label
        {
            Name = "CAInvalidInfo", AutoSize = true, ForeColor = Color.Red, Visible = false, Margin = new Padding(3, 7, 3, 0),
            Text = "Niektorému autentifikačnému certifikátu končí platnosť alebo chýba."
        };

        public MainForm()
        {
            Text = "eDesk nástroje";
            Size = new Size(1000, 720);

            var btnConfiguration = new Button { Name = "btnConfiguration", Text = "Konfigurácia schránky", AutoSize = true };
            btnConfiguration.Click += btnConfiguration_Click;
            var btnVpnConfiguration = new Button { Name = "btnVpnConfiguration", Text = "Nastavenie VPN", AutoSize = true };
            btnVpnConfiguration.Click += btnVpnConfiguration_Click;
            var btnBrowseMessages = new Button { Name = "btnBrowseMessages", Text = "Stiahnuté správy", AutoSize = true };
            btnBrowseMessages.Click += btnBrowseMessages_Click;

            var flpTop = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            flpTop.Controls.Add(new Label { Text = "Schránka", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            flpTop.Controls.AddRange(new Control[] { cbCurrentConfig, btnConfiguration, btnVpnConfiguration, btnBrowseMessages, CAInvalidInfo });

            // The fill control is added before the top-docked panel because WinForms lays out
            // docked controls from the last added to the first. flpTop therefore takes the top
            // strip first, and the tab control fills the rest. Reversing the order lets the tab
            // control cover the whole form.
            Controls.Add(tabControl);
            Controls.Add(flpTop);

            // A null selection picks the first item.
            UpdateConfigCombobox(null);
        }

        /// <summary>
        /// Načíta schránky z nastavení čítačky znova, vyberie currConfig (inak prvú) a skontroluje
        /// ich certifikáty.
        /// </summary>
        public void UpdateConfigCombobox(string currConfig)
        {
            // Without this reset, Instance would keep the copy read earlier, and boxes saved from
            // a configuration tab would not appear.
            EDeskReaderConfiguration.ForceReloading();
            // Instance is null when there is no settings file, and then the list holds only the
            // placeholder. The copy keeps the placeholder added below out of the settings' own
            // EDeskConfigurations.
            var configurations = new List<SingleEDeskConfiguration>(EDeskReaderConfiguration.Instance?.EDeskConfigurations ?? Enumerable.Empty<SingleEDeskConfiguration>());
            TechCertValidation.Clear();
            foreach (var configuration in configurations)
            {
                TechCertValidation.CheckSingleTechCertReminingDays(configuration.SerialNumber, configuration.SenderID);
            }
            CAInvalidInfo.Visible = TechCertValidation.IsAnyCAInValid;

            // The placeholder is added after the certificate loop, so it is never checked. It is
            // always present, so configurations[0] exists even with no boxes.
            configurations.Add(new SingleEDeskConfiguration { SenderID = NewConfigurationItem });
            cbCurrentConfig.DataSource = configurations;
            // If currConfig matches no SenderID (null at startup, or a removed box), the first
            // item is selected. That is the placeholder when no boxes exist.
            cbCurrentConfig.SelectedItem = configurations.FirstOrDefault(p => p.SenderID == currConfig) ?? configurations[0];
        }

        private void btnConfiguration_Click(object sender, EventArgs e)
        {
            var view = new EDeskConfigurationView();
            new EDeskConfigurationController(view);
            view.GetCurrentConfig(cbCurrentConfig);
            // SelectedItem is not null here because the list always contains at least the
            // placeholder.
            var senderID = ((SingleEDeskConfiguration)cbCurrentConfig.SelectedItem).SenderID;
            AddTab(view, senderID == NewConfigurationItem ? "Nová konfigurácia" : senderID);
            view.LoadConfiguration();
            // An existing configuration opens for editing.
            if (view.Model?.State == StateMode.SingleItemView)
            {
                view.Model.State = StateMode.State_Edit;
            }
        }

        private void btnVpnConfiguration_Click(object sender, EventArgs e)
        {
            var view = new VPNConfigurationView();
            new VPNConfigurationController(view);
            AddTab(view, "VPN");
            view.LoadConfiguration();
        }

        private void btnBrowseMessages_Click(object sender, EventArgs e)
        {
            var senderID = ((SingleEDeskConfiguration)cbCurrentConfig.SelectedItem).SenderID;
            // The placeholder is not a box, so there are no messages to show for it.
            if (senderID == NewConfigurationItem)
            {
                CenteredMessageBox.Show(this, "Vyberte schránku.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var view = new BrowseMessagesView();
            new BrowseMessagesController(view, new MetadataSQLiteRepository());
            AddTab(view, "Správy " + senderID);
            view.LoadMessages(senderID);
        }

        private void AddTab(Control view, string text)
        {
            var tabPage = new TabPage(text);
            view.Dock = DockStyle.Fill;
            tabPage.Controls.Add(view);
            tabControl.TabPages.Add(tabPage);
            tabControl.SelectedTab = tabPage;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            foreach (TabPage tabPage in tabControl.TabPages)
            {
                // Only views implementing IClosableView are asked. One refusing view cancels
                // closing of the whole form.
                if (tabPage.Controls.OfType<IClosableView>().Any(view => !view.CanBeClosed()))
                {
                    e.Cancel = true;
                    break;
                }
            }
            // The base method is called even after cancelling, so FormClosing handlers still run
            // and see e.Cancel.
            base.OnFormClosing(e);
        }
    }
}

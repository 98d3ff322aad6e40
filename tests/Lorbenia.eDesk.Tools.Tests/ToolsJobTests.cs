using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Lorbenia.eDesk.MVC.Inf;
using Lorbenia.eDesk.Tools.Controllers;
using Lorbenia.eDesk.Tools.Dol;
using Lorbenia.eDesk.Tools.Models;
using Lorbenia.eDesk.Tools.Views;
using Lorbenia.eDeskReader.Shared.Dol;
using Lorbenia.eDeskReader.Shared.Dol.Settings;
using Lorbenia.eDeskReader.Shared.Helpers;
using Lorbenia.eDeskReader.Shared.Managers;
using Xunit;

namespace Lorbenia.eDesk.Tools.Tests
{
    /// <summary>
    /// The jobs of the eDesk tools from their main form, on the reader settings and metadata store
    /// that the test makes in the program's own places (Constants.EDeskReaderCommonApplicationDataPath)
    /// and on the reader configuration file shipped beside the program (restored afterwards).
    /// </summary>
    public sealed class ToolsJobTests : IDisposable
    {
        private const string SenderA = "ico://sk/11111111";
        private const string SenderB = "ico://sk/22222222";

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "edesk-tools-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string readerConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lorbenia.eDeskReader.App.exe.config");
        private readonly string readerConfig;
        private readonly MainForm form;

        public ToolsJobTests()
        {
            // The reader configuration is read before any test changes it, and Dispose writes it
            // back.
            readerConfig = File.ReadAllText(readerConfigPath);
            Directory.CreateDirectory(Constants.EDeskReaderCommonApplicationDataPath);
            // The shared store is cleared, so the only ids and counts present are those this test
            // saves.
            Assert.True(new SQLiteMetadataManager().DeleteAll());
            var settings = new EDeskReaderConfiguration();
            // Two mailboxes in a fixed order. The save tests check that this order survives.
            settings.EDeskConfigurations.Add(new SingleEDeskConfiguration { SenderID = SenderA, OutputFolder = Path.Combine(folder, "a") });
            settings.EDeskConfigurations.Add(new SingleEDeskConfiguration { SenderID = SenderB, OutputFolder = Path.Combine(folder, "b") });
            File.WriteAllText(EDeskReaderConfiguration.SettingsFilePath, SerializerHelper.SerializeObject(settings));

            // The form is shown so its controls are created as they are when the program runs.
            form = new MainForm();
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            File.WriteAllText(readerConfigPath, readerConfig);
            File.Delete(EDeskReaderConfiguration.SettingsFilePath);
            new SQLiteMetadataManager().DeleteAll();
            Directory.Delete(folder, true);
        }

        private T Find<T>(Control parent, string name) where T : Control
        {
            // The search includes nested controls. Single throws if the name is missing or
            // repeated.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private T Open<T>(string senderID, string button) where T : Control
        {
            var configs = Find<ComboBox>(form, "cbCurrentConfig");
            // Selecting the mailbox in the combo box makes it current before the button opens its
            // view.
            configs.SelectedItem = configs.Items.Cast<SingleEDeskConfiguration>().Single(c => c.SenderID == senderID);
            Find<Button>(form, button).PerformClick();
            // The button opens its view as the first control of the tab it selects.
            return (T)Find<TabControl>(form, "tabControl").SelectedTab.Controls[0];
        }

        private static EDeskReaderConfiguration SavedSettings()
        {
            // Instance is cached. Forcing a reload reads what was actually saved to disk.
            EDeskReaderConfiguration.ForceReloading();
            return EDeskReaderConfiguration.Instance;
        }

        [Fact]
        public void EditedMailboxConfigurationIsSavedToSettingsAndReaderConfig()
        {
            var view = Open<EDeskConfigurationView>(SenderB, "btnConfiguration");
            // An existing mailbox opens in edit mode with its sender id locked.
            Assert.Equal(StateMode.State_Edit, view.Model.State);
            Assert.False(Find<TextBox>(view, "tbSenderID").Enabled);

            Find<TextBox>(view, "tbOutputFolder").Text = Path.Combine(folder, "new");
            Find<RadioButton>(view, "rbDownloadFromDate").Checked = true;
            Find<DateTimePicker>(view, "dtpDownloadFromDate").Value = new DateTime(2024, 3, 1);
            view.Model.Data.Logging.BaseLogPath = Path.Combine(folder, "logs");
            // Entry 4 is the Friday entry, as the save asserts below confirm.
            var day = view.Model.Data.Reader.EDeskConfigurations[1].AuthorizeDeliveryNotificationConfiguration[4];
            day.Enabled = true;
            day.TimeFrom = new TimeSpan(8, 30, 0);

            var controller = (EDeskConfigurationController)view.Controller;
            Assert.True(controller.ValidateConfiguration(view.Model.Data));
            Assert.True(controller.SaveConfiguration());

            var saved = SavedSettings().EDeskConfigurations;
            Assert.Equal(new[] { SenderA, SenderB }, saved.Select(c => c.SenderID));
            Assert.Equal(Path.Combine(folder, "new"), saved[1].OutputFolder);
            // Choosing download-from-date clears DownloadAllMessages.
            Assert.False(saved[1].DownloadAllMessages);
            Assert.Equal(new DateTime(2024, 3, 1), saved[1].DownloadMessagesFromDate);
            Assert.Equal(DayOfWeek.Friday, saved[1].AuthorizeDeliveryNotificationConfiguration[4].Day);
            Assert.Equal(new TimeSpan(8, 30, 0), saved[1].AuthorizeDeliveryNotificationConfiguration[4].TimeFrom);
            // The other mailbox is saved unchanged.
            Assert.Equal(Path.Combine(folder, "a"), saved[0].OutputFolder);
            // The log folder is stored in the reader configuration as the path attribute of
            // logging/traceLog.
            Assert.Equal(Path.Combine(folder, "logs"), (string)XDocument.Load(readerConfigPath).Root.Element("logging").Element("traceLog").Attribute("path"));
            // After a successful save, the view returns to the Default state.
            Assert.Equal(StateMode.Default, view.Model.State);
        }

        [Fact]
        public void MailboxConfigurationRulesOnValidationDeletionAndMissingFiles()
        {
            var view = Open<EDeskConfigurationView>(SenderA, "btnConfiguration");
            var controller = (EDeskConfigurationController)view.Controller;

            // every field is required: an empty log folder or sender fails validation
            view.Model.Data.Logging.BaseLogPath = "";
            Assert.False(controller.ValidateConfiguration(view.Model.Data));
            // A relative folder name is accepted.
            view.Model.Data.Logging.BaseLogPath = "logs";
            Find<TextBox>(view, "tbSenderID").Text = "";
            Assert.False(controller.ValidateConfiguration(view.Model.Data));
            Find<TextBox>(view, "tbSenderID").Text = SenderA;

            // deleting the last configuration leaves one default configuration
            controller.DeleteConfiguration(SenderA);
            controller.DeleteConfiguration(SenderB);
            // The default left behind has no sender, and its output goes to DownloadedMessages
            // under the common application data path.
            var left = SavedSettings().EDeskConfigurations.Single();
            Assert.Null(left.SenderID);
            Assert.Equal(Path.Combine(Constants.EDeskReaderCommonApplicationDataPath, "DownloadedMessages"), left.OutputFolder);

            // an unknown sender is ignored; a missing reader configuration file is refused
            controller.DeleteConfiguration("ico://sk/none");
            Assert.Single(SavedSettings().EDeskConfigurations);
            // A missing file makes loading throw FileNotFoundException, while saving returns false
            // instead of throwing.
            Assert.Throws<FileNotFoundException>(() => controller.LoadCurrentConfiguration(Path.Combine(folder, "missing.config")));
            File.Delete(readerConfigPath);
            Assert.False(controller.SaveConfiguration());
        }

        [Fact]
        public void VpnConfigurationIsSavedWithTheMailboxes()
        {
            var view = Open<VPNConfigurationView>(SenderA, "btnVpnConfiguration");
            Find<CheckBox>(view, "cbUseVpn").Checked = true;
            Find<TextBox>(view, "tbConnectionName").Text = "eDeskVPN";
            Find<TextBox>(view, "tbUserName").Text = "reader";
            Find<TextBox>(view, "tbPassword").Text = "secret";

            Assert.True(((VPNConfigurationController)view.Controller).SaveConfiguration());

            var saved = SavedSettings();
            Assert.True(saved.Vpn.UseVpn);
            // The VPN values read back as typed, and both mailboxes are kept with them.
            Assert.Equal(new[] { "eDeskVPN", "reader", "secret" }, new[] { saved.Vpn.ConnectionName, saved.Vpn.UserName, saved.Vpn.Password });
            Assert.Equal(new[] { SenderA, SenderB }, saved.EDeskConfigurations.Select(c => c.SenderID));
        }

        private void FillMetadataStore()
        {
            string header = Path.Combine(folder, "1.xml");
            string skTalk = "<SKTalkMessage xmlns='http://gov.sk/SKTalkMessage'><Body><MessageContainer xmlns='http://schemas.gov.sk/core/MessageContainer/1.0'>" +
                            "<MessageId>m1</MessageId><RecipientId>" + SenderA + "</RecipientId></MessageContainer></Body></SKTalkMessage>";
            // The body text holds a literal "&amp;", and the SkTalk element holds the XML as text.
            // Both are escaped again when the document is saved.
            new XDocument(new XElement("Message", new XElement("Body", "Rozhodnutie &amp; príloha"), new XElement("SkTalk", skTalk))).Save(header);

            var manager = new SQLiteMetadataManager();
            // Message 1 has a header file. Message 2 points at a file that does not exist. Message
            // 3 has no header, but has a correlation id and a lower-case class. Message 4 belongs
            // to the other mailbox.
            Assert.True(manager.SaveMessageMetadata(new MessageMetadata { IdMessage = 1, Recipient = SenderA, Class = "EGOV_DOCUMENT", Title = "Rozhodnutie o dani", MessageID = "m1", DeliveryDate = new DateTime(2024, 5, 10, 9, 0, 0), DownloadDate = new DateTime(2024, 5, 11), HeaderPath = header }));
            Assert.True(manager.SaveMessageMetadata(new MessageMetadata { IdMessage = 2, Recipient = SenderA, Class = "ED_DELIVERY_REPORT", Title = "Doručenka", MessageID = "m2", DeliveryDate = new DateTime(2024, 6, 1), DownloadDate = new DateTime(2024, 6, 2), HeaderPath = Path.Combine(folder, "none.xml") }));
            Assert.True(manager.SaveMessageMetadata(new MessageMetadata { IdMessage = 3, Recipient = SenderA, Class = "ed_notice", Title = "Oznámenie", MessageID = "m3", CorrelationID = "c3", DeliveryDate = new DateTime(2024, 7, 1), DownloadDate = new DateTime(2024, 7, 2) }));
            Assert.True(manager.SaveMessageMetadata(new MessageMetadata { IdMessage = 4, Recipient = SenderB, Class = "EGOV_DOCUMENT", Title = "Iná schránka", MessageID = "m4", DownloadDate = new DateTime(2024, 7, 2) }));
        }

        [Fact]
        public void DownloadedMessagesOfTheMailboxAreListedAndOneIsOpened()
        {
            FillMetadataStore();
            var view = Open<BrowseMessagesView>(SenderA, "btnBrowseMessages");
            var grid = Find<DataGridView>(view, "dgvMessages");
            // Only SenderA's messages are listed, in id order.
            Assert.Equal(new long[] { 1, 2, 3 }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((BrowseMessageMetadataItem)r.DataBoundItem).IdMessage));

            grid.CurrentCell = grid.Rows[0].Cells[0];
            var detail = ((BrowseMessagesModel)view.Model).CurrentMessage;
            // The view decodes the stored "&amp;" once more and shows it as "&".
            Assert.Equal("Rozhodnutie & príloha", Find<TextBox>(view, "tbBody").Text);
            // The detail is the inner MessageContainer taken from the SkTalk text, written back
            // with double-quoted attributes.
            Assert.StartsWith("<MessageContainer xmlns=\"http://schemas.gov.sk/core/MessageContainer/1.0\"><MessageId>m1</MessageId>", detail.MessageContainer);
            Assert.Equal(1, detail.MessageMetadata.IdMessage);

            // the viewer is the COM component DViewer.DViewerAX: Mono can't create it, so nothing is shown
            bool shown = false;
            ((BrowseMessagesController)view.Controller).ShowMessageInDViewer(detail, () => shown = true);
            // The callback is not invoked here.
            Assert.False(shown);
        }

        /// <summary>
        /// OTHER selects message 3, whose class ed_notice is neither of the other two classes.
        /// Lower-case egov_document still matches message 1, and DANI matches "dani" in the title,
        /// so both comparisons ignore case. A DeliveredFrom date includes messages delivered at
        /// midnight of that day.
        /// </summary>
        [Theory]
        [InlineData("OTHER", null, null, null, new long[] { 3 })]
        [InlineData("egov_document", null, null, null, new long[] { 1 })]
        [InlineData(null, "DANI", null, null, new long[] { 1 })]
        [InlineData(null, null, "c3", null, new long[] { 3 })]
        [InlineData(null, null, null, "2024-06-01", new long[] { 2, 3 })]
        public void MessageCriteriaFilterTheMailboxMessages(string cls, string subject, string correlationID, string deliveredFrom, long[] expected)
        {
            FillMetadataStore();
            var view = Open<BrowseMessagesView>(SenderA, "btnBrowseMessages");
            var controller = (BrowseMessagesController)view.Controller;
            var criteria = ((BrowseMessagesModel)view.Model).Criteria;
            criteria.Class = cls;
            criteria.Subject = subject;
            criteria.CorrelationID = correlationID;
            // A null value leaves the date criterion unset.
            criteria.DeliveredFrom = deliveredFrom == null ? (DateTime?)null : DateTime.Parse(deliveredFrom);

            Assert.Equal(expected, controller.LoadMetadatas(SenderA).Select(m => m.IdMessage));
        }

        [Fact]
        public void MessageDetailErrorPaths()
        {
            FillMetadataStore();
            var view = Open<BrowseMessagesView>(SenderA, "btnBrowseMessages");
            var controller = (BrowseMessagesController)view.Controller;
            var items = controller.LoadMetadatas(SenderA);

            // a message whose header file is gone has no detail, and the previous one is dropped
            Assert.NotNull(controller.LoadMessageDetail(items[0]));
            // Message 2's header file is missing, so it has no detail.
            Assert.Null(controller.LoadMessageDetail(items[1]));
            Assert.Throws<ArgumentNullException>(() => controller.LoadMessageDetail(null));
            // An empty MessageDetail is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => controller.ShowMessageInDViewer(new MessageDetail()));
        }
    }
}

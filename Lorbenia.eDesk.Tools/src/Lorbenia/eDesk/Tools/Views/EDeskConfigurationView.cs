/*
 * Provides a Windows Forms editor for one eDesk reader configuration entry, chosen by its
 * SenderID, together with the shared logging path. The flow runs in a fixed order.
 * GetCurrentConfig sets currConfig from the main form's combo box. ShowConfiguration then receives
 * the model, adds a fresh entry when currConfig is null, binds the form to the matching entry and
 * sets which controls are enabled. After that, edits reach the model through data bindings and
 * through handlers that look the entry up by currConfig. Saving and deleting go through the
 * controller and then ask the hosting MainForm to refresh its configuration combo box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Lorbenia.eDesk.MVC.Inf;
using Lorbenia.eDesk.Tools.Controllers;
using Lorbenia.eDesk.Tools.Controls;
using Lorbenia.eDesk.Tools.Dol;
using Lorbenia.eDesk.Tools.Helpers;
using Lorbenia.eDesk.Tools.Inf;
using Lorbenia.eDesk.Tools.Models;
using Lorbenia.eDesk.Tools.Views.BaseNonGenericViews;
using Lorbenia.eDeskReader.Shared.Dol.Settings;
using Lorbenia.eDeskReader.Shared.Helpers;
using Lorbenia.eDeskReader.Shared.Logging;
using Lorbenia.eDeskReader.Shared.Managers;
using Microsoft.Win32.TaskScheduler;

namespace Lorbenia.eDesk.Tools.Views
{
    public class EDeskConfigurationView : EDeskConfigurationBaseView, IEDeskConfigurationView, IClosableView
    {
        /// <summary>
        /// Typed access to the base view's Controller. The cast runs on every use and throws
        /// InvalidCastException if another controller type was assigned.
        /// </summary>
        private EDeskConfigurationController _controller => (EDeskConfigurationController)Controller;

        /// <summary>
        /// Entry shown in the form, cached by ShowConfiguration. chooseFolder_Click compares a
        /// newly picked output folder against its OutputFolder.
        /// </summary>
        private SingleEDeskConfiguration currConfigObject;

        /// <summary>
        /// Serial number that UpdateCerificateValidity looks up in the certificate store. It is set
        /// when a configuration is shown and again when a certificate is picked in the dialog.
        /// </summary>
        private string _serialNumber;

        /// <summary>
        /// SenderID of the entry being edited, where null means a new configuration. Every Where(p
        /// =&gt; p.SenderID == currConfig) lookup in this class uses it as the key, so it has to
        /// match the entry's current SenderID.
        /// </summary>
        private string currConfig;

        /// <summary>
        /// Message passed to eDeskTaskSchedulerException when the scheduled task is not found; this
        /// class never assigns it.
        /// </summary>
        private string strNoEdeskReaderTask = null;

        /// <summary>
        /// Owns the binding sources created in InitializeComponent, so Dispose releases them.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Bound to the single edited entry; tbSenderID, tbOutputFolder and cmbDeleteSavedMessages
        /// read and write through it.
        /// </summary>
        private BindingSource bsReaderConfig;
        /// <summary>
        /// Bound to Model.Data.Logging; tbLogPath edits BaseLogPath through it.
        /// </summary>
        private BindingSource bsLoggingConfig;
        private Button btnSaveConfiguration;
        private Button btnUndo;
        private GroupBox gbUpvsCommunication;
        private TableLayoutPanel tlpCommunicationUpvs;
        private Label lblSenderID;
        private TextBox tbSenderID;
        private GroupBox gbMessageProcessing;
        private TableLayoutPanel tlpMessageProcessing;
        private Label lblOutputFolder;
        private Label lblDeleteMessages;
        private TextBox tbOutputFolder;
        private Button btnChooseOutputFolder;
        private GroupBox gbLogging;
        private TableLayoutPanel tlpLogging;
        private Button btnChooseLogFolder;
        private TextBox tbLogPath;
        private Label lblLogPath;
        private TableLayoutPanel tlpMain;
        private Panel pnlLeft;
        private FlowLayoutPanel flpButtons;
        private GroupBox gbAuthCertificate;
        private TableLayoutPanel tlpAuthCertificate;
        private TextBox tbCertValidTo;
        private Label lblValiditySeparator;
        private TextBox tbCertValidFrom;
        private Label lblCertificateValidity;
        private Label lblSerialNumber;
        private TextBox tbSerialNumber;
        private Button btnBrowseCertificates;
        private BindingSource bsVpnConfig;
        private Button btnDelete;
        private Button btnOpenFolder;
        private ComboBox cmbDeleteSavedMessages;
        private Panel pnlRight;
        private GroupBox gbJobConfiguration;
        private JobConfigurationControl jobConfigurationControl1;
        private GroupBox gbMessageDownloadMode;
        private RadioButton rbDownloadFromDate;
        private RadioButton rbDownloadAllMessages;
        private DateTimePicker dtpDownloadFromDate;

        /// <summary>
        /// Starts in State_Na so every input stays disabled until ShowConfiguration supplies a
        /// model. The combo box is set up after InitializeComponent because its binding needs
        /// bsReaderConfig to exist.
        /// </summary>
        public EDeskConfigurationView()
        {
            InitializeComponent();

            UpdateUIState(StateMode.State_Na);

            InitializeDeleteSavedMessagesComboBox();
        }

        /// <summary>
        /// Fills the combo box with two pairs whose bool Key is bound to DeleteSavedMessages
        /// through SelectedValue, while the Value text is what the user sees.
        /// </summary>
        private void InitializeDeleteSavedMessagesComboBox()
        {
            List<KeyValuePair<bool, string>> dataSource = new List<KeyValuePair<bool, string>>()
            {
                new KeyValuePair<bool, string>(true,"Áno"),
                new KeyValuePair<bool, string>(false,"Nie")
            };

            // DisplayMember and ValueMember are set before DataSource, so the items appear with
            // their Value text from the start.
            cmbDeleteSavedMessages.DisplayMember = "Value";
            cmbDeleteSavedMessages.ValueMember = "Key";
            cmbDeleteSavedMessages.DataSource = dataSource;
            cmbDeleteSavedMessages.DataBindings.Add(new Binding("SelectedValue", bsReaderConfig, "DeleteSavedMessages", true));
        }
        /// <summary>
        /// Loads the model into the form. Every read of the entry repeats the same currConfig
        /// lookup, so they all resolve to the first entry with that SenderID.
        /// </summary>
        public void ShowConfiguration(EDeskConfigurationModel model)
        {
            Model = model;
            Model.StateChanged += modelState_Changed;

            // A null currConfig marks a new configuration. The state becomes State_New and an
            // entry is appended whose OutputFolder defaults to DownloadedMessages under the common
            // application data path. The later null-key lookups find this entry while its SenderID
            // is still null.
            if (currConfig == null)
            {
                model.State = StateMode.State_New;
                Model.Data.Reader.EDeskConfigurations.Add(new SingleEDeskConfiguration() { OutputFolder = Path.Combine(Constants.EDeskReaderCommonApplicationDataPath, "DownloadedMessages") });
            }

            bsReaderConfig.DataSource = Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault();

            bsLoggingConfig.DataSource = Model.Data.Logging;

            bsVpnConfig.DataSource = Model.Data.Reader.Vpn;

            // Gives the job control the entry's download and delivery-notification job settings to
            // display and edit.
            jobConfigurationControl1.SetJobConfigurations(Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().DownloadMessagesConfiguration,
                Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().AuthorizeDeliveryNotificationConfiguration);

            // The picker is set before the radio buttons on purpose. Setting a radio button raises
            // CheckedChanged, which runs SetDownloadInterval, and that copies the picker value
            // into the entry. With this order the loaded date is written back, not the picker's
            // initial 1990-01-01.
            dtpDownloadFromDate.Value = Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().DownloadMessagesFromDate;

            // Both radio buttons are set explicitly, because the mode loaded from the entry may
            // differ from the designer default, where "all messages" is checked.
            bool downloadAllMessages = Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().DownloadAllMessages;
            rbDownloadAllMessages.Checked = downloadAllMessages;
            rbDownloadFromDate.Checked = !downloadAllMessages;

            currConfigObject = Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault();
            _serialNumber = Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().SerialNumber;
            // Fills the certificate subject and validity boxes from _serialNumber before the
            // enabled state is applied.
            UpdateCerificateValidity();
            // Runs last, after the new entry may have been added. In State_Edit this also disables
            // tbSenderID so the lookup key cannot change.
            UpdateUIState(model.State);
        }

        /// <summary>
        /// Looks for the reader application's config file next to this tool's executable and has
        /// the controller load it. A missing file or any other exception ends in a generic error
        /// box and is not rethrown.
        /// </summary>
        public void LoadConfiguration()
        {
            try
            {
                string eDeskReaderExeConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lorbenia.eDeskReader.App.exe.config");
                if (!File.Exists(eDeskReaderExeConfigPath))
                {
                    throw new FileNotFoundException("Configuration file was not found.", eDeskReaderExeConfigPath);
                }
                _controller.LoadCurrentConfiguration(eDeskReaderExeConfigPath);
            }
            catch (Exception ex)
            {
                CenteredMessageBox.Show(this, "Pri načítaní konfigurácie nastala chyba. Viac informácií o tejto chybe nájdete v logu.", "Nastala chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Three gates in order: controller validation, a duplicate SenderID check, then a Yes/No
        /// confirmation about accepting delivery. Only after all three does the controller save.
        /// The edited entry is itself in the list, so a count of 1 is that entry alone, and 2 means
        /// another entry already uses the typed SenderID.
        /// </summary>
        public void SaveConfiguration()
        {
            if (!_controller.ValidateConfiguration(Model.Data))
            {
                CenteredMessageBox.Show(this, "Nie sú vyplnené všetky položky konfigurácie.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == tbSenderID.Text).Count() > 1)
            {
                CenteredMessageBox.Show(this, "Konfigurácia so zadaným URI subjektu už existuje.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var resultUserConfirmation = CenteredMessageBox.Show(this, "Prevzatím doručenia sa sprístupní dané rozhodnutie v elektronickej schránke a týmto úkonom sa považuje rozhodnutie za doručené. Z dôvodu plynutia lehôt sa odporúča, aby sa proces stiahnutia schránky vykonal čo najskôr od prevzatia doručenia.\nChcete pokračovať v uložení konfigurácie?", "Otázka", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (resultUserConfirmation == DialogResult.Yes)
            {
                if (_controller.SaveConfiguration())
                {
                    CenteredMessageBox.Show(this, "Konfiguračné parametre sa korektne uložili.", "Uložené", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Parent.Parent.Parent is taken to be MainForm, with the view sitting in a
                    // TabPage inside a TabControl; the cast throws if the control is hosted any
                    // other way. The main combo box is refreshed with currConfig so it can select
                    // this entry.
                    delPassData del = ((MainForm)Parent.Parent.Parent).UpdateConfigCombobox;
                    del(currConfig);
                }
                else
                {
                    CenteredMessageBox.Show(this, "Pri ukladaní konfiguračných parametrov nastala chyba. Viac informácii o chybe nájdete v logu.", "Nastala chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Turns controls on or off for a model state. State_Na and View disable every collected
        /// control. State_New and State_Edit enable them, then State_New disables Delete and
        /// State_Edit disables tbSenderID. Any other state leaves controls unchanged.
        /// </summary>
        private void UpdateUIState(StateMode stateMode)
        {
            // Matching is by exact type, so subclasses are skipped. The read-only validity boxes
            // are plain TextBoxes, so they get enabled here in New and Edit even though the
            // designer disabled them.
            IEnumerable<Control> allTextboxes = GetAllControls(this, typeof(TextBox));
            IEnumerable<Control> allCheckboxes = GetAllControls(this, typeof(CheckBox));
            IEnumerable<Control> allButtons = GetAllControls(this, typeof(Button));
            IEnumerable<Control> allComboBoxes = GetAllControls(this, typeof(ComboBox));
            IEnumerable<Control> allTimePickers = GetAllControls(this, typeof(TimePicker));
            IEnumerable<Control> allDayControls = GetAllControls(this, typeof(DayConfigurationControl));
            IEnumerable<Control> allRadioButtons = GetAllControls(this, typeof(RadioButton));
            IEnumerable<Control> allDateTimePickers = GetAllControls(this, typeof(DateTimePicker));

            switch (stateMode)
            {
                case StateMode.State_Na:
                case StateMode.View:
                    foreach (Control control in allTextboxes)
                    {
                        control.Enabled = false;
                    }

                    foreach (Control control in allCheckboxes)
                    {
                        control.Enabled = false;
                    }

                    foreach (Control control in allButtons)
                    {
                        control.Enabled = false;
                    }

                    foreach (Control control in allComboBoxes)
                    {
                        control.Enabled = false;
                    }

                    foreach (Control control in allTimePickers)
                    {
                        control.Enabled = false;
                    }

                    foreach (Control control in allRadioButtons)
                    {
                        control.Enabled = false;
                    }
                    foreach (Control control in allDateTimePickers)
                    {
                        control.Enabled = false;
                    }

                    break;
                case StateMode.State_New:

                    foreach (Control control in allTextboxes)
                    {
                        control.Enabled = true;
                    }

                    foreach (Control control in allCheckboxes)
                    {
                        control.Enabled = true;
                    }

                    foreach (Control control in allButtons)
                    {
                        control.Enabled = true;
                    }

                    foreach (Control control in allComboBoxes)
                    {
                        control.Enabled = true;
                    }

                    foreach (Control control in allTimePickers)
                    {
                        control.Enabled = true;
                    }

                    // Day controls are not enabled directly. Each one re-applies its own rule to
                    // its time pickers after the loop above has enabled all TimePickers, so this
                    // loop must come second.
                    foreach (DayConfigurationControl control in allDayControls.Cast<DayConfigurationControl>())
                    {
                        control.EnableOrDisableTimePickers();
                    }

                    foreach (Control control in allRadioButtons)
                    {
                        control.Enabled = true;
                    }
                    foreach (Control control in allDateTimePickers)
                    {
                        control.Enabled = true;
                    }

                    // A new configuration is not stored yet, so there is nothing to delete.
                    btnDelete.Enabled = false;
                    break;
                case StateMode.State_Edit:

                    foreach (Control control in allTextboxes)
                    {
                        control.Enabled = true;
                    }

                    foreach (Control control in allCheckboxes)
                    {
                        control.Enabled = true;
                    }

                    foreach (Control control in allButtons)
                    {
                        control.Enabled = true;
                    }

                    foreach (Control control in allComboBoxes)
                    {
                        control.Enabled = true;
                    }

                    foreach (Control control in allTimePickers)
                    {
                        control.Enabled = true;
                    }
                    foreach (DayConfigurationControl control in allDayControls.Cast<DayConfigurationControl>())
                    {
                        control.EnableOrDisableTimePickers();
                    }

                    foreach (Control control in allRadioButtons)
                    {
                        control.Enabled = true;
                    }

                    foreach (Control control in allDateTimePickers)
                    {
                        control.Enabled = true;
                    }

                    // SenderID is the lookup key for the edited entry, so it stays read-only while
                    // editing an existing one.
                    tbSenderID.Enabled = false;                   
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Walks the control tree recursively, putting descendants first and then direct children,
        /// and keeps controls whose runtime type equals the given type. For example,
        /// rbDownloadFromDate is found through tlpMain, pnlRight and gbMessageDownloadMode. The
        /// result is a lazy query that walks the tree again each time it is enumerated.
        /// </summary>
        private IEnumerable<Control> GetAllControls(Control control, Type type)
        {
            var controls = control.Controls.Cast<Control>();
            return controls.SelectMany(ctrl => GetAllControls(ctrl, type))
                              .Concat(controls)
                              .Where(c => c.GetType() == type);
        }

        /// <summary>
        /// Copies an embedded manifest resource to a file. It throws before touching the file when
        /// the resource does not exist. An existing file is deleted first because OpenWrite does
        /// not truncate, so leftover bytes from a longer old file would otherwise remain.
        /// </summary>
        private void CopyResource(String resourceName, String file)
        {
            using (Stream resource = GetType().Assembly.GetManifestResourceStream(resourceName))
            {
                if (resource == null)
                {
                    throw new ArgumentException("No such resource", "resourceName");
                }
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                using (Stream fileStream = File.OpenWrite(file))
                {
                    resource.CopyTo(fileStream);
                }
            }
        }

        /// <summary>
        /// Returns SelectedPath whatever the dialog result. A fresh dialog starts with an empty
        /// path, so Cancel yields an empty string, which callers filter with IsNullOrWhiteSpace.
        /// </summary>
        private string ChooseFolder(string folderDialogDescription)
        {
            FolderBrowserDialog baLogDirectory = new FolderBrowserDialog
            {
                Description = folderDialogDescription
            };
            baLogDirectory.ShowDialog();
            return baLogDirectory.SelectedPath;
        }

        /// <summary>
        /// Writes the chosen Key into DeleteSavedMessages as soon as the user commits a selection,
        /// instead of waiting for the binding's validation.
        /// </summary>
        private void comboBox1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ((ComboBox)sender).DataBindings["SelectedValue"].WriteValue();
        }

        /// <summary>
        /// Process.Start with a folder path opens it in the shell. Any failure, including an empty
        /// or invalid path, shows the "directory does not exist" message.
        /// </summary>
        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(tbOutputFolder.Text);
            }
            catch (Exception exception)
            {
                CenteredMessageBox.Show(this, "Zadaný adresár neexistuje!","Nastala chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shared by the log and output folder buttons, which are told apart by control Name. It
        /// requires a SenderID and rejects duplicates first. A log folder goes straight into
        /// Model.Data.Logging. A different output folder is applied only if the user agrees to
        /// download everything again and SQLiteMetadataManager.DeleteAll returns true; answering No
        /// keeps the old folder.
        /// </summary>
        private void chooseFolder_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbSenderID.Text))
            {
                CenteredMessageBox.Show(this, "Najprv vyplňte URI subjektu.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == tbSenderID.Text).Count() > 1)
            {
                CenteredMessageBox.Show(this, "Konfigurácia so zadaným URI subjektu už existuje.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string folderDialogDescription = "";
            switch ((sender as Control).Name)
            {
                case "btnChooseLogFolder":
                    folderDialogDescription = "Vyberte zložku, do ktorej chcete ukladať logy.";
                    break;
                case "btnChooseOutputFolder":
                    folderDialogDescription = "Vyberte zložku, do ktorej chcete ukladať správy stiahnuté z eDesku.";
                    break;
            }
            string folder = ChooseFolder(folderDialogDescription);

            if (!string.IsNullOrWhiteSpace(folder))
            {
                switch ((sender as Control).Name)
                {
                    case "btnChooseLogFolder":
                        Model.Data.Logging.BaseLogPath = folder;
                        break;
                    case "btnChooseOutputFolder":
                        if (folder != currConfigObject.OutputFolder)
                        {
                            if (CenteredMessageBox.Show(this, "Stiahnuť všetky správy znova do novej zložky ?", "Otázka", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // The entry's SenderID follows tbSenderID through its binding, so
                                // currConfig is aligned with the typed text before it is used as
                                // the lookup key. A new entry would otherwise be searched for
                                // under null.
                                if (currConfig != tbSenderID.Text)
                                {
                                    currConfig = tbSenderID.Text;
                                }
                                if (new SQLiteMetadataManager().DeleteAll())
                                {
                                    Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().OutputFolder = folder;
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// On Windows, it checks the "eDeskReader" scheduled task first: a missing task throws, and
        /// a running task blocks the save with a warning. It then selects index 1 in the job
        /// control's combo box and calls that control's selection handler directly, so the
        /// handler's work is done before SaveConfiguration validates.
        /// </summary>
        private void saveConfiguration_Click(object sender, EventArgs e)
        {
            // Task Scheduler exists only on Windows; elsewhere the check is skipped.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            using (TaskService ts = new TaskService())
            {
                Task t = ts.GetTask("eDeskReader");
                if (t == null)
                {
                    throw new eDeskTaskSchedulerException(strNoEdeskReaderTask, -1);
                }
                else if (t.State == TaskState.Running)
                {
                    CenteredMessageBox.Show(this, "Aplikacia je v stave running, nie je možné ju upraviť.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            jobConfigurationControl1.cbJobConfig.SelectedIndex = 1;
            jobConfigurationControl1.cbJobConfigurations_SelectedIndexChanged(null, EventArgs.Empty);
            SaveConfiguration();
        }

        /// <summary>
        /// Keeps control enablement in step with the model. It is subscribed in ShowConfiguration.
        /// </summary>
        void modelState_Changed(object sender, EventArgs e)
        {
            UpdateUIState(Model.State);
        }

        /// <summary>
        /// Removes the hosting TabPage from its TabControl directly. CanBeClosed is not called, so
        /// no discard prompt appears.
        /// </summary>
        private void btnUndo_Click(object sender, EventArgs e)
        {
            TabPage parent = Parent as TabPage;
            (parent.Parent as TabControl).TabPages.Remove(parent);
        }

        /// <summary>
        /// Applies the same SenderID and duplicate preconditions as the folder buttons. The chained
        /// assignment stores the picked serial both in the entry and in _serialNumber. Validity
        /// fields are refreshed and the remaining-days check runs. The MainForm warning label is
        /// then shown or hidden according to TechCertValidation.IsAnyCAInValid.
        /// </summary>
        private void btnChooseCertificate_Click(object sender, EventArgs e)
        {
            BrowseCertificateView dlg = new BrowseCertificateView();
            if (string.IsNullOrEmpty(tbSenderID.Text))
            {
                CenteredMessageBox.Show(this, "Najprv vyplňte URI subjektu.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == tbSenderID.Text).Count() > 1)
            {
                CenteredMessageBox.Show(this, "Konfigurácia so zadaným URI subjektu už existuje.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (dlg.ShowDialog() == DialogResult.OK && dlg.SelectedCertificate != null)
            {
                if (currConfig != tbSenderID.Text)
                {
                    currConfig = tbSenderID.Text;
                }
                // This lookup depends on currConfig having just been aligned with tbSenderID
                // above.
                Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().SerialNumber = _serialNumber = dlg.SelectedCertificate.SerialNumber;
                UpdateCerificateValidity();
                TechCertValidation.CheckSingleTechCertReminingDays(_serialNumber, currConfig);
                ((MainForm)Parent.Parent.Parent).CAInvalidInfo.Visible = TechCertValidation.IsAnyCAInValid;
            }
        }

        /// <summary>
        /// tbSerialNumber is read-only, so this only re-runs the lookup when focus leaves the box.
        /// </summary>
        private void tbSerialNumber_Leave(object sender, EventArgs e)
        {
            UpdateCerificateValidity();
        }

        /// <summary>
        /// Searches the LocalMachine personal store by serial number with validOnly false, so
        /// expired certificates are still found. The first match puts its Subject into
        /// tbSerialNumber and its NotBefore and NotAfter dates, as culture-formatted text, into the
        /// validity boxes. An empty serial, no match or an exception (logged) clears only the
        /// validity boxes.
        /// </summary>
        private void UpdateCerificateValidity()
        {
            try
            {
                if (!string.IsNullOrEmpty(_serialNumber))
                {
                    X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                    store.Open(OpenFlags.ReadOnly);
                    X509Certificate2Collection foundCertificates = store.Certificates.Find(X509FindType.FindBySerialNumber, _serialNumber, false);
                    if (foundCertificates != null && foundCertificates.Count > 0)
                    {
                        tbSerialNumber.Text = foundCertificates[0].Subject;
                        tbCertValidTo.Text = foundCertificates[0].NotAfter.ToString();
                        tbCertValidFrom.Text = foundCertificates[0].NotBefore.ToString();
                    }
                    else
                    {
                        tbCertValidTo.Text = tbCertValidFrom.Text = null;
                    }
                }
                else
                {
                    tbCertValidTo.Text = tbCertValidFrom.Text = null;
                }
            }
            catch (Exception ex)
            {
                WriteToTraceLog.Exception(ex);
                tbCertValidTo.Text = tbCertValidFrom.Text = null;
            }
        }

        /// <summary>
        /// Runs the same scheduled-task check as save. Deletion happens only in State_Edit and
        /// after confirmation, and removes the entry whose SenderID is in tbSenderID. MainForm is
        /// then refreshed with null, since no entry is left to select.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Task Scheduler exists only on Windows; elsewhere the check is skipped.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            using (TaskService ts = new TaskService())
            {
                Task t = ts.GetTask("eDeskReader");
                if (t == null)
                {
                    throw new eDeskTaskSchedulerException(strNoEdeskReaderTask, -1);
                }
                else if (t.State == TaskState.Running)
                {
                    CenteredMessageBox.Show(this, "Aplikacia je v stave running, nie je možné ju vymazať.", "Upozornenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            if (Model != null)
            {
                // Deletion is offered only in the Edit state, the only state where the delete
                // button is enabled.
                if (Model.State == StateMode.State_Edit)
                {
                    if (CenteredMessageBox.Show(this, "Naozaj si želáte vymazať túto konfiguráciu?", "Otázka", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        _controller.DeleteConfiguration(tbSenderID.Text);
                        delPassData del = ((MainForm)Parent.Parent.Parent).UpdateConfigCombobox;
                        del(null);
                    }
                }
            }
        }

        /// <summary>
        /// In State_New or State_Edit the user must confirm discarding changes, and answering No
        /// keeps the tab open. With no model, or in any other state, the tab may close without
        /// asking.
        /// </summary>
        public override bool CanBeClosed()
        {
            if (Model != null)
            {
                // The discard prompt appears in the New and Edit states, where unsaved changes
                // may exist.
                if ((Model.State == StateMode.State_New) || (Model.State == StateMode.State_Edit))
                {
                    if (CenteredMessageBox.Show(this, "Naozaj si želáte zatvoriť túto záložku a zahodiť všetky vykonané zmeny?", "Otázka", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Signature of MainForm.UpdateConfigCombobox: it takes the SenderID to select, or null
        /// after a delete.
        /// </summary>
        public delegate void delPassData(string currConfig);

        /// <summary>
        /// Reads the main combo box's selected entry. The placeholder item for adding a
        /// configuration maps to null, which ShowConfiguration treats as "create new". If there is
        /// no selection or the item is not a SingleEDeskConfiguration, the exception is swallowed
        /// and currConfig keeps its previous value.
        /// </summary>
        public void GetCurrentConfig(ComboBox cbCurrentConfig)
        {
            try
            {
                currConfig = ((SingleEDeskConfiguration)cbCurrentConfig.SelectedItem).SenderID !=
                                 "<-Pridať novú konfiguráciu->"
                                 ? ((SingleEDeskConfiguration)cbCurrentConfig.SelectedItem).SenderID
                                 : null;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Switching modes raises CheckedChanged on both radio buttons. Each handler derives the
        /// same flag, so the second call repeats the first. For example, choosing "from date" calls
        /// SetDownloadInterval(false) for the unchecked button and SetDownloadInterval(!true), also
        /// false, for the checked one.
        /// </summary>
        private void rbDownloadAllMessages_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            SetDownloadInterval(rb.Checked);
        }

        private void rbDownloadFromDate_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            SetDownloadInterval(!rb.Checked);
        }

        /// <summary>
        /// Enables the picker only in from-date mode. Both branches store the flag and the picker's
        /// current date, so a date is kept even when all messages are downloaded.
        /// </summary>
        private void SetDownloadInterval(bool downloadAllMessages)
        {
            if (downloadAllMessages)
            {
                dtpDownloadFromDate.Enabled = false;
                Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().DownloadAllMessages = true;
                Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().DownloadMessagesFromDate = dtpDownloadFromDate.Value;
            }
            else
            {
                dtpDownloadFromDate.Enabled = true;
                Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().DownloadAllMessages = false;
                Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().DownloadMessagesFromDate = dtpDownloadFromDate.Value;
            }
        }

        /// <summary>
        /// Copies each date change into the edited entry, found by currConfig.
        /// </summary>
        private void dtpDownloadFromDate_ValueChanged(object sender, EventArgs e)
        {
            Model.Data.Reader.EDeskConfigurations.Where(p => p.SenderID == currConfig).FirstOrDefault().DownloadMessagesFromDate = dtpDownloadFromDate.Value;
        }

        /// <summary>
        /// Disposes the component container that owns the binding sources, then lets the base class
        /// dispose the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The left panel holds the communication, certificate, message
        /// processing and logging groups; the right panel holds the job profile and download
        /// interval; the bottom row holds the buttons. The binding sources start typed to their
        /// classes and get real instances in ShowConfiguration.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSaveConfiguration = new System.Windows.Forms.Button();
            this.btnUndo = new System.Windows.Forms.Button();
            this.gbUpvsCommunication = new System.Windows.Forms.GroupBox();
            this.tlpCommunicationUpvs = new System.Windows.Forms.TableLayoutPanel();
            this.lblSenderID = new System.Windows.Forms.Label();
            this.tbSenderID = new System.Windows.Forms.TextBox();
            this.bsReaderConfig = new System.Windows.Forms.BindingSource(this.components);
            this.gbAuthCertificate = new System.Windows.Forms.GroupBox();
            this.tlpAuthCertificate = new System.Windows.Forms.TableLayoutPanel();
            this.tbCertValidTo = new System.Windows.Forms.TextBox();
            this.lblValiditySeparator = new System.Windows.Forms.Label();
            this.tbCertValidFrom = new System.Windows.Forms.TextBox();
            this.lblCertificateValidity = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.tbSerialNumber = new System.Windows.Forms.TextBox();
            this.btnBrowseCertificates = new System.Windows.Forms.Button();
            this.gbMessageProcessing = new System.Windows.Forms.GroupBox();
            this.tlpMessageProcessing = new System.Windows.Forms.TableLayoutPanel();
            this.lblOutputFolder = new System.Windows.Forms.Label();
            this.lblDeleteMessages = new System.Windows.Forms.Label();
            this.tbOutputFolder = new System.Windows.Forms.TextBox();
            this.btnChooseOutputFolder = new System.Windows.Forms.Button();
            this.btnOpenFolder = new System.Windows.Forms.Button();
            this.cmbDeleteSavedMessages = new System.Windows.Forms.ComboBox();
            this.gbLogging = new System.Windows.Forms.GroupBox();
            this.tlpLogging = new System.Windows.Forms.TableLayoutPanel();
            this.btnChooseLogFolder = new System.Windows.Forms.Button();
            this.tbLogPath = new System.Windows.Forms.TextBox();
            this.bsLoggingConfig = new System.Windows.Forms.BindingSource(this.components);
            this.lblLogPath = new System.Windows.Forms.Label();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.gbMessageDownloadMode = new System.Windows.Forms.GroupBox();
            this.dtpDownloadFromDate = new System.Windows.Forms.DateTimePicker();
            this.rbDownloadFromDate = new System.Windows.Forms.RadioButton();
            this.rbDownloadAllMessages = new System.Windows.Forms.RadioButton();
            this.gbJobConfiguration = new System.Windows.Forms.GroupBox();
            this.jobConfigurationControl1 = new Lorbenia.eDesk.Tools.Controls.JobConfigurationControl();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnDelete = new System.Windows.Forms.Button();
            this.bsVpnConfig = new System.Windows.Forms.BindingSource(this.components);
            this.gbUpvsCommunication.SuspendLayout();
            this.tlpCommunicationUpvs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsReaderConfig)).BeginInit();
            this.gbAuthCertificate.SuspendLayout();
            this.tlpAuthCertificate.SuspendLayout();
            this.gbMessageProcessing.SuspendLayout();
            this.tlpMessageProcessing.SuspendLayout();
            this.gbLogging.SuspendLayout();
            this.tlpLogging.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsLoggingConfig)).BeginInit();
            this.tlpMain.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.gbMessageDownloadMode.SuspendLayout();
            this.gbJobConfiguration.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.flpButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsVpnConfig)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSaveConfiguration
            // 
            this.btnSaveConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnSaveConfiguration.Location = new System.Drawing.Point(3, 3);
            this.btnSaveConfiguration.Name = "btnSaveConfiguration";
            this.btnSaveConfiguration.Size = new System.Drawing.Size(91, 25);
            this.btnSaveConfiguration.TabIndex = 23;
            this.btnSaveConfiguration.Text = "Uložiť";
            this.btnSaveConfiguration.UseVisualStyleBackColor = true;
            this.btnSaveConfiguration.Click += new System.EventHandler(this.saveConfiguration_Click);
            // 
            // btnUndo
            // 
            this.btnUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUndo.Location = new System.Drawing.Point(197, 3);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(91, 25);
            this.btnUndo.TabIndex = 25;
            this.btnUndo.Text = "Zrušiť";
            this.btnUndo.UseVisualStyleBackColor = true;
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // gbUpvsCommunication
            // 
            this.gbUpvsCommunication.Controls.Add(this.tlpCommunicationUpvs);
            this.gbUpvsCommunication.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbUpvsCommunication.Location = new System.Drawing.Point(0, 0);
            this.gbUpvsCommunication.Name = "gbUpvsCommunication";
            this.gbUpvsCommunication.Size = new System.Drawing.Size(487, 143);
            this.gbUpvsCommunication.TabIndex = 27;
            this.gbUpvsCommunication.TabStop = false;
            this.gbUpvsCommunication.Text = "Komunikácia s ÚPVS";
            // 
            // tlpCommunicationUpvs
            // 
            this.tlpCommunicationUpvs.AutoSize = true;
            this.tlpCommunicationUpvs.ColumnCount = 3;
            this.tlpCommunicationUpvs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.tlpCommunicationUpvs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCommunicationUpvs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tlpCommunicationUpvs.Controls.Add(this.lblSenderID, 0, 0);
            this.tlpCommunicationUpvs.Controls.Add(this.tbSenderID, 1, 0);
            this.tlpCommunicationUpvs.Controls.Add(this.gbAuthCertificate, 0, 1);
            this.tlpCommunicationUpvs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpCommunicationUpvs.Location = new System.Drawing.Point(3, 16);
            this.tlpCommunicationUpvs.Name = "tlpCommunicationUpvs";
            this.tlpCommunicationUpvs.RowCount = 2;
            this.tlpCommunicationUpvs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tlpCommunicationUpvs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCommunicationUpvs.Size = new System.Drawing.Size(481, 124);
            this.tlpCommunicationUpvs.TabIndex = 0;
            // 
            // lblSenderID
            // 
            this.lblSenderID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSenderID.Location = new System.Drawing.Point(3, 0);
            this.lblSenderID.Name = "lblSenderID";
            this.lblSenderID.Size = new System.Drawing.Size(109, 35);
            this.lblSenderID.TabIndex = 12;
            this.lblSenderID.Text = "Identifikátor schránky";
            this.lblSenderID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbSenderID
            // 
            this.tbSenderID.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsReaderConfig, "SenderID", true));
            this.tbSenderID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbSenderID.Location = new System.Drawing.Point(118, 7);
            this.tbSenderID.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.tbSenderID.Name = "tbSenderID";
            this.tbSenderID.Size = new System.Drawing.Size(324, 20);
            this.tbSenderID.TabIndex = 10;
            // 
            // bsReaderConfig
            // 
            this.bsReaderConfig.DataSource = typeof(Lorbenia.eDeskReader.Shared.Dol.Settings.SingleEDeskConfiguration);
            // 
            // gbAuthCertificate
            // 
            this.tlpCommunicationUpvs.SetColumnSpan(this.gbAuthCertificate, 3);
            this.gbAuthCertificate.Controls.Add(this.tlpAuthCertificate);
            this.gbAuthCertificate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbAuthCertificate.Location = new System.Drawing.Point(3, 38);
            this.gbAuthCertificate.Name = "gbAuthCertificate";
            this.gbAuthCertificate.Padding = new System.Windows.Forms.Padding(1);
            this.gbAuthCertificate.Size = new System.Drawing.Size(475, 83);
            this.gbAuthCertificate.TabIndex = 25;
            this.gbAuthCertificate.TabStop = false;
            this.gbAuthCertificate.Text = "Autentifikačný certifikát";
            // 
            // tlpAuthCertificate
            // 
            this.tlpAuthCertificate.ColumnCount = 5;
            this.tlpAuthCertificate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 111F));
            this.tlpAuthCertificate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpAuthCertificate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpAuthCertificate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpAuthCertificate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tlpAuthCertificate.Controls.Add(this.tbCertValidTo, 3, 1);
            this.tlpAuthCertificate.Controls.Add(this.lblValiditySeparator, 2, 1);
            this.tlpAuthCertificate.Controls.Add(this.tbCertValidFrom, 1, 1);
            this.tlpAuthCertificate.Controls.Add(this.lblCertificateValidity, 0, 1);
            this.tlpAuthCertificate.Controls.Add(this.lblSerialNumber, 0, 0);
            this.tlpAuthCertificate.Controls.Add(this.tbSerialNumber, 1, 0);
            this.tlpAuthCertificate.Controls.Add(this.btnBrowseCertificates, 4, 0);
            this.tlpAuthCertificate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAuthCertificate.Location = new System.Drawing.Point(1, 14);
            this.tlpAuthCertificate.Margin = new System.Windows.Forms.Padding(0);
            this.tlpAuthCertificate.Name = "tlpAuthCertificate";
            this.tlpAuthCertificate.RowCount = 2;
            this.tlpAuthCertificate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tlpAuthCertificate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tlpAuthCertificate.Size = new System.Drawing.Size(473, 68);
            this.tlpAuthCertificate.TabIndex = 0;
            // 
            // tbCertValidTo
            // 
            this.tbCertValidTo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbCertValidTo.Enabled = false;
            this.tbCertValidTo.Location = new System.Drawing.Point(286, 42);
            this.tbCertValidTo.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.tbCertValidTo.Name = "tbCertValidTo";
            this.tbCertValidTo.ReadOnly = true;
            this.tbCertValidTo.Size = new System.Drawing.Size(146, 20);
            this.tbCertValidTo.TabIndex = 27;
            // 
            // lblValiditySeparator
            // 
            this.lblValiditySeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValiditySeparator.Location = new System.Drawing.Point(266, 35);
            this.lblValiditySeparator.Name = "lblValiditySeparator";
            this.lblValiditySeparator.Size = new System.Drawing.Size(14, 29);
            this.lblValiditySeparator.TabIndex = 26;
            this.lblValiditySeparator.Text = " - ";
            this.lblValiditySeparator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbCertValidFrom
            // 
            this.tbCertValidFrom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbCertValidFrom.Enabled = false;
            this.tbCertValidFrom.Location = new System.Drawing.Point(114, 42);
            this.tbCertValidFrom.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.tbCertValidFrom.Name = "tbCertValidFrom";
            this.tbCertValidFrom.ReadOnly = true;
            this.tbCertValidFrom.Size = new System.Drawing.Size(146, 20);
            this.tbCertValidFrom.TabIndex = 25;
            // 
            // lblCertificateValidity
            // 
            this.lblCertificateValidity.AutoSize = true;
            this.lblCertificateValidity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCertificateValidity.Location = new System.Drawing.Point(3, 35);
            this.lblCertificateValidity.Name = "lblCertificateValidity";
            this.lblCertificateValidity.Size = new System.Drawing.Size(105, 35);
            this.lblCertificateValidity.TabIndex = 23;
            this.lblCertificateValidity.Text = "Platnosť certifikátu";
            this.lblCertificateValidity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSerialNumber.Location = new System.Drawing.Point(3, 0);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(105, 35);
            this.lblSerialNumber.TabIndex = 22;
            this.lblSerialNumber.Text = "Identifikátor certifikátu";
            this.lblSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbSerialNumber
            // 
            this.tlpAuthCertificate.SetColumnSpan(this.tbSerialNumber, 3);
            this.tbSerialNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbSerialNumber.Location = new System.Drawing.Point(114, 7);
            this.tbSerialNumber.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.tbSerialNumber.Name = "tbSerialNumber";
            this.tbSerialNumber.ReadOnly = true;
            this.tbSerialNumber.Size = new System.Drawing.Size(318, 20);
            this.tbSerialNumber.TabIndex = 21;
            this.tbSerialNumber.Leave += new System.EventHandler(this.tbSerialNumber_Leave);
            // 
            // btnBrowseCertificates
            // 
            this.btnBrowseCertificates.Location = new System.Drawing.Point(438, 6);
            this.btnBrowseCertificates.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.btnBrowseCertificates.Name = "btnBrowseCertificates";
            this.btnBrowseCertificates.Size = new System.Drawing.Size(26, 22);
            this.btnBrowseCertificates.TabIndex = 20;
            this.btnBrowseCertificates.Text = "...";
            this.btnBrowseCertificates.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnBrowseCertificates.UseVisualStyleBackColor = true;
            this.btnBrowseCertificates.Click += new System.EventHandler(this.btnChooseCertificate_Click);
            // 
            // gbMessageProcessing
            // 
            this.gbMessageProcessing.Controls.Add(this.tlpMessageProcessing);
            this.gbMessageProcessing.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbMessageProcessing.Location = new System.Drawing.Point(0, 143);
            this.gbMessageProcessing.Name = "gbMessageProcessing";
            this.gbMessageProcessing.Size = new System.Drawing.Size(487, 88);
            this.gbMessageProcessing.TabIndex = 31;
            this.gbMessageProcessing.TabStop = false;
            this.gbMessageProcessing.Text = "Spracovanie správ";
            // 
            // tlpMessageProcessing
            // 
            this.tlpMessageProcessing.ColumnCount = 4;
            this.tlpMessageProcessing.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.tlpMessageProcessing.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMessageProcessing.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tlpMessageProcessing.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.tlpMessageProcessing.Controls.Add(this.lblOutputFolder, 0, 0);
            this.tlpMessageProcessing.Controls.Add(this.lblDeleteMessages, 0, 1);
            this.tlpMessageProcessing.Controls.Add(this.tbOutputFolder, 1, 0);
            this.tlpMessageProcessing.Controls.Add(this.btnChooseOutputFolder, 2, 0);
            this.tlpMessageProcessing.Controls.Add(this.btnOpenFolder, 3, 0);
            this.tlpMessageProcessing.Controls.Add(this.cmbDeleteSavedMessages, 1, 1);
            this.tlpMessageProcessing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMessageProcessing.Location = new System.Drawing.Point(3, 16);
            this.tlpMessageProcessing.Name = "tlpMessageProcessing";
            this.tlpMessageProcessing.RowCount = 2;
            this.tlpMessageProcessing.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tlpMessageProcessing.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tlpMessageProcessing.Size = new System.Drawing.Size(481, 69);
            this.tlpMessageProcessing.TabIndex = 0;
            // 
            // lblOutputFolder
            // 
            this.lblOutputFolder.AutoSize = true;
            this.lblOutputFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblOutputFolder.Location = new System.Drawing.Point(3, 0);
            this.lblOutputFolder.Name = "lblOutputFolder";
            this.lblOutputFolder.Size = new System.Drawing.Size(109, 35);
            this.lblOutputFolder.TabIndex = 7;
            this.lblOutputFolder.Text = "Adresár pre ukladanie správ";
            this.lblOutputFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDeleteMessages
            // 
            this.lblDeleteMessages.AutoSize = true;
            this.lblDeleteMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDeleteMessages.Location = new System.Drawing.Point(3, 35);
            this.lblDeleteMessages.Name = "lblDeleteMessages";
            this.lblDeleteMessages.Size = new System.Drawing.Size(109, 35);
            this.lblDeleteMessages.TabIndex = 8;
            this.lblDeleteMessages.Text = "Mazanie správ zo schránky po stiahnutí";
            this.lblDeleteMessages.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbOutputFolder
            // 
            this.tbOutputFolder.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsReaderConfig, "OutputFolder", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbOutputFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbOutputFolder.Location = new System.Drawing.Point(118, 7);
            this.tbOutputFolder.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.tbOutputFolder.Name = "tbOutputFolder";
            this.tbOutputFolder.Size = new System.Drawing.Size(277, 20);
            this.tbOutputFolder.TabIndex = 10;
            // 
            // btnChooseOutputFolder
            // 
            this.btnChooseOutputFolder.Location = new System.Drawing.Point(401, 6);
            this.btnChooseOutputFolder.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.btnChooseOutputFolder.Name = "btnChooseOutputFolder";
            this.btnChooseOutputFolder.Size = new System.Drawing.Size(28, 22);
            this.btnChooseOutputFolder.TabIndex = 11;
            this.btnChooseOutputFolder.Text = "...";
            this.btnChooseOutputFolder.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnChooseOutputFolder.UseVisualStyleBackColor = true;
            this.btnChooseOutputFolder.Click += new System.EventHandler(this.chooseFolder_Click);
            // 
            // btnOpenFolder
            // 
            this.btnOpenFolder.Location = new System.Drawing.Point(435, 6);
            this.btnOpenFolder.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.btnOpenFolder.Name = "btnOpenFolder";
            this.btnOpenFolder.Size = new System.Drawing.Size(43, 22);
            this.btnOpenFolder.TabIndex = 12;
            this.btnOpenFolder.Text = "Otvor";
            this.btnOpenFolder.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOpenFolder.UseVisualStyleBackColor = true;
            this.btnOpenFolder.Click += new System.EventHandler(this.btnOpenFolder_Click);
            // 
            // cmbDeleteSavedMessages
            // 
            this.cmbDeleteSavedMessages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDeleteSavedMessages.FormattingEnabled = true;
            this.cmbDeleteSavedMessages.Location = new System.Drawing.Point(118, 38);
            this.cmbDeleteSavedMessages.Name = "cmbDeleteSavedMessages";
            this.cmbDeleteSavedMessages.Size = new System.Drawing.Size(277, 21);
            this.cmbDeleteSavedMessages.TabIndex = 13;
            this.cmbDeleteSavedMessages.SelectionChangeCommitted += new System.EventHandler(this.comboBox1_SelectionChangeCommitted);
            // 
            // gbLogging
            // 
            this.gbLogging.Controls.Add(this.tlpLogging);
            this.gbLogging.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbLogging.Location = new System.Drawing.Point(0, 231);
            this.gbLogging.Name = "gbLogging";
            this.gbLogging.Size = new System.Drawing.Size(487, 106);
            this.gbLogging.TabIndex = 32;
            this.gbLogging.TabStop = false;
            this.gbLogging.Text = "Logovanie";
            // 
            // tlpLogging
            // 
            this.tlpLogging.ColumnCount = 3;
            this.tlpLogging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.tlpLogging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLogging.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tlpLogging.Controls.Add(this.btnChooseLogFolder, 2, 0);
            this.tlpLogging.Controls.Add(this.tbLogPath, 1, 0);
            this.tlpLogging.Controls.Add(this.lblLogPath, 0, 0);
            this.tlpLogging.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLogging.Location = new System.Drawing.Point(3, 16);
            this.tlpLogging.Name = "tlpLogging";
            this.tlpLogging.RowCount = 1;
            this.tlpLogging.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 87F));
            this.tlpLogging.Size = new System.Drawing.Size(481, 87);
            this.tlpLogging.TabIndex = 0;
            // 
            // btnChooseLogFolder
            // 
            this.btnChooseLogFolder.Location = new System.Drawing.Point(449, 6);
            this.btnChooseLogFolder.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.btnChooseLogFolder.Name = "btnChooseLogFolder";
            this.btnChooseLogFolder.Size = new System.Drawing.Size(29, 22);
            this.btnChooseLogFolder.TabIndex = 17;
            this.btnChooseLogFolder.Text = "...";
            this.btnChooseLogFolder.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnChooseLogFolder.UseVisualStyleBackColor = true;
            this.btnChooseLogFolder.Click += new System.EventHandler(this.chooseFolder_Click);
            // 
            // tbLogPath
            // 
            this.tbLogPath.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsLoggingConfig, "BaseLogPath", true));
            this.tbLogPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbLogPath.Location = new System.Drawing.Point(118, 7);
            this.tbLogPath.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.tbLogPath.Name = "tbLogPath";
            this.tbLogPath.Size = new System.Drawing.Size(325, 20);
            this.tbLogPath.TabIndex = 15;
            // 
            // bsLoggingConfig
            // 
            this.bsLoggingConfig.DataSource = typeof(Lorbenia.eDesk.Tools.Dol.LoggingConfiguration);
            // 
            // lblLogPath
            // 
            this.lblLogPath.AutoSize = true;
            this.lblLogPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblLogPath.Location = new System.Drawing.Point(3, 0);
            this.lblLogPath.Name = "lblLogPath";
            this.lblLogPath.Size = new System.Drawing.Size(109, 87);
            this.lblLogPath.TabIndex = 11;
            this.lblLogPath.Text = "Adresár pre ukladanie logov";
            this.lblLogPath.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.Controls.Add(this.pnlRight, 1, 0);
            this.tlpMain.Controls.Add(this.pnlLeft, 0, 0);
            this.tlpMain.Controls.Add(this.flpButtons, 1, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(3, 3);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 90F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tlpMain.Size = new System.Drawing.Size(808, 561);
            this.tlpMain.TabIndex = 34;
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.gbMessageDownloadMode);
            this.pnlRight.Controls.Add(this.gbJobConfiguration);
            this.pnlRight.Location = new System.Drawing.Point(496, 3);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(310, 498);
            this.pnlRight.TabIndex = 40;
            // 
            // gbMessageDownloadMode
            // 
            this.gbMessageDownloadMode.Controls.Add(this.dtpDownloadFromDate);
            this.gbMessageDownloadMode.Controls.Add(this.rbDownloadFromDate);
            this.gbMessageDownloadMode.Controls.Add(this.rbDownloadAllMessages);
            this.gbMessageDownloadMode.Location = new System.Drawing.Point(0, 286);
            this.gbMessageDownloadMode.Name = "gbMessageDownloadMode";
            this.gbMessageDownloadMode.Size = new System.Drawing.Size(310, 73);
            this.gbMessageDownloadMode.TabIndex = 35;
            this.gbMessageDownloadMode.TabStop = false;
            this.gbMessageDownloadMode.Text = "Interval sťahovania správ";
            // 
            // dtpDownloadFromDate
            // 
            this.dtpDownloadFromDate.Enabled = false;
            this.dtpDownloadFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDownloadFromDate.Location = new System.Drawing.Point(164, 43);
            this.dtpDownloadFromDate.Name = "dtpDownloadFromDate";
            this.dtpDownloadFromDate.Size = new System.Drawing.Size(140, 20);
            this.dtpDownloadFromDate.TabIndex = 2;
            this.dtpDownloadFromDate.Value = new System.DateTime(1990, 1, 1, 0, 0, 0, 0);
            this.dtpDownloadFromDate.ValueChanged += new System.EventHandler(this.dtpDownloadFromDate_ValueChanged);
            // 
            // rbDownloadFromDate
            // 
            this.rbDownloadFromDate.AutoSize = true;
            this.rbDownloadFromDate.Location = new System.Drawing.Point(6, 43);
            this.rbDownloadFromDate.Name = "rbDownloadFromDate";
            this.rbDownloadFromDate.Size = new System.Drawing.Size(152, 17);
            this.rbDownloadFromDate.TabIndex = 1;
            this.rbDownloadFromDate.Text = "Stiahnuť správy od dátumu";
            this.rbDownloadFromDate.UseVisualStyleBackColor = true;
            this.rbDownloadFromDate.CheckedChanged += new System.EventHandler(this.rbDownloadFromDate_CheckedChanged);
            // 
            // rbDownloadAllMessages
            // 
            this.rbDownloadAllMessages.AutoSize = true;
            this.rbDownloadAllMessages.Checked = true;
            this.rbDownloadAllMessages.Location = new System.Drawing.Point(6, 20);
            this.rbDownloadAllMessages.Name = "rbDownloadAllMessages";
            this.rbDownloadAllMessages.Size = new System.Drawing.Size(133, 17);
            this.rbDownloadAllMessages.TabIndex = 0;
            this.rbDownloadAllMessages.TabStop = true;
            this.rbDownloadAllMessages.Text = "Stiahnuť všetky správy";
            this.rbDownloadAllMessages.UseVisualStyleBackColor = true;
            this.rbDownloadAllMessages.CheckedChanged += new System.EventHandler(this.rbDownloadAllMessages_CheckedChanged);
            // 
            // gbJobConfiguration
            // 
            this.gbJobConfiguration.Controls.Add(this.jobConfigurationControl1);
            this.gbJobConfiguration.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbJobConfiguration.Location = new System.Drawing.Point(0, 0);
            this.gbJobConfiguration.Name = "gbJobConfiguration";
            this.gbJobConfiguration.Size = new System.Drawing.Size(310, 283);
            this.gbJobConfiguration.TabIndex = 34;
            this.gbJobConfiguration.TabStop = false;
            this.gbJobConfiguration.Text = "Profil spúšťania";
            // 
            // jobConfigurationControl1
            // 
            this.jobConfigurationControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jobConfigurationControl1.Location = new System.Drawing.Point(3, 16);
            this.jobConfigurationControl1.Name = "jobConfigurationControl1";
            this.jobConfigurationControl1.Size = new System.Drawing.Size(304, 264);
            this.jobConfigurationControl1.TabIndex = 0;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.gbLogging);
            this.pnlLeft.Controls.Add(this.gbMessageProcessing);
            this.pnlLeft.Controls.Add(this.gbUpvsCommunication);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLeft.Location = new System.Drawing.Point(3, 3);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(487, 498);
            this.pnlLeft.TabIndex = 34;
            // 
            // flpButtons
            // 
            this.flpButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.flpButtons.Controls.Add(this.btnSaveConfiguration);
            this.flpButtons.Controls.Add(this.btnDelete);
            this.flpButtons.Controls.Add(this.btnUndo);
            this.flpButtons.Location = new System.Drawing.Point(513, 523);
            this.flpButtons.MaximumSize = new System.Drawing.Size(293, 35);
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Size = new System.Drawing.Size(293, 35);
            this.flpButtons.TabIndex = 36;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(100, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(91, 25);
            this.btnDelete.TabIndex = 26;
            this.btnDelete.Text = "Vymazať";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // bsVpnConfig
            // 
            this.bsVpnConfig.DataSource = typeof(Lorbenia.eDeskReader.Shared.Dol.Settings.VpnConfiguration);
            // 
            // EDeskConfigurationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.MinimumSize = new System.Drawing.Size(814, 567);
            this.Name = "EDeskConfigurationView";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(814, 567);
            this.gbUpvsCommunication.ResumeLayout(false);
            this.gbUpvsCommunication.PerformLayout();
            this.tlpCommunicationUpvs.ResumeLayout(false);
            this.tlpCommunicationUpvs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsReaderConfig)).EndInit();
            this.gbAuthCertificate.ResumeLayout(false);
            this.tlpAuthCertificate.ResumeLayout(false);
            this.tlpAuthCertificate.PerformLayout();
            this.gbMessageProcessing.ResumeLayout(false);
            this.tlpMessageProcessing.ResumeLayout(false);
            this.tlpMessageProcessing.PerformLayout();
            this.gbLogging.ResumeLayout(false);
            this.tlpLogging.ResumeLayout(false);
            this.tlpLogging.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsLoggingConfig)).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            this.gbMessageDownloadMode.ResumeLayout(false);
            this.gbMessageDownloadMode.PerformLayout();
            this.gbJobConfiguration.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.flpButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsVpnConfig)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

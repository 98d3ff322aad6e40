using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.eForm;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Licence;
using Lorbenia.Sysfra.FrontEnd.DesignUtils;
using Lorbenia.Commerce.Tools;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using Lorbenia.Commerce.SignatureDetail.WinForm;
using Lorbenia.Commerce.SignatureDetail.WinForm.Popup;
using Lorbenia.Commerce.SignatureDetail.BOC;
using static Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp.DoSignUp;
using System.Xml.Linq;
using Lorbenia.Licensing.Client;
using pdftron.PDF;
using Tools = Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools;

namespace Lorbenia.eGOV.DBulkSignerClient
{
    public sealed class frmSignFiles : Form
    {
        #region Constructors

        /// <summary>
        /// Opens on the configured input folder. If the licence is still invalid after activation,
        /// the constructor returns early. The form then keeps isInitializing true, so row entry and
        /// cell leave do nothing, and the styling, timestamp option and forms-update timer below
        /// are skipped.
        /// </summary>
        public frmSignFiles()
        {
            FilePreviewForm previewForm = new FilePreviewForm();
            Tools.SetForm(previewForm);
            fileBrowser = new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.FileBrowser(previewForm);

            InitializeComponent();

            // Must come before LoadDefaultFolders. Setting txtInputFolder.Text raises TextChanged,
            // which InitializeComponent wired to LoadFiles, and LoadFiles needs filesToSignUp.
            SetFilesToSignUp(new FilesToSignUp());

            LoadDefaultFolders();

            Tools.SetForm(this);

            documentsToSign = new BindingList<DocumentToSignUpModel>();

            // Item1 says whether to warn that the licence expires soon. Item2 is the day count
            // passed to that warning; a negative value is treated as already expired.
            var daysUntilLicExpiredNotify = FromLicenseBox(box => box.DaysUntilLicenseExpiredNotify(), (false, (int?)null));

            if (!FromLicenseBox(box => box.IsValid, false))
            {
                if (daysUntilLicExpiredNotify.Item2 < 0)
                {
                    NotificationTools.ShowLicenseExpiredModal(FromLicenseBox(box => box.GetMostRecentLicenseExpirationDate(), null), this);
                }

                // ACTIVATE LICENSE
                FromLicenseBox(box => box.ActivateLicense(null, NotificationTools.LicenseActivationText), false);
                if (!FromLicenseBox(box => box.IsValid, false))
                {
                    return;
                }
            }
            if (daysUntilLicExpiredNotify.Item1)
            {
                NotificationTools.ShowLicenseExpiringModal(daysUntilLicExpiredNotify.Item2, this);
            }

            accordionMenu.LookAndFeel.SkinName = "mySkin";
            // Every control gets the regular font family at its current size and style. The size
            // is taken as pixels, matching the pixel-based designer fonts and AutoScaleMode.None.
            foreach (var c in ControlEnumerator.GetAllControls(this))
            {
                c.Font = new System.Drawing.Font(FontProvider.GetRegularFontFamily(), c.Font.Size, c.Font.Style, System.Drawing.GraphicsUnit.Pixel);

            }
            MinimizeBox = true;
            MaximizeBox = true;
            tlpPreview.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            tlpLeft.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            tlpRight.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            tlpContent.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);


            FormBorderStyle = FormBorderStyle.Sizable;

            btnRefresh.Image = LocalizedResources.GetBitmap16();
            StartPosition = FormStartPosition.CenterScreen;
            CenterFormOnScreen();
            // Must be cleared before the first row is entered, because dgvFiles_RowEnter returns
            // without rendering while isInitializing is true.
            isInitializing = false;

            if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.TimeStamp)
            {
                SelectTimestampOption(itemWithTimestamp);

            }
            else
            {
                SelectTimestampOption(itemWithoutTimestamp);
            }

            // select the first row of the file table
            dgvFiles_RowEnter(this, new DataGridViewCellEventArgs(0, 0));

            // Periodic form-definition downloads run only with a Full licence.
            if (LicenseTools.GetLicenseType().Item2 == LicenseType.Full)
            {
                timerFormsUpdate.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the licence box. A box that can't be built (under Mono its WPF half fails to load)
        /// gives whenNoBox: no licence.
        /// </summary>
        static T FromLicenseBox<T>(Func<DotNetLicenseBoxWPF, T> read, T whenNoBox)
        {
            try
            {
                return read(LicenseConfiguration.GetLicenseBox());
            }
            catch (Exception)
            {
                return whenNoBox;
            }
        }

        /// <summary>
        /// Opens with one file instead of the folder listing, and the folder panels are hidden.
        /// Unlike the parameterless constructor, it does not centre the form, set the timestamp
        /// option, enter the first row or start the forms-update timer. It applies the default font
        /// family rather than the regular one.
        /// </summary>
        public frmSignFiles(string path)
        {
            FilePreviewForm previewForm = new FilePreviewForm();
            Tools.SetForm(previewForm);
            fileBrowser = new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.FileBrowser(previewForm);

            InitializeComponent();

            SetFilesToSignUp(new FilesToSignUp());
            // Must follow SetFilesToSignUp, since LoadFile goes through LoadFiles and
            // GetFilesToSignUp.
            LoadFile(path);

            Tools.SetForm(this);

            documentsToSign = new BindingList<DocumentToSignUpModel>();

            var daysUntilLicExpiredNotify = FromLicenseBox(box => box.DaysUntilLicenseExpiredNotify(), (false, (int?)null));

            if (!FromLicenseBox(box => box.IsValid, false))
            {
                if (daysUntilLicExpiredNotify.Item2 < 0)
                {
                    NotificationTools.ShowLicenseExpiredModal(FromLicenseBox(box => box.GetMostRecentLicenseExpirationDate(), null), this);
                }

                // ACTIVATE LICENSE
                FromLicenseBox(box => box.ActivateLicense(null, NotificationTools.LicenseActivationText), false);
                if (!FromLicenseBox(box => box.IsValid, false))
                {
                    return;
                }
            }
            if (daysUntilLicExpiredNotify.Item1)
            {
                NotificationTools.ShowLicenseExpiringModal(daysUntilLicExpiredNotify.Item2, this);
            }

            accordionMenu.LookAndFeel.SkinName = "mySkin";
            foreach (var c in ControlEnumerator.GetAllControls(this))
            {
                c.Font = new System.Drawing.Font(FontProvider.GetDefaultFontFamily(), c.Font.Size, c.Font.Style, System.Drawing.GraphicsUnit.Pixel);

            }
            MinimizeBox = true;
            MaximizeBox = true;
            tlpPreview.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            tlpLeft.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            tlpRight.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            tlpContent.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            FormBorderStyle = FormBorderStyle.Sizable;

            btnRefresh.Image = LocalizedResources.GetBitmap16();
            isInitializing = false;
        }

        #endregion

        #region Fields

        FilesToSignUp filesToSignUp;
        bool cellClickInProgress;

        int lastRowIndex = -1;

        private BindingList<DocumentToSignUpModel> documentsToSign;
        private SignatureDescription signatureDescription;
        bool filesDropped;
        bool isInitializing = true;
        private List<PositionSetModel> positionSets = new List<PositionSetModel>();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnBrowseInput;
        private System.Windows.Forms.TextBox txtInputFolder;
        private System.Windows.Forms.Label lblInputFolder;
        private System.Windows.Forms.Button btnBrowseOutput;
        private System.Windows.Forms.TextBox txtOutputFolder;
        private System.Windows.Forms.Label lblOutputFolder;
        internal System.Windows.Forms.ImageList iconImages;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Panel pnlInput;
        private System.Windows.Forms.Panel pnlOutput;
        private System.Windows.Forms.DataGridView dgvFiles;
        private Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.FileBrowser fileBrowser;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSelectedOld;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSubFolderOld;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNameOld;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPathOld;
        private Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.DocumentTree documentTree;
        private Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.SignatureTree signatureTree;
        private System.Windows.Forms.Button btnSignatureDetail;
        private System.Windows.Forms.Button btnUnused;
        private System.Windows.Forms.CheckBox chkIncludeBarcode;
        private DevExpress.XtraBars.Navigation.AccordionControl accordionMenu;
        private DevExpress.XtraBars.Navigation.AccordionControlElement menuSettings;
        private DevExpress.XtraBars.Navigation.AccordionControlElement menuTimestamp;
        private DevExpress.XtraBars.Navigation.AccordionControlElement menuForms;
        private DevExpress.XtraBars.Navigation.AccordionControlElement menuProxy;
        private DevExpress.XtraBars.Navigation.AccordionControlElement menuCertificate;
        private DevExpress.XtraBars.Navigation.AccordionControlElement menuAbout;
        private System.EventHandler pendingHandler;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.TableLayoutPanel tlpContent;
        private System.Windows.Forms.TableLayoutPanel tlpLeft;
        private System.Windows.Forms.TableLayoutPanel tlpRight;
        private System.Windows.Forms.TableLayoutPanel tlpTrees;
        private System.Windows.Forms.TableLayoutPanel tlpSelectAll;
        private System.Windows.Forms.TableLayoutPanel tlpPreview;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.Label lblStandardLicense;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.CheckBox chkSelectAll;
        private System.Windows.Forms.DataGridViewImageColumn colIcon;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSelected;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSubFolder;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPath;
        private DevExpress.XtraBars.Navigation.AccordionControlElement menuSignatureParameters;
        private System.Windows.Forms.Label lblLimitedLicense;
        private System.Windows.Forms.Panel pnlLicense;
        private System.Windows.Forms.Label lblTrialLicense;
        private System.Windows.Forms.RadioButton rbXades;
        private System.Windows.Forms.RadioButton rbPades;
        private System.Windows.Forms.ImageList radioImages;
        private DevExpress.XtraEditors.DropDownButton btnSign;
        private DevExpress.XtraBars.PopupMenu popupTimestamp;
        private DevExpress.XtraBars.BarButtonItem itemWithTimestamp;
        private DevExpress.XtraBars.BarButtonItem itemWithoutTimestamp;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonOption1;
        private DevExpress.XtraBars.BarButtonItem barButtonOption2;
        private System.Windows.Forms.Button btnSavePosition;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private System.Windows.Forms.Timer timerFormsUpdate;

        #endregion

        #region Properties

        FilesToSignUp GetFilesToSignUp()
        {
            return filesToSignUp;
        }
        void SetFilesToSignUp(FilesToSignUp value)
        {
            filesToSignUp = value;
        }

        bool IsCellClickInProgress()
        {
            return cellClickInProgress;
        }
        void SetCellClickInProgress(bool value)
        {
            cellClickInProgress = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Metoda zobrazí súbory zo vstupného adresára podľa prednastavenia v konfiguračnom súbore
        /// </summary>
        void LoadDefaultFolders()
        {
            // EKR rezim v konfiguracnom subore
            if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.EkrRezim)
            {
                txtInputFolder.Text = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.VstupnyAdresarEKR;
                txtOutputFolder.Text = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.VystupnyAdresarEKR;
                LoadFiles(false, null, true);
                return;
            }

            txtInputFolder.Text = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.VstupnyAdresar;
            txtOutputFolder.Text = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.VystupnyAdresar;
            // Assigning Text already reloads through TextChanged when the path differs. This call
            // covers an unchanged path, such as after settings are confirmed, so a folder can be
            // loaded twice.
            LoadFiles(false, null, true);

        }

        void LoadFile(string path)
        {
            txtInputFolder.Text = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.VstupnyAdresar;
            txtOutputFolder.Text = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.VystupnyAdresar;
            // Lists only the given file, and the true first argument hides the folder panels. The
            // configured input folder must still exist; otherwise nothing is listed and the error
            // message is shown.
            LoadFiles(true, new List<string> { path }, true);
        }


        /// <summary>
        /// Metoda nacita do tabulky subory zo vstupneho adresara alebo zo zadaneho zoznamu suborov
        /// </summary>
        void LoadFiles(bool xmlParamsFileHasToExist, List<string> files, bool inputFolderLoad)
        {
            // Both modes require an existing input folder, including a list of dropped files.
            if (!string.IsNullOrEmpty(txtInputFolder.Text) && System.IO.Directory.Exists(txtInputFolder.Text))
            {
                dgvFiles.Visible = true;
                dgvFiles.AutoGenerateColumns = false;
                lastRowIndex = -1;

                if (xmlParamsFileHasToExist)
                {
                    var tmpData = GetFilesToSignUp().PrepareData(files, inputFolderLoad);
                    // Setting DataSource to the object it already holds has no effect. The grid is
                    // therefore cleared and bound again so it rebuilds its rows from the prepared
                    // data.
                    dgvFiles.DataSource = tmpData;
                    dgvFiles.DataSource = null;
                    dgvFiles.DataSource = tmpData;
                    pnlInput.Visible = false;
                    pnlOutput.Visible = false;
                }
                else
                {
                    dgvFiles.DataSource = GetFilesToSignUp().PrepareData(txtInputFolder.Text, inputFolderLoad);
                    pnlInput.Visible = true;
                    pnlOutput.Visible = true;
                }
                // Unchecking select-all clears every row through chkSelectAll_CheckedChanged, but
                // only if the box was checked. A box that is already unchecked raises no event.
                chkSelectAll.Checked = false;
            }
            else
            {
                Lorbenia.Sysfra.FrontEnd.Notification.MessageForm message = Lorbenia.Sysfra.FrontEnd.Notification.Tools.GetMessageForm(this, "Adresár vstupných súborov je neplatný. Vložte správny adresár v časti \"Vstup\"", null, Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Exclamation, null);
                Tools.SetButtons(message);
                message.ShowDialog(this);
            }
        }

        void frmSignFiles_FormClosed(object sender, FormClosedEventArgs e)
        {
            AppLifecycle.OnApplicationClosed();
        }

        void frmSignFiles_Load(object sender, EventArgs e)
        {
            // The PAdES/XAdES choice stays hidden until a selected row is a PDF (see
            // dgvFiles_CellContentClick).
            rbXades.Visible = false;
            rbPades.Visible = false;

            AppLifecycle.OnApplicationLoaded();
            Text = AppLifecycle.GetApplicationName();
            // Image index 1 marks the chosen format. The initial highlight follows the XAdES entry
            // selected in the configuration; its codes are 010's XADES10/11/20, none of them "xades".
            if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.FormatyPodpisu.Any(k => new[] { Constants._XADES10, Constants._XADES11, Constants._XADES20 }.Contains(k.Kod) && k.Selected))
            {
                rbPades.ImageIndex = 1;
                rbXades.ImageIndex = 0;
            }
            else
            {
                rbPades.ImageIndex = 0;
                rbXades.ImageIndex = 1;
            }

            // These three checks leave at most one licence label visible. Limited, Standard and
            // Trial each show their own label; any other type shows none.
            var licenseType = LicenseTools.GetLicenseType();
            if (licenseType.Item2 == LicenseType.Limited)
            {
                lblLimitedLicense.Visible = true;
                lblTrialLicense.Visible = false;
                lblStandardLicense.Visible = false;
            }
            else
            {
                lblLimitedLicense.Visible = false;
            }
            if (licenseType.Item2 == LicenseType.Standard)
            {
                lblLimitedLicense.Visible = false;
                lblTrialLicense.Visible = false;
                lblStandardLicense.Visible = true;
            }
            else
            {
                lblStandardLicense.Visible = false;
            }
            if (licenseType.Item2 == LicenseType.Trial)
            {
                lblLimitedLicense.Visible = false;
                lblTrialLicense.Visible = true;
                lblStandardLicense.Visible = false;
            }
            else
            {
                lblTrialLicense.Visible = false;
            }
        }

        void txtInputFolder_TextChanged(object sender, EventArgs e)
        {
            LoadFiles(false, null, true);
        }

        void btnBrowseInput_Click(object sender, EventArgs e)
        {
            ControlEnumerator.BrowseFolder(txtInputFolder);
        }

        void btnBrowseOutput_Click(object sender, EventArgs e)
        {
            ControlEnumerator.BrowseFolder(txtOutputFolder);
        }

        void UpdateCheckBoxImage(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            if (checkBox.Checked)
            {
                checkBox.ImageIndex = 1;
                return;
            }
            checkBox.ImageIndex = 0;
        }

        void chkIncludeBarcode_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCheckBoxImage(sender, e);
        }

        /// <summary>
        /// Metoda získa aktualný zoznam EKR formulárov,
        /// ktoré uloží do adresára definovaného v konfiguračnom súbore (parameter: VseobecneNastavenia.AdresarFormularovEKR)
        /// </summary>
        void timerFormsUpdate_Tick(object sender, EventArgs e)
        {
            // Ticks every minute, but the download runs only once more hours than
            // EkrCisIntervalAktualizacie have passed since the last update. With an interval of 24
            // and a last update 10 hours ago the tick returns at once; at 25 hours it calls the
            // service.
            if ((DateTime.Now - ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.EkrCisDatumPoslednejAktualizacie).TotalHours <= ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.EkrCisIntervalAktualizacie)
            { return; }

            var _service = new PortalService();
            var filename = "eformContentHash";

            // Without a forms folder the tick returns before the update time is touched, so this
            // check repeats on every tick.
            if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularovEKR == null)
            { return; }

            // The hash sent is the Base64 of the SHA-256 of the saved file's text, so 32 bytes
            // become a 44-character string. Before any file has been saved it stays an empty
            // string and is sent that way.
            var hash = "";
            if (System.IO.File.Exists(System.IO.Path.Combine(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularovEKR, filename)))
            {
                var normalized = System.IO.File.ReadAllText(System.IO.Path.Combine(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularovEKR, filename));
                var sha = new System.Security.Cryptography.SHA256Managed();
                hash = Convert.ToBase64String(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(normalized)));
            }

            try
            {
                var response = _service.DialsGet(hash);

                if (response == string.Empty)
                {
                    throw new Exception("Service respose error.");
                }

                // This answer means the local copy is current. Only the update time moves forward,
                // so the next request waits a full interval.
                if (response== "contentNotModified")
                {
                    ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.EkrCisDatumPoslednejAktualizacie = DateTime.Now;
                    return;
                }

                // The update time moves before the file is written, so a failed decode or write
                // still delays the next attempt by a full interval. It changes only in memory
                // here; this method never saves the configuration.
                ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.EkrCisDatumPoslednejAktualizacie = DateTime.Now;

                SaveDecompressed(System.Convert.FromBase64String(response), ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularovEKR, filename);
                Console.WriteLine("saved");

            }
            catch (Exception ex)
            {
                // Every failure, including the empty-response exception above, is only written to
                // the console. The timer keeps running.
                Console.WriteLine("error " + ex.Message);
            }

        }

        /// <summary>
        /// Decompresses a gzip payload fully in memory and overwrites folder/fileName with the
        /// result. The folder is created first if it is missing. Data that is not gzip throws
        /// before anything is written.
        /// </summary>
        static void SaveDecompressed(byte[] data, string folder, string fileName)
        {
            System.IO.Directory.CreateDirectory(folder);
            using (var compressedStream = new System.IO.MemoryStream(data))
            using (var gzipStream = new System.IO.Compression.GZipStream(compressedStream, System.IO.Compression.CompressionMode.Decompress))
            using (var decompressedStream = new System.IO.MemoryStream())
            {
                gzipStream.CopyTo(decompressedStream);
                decompressedStream.Seek(0L, System.IO.SeekOrigin.Begin);
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, fileName), decompressedStream.ToArray());
            }
        }

        string TrimBeforeXml(string atosXml)
        {
            int nextFIndx = atosXml.IndexOf('<');
            if (nextFIndx > 0)
            {
                atosXml = atosXml.Substring(nextFIndx, atosXml.Length - (nextFIndx));
            }

            return atosXml;
        }

        /// <summary>
        /// Returns the inner XML of the container element, but only when the root's default
        /// namespace matches and MessageContainer reports container info; every other completed
        /// path returns null. Parse errors throw to the caller, and ShowDocument logs them.
        /// </summary>
        string ExtractMessageContainer(string xml)
        {
            string content = null;
            XElement root = XElement.Parse(TrimBeforeXml(xml));
            XNamespace ns = root.GetDefaultNamespace();
            if (ns == ResourceStrings.ResolveString(-69111719))
            {
                // The child nodes are concatenated back into one XML string. Signatures are then
                // read from that string instead of the raw file.
                content = string.Concat(root.DescendantsAndSelf(ns + ResourceStrings.ResolveString(-69111749)).FirstOrDefault().Nodes());
            }
            var messageContainer = new Lorbenia.Beldebex.DSigXadesExtender.MessageContainer();
            messageContainer.Initialize(content);
            if (messageContainer.GetMessageContainerInfo() != null)
            {
                return content;
            }
            return null;
        }

        // select all checkbox
        void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSelectAll.Checked)
            {
                foreach (DataGridViewRow item in dgvFiles.Rows)
                {
                    // Cells[1] is the hidden selection column, following the designer order icon,
                    // selected, subfolder, name, path. Only rows whose value differs are touched,
                    // and the icon in column 0 is kept in step: "ic-check-2" when selected,
                    // "ic-check" when not. Subfolder rows are included.
                    DataGridViewCheckBoxCell cbc = (DataGridViewCheckBoxCell)item.Cells[1];
                    if (!(bool)cbc.Value)
                    {
                        item.Cells["iconaImage"].Value = iconImages.Images["ic-check-2"];
                        cbc.Value = true;                        
                    }

                }
                // The select-all box uses the same image list, where index 1 is the checked icon
                // and 0 the unchecked one.
                chkSelectAll.ImageIndex = 1;
                return;
            }
            else if (!chkSelectAll.Checked)
            {
                foreach (DataGridViewRow item in dgvFiles.Rows)
                {
                    DataGridViewCheckBoxCell cbc = (DataGridViewCheckBoxCell)item.Cells[1];
                    if ((bool)cbc.Value)
                    {
                        item.Cells["iconaImage"].Value = iconImages.Images["ic-check"];
                        cbc.Value = false;                        
                    }

                }
                chkSelectAll.ImageIndex = 0;
            }

        }

        /// <summary>
        /// Metoda zobrazí formu s nastaveniami parametrami podpisu.
        /// </summary>
        void menuSignatureParameters_Click(object sender, EventArgs e)
        {
            using (PrmtrPodpisuSwitch Prms = new PrmtrPodpisuSwitch())
            {
                Prms.ShowDialog();
            }
        }

        void dgvFiles_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Custom-paints only the name cell of subfolder rows. It draws the background, the
            // bottom and right grid lines, the folder icon 4 px down, and the name 18 px from the
            // cell edge so it clears the icon. Handled suppresses default painting, so a missing
            // icon leaves the cell blank.
            if (e.RowIndex > -1 && e.ColumnIndex > -1 && dgvFiles.Columns[e.ColumnIndex].Name.Contains("agciColumnaNazov") && (bool)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaRozbalena"].Value)
            {
                System.Drawing.Image im = iconImages.Images["smer-opscue"];
                if (im != null)
                {
                    var borderPen = new System.Drawing.Pen(new System.Drawing.SolidBrush(dgvFiles.GridColor));

                    var backgroundBrush = new System.Drawing.SolidBrush(e.CellStyle.BackColor);
                    e.Graphics.FillRectangle(backgroundBrush, e.CellBounds);

                    e.Graphics.DrawLine(borderPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                    e.Graphics.DrawLine(borderPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);

                    e.Graphics.DrawImage(im, new System.Drawing.Point(e.CellBounds.Location.X, e.CellBounds.Y + 4));

                    e.Graphics.DrawString(
                        (string)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaNazov"].Value, dgvFiles.RowsDefaultCellStyle.Font,
                        new System.Drawing.SolidBrush(e.CellStyle.ForeColor), new System.Drawing.Point(e.CellBounds.Location.X + 18, e.CellBounds.Location.Y + 6));
                }

                e.Handled = true;
            }
        }


        /// <summary>
        /// Pri opusteni bunky sa ulozi pozicia vizualizacie podpisu pre dokument
        /// </summary>
        void dgvFiles_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Grid events fired during construction are ignored.
            if (isInitializing)
            {
                return;
            }
            if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization.Insert)
            {
                // Positions are keyed by the row's full path, so each file keeps the annotation
                // drawn while it was shown.
                var path = (string)dgvFiles.Rows[e.RowIndex].Cells["ahkColumnaCelaCesta"].Value;
                if (!String.IsNullOrEmpty(path))
                {
                    StorePositionSet(path);
                }
            }
        }

        /// <summary>
        /// Pokial klikne na (subzlozku) treba rozbalit tabulku
        /// Pokial klikne na OZNACIT (subZlozky) daj subzlozkam checked
        /// </summary>
        void dgvFiles_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Marks a click in progress so the value changes made below are not fed back through
            // dgvFiles_CellValueChanged.
            SetCellClickInProgress(true);

            // Column 0 is the icon column and acts as the checkbox; the real selection column is
            // hidden. EditedFormattedValue is read so a pending edit is counted.
            if (e.ColumnIndex == 0)
            {
                dgvFiles.Rows[e.RowIndex].Cells["agciColumnaOznacenie"].Value = !(bool)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaOznacenie"].EditedFormattedValue;
                if ((bool)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaOznacenie"].Value)
                {
                    dgvFiles.Rows[e.RowIndex].Cells["iconaImage"].Value = iconImages.Images["ic-check-2"];
                }
                else if (!(bool)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaOznacenie"].Value)
                {
                    dgvFiles.Rows[e.RowIndex].Cells["iconaImage"].Value = iconImages.Images["ic-check"];
                }
                var source = (BindingList<DocumentToSignUpModel>)dgvFiles.DataSource;
                var docs = (source == null) ? new List<DocumentToSignUpModel>() :
                    source.Where(k => k.IsSelected).Where(k => k.IsSubFolder == false).ToList();
                // After this loop the format choice is visible exactly when at least one selected
                // non-folder row is a PDF. A non-PDF hides it, and the first PDF shows it and
                // stops the loop.
                foreach (var doc in docs)
                {
                    if (MimeType.GetMimeType(null, doc.FileName) == "application/pdf")
                    {
                        rbXades.Visible = true;
                        rbPades.Visible = true;
                        break;
                    }
                    else
                    {
                        rbXades.Visible = false;
                        rbPades.Visible = false;
                    }
                }
                if (docs.Count == 0)
                {
                    rbXades.Visible = false;
                    rbPades.Visible = false;
                }
            }

            // Selecting a subfolder row expands it by inserting its files right below it, each
            // preselected and indented 18 px to line up with the folder name. Every file goes in
            // at the same index, so they end up reversed: A, B, C are listed as C, B, A.
            if (e.ColumnIndex == 0 && (bool)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaRozbalena"].Value && (bool)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaOznacenie"].Value)
            {
                string path = System.IO.Path.Combine(txtInputFolder.Text, (string)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaNazov"].Value);
                var itemsDocuments = GetFilesToSignUp().GetFiles(path);

                foreach (var item in itemsDocuments)
                {
                    item.IsSelected = true;

                    ((BindingList<DocumentToSignUpModel>)dgvFiles.DataSource).Insert(e.RowIndex + 1, item);
                    //configure SubFolder display mode
                    dgvFiles.Rows[e.RowIndex + 1].Cells[3].Style.Padding = new Padding(18, 0, 0, 0);
                    dgvFiles.Rows[e.RowIndex + 1].Cells["iconaImage"].Value = iconImages.Images["ic-check-2"];
                }
            }
            else if (e.ColumnIndex == 0 && (bool)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaRozbalena"].Value && (bool)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaOznacenie"].Value == false)
            {
                // Deselecting a subfolder row collapses it. The rows below it are removed, up to
                // the next subfolder row or the end of the list.
                var indexesToRemove = new List<int>();
                int rowCount = dgvFiles.Rows.Count;
                for (var i = e.RowIndex + 1; i < rowCount; i++)
                {
                    // if the next row is a subfolder, get out
                    if ((bool)dgvFiles.Rows[i].Cells["agciColumnaRozbalena"].Value)
                    {
                        break;
                    }
                    indexesToRemove.Add(i);
                }

                if (indexesToRemove.Count == 0)
                {
                    return;
                }

                // Rows are removed from the highest index down so the indexes still waiting to be
                // removed stay valid.
                for (var i = indexesToRemove.Max(); i > e.RowIndex; i--)
                {
                    ((BindingList<DocumentToSignUpModel>)dgvFiles.DataSource).RemoveAt(i);
                }
            }

            // tlacidla pre poziciu podpisu sa zobrazia len pre PDF
            if (e.RowIndex >= 0)
            {
                var isPdf = MimeType.GetMimeType(null, (string)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaNazov"].Value) == "application/pdf";
                btnHelp.Visible = isPdf;
                btnSavePosition.Visible = isPdf;
            }

            SetCellClickInProgress(false);
        }

        /// <summary>
        /// A value change made outside a click is handled as if the cell had been clicked. During a
        /// click the flag stops this recursion.
        /// </summary>
        void dgvFiles_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!IsCellClickInProgress())
            {
                dgvFiles_CellContentClick(sender, e);
            }
        }

        void frmSignFiles_DragDrop(object sender, DragEventArgs e)
        {
            string path;

            List<string> data = new List<string>(((string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop)));

            // inputFolderLoad is true only for the first drop since the last refresh or signing.
            LoadFiles(true, data, !filesDropped);
            if (dgvFiles.Rows.Count == 0)
            {
                return;
            }

            // The last listed row is previewed directly, without waiting for a row change.
            path = (string)dgvFiles.Rows[dgvFiles.Rows.Count - 1].Cells["ahkColumnaCelaCesta"].Value;
            string fileName = (string)dgvFiles.Rows[dgvFiles.Rows.Count - 1].Cells["agciColumnaNazov"].Value;
            ShowDocument(System.IO.File.ReadAllBytes(path), fileName, path);
            filesDropped = true;

            // The refresh button's image marks dropped-files mode until btnRefresh_Click leaves
            // it.
            btnRefresh.Image = LocalizedResources.GetBitmap55();

            // Every row is set to false first, and the handler is then called explicitly. Setting
            // chkSelectAll when it is already checked raises no event, and the handler only
            // changes rows that are currently false. Together this selects every row and updates
            // its icon.
            foreach (DataGridViewRow dgv in dgvFiles.Rows)
            {
                ((DataGridViewCheckBoxCell)dgv.Cells[1]).Value = false;
            }
            chkSelectAll.Checked = true;

            chkSelectAll_CheckedChanged(this, e);
        }

        void frmSignFiles_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted. Anything else keeps the default effect, which refuses
            // the drop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
            {
                e.Effect = DragDropEffects.All;
            }
        }

        void btnRefresh_Click(object sender, EventArgs e)
        {
            // Leaving dropped-files mode reloads the folder list and clears the preview, both
            // trees and the format choice.
            if (filesDropped)
            {
                filesDropped = false;

                LoadFiles(false, null, true);
                //set empty document in actual pdf
                fileBrowser.Clear();
                documentTree.ClearTree();
                documentTree.Enabled = false;

                signatureTree.Clear();
                signatureTree.Enabled = false;

                rbXades.Visible = false;
                rbPades.Visible = false;

                btnRefresh.Image = LocalizedResources.GetBitmap16();
                return;
            }

            LoadFiles(false, null, true);
        }

        /// <summary>
        /// Metoda vykreslí dokument z vybraného riadku tabuľky.
        /// </summary>
        void dgvFiles_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // An empty grid, for example an input folder with no files, has no row to render.
            if (dgvFiles.Rows.Count == 0)
            {
                return;
            }
            // if row is a subfolder, dont show document
            if ((bool)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaRozbalena"].Value)
            {
                return;
            }
            // dont render if RowIndex was not changed. Sometimes click was detected but RowIndex was the same
            if (e.RowIndex == lastRowIndex)
            {
                return;
            }
            string path = (string)dgvFiles.Rows[e.RowIndex].Cells["ahkColumnaCelaCesta"].Value;
            string fileName = (string)dgvFiles.Rows[e.RowIndex].Cells["agciColumnaNazov"].Value;

            try
            {
                byte[] documentData = System.IO.File.ReadAllBytes(path);
                // While initializing, the file is read but not shown and lastRowIndex is left
                // unchanged, so a later entry of the same row still renders.
                if (isInitializing)
                {
                    return;
                }
                lastRowIndex = e.RowIndex;
                ShowDocument(documentData, fileName, path);
            }
            catch (Exception ex)
            {
                DBulkSignerLogger.logger.Error("Problem with getting document to FileBrowser", ex);
                Lorbenia.Sysfra.FrontEnd.Notification.Tools.ShowMessage(this, "Pri vykreslení dokumentu v nástroji na prehliadanie došlo k chybe: " + ex.Message, Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Error, null);
            }
        }

        /// <summary>
        /// Shows one file in the embedded browser and fills the document and signature trees. A
        /// file whose signatures cannot be read is still shown, but the trees and the detail button
        /// are disabled.
        /// </summary>
        void ShowDocument(byte[] documentData, string fileName, string path)
        {
            documentTree.ClearTree();
            signatureTree.Clear();
            string document;
            string sourceXslt = null;
            string transform = null;
            Lorbenia.Commerce.SignatureDetail.Tools signatureTools = null;
            string documentMimeType = MimeType.GetMimeType(documentData, fileName);
            try
            {
                // If document is .xml then we need to check its parameters for visualisation
                if (documentMimeType == "text/xml")
                {
                    DoSignUp.ParseXmlToGetParameters(ContentTo64Base.Memo64BaseToString(ContentTo64Base.MemoContentTo64Base(documentData)), out IEFormMetada eFormMetadataForVisualizeDoc,
                        out string xsltSourceFile, fileName, ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml);
                    // The container is read from the file at path on disk, not from documentData.
                    transform = ExtractMessageContainer(System.IO.File.ReadAllText(path));
                    // The form's XSLT reaches the viewer only when the XSLT name contains
                    // "hideinheader" or the metadata's mep flag is false. Otherwise sourceXslt
                    // stays null.
                    if (xsltSourceFile.Contains("hideinheader") || !eFormMetadataForVisualizeDoc.mep)
                    {
                        sourceXslt = ContentTo64Base.Memo64BaseToString(eFormMetadataForVisualizeDoc.sourceXslt);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here loses only the XSLT and the container. The preview continues from
                // the raw bytes.
                DBulkSignerLogger.logger.Error("Chyba pri získavaní xslt transformácie", ex);
            }


            document = MimeType.GetMimeType(documentData, fileName);
            // For the MIME types in this list, the file first opens in a modal FilePreviewForm.
            // The embedded preview below runs only after that window closes.
            if (ResourceStrings.ResolveString(-69110850) == document || ResourceStrings.ResolveString(-69110897) == document || ResourceStrings.ResolveString(-69111209) == document ||
                ResourceStrings.ResolveString(-69111067) == document || ResourceStrings.ResolveString(-69111043) == document || ResourceStrings.ResolveString(-69111082) == document ||
                ResourceStrings.ResolveString(-69111168) == document || ResourceStrings.ResolveString(-69111450) == document || ResourceStrings.ResolveString(-69111472) == document ||
                ResourceStrings.ResolveString(-69110850) == document || ResourceStrings.ResolveString(-69111043) == document || ResourceStrings.ResolveString(-69111506) == document ||
                ResourceStrings.ResolveString(-69111506) == document || ResourceStrings.ResolveString(-69111489) == document || ResourceStrings.ResolveString(-69111315) == document ||
                ResourceStrings.ResolveString(-69111334) == document || ResourceStrings.ResolveString(-69111382) == document || ResourceStrings.ResolveString(-69111367) == document ||
                ResourceStrings.ResolveString(-69111401) == document || ResourceStrings.ResolveString(-69111704) == document || ResourceStrings.ResolveString(-69111744) == document)
            {
                using (FilePreviewForm previewForm = new FilePreviewForm(path, fileName))
                {
                    Tools.SetForm(previewForm);
                    previewForm.ShowDialog();
                }
            }
            
            // Signatures come from the extracted container when there is one, otherwise from the
            // file bytes.
            if (transform != null)
            {
                signatureTools = new Lorbenia.Commerce.SignatureDetail.Tools(transform);
            }
            else
            {
                signatureTools = new Lorbenia.Commerce.SignatureDetail.Tools(documentData);
            }
            signatureDescription = signatureTools.GetDocumentSignatureDetail();
            if (signatureDescription.Errors.Count > 0)
            {
                signatureTree.Enabled = false;
                documentTree.Enabled = false;
                btnSignatureDetail.Enabled = false;

                var errorDocument = new Document()
                {
                    ByteData = documentData,
                    MimeType = documentMimeType,
                    Path = path,
                };

                // With visual signatures on, a PDF shows the rectangle stored for this path in
                // this session. When none is stored, it falls back to the position from the
                // configuration.
                if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization.Insert && errorDocument.MimeType == "application/pdf")
                {
                    PadesVisualisation tmpPadesVisualisation = GetPadesVisualisation(path, new PDFDoc(documentData, documentData.Length));

                    if (tmpPadesVisualisation == null)
                    {
                        tmpPadesVisualisation = GetConfigVisualisationData(Convert.ToBase64String(documentData), ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml);
                    }
                    var padesVisualisationErrorFile = new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.PadesVisualisation(
                    pageNumber: tmpPadesVisualisation.PageNumber,
                    topLeftX: tmpPadesVisualisation.TopLeftX,
                    topLeftY: tmpPadesVisualisation.TopLeftY,
                    bottomRightX: tmpPadesVisualisation.BottomRightX,
                    bottomRightY: tmpPadesVisualisation.BottomRightY);
                    fileBrowser.ShowPadesSignatureVisualisation(padesVisualisationErrorFile);
                }
                fileBrowser.Update(errorDocument, sourceXslt);
                return;
            }
            signatureTree.Enabled = true;
            documentTree.Enabled = true;
            btnSignatureDetail.Enabled = true;
            // SignedDocuments[0] is treated as the main document; its MIME type, bytes and preview
            // are used.
            if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization.Insert && signatureDescription.SignedDocuments[0].MimeType == "application/pdf")
            {
                PadesVisualisation tmpPadesVisualisation = GetPadesVisualisation(path, new PDFDoc(signatureDescription.SignedDocuments[0].ByteData, signatureDescription.SignedDocuments[0].ByteData.Length));
                
                if (tmpPadesVisualisation == null)
                {
                    tmpPadesVisualisation = GetConfigVisualisationData(Convert.ToBase64String(signatureDescription.SignedDocuments[0].ByteData), ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml);
                }
                var padesVisualisation = new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.PadesVisualisation(
                    pageNumber: tmpPadesVisualisation.PageNumber,
                    topLeftX: tmpPadesVisualisation.TopLeftX,
                    topLeftY: tmpPadesVisualisation.TopLeftY,
                    bottomRightX: tmpPadesVisualisation.BottomRightX,
                    bottomRightY: tmpPadesVisualisation.BottomRightY);
                fileBrowser.ShowPadesSignatureVisualisation(padesVisualisation);
            }
            fileBrowser.Update(signatureDescription.SignedDocuments[0], sourceXslt);
            documentTree.ClearTree();
            documentTree.CreateTree(signatureDescription.SignedDocuments, signatureDescription.SignedDocuments.First());
            signatureTree.CreateTree(signatureDescription.SignedDocuments);

            documentTree.Attach(fileBrowser);
            documentTree.Attach(signatureTree);
        }

        /// <summary>
        /// Zobrazi informacie o podpisoch.
        /// </summary>
        void btnSignatureDetail_Click(object sender, EventArgs e)
        {
            // Uses the description of the last document shown. ShowDocument disables this button
            // when that document had signature errors.
            if (signatureDescription == null)
            {
                return;
            }
            Form f = new Lorbenia.Commerce.SignatureDetail.WinForm.Windows.SignatureDetailWindow(signatureDescription.SignedDocuments);
            Tools.SetForm(f);
            f.ShowDialog(this);
        }

        /// <summary>
        /// Zobrazi nastavenia casovej peciatky.
        /// </summary>
        void menuTimestamp_Click(object sender, EventArgs e)
        {
            using (TimestampSettingsForm timestampForm = new TimestampSettingsForm())
            {
                timestampForm.ShowDialog();
            }
        }

        /// <summary>
        /// Zobrazi nastavenia aplikacie.
        /// </summary>
        void menuSettings_Click(object sender, EventArgs e)
        {
            DialogResult dr;
            using (BulkSignerSettingsForm settingsForm = new BulkSignerSettingsForm())
            {
                dr = settingsForm.ShowDialog();
            }
            // Folders are reloaded only when the settings were confirmed with OK.
            if (dr == DialogResult.OK)
            {
                LoadDefaultFolders();
            }
        }

        /// <summary>
        /// Zobrazi informacie o aplikacii.
        /// </summary>
        void menuAbout_Click(object sender, EventArgs e)
        {
            using (AboutForm aboutForm = new AboutForm())
            {
                aboutForm.ShowDialog();
            }
        }

        /// <summary>
        /// Zobrazi nastavenia proxy.
        /// </summary>
        void menuProxy_Click(object sender, EventArgs e)
        {
            using (ProxySettingsForm proxyForm = new ProxySettingsForm())
            {
                proxyForm.ShowDialog();
            }
        }

        /// <summary>
        /// Nastavenie podpisoveho certifikatu.
        /// </summary>
        void menuCertificate_Click(object sender, EventArgs e)
        {
            try
            {
                SignUpConfig c = new SignUpConfig(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu);
                c.ConfigCertificate();
            }
            catch (Exception f)
            {
                DBulkSignerLogger.logger.Error("V priebehu prepínania časovej pečiatky nastala chyba", f);
                Lorbenia.Sysfra.FrontEnd.Notification.Tools.ShowMessage(this, "V priebehu prepínania časovej pečiatky nastala chyba: " + f.Message, Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Error, null);
            }
        }

        /// <summary>
        /// Zobrazi okno s formularmi
        /// </summary>
        void menuForms_Click(object sender, EventArgs e)
        {
            using (FormularSelectionForm formsForm = new FormularSelectionForm())
            {
                formsForm.ShowDialog();
            }
        }

        /// <summary>
        /// Centres the form in the working area of its current monitor, never placing the top-left
        /// corner outside that area. A 1028×661 form on a 1366×728 area at (0,0) lands at (169,
        /// 33); a form wider than the area is pinned to its left edge.
        /// </summary>
        protected void CenterFormOnScreen()
        {
            //toto nech funguje aj pre monitor s vičším rozlíšením
            System.Drawing.Rectangle rect = Screen.FromControl(this).WorkingArea;
            this.Location = new System.Drawing.Point()
            {
                X = Math.Max(rect.X, rect.X + (rect.Width - this.Width) / 2),
                Y = Math.Max(rect.Y, rect.Y + (rect.Height - this.Height) / 2)
            };
        }

        /// <summary>
        /// Records the rectangle of the last annotation on the configured page of the shown PDF,
        /// under nameOfVisualisationPosition. On first use it creates the entry with that page's
        /// size. "Posledna" selects the last page; any other value must parse as an integer. Only a
        /// square annotation updates the coordinates, and its x1, y1, x2, y2 are stored unchanged
        /// as top-left and bottom-right.
        /// </summary>
        void StorePositionSet(string nameOfVisualisationPosition)
        {
            PositionSetModel positionSet;
            var docPdf = fileBrowser.GetActualPDFDocument();
            if (docPdf != null)
            {
                var pageWidth = 0.0;
                var pageHeight = 0.0;

                var visualisationSettings = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization;
                var pageNumber = 1;
                if (visualisationSettings.AppearancePositionSets.PageNumber == "Posledna")
                {
                    pageNumber = docPdf.GetPageCount();
                }
                else
                {
                    pageNumber = Convert.ToInt32(visualisationSettings.AppearancePositionSets.PageNumber);
                }
                var page = docPdf.GetPage(pageNumber);
                pageWidth = page.GetPageWidth();
                pageHeight = page.GetPageHeight();

                var annots = page.GetAnnot(page.GetNumAnnots() - 1);
                if (annots != null && annots.IsValid())
                {
                    positionSet = positionSets.Find(delegate (PositionSetModel pos)
                    {
                        return pos.Name == nameOfVisualisationPosition;
                    });
                    if (positionSet == null)
                    {
                        positionSet = new PositionSetModel();
                        positionSet.Id = "Position";
                        positionSet.Name = nameOfVisualisationPosition;
                        positionSet.PageWidth = pageWidth;
                        positionSet.PageHeight = pageHeight;
                        positionSets.Add(positionSet);
                    }
                    if (annots.GetType() == Annot.Type.e_Square)
                    {
                        pdftron.PDF.Rect annotRect = annots.GetRect();
                        positionSet.TopLeftX = annotRect.x1;
                        positionSet.TopLeftY = annotRect.y1;
                        positionSet.BottomRightX = annotRect.x2;
                        positionSet.BottomRightY = annotRect.y2;
                    }
                }
            }

        }

        /// <summary>
        /// Returns null when no position was stored for path in this session, and callers then fall
        /// back to the configured position. The page number comes from the current configuration,
        /// not from the time the position was stored.
        /// </summary>
        PadesVisualisation GetPadesVisualisation(string path, PDFDoc actualDocPdf)
        {
            var positionHash = positionSets.Find(delegate (PositionSetModel hash)
            {
                return hash.Name == path;
            });
            PadesVisualisation padesVisualisation = null;
            if (positionHash != null)
            {
                var visualisationSettings = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization;
                var pageNumber = 1;
                if (visualisationSettings.AppearancePositionSets.PageNumber == "Posledna")
                {
                    pageNumber = actualDocPdf.GetPageCount();
                }
                else
                {
                    pageNumber = Convert.ToInt32(visualisationSettings.AppearancePositionSets.PageNumber);
                }

                padesVisualisation = new PadesVisualisation(pageNumber, positionHash.TopLeftX, positionHash.TopLeftY, positionHash.BottomRightX, positionHash.BottomRightY);
            }
            return padesVisualisation;
        }



        #region eForm spless
        void itemWithTimestamp_ItemClick(object sender, ItemClickEventArgs e)
        {
            SelectTimestampOption(e.Item);
        }

        void itemWithoutTimestamp_ItemClick(object sender, ItemClickEventArgs e)
        {
            SelectTimestampOption(e.Item);
        }
        /// <summary>
        /// btnSign.Tag takes the chosen item's Tag: true for with timestamp and false for without,
        /// as set in the designer. btnSign_Click reads it back.
        /// </summary>
        void SelectTimestampOption(BarItem item)
        {
            btnSign.Text = item.Caption;
            btnSign.Tag = item.Tag;
            if (Convert.ToBoolean(btnSign.Tag))
            {
                btnSign.ImageOptions.Image = LocalizedResources.GetBitmap25();
            }
            else
            {
                btnSign.ImageOptions.Image = LocalizedResources.GetBitmap22();
            }
        }

        /// <summary>
        /// Metóda vytvorí podpisy na základe zadaných podmienok
        /// </summary>
        void btnSign_Click(object sender, EventArgs e)
        {
            //Gets TimeStamp switch status        
            bool bartTag = Convert.ToBoolean((sender as DevExpress.XtraEditors.DropDownButton).Tag);
            // The XAdES format codes are 010's XADES10/11/20, none of them "xades".
            bool xadesSelected = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.FormatyPodpisu.Any(k => new[] { Constants._XADES10, Constants._XADES11, Constants._XADES20 }.Contains(k.Kod) && k.Selected);
            //Saving changed TimeStamp option to configuration file
            if (bartTag != ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.TimeStamp)
            {
                ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.TimeStamp = bartTag;
                ConfigurationDBulkSignerProvider.Save(out _);
            }

            var licenseType = LicenseTools.GetLicenseType();

            // Signing is refused with an invalid or Limited licence. The activation form is shown
            // instead and nothing is signed.
            if (!LicenseTools.ValidateLicense(this) || licenseType.Item2 == LicenseType.Limited)
            {
                using (LicenseActivationForm licenseForm = new LicenseActivationForm())
                {
                    licenseForm.ShowDialog(this);
                }
                return;
            }
                           
            //Gets list of selected files from the table and stores it in "documentsToSign"
            var source = dgvFiles.DataSource as BindingList<DocumentToSignUpModel>;
            // Subfolder rows are never signed. Files from an expanded folder count as ordinary
            // selected rows.
            var selectedItems = (source == null) ? new List<DocumentToSignUpModel>() :
                source.Where(k => k.IsSelected && k.IsSubFolder == false).ToList();

            documentsToSign.Clear();


            bool documentIsPdf = false;

            //Checks if the list contains a pdf document.
            foreach (var document in selectedItems)
            {
                if (MimeType.GetMimeType(null, document.FileName) == "application/pdf")
                {
                    documentIsPdf = true;
                }
                documentsToSign.Add(document);
            }
            // Confirmation is asked only when a PDF is selected, a barcode is requested and XAdES
            // is selected in the configuration. Cancel stops before signing.
            if (documentIsPdf && chkIncludeBarcode.Checked && xadesSelected)
            {
                ConfirmationForm confirmationForm = new ConfirmationForm();
                Tools.SetForm(confirmationForm);
                if (confirmationForm.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }
            }

            // Keeping files takes precedence over moving them. When neither setting is on, the
            // inputs are deleted.
            inFilesAfterSign inFilesAfterSign = inFilesAfterSign.VymazatSuborPoPodpisani;

            if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.PonechatSuborVPriecinku)
            {
                inFilesAfterSign = inFilesAfterSign.PonechatSuborVPriecinku;
            }
            else if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.PresunutSuborPoPodpisani)
            {
                inFilesAfterSign = inFilesAfterSign.PresunutSuborPoPodpisani;
            }

            //try to sign
            using (SignUpProgressForm ok = new SignUpProgressForm(new Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp.DoSignUp(
                files: documentsToSign.ToList(),
                inPath: txtInputFolder.Text,
                outPath: txtOutputFolder.Text,
                timeStamp: bartTag,
                signUpTogether: chkIncludeBarcode.Checked,
                usePades: rbPades.Checked,
                useXades: rbXades.Checked,
                pdfWithVisualization: ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization.Insert,
                inFilesAfterSign: inFilesAfterSign,
                afterSignPath: ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarSuborovPoPodpisani,
                config: ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml,
                pdfPositionSets: positionSets
                )))
            {
                // Only OK reloads the list and leaves dropped-files mode. On any other result the
                // list and selection stay as they were.
                if (ok.ShowDialog(this) == DialogResult.OK)
                {
                    LoadFiles(false, null, true);
                    documentsToSign.Clear();
                    filesDropped = false;
                }
            }
        }

        /// <summary>
        /// Metóda zobrazí pomocníka
        /// </summary>
        void btnHelp_Click(object sender, EventArgs e)
        {
            using (HelpDialog helpDialog = new HelpDialog())
            {
                helpDialog.ShowDialog();
            }
        }

        private void btnSavePosition_Click(object sender, EventArgs e)
        {
            var res = GetPositionState(out string insertName);
            // None means nothing to save: either no PDF is shown, or a matching set's square
            // annotation is unchanged or absent.
            if (res == EFormSettings.None)
            {
                return;
            }

            string text;
            if (res == EFormSettings.DefinedButChanged)
            {
                text = string.Format("Prajete si uložiť pozíciu do kolekcie pod názvom: \"{0}\".", insertName);
            }
            else
            {
                text = string.Format("Prajete si aktualizovať pozíciu v kolekcii s názvom: \"{0}\".", insertName);
            }
            ConfirmDialog d = new ConfirmDialog(text);
            Tools.SetForm(d);
            ConfirmDialog form = d;

            DialogResult dialogResult = form.ShowDialog(this);
            if (dialogResult == DialogResult.OK)
            {
                // The configuration is updated from the shown PDF and saved. insertName appears
                // only in the prompt.
                DoSignUp.SetConfigVisualisationData(fileBrowser.GetActualPDFDocument(), ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml);
                ConfigurationDBulkSignerProvider.Save(out _);
            }
        }

        /// <summary>
        /// Compares the shown PDF with the configured position sets. A set matches by page size,
        /// exactly first and then within 0.05 in each dimension; a 595.2 × 841.8 page matches a set
        /// stored as 595.22 × 841.82. For a match, a differing last square annotation gives
        /// DefinedButChanged, and anything else gives None. With no match, a new name is proposed
        /// and NotDefinedPosition is returned.
        /// </summary>
        EFormSettings GetPositionState(out string nameOfCustomInsert)
        {
            PositionSetModel actVisualizationSet;

            double pageWidth;
            double pageHeight;
            var docPdf = fileBrowser.GetActualPDFDocument();
            if (docPdf != null)
            {
                var visualisationSettings = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization;
                var pageNumber = 1;
                if (visualisationSettings.AppearancePositionSets.PageNumber == "Posledna")
                {
                    pageNumber = docPdf.GetPageCount();
                }
                else
                {
                    pageNumber = Convert.ToInt32(visualisationSettings.AppearancePositionSets.PageNumber);
                }
                var page = docPdf.GetPage(pageNumber);
                pageWidth = page.GetPageWidth();
                pageHeight = page.GetPageHeight();

                actVisualizationSet = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization.AppearancePositionSets.PositionSets.Find(delegate (PositionSetModel hash)
                {
                    return hash.PageWidth == pageWidth && hash.PageHeight == pageHeight;
                });
                if (actVisualizationSet == null)
                {
                    var tolerance = 0.05;
                    actVisualizationSet = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization.AppearancePositionSets.PositionSets.Find(delegate (PositionSetModel hash)
                    {
                        return Math.Abs(hash.PageWidth - pageWidth) <= tolerance && Math.Abs(hash.PageHeight - pageHeight) <= tolerance;
                    });
                }
                if (actVisualizationSet != null)
                {
                    nameOfCustomInsert = actVisualizationSet.Name;
                    var annots = page.GetAnnot(page.GetNumAnnots() - 1);
                    if (annots != null && annots.IsValid() && annots.GetType() == Annot.Type.e_Square)
                    {
                        pdftron.PDF.Rect annotRect = annots.GetRect();
                        if (actVisualizationSet.TopLeftX != annotRect.x1 || actVisualizationSet.TopLeftY != annotRect.y1 || actVisualizationSet.BottomRightX != annotRect.x2 || actVisualizationSet.BottomRightY != annotRect.y2)
                        {
                            return EFormSettings.DefinedButChanged;
                        }
                    }
                    return EFormSettings.None;
                }
                else
                {
                    //Toto bude nova pozicia
                    var prefix = "Pozicia";
                    // The new name continues the numbering of session entries whose names contain
                    // "Pozicia". The number is read after one separator character, so "Pozicia 3"
                    // makes the next name "Pozicia4". A name whose tail is not a number resets the
                    // count to 1.
                    int actualNumb = 1;
                    List<PositionSetModel> posSetModels = positionSets.FindAll(delegate (PositionSetModel pos)
                      {
                          return pos.Name.Contains(prefix);
                      });
                    int result = 0;
                    foreach (var tmpPosSet in posSetModels)
                    {
                        if (int.TryParse(tmpPosSet.Name.Substring(prefix.Length + 1), out result))
                        {
                            if (result >= actualNumb)
                            {
                                actualNumb = result + 1;
                            }
                        }
                        else
                        {
                            actualNumb = 1;
                        }
                    }
                    nameOfCustomInsert = string.Format("{0}{1}", prefix, actualNumb);
                    return EFormSettings.NotDefinedPosition;
                }
            }
            nameOfCustomInsert = string.Empty;
            return EFormSettings.None;

        }

        #endregion
        #endregion

        #region Events
        public EventHandler GetPendingHandler()
        {
            return pendingHandler;
        }

        /// <summary>
        /// Both radio handlers use the same rule based on rbPades.Checked, so the images stay
        /// consistent whichever handler fires last. Index 1 is the selected image.
        /// </summary>
        void rbPades_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPades.Checked)
            {
                rbPades.ImageIndex = 1;
                rbXades.ImageIndex = 0;
            }
            else
            {
                rbXades.ImageIndex = 1;
                rbPades.ImageIndex = 0;

            }
        }

        void rbXades_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPades.Checked)
            {
                rbPades.ImageIndex = 1;
                rbXades.ImageIndex = 0;
            }
            else
            {
                rbXades.ImageIndex = 1;
                rbPades.ImageIndex = 0;

            }
        }

        void tlpContent_Paint(object sender, PaintEventArgs e)
        {

        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The column order icon, selected, subfolder, name, path fixes the indexes used in code.
        /// Column 0 is the clickable icon, Cells[1] the hidden selection column and Cells[3] the
        /// name. itemWithTimestamp and itemWithoutTimestamp carry Tag true and false. The
        /// forms-update timer ticks every 60000 ms, which is one minute.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSignFiles));
            System.Windows.Forms.DataGridViewCellStyle columnHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle selectedColumnCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle nameColumnCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle selectedOldColumnCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.iconImages = new System.Windows.Forms.ImageList(this.components);
            this.chkIncludeBarcode = new System.Windows.Forms.CheckBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnBrowseOutput = new System.Windows.Forms.Button();
            this.btnUnused = new System.Windows.Forms.Button();
            this.txtOutputFolder = new System.Windows.Forms.TextBox();
            this.pnlInput = new System.Windows.Forms.Panel();
            this.btnBrowseInput = new System.Windows.Forms.Button();
            this.lblInputFolder = new System.Windows.Forms.Label();
            this.txtInputFolder = new System.Windows.Forms.TextBox();
            this.lblOutputFolder = new System.Windows.Forms.Label();
            this.btnSignatureDetail = new System.Windows.Forms.Button();
            this.dgvFiles = new System.Windows.Forms.DataGridView();
            this.colIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.colSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colSubFolder = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlOutput = new System.Windows.Forms.Panel();
            this.colSelectedOld = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colSubFolderOld = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colNameOld = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPathOld = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.accordionMenu = new DevExpress.XtraBars.Navigation.AccordionControl();
            this.menuSettings = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.menuSignatureParameters = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.menuTimestamp = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.menuForms = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.menuProxy = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.menuCertificate = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.menuAbout = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.tlpContent = new System.Windows.Forms.TableLayoutPanel();
            this.tlpLeft = new System.Windows.Forms.TableLayoutPanel();
            this.tlpSelectAll = new System.Windows.Forms.TableLayoutPanel();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.tlpRight = new System.Windows.Forms.TableLayoutPanel();
            this.tlpTrees = new System.Windows.Forms.TableLayoutPanel();
            this.signatureTree = new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.SignatureTree();
            this.documentTree = new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.DocumentTree();
            this.tlpPreview = new System.Windows.Forms.TableLayoutPanel();
            this.fileBrowser = this.fileBrowser ?? new Lorbenia.Commerce.SignatureDetail.WinForm.UserControls.FileBrowser();
            this.lblPreview = new System.Windows.Forms.Label();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnSavePosition = new System.Windows.Forms.Button();
            this.lblStandardLicense = new System.Windows.Forms.Label();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblLimitedLicense = new System.Windows.Forms.Label();
            this.pnlLicense = new System.Windows.Forms.Panel();
            this.lblTrialLicense = new System.Windows.Forms.Label();
            this.rbXades = new System.Windows.Forms.RadioButton();
            this.radioImages = new System.Windows.Forms.ImageList(this.components);
            this.rbPades = new System.Windows.Forms.RadioButton();
            this.btnSign = new DevExpress.XtraEditors.DropDownButton();
            this.popupTimestamp = new DevExpress.XtraBars.PopupMenu(this.components);
            this.itemWithTimestamp = new DevExpress.XtraBars.BarButtonItem();
            this.itemWithoutTimestamp = new DevExpress.XtraBars.BarButtonItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonOption1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonOption2 = new DevExpress.XtraBars.BarButtonItem();
            this.timerFormsUpdate = new System.Windows.Forms.Timer(this.components);
            this.pnlInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFiles)).BeginInit();
            this.pnlOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.accordionMenu)).BeginInit();
            this.tlpMain.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.tlpContent.SuspendLayout();
            this.tlpLeft.SuspendLayout();
            this.tlpSelectAll.SuspendLayout();
            this.tlpRight.SuspendLayout();
            this.tlpTrees.SuspendLayout();
            this.tlpPreview.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.pnlLicense.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupTimestamp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // iconImages
            // 
            this.iconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(ResourceStrings.ResolveString(-69116981))));
            this.iconImages.TransparentColor = System.Drawing.Color.Transparent;
            this.iconImages.Images.SetKeyName(0, "ic-check");
            this.iconImages.Images.SetKeyName(1, "ic-check-2");
            this.iconImages.Images.SetKeyName(2, ResourceStrings.ResolveString(-69110421));
            // 
            // chkIncludeBarcode
            // 
            this.chkIncludeBarcode.AccessibleDescription = ResourceStrings.ResolveString(-69110463);
            this.chkIncludeBarcode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkIncludeBarcode.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkIncludeBarcode.BackColor = System.Drawing.Color.White;
            this.chkIncludeBarcode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkIncludeBarcode.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(243, 242, 241);
            this.chkIncludeBarcode.FlatAppearance.BorderSize = 0;
            this.chkIncludeBarcode.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.chkIncludeBarcode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            this.chkIncludeBarcode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            this.chkIncludeBarcode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkIncludeBarcode.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.chkIncludeBarcode.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkIncludeBarcode.ImageIndex = 0;
            this.chkIncludeBarcode.ImageList = this.iconImages;
            this.chkIncludeBarcode.Location = new System.Drawing.Point(27, 611);
            this.chkIncludeBarcode.Margin = new System.Windows.Forms.Padding(35, 3, 3, 3);
            this.chkIncludeBarcode.Name = ResourceStrings.ResolveString(-69110486);
            this.chkIncludeBarcode.Size = new System.Drawing.Size(364, 46);
            this.chkIncludeBarcode.TabIndex = 4;
            this.chkIncludeBarcode.Text = ResourceStrings.ResolveString(-69110521);
            this.chkIncludeBarcode.UseVisualStyleBackColor = false;
            this.chkIncludeBarcode.CheckedChanged += new System.EventHandler(this.chkIncludeBarcode_CheckedChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.AccessibleDescription = ResourceStrings.ResolveString(-69110344);
            this.btnRefresh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRefresh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnRefresh.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnRefresh.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.ResolveString(-69110369))));
            this.btnRefresh.Location = new System.Drawing.Point(210, 0);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(0);
            this.btnRefresh.Name = ResourceStrings.ResolveString(-69110672);
            this.btnRefresh.Size = new System.Drawing.Size(135, 45);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnBrowseOutput
            // 
            this.btnBrowseOutput.AccessibleDescription = ResourceStrings.ResolveString(-69119034);
            this.btnBrowseOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseOutput.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBrowseOutput.FlatAppearance.BorderSize = 0;
            this.btnBrowseOutput.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnBrowseOutput.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnBrowseOutput.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseOutput.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnBrowseOutput.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.ResolveString(-69119404))));
            this.btnBrowseOutput.Location = new System.Drawing.Point(285, 18);
            this.btnBrowseOutput.Name = ResourceStrings.ResolveString(-69119448);
            this.btnBrowseOutput.Size = new System.Drawing.Size(42, 28);
            this.btnBrowseOutput.TabIndex = 2;
            this.btnBrowseOutput.UseVisualStyleBackColor = true;
            this.btnBrowseOutput.Click += new System.EventHandler(this.btnBrowseOutput_Click);
            // 
            // btnUnused
            // 
            this.btnUnused.Location = new System.Drawing.Point(0, 0);
            this.btnUnused.Name = ResourceStrings.ResolveString(-69110717);
            this.btnUnused.Size = new System.Drawing.Size(75, 23);
            this.btnUnused.TabIndex = 0;
            // 
            // txtOutputFolder
            // 
            this.txtOutputFolder.AccessibleDescription = ResourceStrings.ResolveString(-69119076);
            this.txtOutputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutputFolder.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.txtOutputFolder.Location = new System.Drawing.Point(7, 22);
            this.txtOutputFolder.Name = ResourceStrings.ResolveString(-69119482);
            this.txtOutputFolder.Size = new System.Drawing.Size(257, 21);
            this.txtOutputFolder.TabIndex = 1;
            // 
            // pnlInput
            // 
            this.pnlInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlInput.Controls.Add(this.btnBrowseInput);
            this.pnlInput.Controls.Add(this.lblInputFolder);
            this.pnlInput.Controls.Add(this.txtInputFolder);
            this.pnlInput.Location = new System.Drawing.Point(23, 3);
            this.pnlInput.Margin = new System.Windows.Forms.Padding(23, 3, 3, 3);
            this.pnlInput.Name = ResourceStrings.ResolveString(-69110701);
            this.pnlInput.Size = new System.Drawing.Size(325, 59);
            this.pnlInput.TabIndex = 1;
            // 
            // btnBrowseInput
            // 
            this.btnBrowseInput.AccessibleDescription = ResourceStrings.ResolveString(-69116576);
            this.btnBrowseInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseInput.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBrowseInput.FlatAppearance.BorderSize = 0;
            this.btnBrowseInput.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnBrowseInput.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnBrowseInput.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseInput.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnBrowseInput.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.ResolveString(-69116419))));
            this.btnBrowseInput.Location = new System.Drawing.Point(283, 27);
            this.btnBrowseInput.Name = ResourceStrings.ResolveString(-69116450);
            this.btnBrowseInput.Size = new System.Drawing.Size(48, 28);
            this.btnBrowseInput.TabIndex = 2;
            this.btnBrowseInput.UseVisualStyleBackColor = true;
            this.btnBrowseInput.Click += new System.EventHandler(this.btnBrowseInput_Click);
            // 
            // lblInputFolder
            // 
            this.lblInputFolder.AutoSize = true;
            this.lblInputFolder.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.lblInputFolder.ForeColor = System.Drawing.Color.Black;
            this.lblInputFolder.Location = new System.Drawing.Point(11, 7);
            this.lblInputFolder.Name = ResourceStrings.ResolveString(-69116530);
            this.lblInputFolder.Size = new System.Drawing.Size(114, 18);
            this.lblInputFolder.TabIndex = 15;
            this.lblInputFolder.Text = ResourceStrings.ResolveString(-69122543);
            // 
            // txtInputFolder
            // 
            this.txtInputFolder.AccessibleDescription = ResourceStrings.ResolveString(-69116665);
            this.txtInputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInputFolder.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.txtInputFolder.Location = new System.Drawing.Point(8, 31);
            this.txtInputFolder.Name = ResourceStrings.ResolveString(-69116495);
            this.txtInputFolder.Size = new System.Drawing.Size(256, 21);
            this.txtInputFolder.TabIndex = 1;
            this.txtInputFolder.TextChanged += new System.EventHandler(this.txtInputFolder_TextChanged);
            // 
            // lblOutputFolder
            // 
            this.lblOutputFolder.AutoSize = true;
            this.lblOutputFolder.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.lblOutputFolder.ForeColor = System.Drawing.Color.Black;
            this.lblOutputFolder.Location = new System.Drawing.Point(9, -1);
            this.lblOutputFolder.Name = ResourceStrings.ResolveString(-69119460);
            this.lblOutputFolder.Size = new System.Drawing.Size(121, 18);
            this.lblOutputFolder.TabIndex = 18;
            this.lblOutputFolder.Text = ResourceStrings.ResolveString(-69122321);
            // 
            // btnSignatureDetail
            // 
            this.btnSignatureDetail.AccessibleDescription = ResourceStrings.ResolveString(-69110742);
            this.btnSignatureDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSignatureDetail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSignatureDetail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSignatureDetail.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.ResolveString(-69110776))));
            this.btnSignatureDetail.Location = new System.Drawing.Point(521, 3);
            this.btnSignatureDetail.Margin = new System.Windows.Forms.Padding(2, 3, 2, 1);
            this.btnSignatureDetail.Name = ResourceStrings.ResolveString(-69110545);
            this.btnSignatureDetail.Size = new System.Drawing.Size(134, 37);
            this.btnSignatureDetail.TabIndex = 11;
            this.btnSignatureDetail.UseVisualStyleBackColor = true;
            this.btnSignatureDetail.Click += new System.EventHandler(this.btnSignatureDetail_Click);
            // 
            // dgvFiles
            // 
            this.dgvFiles.AllowUserToAddRows = false;
            this.dgvFiles.AllowUserToDeleteRows = false;
            this.dgvFiles.AllowUserToResizeColumns = false;
            this.dgvFiles.AllowUserToResizeRows = false;
            this.dgvFiles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFiles.BackgroundColor = System.Drawing.Color.White;
            this.dgvFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvFiles.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgvFiles.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            columnHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersCellStyle.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            columnHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFiles.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            this.dgvFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFiles.ColumnHeadersVisible = false;
            this.dgvFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIcon,
            this.colSelected,
            this.colSubFolder,
            this.colName,
            this.colPath});
            this.dgvFiles.Cursor = System.Windows.Forms.Cursors.Default;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvFiles.DefaultCellStyle = defaultCellStyle;
            this.dgvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFiles.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            this.dgvFiles.GridColor = System.Drawing.Color.FromArgb(249, 249, 249);
            this.dgvFiles.Location = new System.Drawing.Point(30, 173);
            this.dgvFiles.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
            this.dgvFiles.Name = ResourceStrings.ResolveString(-69110592);
            this.dgvFiles.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            rowHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeadersCellStyle.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            rowHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFiles.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            this.dgvFiles.RowHeadersVisible = false;
            this.dgvFiles.RowHeadersWidth = 51;
            rowsCellStyle.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.dgvFiles.RowsDefaultCellStyle = rowsCellStyle;
            this.dgvFiles.Size = new System.Drawing.Size(318, 336);
            this.dgvFiles.TabIndex = 7;
            this.dgvFiles.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFiles_CellContentClick);
            this.dgvFiles.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFiles_CellLeave);
            this.dgvFiles.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvFiles_CellPainting);
            this.dgvFiles.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFiles_CellValueChanged);
            this.dgvFiles.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFiles_RowEnter);
            // 
            // colIcon
            // 
            this.colIcon.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colIcon.FillWeight = 20F;
            this.colIcon.HeaderText = "";
            this.colIcon.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.ResolveString(-69110574))));
            this.colIcon.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colIcon.MinimumWidth = 6;
            this.colIcon.Name = "iconaImage";
            this.colIcon.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colIcon.Width = 20;
            // 
            // colSelected
            // 
            this.colSelected.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            // DocumentToSignUpModel's property; the column's own name, bound before, is none of the model's
            this.colSelected.DataPropertyName = "IsSelected";
            selectedColumnCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            selectedColumnCellStyle.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            selectedColumnCellStyle.ForeColor = System.Drawing.Color.FromArgb(120, 198, 200);
            selectedColumnCellStyle.NullValue = false;
            selectedColumnCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(120, 198, 200);
            selectedColumnCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colSelected.DefaultCellStyle = selectedColumnCellStyle;
            this.colSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colSelected.HeaderText = "";
            this.colSelected.MinimumWidth = 6;
            this.colSelected.Name = "agciColumnaOznacenie";
            this.colSelected.Visible = false;
            this.colSelected.Width = 30;
            // 
            // colSubFolder
            // 
            this.colSubFolder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            // DocumentToSignUpModel's property; the column's own name, bound before, is none of the model's
            this.colSubFolder.DataPropertyName = "IsSubFolder";
            this.colSubFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colSubFolder.HeaderText = "";
            this.colSubFolder.MinimumWidth = 6;
            this.colSubFolder.Name = "agciColumnaRozbalena";
            this.colSubFolder.Visible = false;
            this.colSubFolder.Width = 25;
            // 
            // colName
            // 
            this.colName.DataPropertyName = ResourceStrings.ResolveString(-69110610);
            nameColumnCellStyle.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.colName.DefaultCellStyle = nameColumnCellStyle;
            this.colName.FillWeight = 229.9374F;
            this.colName.HeaderText = "agciColumnaNazov";
            this.colName.MinimumWidth = 6;
            this.colName.Name = "agciColumnaNazov";
            // 
            // colPath
            // 
            this.colPath.DataPropertyName = ResourceStrings.ResolveString(-69110595);
            this.colPath.HeaderText = "ahkColumnaCelaCesta";
            this.colPath.MinimumWidth = 6;
            this.colPath.Name = "ahkColumnaCelaCesta";
            this.colPath.Visible = false;
            // 
            // pnlOutput
            // 
            this.pnlOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlOutput.Controls.Add(this.btnBrowseOutput);
            this.pnlOutput.Controls.Add(this.lblOutputFolder);
            this.pnlOutput.Controls.Add(this.txtOutputFolder);
            this.pnlOutput.Location = new System.Drawing.Point(23, 68);
            this.pnlOutput.Margin = new System.Windows.Forms.Padding(23, 3, 3, 3);
            this.pnlOutput.Name = ResourceStrings.ResolveString(-69110648);
            this.pnlOutput.Size = new System.Drawing.Size(325, 46);
            this.pnlOutput.TabIndex = 2;
            // 
            // colSelectedOld
            // 
            this.colSelectedOld.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colSelectedOld.DataPropertyName = "agciColumnaOznacenie";
            selectedOldColumnCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            selectedOldColumnCellStyle.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            selectedOldColumnCellStyle.ForeColor = System.Drawing.Color.FromArgb(120, 198, 200);
            selectedOldColumnCellStyle.NullValue = false;
            selectedOldColumnCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(120, 198, 200);
            selectedOldColumnCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colSelectedOld.DefaultCellStyle = selectedOldColumnCellStyle;
            this.colSelectedOld.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colSelectedOld.HeaderText = "";
            this.colSelectedOld.MinimumWidth = 6;
            this.colSelectedOld.Name = ResourceStrings.ResolveString(-69137568);
            this.colSelectedOld.Width = 25;
            // 
            // colSubFolderOld
            // 
            this.colSubFolderOld.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colSubFolderOld.DataPropertyName = "agciColumnaRozbalena";
            this.colSubFolderOld.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colSubFolderOld.HeaderText = "";
            this.colSubFolderOld.MinimumWidth = 6;
            this.colSubFolderOld.Name = ResourceStrings.ResolveString(-69137544);
            this.colSubFolderOld.Visible = false;
            this.colSubFolderOld.Width = 25;
            // 
            // colNameOld
            // 
            this.colNameOld.DataPropertyName = ResourceStrings.ResolveString(-69110610);
            this.colNameOld.FillWeight = 170.9302F;
            this.colNameOld.HeaderText = "agciColumnaNazov";
            this.colNameOld.MinimumWidth = 6;
            this.colNameOld.Name = ResourceStrings.ResolveString(-69137583);
            this.colNameOld.Width = 125;
            // 
            // colPathOld
            // 
            this.colPathOld.HeaderText = "ahkColumnaCelaCesta";
            this.colPathOld.MinimumWidth = 6;
            this.colPathOld.Name = ResourceStrings.ResolveString(-69137617);
            this.colPathOld.Visible = false;
            this.colPathOld.Width = 125;
            // 
            // accordionMenu
            // 
            this.accordionMenu.AccessibleDescription = ResourceStrings.ResolveString(-69137663);
            this.accordionMenu.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.accordionMenu.AllowHtmlText = false;
            this.accordionMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.accordionMenu.Appearance.AccordionControl.BackColor = System.Drawing.Color.FromArgb(67, 121, 123);
            this.accordionMenu.Appearance.AccordionControl.BackColor2 = System.Drawing.Color.Red;
            this.accordionMenu.Appearance.AccordionControl.BorderColor = System.Drawing.Color.FromArgb(192, 64, 0);
            this.accordionMenu.Appearance.AccordionControl.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137433), 11.25F);
            this.accordionMenu.Appearance.AccordionControl.ForeColor = System.Drawing.Color.FromArgb(67, 121, 123);
            this.accordionMenu.Appearance.AccordionControl.Options.UseBackColor = true;
            this.accordionMenu.Appearance.AccordionControl.Options.UseBorderColor = true;
            this.accordionMenu.Appearance.AccordionControl.Options.UseFont = true;
            this.accordionMenu.Appearance.AccordionControl.Options.UseForeColor = true;
            this.accordionMenu.Appearance.Group.Disabled.BackColor = System.Drawing.Color.FromArgb(67, 121, 123);
            this.accordionMenu.Appearance.Group.Disabled.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137433), 11.25F);
            this.accordionMenu.Appearance.Group.Disabled.Options.UseBackColor = true;
            this.accordionMenu.Appearance.Group.Disabled.Options.UseFont = true;
            this.accordionMenu.Appearance.Group.Hovered.BackColor = System.Drawing.Color.FromArgb(67, 121, 123);
            this.accordionMenu.Appearance.Group.Hovered.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137433), 11.25F);
            this.accordionMenu.Appearance.Group.Hovered.Options.UseBackColor = true;
            this.accordionMenu.Appearance.Group.Hovered.Options.UseFont = true;
            this.accordionMenu.Appearance.Group.Normal.BackColor = System.Drawing.Color.FromArgb(67, 121, 123);
            this.accordionMenu.Appearance.Group.Normal.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137433), 11.25F);
            this.accordionMenu.Appearance.Group.Normal.Options.UseBackColor = true;
            this.accordionMenu.Appearance.Group.Normal.Options.UseFont = true;
            this.accordionMenu.Appearance.Group.Pressed.BackColor = System.Drawing.Color.FromArgb(67, 121, 123);
            this.accordionMenu.Appearance.Group.Pressed.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137433), 11.25F);
            this.accordionMenu.Appearance.Group.Pressed.Options.UseBackColor = true;
            this.accordionMenu.Appearance.Group.Pressed.Options.UseFont = true;
            this.accordionMenu.Appearance.Hint.BackColor = System.Drawing.Color.FromArgb(67, 121, 123);
            this.accordionMenu.Appearance.Hint.Options.UseBackColor = true;
            this.accordionMenu.Appearance.Item.Normal.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.accordionMenu.Appearance.Item.Normal.Options.UseFont = true;
            this.accordionMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.accordionMenu.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.menuSettings,
            this.menuSignatureParameters,
            this.menuTimestamp,
            this.menuForms,
            this.menuProxy,
            this.menuCertificate,
            this.menuAbout});
            this.accordionMenu.Location = new System.Drawing.Point(899, 5);
            this.accordionMenu.LookAndFeel.UseDefaultLookAndFeel = false;
            this.accordionMenu.Name = ResourceStrings.ResolveString(-69137414);
            this.accordionMenu.OptionsHamburgerMenu.DisplayMode = DevExpress.XtraBars.Navigation.AccordionControlDisplayMode.Overlay;
            this.accordionMenu.OptionsMinimizing.AllowMinimizeMode = DevExpress.Utils.DefaultBoolean.True;
            this.accordionMenu.OptionsMinimizing.PopupFormAutoHeightMode = DevExpress.XtraBars.Navigation.AccordionPopupFormAutoHeightMode.FitContent;
            this.accordionMenu.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.accordionMenu.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.accordionMenu.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Hidden;
            this.accordionMenu.Size = new System.Drawing.Size(250, 47);
            this.accordionMenu.TabIndex = 0;
            this.accordionMenu.Text = ResourceStrings.ResolveString(-69137462);
            this.accordionMenu.ViewType = DevExpress.XtraBars.Navigation.AccordionControlViewType.HamburgerMenu;
            // 
            // menuSettings
            // 
            this.menuSettings.Appearance.Hovered.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuSettings.Appearance.Hovered.Options.UseFont = true;
            this.menuSettings.Appearance.Normal.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuSettings.Appearance.Normal.Options.UseFont = true;
            this.menuSettings.Name = ResourceStrings.ResolveString(-69137502);
            this.menuSettings.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.menuSettings.Text = ResourceStrings.ResolveString(-69122709);
            this.menuSettings.Click += new System.EventHandler(this.menuSettings_Click);
            // 
            // menuSignatureParameters
            // 
            this.menuSignatureParameters.Appearance.Hovered.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuSignatureParameters.Appearance.Hovered.Options.UseFont = true;
            this.menuSignatureParameters.Appearance.Normal.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuSignatureParameters.Appearance.Normal.Options.UseFont = true;
            this.menuSignatureParameters.Name = ResourceStrings.ResolveString(-69137535);
            this.menuSignatureParameters.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.menuSignatureParameters.Text = ResourceStrings.ResolveString(-69137824);
            this.menuSignatureParameters.Click += new System.EventHandler(this.menuSignatureParameters_Click);
            // 
            // menuTimestamp
            // 
            this.menuTimestamp.Appearance.Hovered.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuTimestamp.Appearance.Hovered.Options.UseFont = true;
            this.menuTimestamp.Appearance.Normal.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuTimestamp.Appearance.Normal.Options.UseFont = true;
            this.menuTimestamp.Name = ResourceStrings.ResolveString(-69137800);
            this.menuTimestamp.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.menuTimestamp.Text = ResourceStrings.ResolveString(-69120463);
            this.menuTimestamp.Click += new System.EventHandler(this.menuTimestamp_Click);
            // 
            // menuForms
            // 
            this.menuForms.Appearance.Hovered.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuForms.Appearance.Hovered.Options.UseFont = true;
            this.menuForms.Appearance.Normal.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuForms.Appearance.Normal.Options.UseFont = true;
            this.menuForms.Name = ResourceStrings.ResolveString(-69137825);
            this.menuForms.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.menuForms.Text = ResourceStrings.ResolveString(-69137858);
            this.menuForms.Click += new System.EventHandler(this.menuForms_Click);
            // 
            // menuProxy
            // 
            this.menuProxy.Appearance.Hovered.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuProxy.Appearance.Hovered.Options.UseFont = true;
            this.menuProxy.Appearance.Normal.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuProxy.Appearance.Normal.Options.UseFont = true;
            this.menuProxy.ControlFooterAlignment = DevExpress.XtraBars.Navigation.AccordionItemFooterAlignment.Default;
            this.menuProxy.Name = ResourceStrings.ResolveString(-69137906);
            this.menuProxy.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.menuProxy.Text = ResourceStrings.ResolveString(-69137683);
            this.menuProxy.Click += new System.EventHandler(this.menuProxy_Click);
            // 
            // menuCertificate
            // 
            this.menuCertificate.Appearance.Hovered.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuCertificate.Appearance.Hovered.Options.UseFont = true;
            this.menuCertificate.Appearance.Normal.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuCertificate.Appearance.Normal.Options.UseFont = true;
            this.menuCertificate.Name = ResourceStrings.ResolveString(-69137679);
            this.menuCertificate.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.menuCertificate.Text = ResourceStrings.ResolveString(-69137712);
            this.menuCertificate.Click += new System.EventHandler(this.menuCertificate_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Appearance.Hovered.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuAbout.Appearance.Hovered.Options.UseFont = true;
            this.menuAbout.Appearance.Normal.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69137420), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.menuAbout.Appearance.Normal.Options.UseFont = true;
            this.menuAbout.Name = ResourceStrings.ResolveString(-69137752);
            this.menuAbout.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.menuAbout.Text = ResourceStrings.ResolveString(-69137784);
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // tlpMain
            // 
            this.tlpMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.pnlMain, 0, 1);
            this.tlpMain.Location = new System.Drawing.Point(0, 71);
            this.tlpMain.Name = ResourceStrings.ResolveString(-69137766);
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.Size = new System.Drawing.Size(1026, 545);
            this.tlpMain.TabIndex = 2;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlMain.Controls.Add(this.tlpContent);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(3, 3);
            this.pnlMain.Name = ResourceStrings.ResolveString(-69138050);
            this.pnlMain.Size = new System.Drawing.Size(1020, 534);
            this.pnlMain.TabIndex = 0;
            // 
            // tlpContent
            // 
            this.tlpContent.ColumnCount = 2;
            this.tlpContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tlpContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65F));
            this.tlpContent.Controls.Add(this.tlpLeft, 0, 0);
            this.tlpContent.Controls.Add(this.tlpRight, 1, 0);
            this.tlpContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpContent.Location = new System.Drawing.Point(0, 0);
            this.tlpContent.Name = ResourceStrings.ResolveString(-69138103);
            this.tlpContent.RowCount = 1;
            this.tlpContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpContent.Size = new System.Drawing.Size(1020, 534);
            this.tlpContent.TabIndex = 2;
            this.tlpContent.Paint += new System.Windows.Forms.PaintEventHandler(this.tlpContent_Paint);
            // 
            // tlpLeft
            // 
            this.tlpLeft.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            this.tlpLeft.ColumnCount = 1;
            this.tlpLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLeft.Controls.Add(this.dgvFiles, 0, 5);
            this.tlpLeft.Controls.Add(this.pnlInput, 0, 0);
            this.tlpLeft.Controls.Add(this.pnlOutput, 0, 1);
            this.tlpLeft.Controls.Add(this.tlpSelectAll, 0, 4);
            this.tlpLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLeft.Location = new System.Drawing.Point(3, 3);
            this.tlpLeft.Name = ResourceStrings.ResolveString(-69138143);
            this.tlpLeft.RowCount = 7;
            this.tlpLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tlpLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tlpLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 2.311237F));
            this.tlpLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.tlpLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tlpLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 93.59854F));
            this.tlpLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 4.090229F));
            this.tlpLeft.Size = new System.Drawing.Size(351, 528);
            this.tlpLeft.TabIndex = 1;
            // 
            // tlpSelectAll
            // 
            this.tlpSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpSelectAll.ColumnCount = 2;
            this.tlpSelectAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSelectAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 135F));
            this.tlpSelectAll.Controls.Add(this.btnRefresh, 1, 0);
            this.tlpSelectAll.Controls.Add(this.chkSelectAll, 0, 0);
            this.tlpSelectAll.Location = new System.Drawing.Point(3, 125);
            this.tlpSelectAll.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tlpSelectAll.Name = ResourceStrings.ResolveString(-69120441);
            this.tlpSelectAll.RowCount = 1;
            this.tlpSelectAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSelectAll.Size = new System.Drawing.Size(345, 45);
            this.tlpSelectAll.TabIndex = 6;
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.chkSelectAll.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkSelectAll.BackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            this.chkSelectAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkSelectAll.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(243, 242, 241);
            this.chkSelectAll.FlatAppearance.BorderSize = 0;
            this.chkSelectAll.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            this.chkSelectAll.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            this.chkSelectAll.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(243, 242, 241);
            this.chkSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkSelectAll.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
            this.chkSelectAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkSelectAll.ImageIndex = 0;
            this.chkSelectAll.ImageList = this.iconImages;
            this.chkSelectAll.Location = new System.Drawing.Point(18, 3);
            this.chkSelectAll.Margin = new System.Windows.Forms.Padding(18, 3, 3, 3);
            this.chkSelectAll.Name = ResourceStrings.ResolveString(-69138173);
            this.chkSelectAll.Size = new System.Drawing.Size(189, 39);
            this.chkSelectAll.TabIndex = 1;
            this.chkSelectAll.Text = ResourceStrings.ResolveString(-69138147);
            this.chkSelectAll.UseVisualStyleBackColor = false;
            this.chkSelectAll.CheckedChanged += new System.EventHandler(this.chkSelectAll_CheckedChanged);
            // 
            // tlpRight
            // 
            this.tlpRight.ColumnCount = 1;
            this.tlpRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpRight.Controls.Add(this.tlpTrees, 0, 1);
            this.tlpRight.Controls.Add(this.tlpPreview, 0, 0);
            this.tlpRight.Controls.Add(this.tlpButtons, 0, 2);
            this.tlpRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpRight.Location = new System.Drawing.Point(360, 3);
            this.tlpRight.Name = ResourceStrings.ResolveString(-69138010);
            this.tlpRight.RowCount = 3;
            this.tlpRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 84.47729F));
            this.tlpRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.5227F));
            this.tlpRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpRight.Size = new System.Drawing.Size(657, 528);
            this.tlpRight.TabIndex = 2;
            // 
            // tlpTrees
            // 
            this.tlpTrees.ColumnCount = 2;
            this.tlpTrees.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTrees.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTrees.Controls.Add(this.signatureTree, 1, 0);
            this.tlpTrees.Controls.Add(this.documentTree, 0, 0);
            this.tlpTrees.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTrees.Location = new System.Drawing.Point(3, 415);
            this.tlpTrees.Name = ResourceStrings.ResolveString(-69138041);
            this.tlpTrees.RowCount = 1;
            this.tlpTrees.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTrees.Size = new System.Drawing.Size(651, 69);
            this.tlpTrees.TabIndex = 3;
            // 
            // signatureTree
            // 
            this.signatureTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signatureTree.Enabled = false;
            this.signatureTree.Location = new System.Drawing.Point(329, 4);
            this.signatureTree.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.signatureTree.Name = ResourceStrings.ResolveString(-69138336);
            this.signatureTree.Size = new System.Drawing.Size(318, 61);
            this.signatureTree.TabIndex = 10;
            // 
            // documentTree
            // 
            this.documentTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentTree.Enabled = false;
            this.documentTree.Location = new System.Drawing.Point(4, 4);
            this.documentTree.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.documentTree.Name = ResourceStrings.ResolveString(-69138308);
            this.documentTree.Size = new System.Drawing.Size(317, 61);
            this.documentTree.TabIndex = 9;
            // 
            // tlpPreview
            // 
            this.tlpPreview.BackColor = System.Drawing.Color.White;
            this.tlpPreview.ColumnCount = 1;
            this.tlpPreview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPreview.Controls.Add(this.fileBrowser, 0, 1);
            this.tlpPreview.Controls.Add(this.lblPreview, 0, 0);
            this.tlpPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPreview.Location = new System.Drawing.Point(3, 3);
            this.tlpPreview.Name = ResourceStrings.ResolveString(-69138353);
            this.tlpPreview.RowCount = 2;
            this.tlpPreview.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10.9434F));
            this.tlpPreview.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 89.0566F));
            this.tlpPreview.Size = new System.Drawing.Size(651, 406);
            this.tlpPreview.TabIndex = 8;
            // 
            // fileBrowser
            // 
            this.fileBrowser.AutoScroll = true;
            this.fileBrowser.AutoSize = true;
            this.fileBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileBrowser.Location = new System.Drawing.Point(4, 48);
            this.fileBrowser.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.fileBrowser.Name = ResourceStrings.ResolveString(-69138380);
            this.fileBrowser.Size = new System.Drawing.Size(643, 354);
            this.fileBrowser.TabIndex = 0;
            // 
            // lblPreview
            // 
            this.lblPreview.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPreview.AutoSize = true;
            this.lblPreview.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblPreview.Location = new System.Drawing.Point(40, 0);
            this.lblPreview.Margin = new System.Windows.Forms.Padding(40, 0, 3, 0);
            this.lblPreview.Name = ResourceStrings.ResolveString(-69138430);
            this.lblPreview.Size = new System.Drawing.Size(572, 44);
            this.lblPreview.TabIndex = 1;
            this.lblPreview.Text = ResourceStrings.ResolveString(-69138404);
            // 
            // tlpButtons
            // 
            this.tlpButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpButtons.ColumnCount = 4;
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 252F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tlpButtons.Controls.Add(this.btnHelp, 1, 0);
            this.tlpButtons.Controls.Add(this.btnSignatureDetail, 3, 0);
            this.tlpButtons.Controls.Add(this.btnSavePosition, 2, 0);
            this.tlpButtons.Location = new System.Drawing.Point(0, 487);
            this.tlpButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tlpButtons.Name = ResourceStrings.ResolveString(-69120527);
            this.tlpButtons.RowCount = 1;
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpButtons.Size = new System.Drawing.Size(657, 41);
            this.tlpButtons.TabIndex = 9;
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHelp.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnHelp.Image = LocalizedResources.GetBitmap12();
            this.btnHelp.Location = new System.Drawing.Point(223, 1);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(0);
            this.btnHelp.Name = ResourceStrings.ResolveString(-69108987);
            this.btnHelp.Size = new System.Drawing.Size(40, 40);
            this.btnHelp.TabIndex = 34;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnSavePosition
            // 
            this.btnSavePosition.AccessibleDescription = ResourceStrings.ResolveString(-69136515);
            this.btnSavePosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSavePosition.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSavePosition.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSavePosition.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnSavePosition.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnSavePosition.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSavePosition.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnSavePosition.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.ResolveString(-69136608))));
            this.btnSavePosition.Location = new System.Drawing.Point(265, 1);
            this.btnSavePosition.Margin = new System.Windows.Forms.Padding(0);
            this.btnSavePosition.Name = ResourceStrings.ResolveString(-69136631);
            this.btnSavePosition.Size = new System.Drawing.Size(252, 40);
            this.btnSavePosition.TabIndex = 12;
            this.btnSavePosition.UseVisualStyleBackColor = true;
            this.btnSavePosition.Click += new System.EventHandler(this.btnSavePosition_Click);
            // 
            // lblStandardLicense
            // 
            this.lblStandardLicense.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblStandardLicense.AutoSize = true;
            this.lblStandardLicense.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblStandardLicense.Location = new System.Drawing.Point(34, 20);
            this.lblStandardLicense.Margin = new System.Windows.Forms.Padding(50, 0, 3, 0);
            this.lblStandardLicense.Name = ResourceStrings.ResolveString(-69136396);
            this.lblStandardLicense.Size = new System.Drawing.Size(488, 46);
            this.lblStandardLicense.TabIndex = 24;
            this.lblStandardLicense.Text = ResourceStrings.ResolveString(-69136443);
            // 
            // lblLimitedLicense
            // 
            this.lblLimitedLicense.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblLimitedLicense.AutoSize = true;
            this.lblLimitedLicense.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLimitedLicense.Location = new System.Drawing.Point(34, 20);
            this.lblLimitedLicense.Margin = new System.Windows.Forms.Padding(50, 0, 3, 0);
            this.lblLimitedLicense.Name = ResourceStrings.ResolveString(-69136421);
            this.lblLimitedLicense.Size = new System.Drawing.Size(676, 46);
            this.lblLimitedLicense.TabIndex = 25;
            this.lblLimitedLicense.Text = ResourceStrings.ResolveString(-69136459);
            this.lblLimitedLicense.Visible = false;
            // 
            // pnlLicense
            // 
            this.pnlLicense.Controls.Add(this.lblTrialLicense);
            this.pnlLicense.Controls.Add(this.lblStandardLicense);
            this.pnlLicense.Controls.Add(this.lblLimitedLicense);
            this.pnlLicense.Location = new System.Drawing.Point(0, 0);
            this.pnlLicense.Name = ResourceStrings.ResolveString(-69120052);
            this.pnlLicense.Size = new System.Drawing.Size(608, 72);
            this.pnlLicense.TabIndex = 26;
            // 
            // lblTrialLicense
            // 
            this.lblTrialLicense.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTrialLicense.AutoSize = true;
            this.lblTrialLicense.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblTrialLicense.Location = new System.Drawing.Point(34, 20);
            this.lblTrialLicense.Margin = new System.Windows.Forms.Padding(50, 0, 3, 0);
            this.lblTrialLicense.Name = ResourceStrings.ResolveString(-69136483);
            this.lblTrialLicense.Size = new System.Drawing.Size(680, 46);
            this.lblTrialLicense.TabIndex = 26;
            this.lblTrialLicense.Text = ResourceStrings.ResolveString(-69136786);
            this.lblTrialLicense.Visible = false;
            // 
            // rbXades
            // 
            this.rbXades.AccessibleDescription = ResourceStrings.ResolveString(-69136811);
            this.rbXades.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.rbXades.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbXades.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbXades.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rbXades.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbXades.ImageIndex = 0;
            this.rbXades.ImageList = this.radioImages;
            this.rbXades.Location = new System.Drawing.Point(439, 632);
            this.rbXades.Name = ResourceStrings.ResolveString(-69136855);
            this.rbXades.Size = new System.Drawing.Size(249, 30);
            this.rbXades.TabIndex = 27;
            this.rbXades.Text = ResourceStrings.ResolveString(-69136833);
            this.rbXades.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbXades.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.rbXades.UseVisualStyleBackColor = true;
            this.rbXades.CheckedChanged += new System.EventHandler(this.rbXades_CheckedChanged);
            // 
            // radioImages
            // 
            this.radioImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(ResourceStrings.ResolveString(-69121287))));
            this.radioImages.TransparentColor = System.Drawing.Color.Transparent;
            this.radioImages.Images.SetKeyName(0, ResourceStrings.ResolveString(-69117394));
            this.radioImages.Images.SetKeyName(1, ResourceStrings.ResolveString(-69117439));
            // 
            // rbPades
            // 
            this.rbPades.AccessibleDescription = ResourceStrings.ResolveString(-69136668);
            this.rbPades.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.rbPades.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbPades.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbPades.Font = new System.Drawing.Font(ResourceStrings.ResolveString(-69121977), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rbPades.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbPades.ImageIndex = 0;
            this.rbPades.ImageList = this.radioImages;
            this.rbPades.Location = new System.Drawing.Point(439, 607);
            this.rbPades.Name = ResourceStrings.ResolveString(-69136648);
            this.rbPades.Size = new System.Drawing.Size(249, 30);
            this.rbPades.TabIndex = 28;
            this.rbPades.Text = ResourceStrings.ResolveString(-69136690);
            this.rbPades.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbPades.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.rbPades.UseVisualStyleBackColor = true;
            this.rbPades.CheckedChanged += new System.EventHandler(this.rbPades_CheckedChanged);
            // 
            // btnSign
            // 
            this.btnSign.AccessibleDescription = ResourceStrings.ResolveString(-69136725);
            this.btnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSign.Appearance.BackColor = System.Drawing.Color.FromArgb(67, 121, 123);
            this.btnSign.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSign.Appearance.Options.UseBackColor = true;
            this.btnSign.Appearance.Options.UseForeColor = true;
            this.btnSign.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSign.DropDownControl = this.popupTimestamp;
            this.btnSign.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.ResolveString(-69136765))));
            this.btnSign.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopRight;
            this.btnSign.Location = new System.Drawing.Point(750, 619);
            this.btnSign.Margin = new System.Windows.Forms.Padding(10);
            this.btnSign.Name = ResourceStrings.ResolveString(-69137037);
            this.btnSign.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.btnSign.Size = new System.Drawing.Size(265, 35);
            this.btnSign.TabIndex = 29;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // popupTimestamp
            // 
            this.popupTimestamp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.itemWithTimestamp),
            new DevExpress.XtraBars.LinkPersistInfo(this.itemWithoutTimestamp)});
            this.popupTimestamp.Manager = this.barManager;
            this.popupTimestamp.Name = ResourceStrings.ResolveString(-69137072);
            // 
            // itemWithTimestamp
            // 
            this.itemWithTimestamp.Id = 0;
            this.itemWithTimestamp.ImageOptions.Image = LocalizedResources.GetBitmap24();
            this.itemWithTimestamp.Name = ResourceStrings.ResolveString(-69137112);
            this.itemWithTimestamp.Tag = true;
            this.itemWithTimestamp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.itemWithTimestamp_ItemClick);
            // 
            // itemWithoutTimestamp
            // 
            this.itemWithoutTimestamp.Id = 1;
            this.itemWithoutTimestamp.ImageOptions.Image = LocalizedResources.GetBitmap23();
            this.itemWithoutTimestamp.Name = ResourceStrings.ResolveString(-69137131);
            this.itemWithoutTimestamp.Tag = false;
            this.itemWithoutTimestamp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.itemWithoutTimestamp_ItemClick);
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.itemWithTimestamp,
            this.itemWithoutTimestamp,
            this.barButtonOption1,
            this.barButtonOption2});
            this.barManager.MaxItemId = 4;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(1028, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 661);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(1028, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 661);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1028, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 661);
            // 
            // barButtonOption1
            // 
            this.barButtonOption1.Caption = ResourceStrings.ResolveString(-69136909);
            this.barButtonOption1.Id = 2;
            this.barButtonOption1.Name = ResourceStrings.ResolveString(-69136952);
            // 
            // barButtonOption2
            // 
            this.barButtonOption2.Caption = ResourceStrings.ResolveString(-69136987);
            this.barButtonOption2.Id = 3;
            this.barButtonOption2.Name = ResourceStrings.ResolveString(-69136974);
            // 
            // timerFormsUpdate
            // 
            this.timerFormsUpdate.Interval = 60000;
            this.timerFormsUpdate.Tick += new System.EventHandler(this.timerFormsUpdate_Tick);
            // 
            // frmSignFiles
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1028, 661);
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.rbPades);
            this.Controls.Add(this.rbXades);
            this.Controls.Add(this.pnlLicense);
            this.Controls.Add(this.chkIncludeBarcode);
            this.Controls.Add(this.tlpMain);
            this.Controls.Add(this.accordionMenu);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = ResourceStrings.ResolveString(-69137009);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = ResourceStrings.ResolveString(-69137009);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSignFiles_FormClosed);
            this.Load += new System.EventHandler(this.frmSignFiles_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmSignFiles_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmSignFiles_DragEnter);
            this.pnlInput.ResumeLayout(false);
            this.pnlInput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFiles)).EndInit();
            this.pnlOutput.ResumeLayout(false);
            this.pnlOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.accordionMenu)).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.tlpContent.ResumeLayout(false);
            this.tlpLeft.ResumeLayout(false);
            this.tlpSelectAll.ResumeLayout(false);
            this.tlpRight.ResumeLayout(false);
            this.tlpTrees.ResumeLayout(false);
            this.tlpPreview.ResumeLayout(false);
            this.tlpPreview.PerformLayout();
            this.tlpButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.pnlLicense.ResumeLayout(false);
            this.pnlLicense.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupTimestamp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Result of GetPositionState. None needs no save, DefinedButChanged means a matching set's
        /// rectangle was moved, and NotDefinedPosition means no set fits the page size.
        /// </summary>
        private enum EFormSettings
        {
            None = 0,
            DefinedButChanged = 1,
            NotDefinedPosition = 2
        }
    }
}

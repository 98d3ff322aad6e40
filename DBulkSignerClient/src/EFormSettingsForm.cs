/*
 * Lets the user import form packages in one of four ways, chosen by radio buttons: from values
 * typed into the fields, from a local ZIP, by downloading numbered ZIP packages one after another,
 * or by fetching a compressed list from the EKR portal service. The radio handlers decide which of
 * the overlapping panels is visible, and the create button runs the path that matches the checked
 * radio. The first two paths build an IMetaDataProcess and run it at once through ProcessResult.
 * The other two run on BackgroundWorkers, which disable the create button and restore it in their
 * RunWorkerCompleted handlers. The numbered download and ProcessResult share the _MetaDataProcess
 * and _CountDownload fields.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.eForm;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.Sysfra.FrontEnd.DesignUtils;
using Lorbenia.Sysfra.FrontEnd.Notification;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using static Lorbenia.Sysfra.FrontEnd.Notification.Tools;
using BllTools = Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Tools;
using DesignTools = Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools;
using NotificationTools = Lorbenia.Sysfra.FrontEnd.Notification.Tools;

public sealed partial class EFormSettingsForm : Form
{
    private eFormMetada _eFormMetada;
    /// <summary>
    /// Passed by ref into every Proccess call, so its value carries over from one import to the
    /// next for the life of the form; ProcessedCount reads and writes the same field.
    /// </summary>
    private int _CountDownload = 0;

    /// <summary>
    /// Holds the importer for the current run. Each path replaces it just before calling
    /// ProcessResult, which reads it.
    /// </summary>
    private IMetaDataProcess _MetaDataProcess;

    public EFormSettingsForm()
    {
        InitializeComponent();

        // The designer places panelEGov below the table. Moving it onto the table's position makes
        // the two panels overlap, so the radio handler can switch between them by toggling
        // Visible.
        panelEGov.Location = tableLayoutPanelMain.Location;
        panelEGov.SendToBack();

        this._eFormMetada = new eFormMetada();
        //nastavenie formulara
        DesignTools.SetForm(this);
        // Must run before SetModelValue, whose enum casts depend on the combo boxes having been
        // bound here.
        SetUp();
    }

    public int ProcessedCount
    {
        get { return _CountDownload; }
        set { _CountDownload = value; }
    }

    private eFormMetada eFormMetada
    {
        get { return _eFormMetada; }
        set { _eFormMetada = value; }
    }

    /// <summary>
    /// Copies the inputs into the model read by eFormMetaDataFromModel. The version is built from
    /// two boxes: "2" and "5" give "2.5", and an empty minor box gives "2.".
    /// </summary>
    private void SetModelValue()
    {
        eFormMetada.PopisFormulara = textBoxDescription.Text;
        // SelectedValue is one of the boxed enum values bound in SetUp, so the cast succeeds only
        // while a DataSource is set.
        eFormMetada.Jazyk = (Language)comboBoxLanguageID.SelectedValue;
        eFormMetada.XSLT = textBoxFileXSL.Text;
        eFormMetada.XSD = textBoxFileXSD.Text;
        eFormMetada.UriXSD = textBoxUriXSD.Text;
        eFormMetada.UriXSL = textBoxUriXSL.Text;
        eFormMetada.Verzia = textBoxMajorVersion.Text + '.' + textBoxMinorVersion.Text;
        eFormMetada.TypTransformacie = (TransformType)comboBoxTransformType.SelectedValue;
        // Date drops the time part, so only the chosen day is stored.
        eFormMetada.PlatnyOd = dateTimePickerGoodFrom.Value.Date;

        eFormMetada.Identifier = textBoxIdentifier.Text;
    }

    private void SetUp()
    {
        //get Combobox values from enums
        comboBoxLanguageID.DataSource = Enum.GetValues(typeof(Language));
        // DropDownList style limits both boxes to these enum members, so no free text reaches the
        // casts in SetModelValue.
        comboBoxTransformType.DataSource = Enum.GetValues(typeof(TransformType));
    }

    private void EFormSettingsForm_Load(object sender, EventArgs e)
    {
        AppLifecycle.SetFormTitle(LocalizedResources.GetText08());
        Text = AppLifecycle.GetFormTitle();
    }

    /// <summary>
    /// Closing this form hands shutdown to AppLifecycle.Close rather than only disposing the
    /// window.
    /// </summary>
    private void EFormSettingsForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        AppLifecycle.Close();
    }

    /// <summary>
    /// Shared by three of the radio buttons. It reads which radio is checked now rather than which
    /// one raised the event, so switching radios fires it twice with the same result. The EKR radio
    /// has no handler of its own: checking it unchecks another radio, whose handler runs, finds
    /// none of the first three checked, and falls to the last branch.
    /// </summary>
    private void radioButtonLoadEForm_CheckChanged(object sender, EventArgs e)
    {
        if (radioButtonLoadEForm.Checked)
        {
            tableLayoutPanelMain.Visible = true;
            panelEGov.Visible = false;
            panelEGov.SendToBack();
            panelMessageProcess.Visible = false;
            panelMessageProcess.SendToBack();
            panelMessageProcessEKR.Visible = false;
            panelMessageProcessEKR.SendToBack();

        }
        else
        if (radioButtonLocalFile.Checked)
        {
            panelEGov.Visible = true;
            tableLayoutPanelMain.Visible = false;
            tableLayoutPanelMain.SendToBack();
            panelMessageProcess.Visible = false;
            panelMessageProcess.SendToBack();
            panelMessageProcessEKR.Visible = false;
            panelMessageProcessEKR.SendToBack();
        }
        else
        if (radioButtonAutomaticDownload.Checked)
        {
            panelMessageProcess.Visible = true;
            tableLayoutPanelMain.Visible = false;
            tableLayoutPanelMain.SendToBack();
            panelEGov.Visible = false;
            panelEGov.SendToBack();
            panelMessageProcessEKR.Visible = false;
            panelMessageProcessEKR.SendToBack();
        }
        else
        {
            panelMessageProcessEKR.Visible = true;
            panelMessageProcess.Visible = false;
            panelMessageProcess.SendToBack();
            tableLayoutPanelMain.Visible = false;
            tableLayoutPanelMain.SendToBack();
            panelEGov.Visible = false;
            panelEGov.SendToBack();
        }
    }

    private void radioButtonLocalFile_CheckChanged(object sender, EventArgs e)
    {
        radioButtonLoadEForm_CheckChanged(sender, e);
    }

    private void radioButtonAutomaticDownload_CheckedChanged(object sender, EventArgs e)
    {
        radioButtonLoadEForm_CheckChanged(sender, e);
    }

    private void buttonClose_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Each branch matches the radio panel shown by radioButtonLoadEForm_CheckChanged. The first
    /// two import on the UI thread and block until their message closes.
    /// </summary>
    private void buttonCreate_Click(object sender, EventArgs e)
    {
        if (radioButtonLoadEForm.Checked)
        {
            SetModelValue();
            // The target folder comes from the configuration's forms directory. The same folder is
            // used by the ZIP import and the numbered download.
            _MetaDataProcess = new eFormMetaDataFromModel(eFormMetada, ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularov);
            var message = ProcessResult();
            DesignTools.SetButtons(message);
            message.ShowDialog(this);
            return;
        }
        else
        if (radioButtonLocalFile.Checked)
        {
            _MetaDataProcess = new eFormMetaDataFromZip(textBoxLocalFile.Text, ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularov);
            var message = ProcessResult();
            DesignTools.SetButtons(message);
            message.ShowDialog(this);
            return;
        }
        else
        if (radioButtonAutomaticDownload.Checked)
        {
            // Disabling the button stops a second RunWorkerAsync while the worker is still busy,
            // which BackgroundWorker would reject with an exception. The completed handler enables
            // it again.
            buttonCreate.Enabled = false;
            this.labelProccess.Visible = true;
            backgroundWorkerDownload.RunWorkerAsync();
            return;
        }
        else
        {
            buttonCreate.Enabled = false;
            this.labelProccessEKR.Visible = true;
            backgroundWorkerDownloadEKR.RunWorkerAsync();
            return;
        }
    }

    /// <summary>
    /// Returns the dialog without showing it, so each caller decides when to show it. On failure
    /// the error list returned by Proccess is joined into the detail text.
    /// </summary>
    private MessageForm ProcessResult()
    {
        List<string> errors;
        if (_MetaDataProcess.Proccess(UpdateCountDownloadForm, out errors, ref _CountDownload))
        {
            return NotificationTools.GetMessageForm(this, "Karta formulara bola úspešne importovaná.", null, MessageType.Information, null);
        }
        else
        {
            return NotificationTools.GetMessageForm(this, "Nepodarilo sa importovať kartu formulára.", ControlEnumerator.JoinMessages(errors), MessageType.Error, null);
        }
    }

    /// <summary>
    /// A cancelled dialog or a blank name leaves the text box unchanged.
    /// </summary>
    private void buttonSelectFile_Click(object sender, EventArgs e)
    {
        using (var openFileDialog = new OpenFileDialog())
        {
            openFileDialog.Filter = "XSLT súbory|*.xsl;*.xslt;";
            if (openFileDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(openFileDialog.FileName))
            {
                textBoxFileXSL.Text = openFileDialog.FileName;
            }
        }
    }

    private void buttonSelectFileXSD_Click(object sender, EventArgs e)
    {
        using (var openFileDialog = new OpenFileDialog())
        {
            openFileDialog.Filter = "XSD súbory pre validáciu XML|*.xsd;";
            if (openFileDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(openFileDialog.FileName))
            {
                textBoxFileXSD.Text = openFileDialog.FileName;
            }
        }
    }

    private void buttonLocalFile_Click(object sender, EventArgs e)
    {
        using (var openFileDialog = new OpenFileDialog())
        {
            // The pattern only lists ZIP files whose names contain "formular".
            openFileDialog.Filter = "ZIP súbory formulárov.zip|*formular*.zip;";
            if (openFileDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(openFileDialog.FileName))
            {
                textBoxLocalFile.Text = openFileDialog.FileName;
            }
        }
    }

    /// <summary>
    /// Callback handed to Proccess. It opens a modal ChoiceDialog for the given path and then
    /// returns ProcessedCount, the same field that Proccess receives by ref.
    /// </summary>
    private int UpdateCountDownloadForm(string path)
    {
        ChoiceDialog _Progress = new ChoiceDialog(this, path);
        _Progress.ShowDialog(this);
        return this.ProcessedCount;
    }

    /// <summary>
    /// Requests Formular1.zip, Formular2.zip and so on until a response whose error text contains
    /// "404", and imports each downloaded file. The counter i advances before every attempt, so a
    /// failed number is skipped and not retried.
    /// </summary>
    private void backgroundWorkerDownload_DoWork(object sender, DoWorkEventArgs e)
    {
        List<MessageForm> messages = new List<MessageForm>();

        string ImportStorage = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularov;

        //downloadovacia cast
        bool stopProccess = false;
        int i = 0;

        //Opakovacia Do while predpona, s postupným zvyšovaním iba po chybe
        int k = 0;

        do
        {
            try
            {
                // The pre-increment makes the first request Formular1.zip.
                string nameFormularFile = string.Format("Formular{0}.zip", ++i);
                string locationSaveFile = Path.Combine(ImportStorage, nameFormularFile);
                using (WebClient _WebClient = new WebClient()) //Klient pre ziskavanie udajov
                {
                    string uri = string.Format("https://schemas.gov.sk/form/{0}", nameFormularFile);
                    //Pokus o downloadovanie adresy
                    if (!string.IsNullOrWhiteSpace(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Proxy.AdresaProxy))
                    {
                        // SetProxy takes the proxy fields under the StartPage model's type.
                        ProxyModel proxy = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Proxy;
                        _WebClient.Proxy = BllTools.SetProxy(new StartPageModel { AdresaProxy = proxy.AdresaProxy, MenoPouzivatela = proxy.MenoPouzivatela, HesloPouzivatela = proxy.HesloPouzivatela, Domena = proxy.Domena });
                    }
                    // This setting is process-wide and is applied before each download.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    //Download end
                    _WebClient.DownloadFile(uri, locationSaveFile);
                }

                _MetaDataProcess = new eFormMetaDataFromZip(locationSaveFile, ImportStorage);
                // Invoke runs ProcessResult on the UI thread and blocks this worker until it
                // returns. This is required because the callback opens a modal dialog and the
                // message form is created with this form as its owner.
                messages.Add((MessageForm)Invoke(new Func<MessageForm>(ProcessResult)));
            }
            catch (Exception ex)
            {
                // Any exception in the iteration ends up here, whether it comes from the download
                // or from the import. Only a message containing "404" ends the loop normally.
                if (ex.Message.Contains("404"))
                {
                    stopProccess = true; //stopne proccess ak sa narazi na 404-ku

                    DBulkSignerLogger.logger.Info($"Vypočítaný počet formulárov je {i}", ex);
                }
                else
                {
                    k++; 
                    DBulkSignerLogger.logger.Error($"Downloadovanie :{i} formulára zlyhalo.", ex);

                }
                // For example, the 51st failure that is not a 404 brings k to 51 and leaves the
                // loop, even though no 404 has been seen.
                if (k > 50) //downloader error. 503 a opakovanie
                {
                    break;
                }
            }
        } while (!stopProccess);

        // Every package that got as far as import adds one message, whether it succeeded or not.
        // Downloads that failed are passed as a separate count.
        e.Result = Tuple.Create(messages, k);
    }

    /// <summary>
    /// Shows every import message in the order the packages were processed, then a summary. For
    /// example, 3 messages and 2 failed downloads give "…: 3, …: 2." as an Error; with 0 failures
    /// the summary is an Information message.
    /// </summary>
    private void backgroundWorkerDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        var result = (Tuple<List<MessageForm>, int>)e.Result;
        foreach (var importMessage in result.Item1)
        {
            DesignTools.SetButtons(importMessage);
            importMessage.ShowDialog(this);
        }
        var message = NotificationTools.GetMessageForm(this, string.Format("Spracované downloadovacie sady: {0}, neúspešné downloady: {1}.", result.Item1.Count, result.Item2), null, result.Item2 > 0 ? MessageType.Error : MessageType.Information, null);
        DesignTools.SetButtons(message);
        message.ShowDialog(this);
        buttonCreate.Enabled = true;
        labelProccess.Visible = false;
    }

    private void textBoxMinorVersion_TextChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Decompresses a GZip byte array in memory and writes the result to directory/fileName,
    /// replacing any existing file. CreateDirectory does nothing if the folder already exists.
    /// </summary>
    private static void DecompressGZip(byte[] zipBytes, string directory, string fileName)
    {
        Directory.CreateDirectory(directory);
        using (var compressedStream = new MemoryStream(zipBytes)) //Nahranie do pamäte Base64 z Web
        {
            using (var unzip = new GZipStream(compressedStream, CompressionMode.Decompress))
            {
                using (var temporaryStream = new MemoryStream())
                {
                    unzip.CopyTo(temporaryStream);
                    temporaryStream.Seek(0, System.IO.SeekOrigin.Begin);
                    File.WriteAllBytes(Path.Combine(directory, fileName), temporaryStream.ToArray());
                }
            }
        }
    }

    /// <summary>
    /// Sends a SHA-256 hash of the current local list to DialsGet, so the service can report that
    /// nothing changed. If the file does not exist yet, the hash stays at its initial value.
    /// </summary>
    private void backgroundWorkerDownloadEKR_DoWork(object sender, DoWorkEventArgs e)
    {
        string resultBase64;
        var portalService = new PortalService();
        string fileName = "zoznamCISForm.xml";
        string HashJSON =   "" ;

        if (File.Exists( Path.Combine(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularovEKR, fileName)))
        {
            
            string  filevalues = File.ReadAllText(Path.Combine(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularovEKR,fileName));

            SHA256Managed crypt = new SHA256Managed();
            // The hash is computed over the UTF-8 bytes of the file text and Base64-encoded to
            // form the request value.
            HashJSON = Convert.ToBase64String(crypt.ComputeHash(Encoding.UTF8.GetBytes(filevalues)));

        }

        try
        {
            resultBase64 = portalService.DialsGet(HashJSON);
            if (resultBase64 == string.Empty)
            {
                throw new Exception("WS EKR CIS: Prázdny výstup z metódy DialsGet.");
            }
            // In this case only the update timestamp is refreshed and the local file is left as it
            // is. The completed handler then reports success, because nothing was thrown.
            if (resultBase64 == "NOT_CHANGED")
            {
                ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.EkrCisDatumPoslednejAktualizacie = DateTime.Now;
                return;
            }

            // The timestamp is set after decompressing, so it is recorded only when decoding and
            // writing succeed.
            DecompressGZip(Convert.FromBase64String(resultBase64), ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularovEKR, fileName);
            ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.EkrCisDatumPoslednejAktualizacie = DateTime.Now;
            Console.WriteLine("EKR CIS: IMPORTOVANÉ");
        }
        catch (Exception msg)
        {
            // Failures are written to the console and passed on to RunWorkerCompleted as the
            // error.
            Console.WriteLine("WS EKR CIS: IMPORTOVANIE ZLYHALO: " + msg.Message);
            // Rethrowing puts the exception into RunWorkerCompleted's e.Error, which picks the
            // failure message.
            throw;
        }
    }

    /// <summary>
    /// Which message is shown depends only on whether DoWork threw. The button and the progress
    /// label are restored in both cases.
    /// </summary>
    private void backgroundWorkerDownloadEKR_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        var message = e.Error != null
            ? NotificationTools.GetMessageForm(this, "Import zo služby EKR zlyhal: " + e.Error.Message, null, MessageType.Error, null)
            : NotificationTools.GetMessageForm(this, $"Downloadovacie sady zo služby EKR boli úspešne importované.", null, MessageType.Information, null);
        DesignTools.SetButtons(message);
        message.ShowDialog(this);
        buttonCreate.Enabled = true;
        labelProccessEKR.Visible = false;
    }
}

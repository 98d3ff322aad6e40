/*
 * Edits a Config in a dialog. On load the form copies the config's values into its controls, fills
 * the update-URL list box with the config's VisualUpdate items, and fills the language combo box
 * from the SupportedLanguages enum. The add and remove buttons change only the list box; nothing
 * reaches the config until save. Save checks the proxy address, writes the control values back
 * into the same config, calls SaveConfig and then raises OnSaveConfFile. isRestartNeeded is set
 * only by choosing a start folder, and it adds a restart warning after a successful save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewer.Utils;
using System.Globalization;

namespace Lorbenia.Beldebex.DViewer.Forms
{
    /// <summary>
    /// Formulár pre konfiguráciu aplikácie
    /// </summary>
    public partial class frmAppConfig : Form
    {
        /// <summary>
        /// Configuracny subor
        /// </summary>
        private Config config;

        /// <summary>
        /// Ci je nutny restart aplikacie na onvelenie zmien
        /// </summary>
        private Boolean isRestartNeeded = false;

        /// <summary>
        /// Delegat na ulozenie konfiguracie aplikacie
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void OnSaveConfigFile(object sender, EventArgs e);
        /// <summary>
        /// Udalost na ulozenie konfiguracie applikacie
        /// </summary>
        public event OnSaveConfigFile OnSaveConfFile;

        private LanguageReader.SupportedLanguages selectedLanguage;
        /// <summary>
        /// Filled in frmAppConfig_Load by parsing config.CurrentLanguage; the combo box entry whose
        /// key equals it is preselected.
        /// </summary>
        private LanguageReader.SupportedLanguages currentLanguage;

        /// <summary>
        /// Vytvorenie inštancie
        /// </summary>
        /// <param name="config">Konfiguracny subor</param>
        public frmAppConfig(Config config)
        {
            // The config is kept for frmAppConfig_Load to read and btnSave_Click to write. It is
            // not checked here, so a null config only shows up later as an exception that the load
            // handler's catch reports.
            InitializeComponent();
            this.config = config;
        }

        /// <summary>
        /// Načítanie formuláru
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmAppConfig_Load(object sender, EventArgs e)
        {
            // Any exception stops the loading steps that follow it. Controls that were already
            // filled keep their values, and the error is shown instead.
            try
            {
                // Runs first so that labels are localized even when a later config read throws.
                setText();
                //nacitanie start dir
                txtStartDir.Text = config.StartDirectory;
                //nacitanie zaskrtnutia 
                chckShowCert.Checked = config.ShowSignatureCertificate;
                //nacitanie zaskrtnutia 
                chckShowExpandedTree.Checked = config.ShowExpandedTree;
                //nacitanie proxy nastaveni
                txtUrlProxy.Text = config.UrlProxy;
                // The designer limits this control to 0..65535, so a stored port outside that
                // range makes the Value setter throw ArgumentOutOfRangeException. That ends
                // loading before the login, password, domain, SSL and language fields are filled.
                nudProxyPort.Value = config.ProxyPort;
                txtProxyLogin.Text = config.ProxyLogin;
                txtProxyPassword.Text = config.ProxyPassword;
                txtUserAccountDomain.Text = config.UserAccountDomain;
                chckAcceptInvalidSSLConnection.Checked = config.AcceptInvalidSSlConnection;
                txtUrl.Text = "";
                lbUrls.Items.Clear();
                // The VisualUpdate objects themselves become list items. btnSave_Click and
                // btnAddUrl_Click cast items back to VisualUpdate, so every item must be one.
                foreach (VisualUpdate url in config.VisualizationUpdates)
                {
                    lbUrls.Items.Add(url);
                }
                // The parsed value goes into currentLanguage, which the loop below compares with
                // each enum value.
                LanguageReader.ParseLanguage(config.CurrentLanguage, out currentLanguage);
                // pridáme aktuálne podporované jazyky do combo boxu, aktuálny vyberieme
                foreach (LanguageReader.SupportedLanguages language in (LanguageReader.SupportedLanguages[])Enum.GetValues(typeof(LanguageReader.SupportedLanguages)))
                {
                    // The display text is the native name of the culture named by the lowercased
                    // enum name. A member named SK, for example, would look up culture "sk". A
                    // name that is not a known culture makes the CultureInfo constructor throw,
                    // leaving the combo box partly filled.
                    KeyValuePair<LanguageReader.SupportedLanguages, String> languagePair = new KeyValuePair<LanguageReader.SupportedLanguages, string>(language, new CultureInfo(language.ToString().ToLower()).NativeName);
                    cbLanguage.Items.Add(languagePair);
                    if (language.Equals(currentLanguage))
                    {
                        // KeyValuePair compares by its key and value, so this selects the item
                        // that was just added.
                        cbLanguage.SelectedItem = languagePair;
                    }
                }
                // Items show the native name ("Value") and carry the enum ("Key"). btnSave_Click
                // reads the key by casting SelectedItem.
                cbLanguage.DisplayMember = "Value";
                cbLanguage.ValueMember = "Key";
                cbLanguage.SelectedValue = currentLanguage;
            }
            catch (Exception ex)
            {
                // The detail text is the full exception, including the stack trace, under a
                // generic localized heading.
                MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.unknownErrorText"),
                    ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Vyberie priečinok pre štart dialógu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStartDirSelect_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // Only a confirmed choice changes the folder. Any confirmed choice, even the same
                // folder, marks a restart as needed.
                txtStartDir.Text = folderBrowserDialog.SelectedPath;
                isRestartNeeded = true;
            }
        }

        /// <summary>
        /// Uloží nastavenia
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // An empty proxy address is allowed and saved as empty. Otherwise it must parse as an
            // absolute Uri; text such as "localhost" with no scheme throws UriFormatException.
            if (!String.IsNullOrEmpty(txtUrlProxy.Text))
            {
                try
                {
                    Uri uri = new Uri(txtUrlProxy.Text);
                }
                catch
                {
                    // The localized message is followed by a fixed Slovak line naming the field.
                    // Nothing is saved and the dialog stays open.
                    MessageForm.ShowMessage(this, 
                        LanguageReader.GetString("Forms.frmMain.Code.badUriFormat") + Environment.NewLine + "Adresa pre proxy server.", MessageType.Error);
                    return;
                }
            }
            // Set only once SaveConfig has returned; the finally block uses it to decide whether
            // to confirm and close.
            Boolean saved = false;
            try
            {
                //ulozenie start dir
                config.StartDirectory = txtStartDir.Text;
                //ulozenie zaskrtnutia
                config.ShowExpandedTree = chckShowExpandedTree.Checked;
                //ulozenie zaskrtnutia
                config.ShowSignatureCertificate = chckShowCert.Checked;
                //ulozenie proxy
                config.UrlProxy = txtUrlProxy.Text;
                // The control shows no decimal places and is limited to 0..65535, so the
                // conversion yields a whole port in that range.
                config.ProxyPort = Convert.ToInt32(nudProxyPort.Value);
                config.ProxyLogin =txtProxyLogin.Text ;
                config.ProxyPassword = txtProxyPassword.Text;
                config.UserAccountDomain = txtUserAccountDomain.Text;
                config.AcceptInvalidSSlConnection = chckAcceptInvalidSSLConnection.Checked;
                // If nothing is selected, SelectedItem is null and this cast throws. The catch
                // block then reports it, and the config values assigned above remain changed in
                // memory but are not written to the file.
                config.CurrentLanguage = ((KeyValuePair<LanguageReader.SupportedLanguages, String>)cbLanguage.SelectedItem).Key.ToString();
                // Copies the items into a new list, so the config does not keep the list box's own
                // item collection.
                List<VisualUpdate> updateUrls = new List<VisualUpdate>();
                foreach (VisualUpdate url in lbUrls.Items)
                {
                    updateUrls.Add(url);
                }
                config.VisualizationUpdates = updateUrls;
                //ulozenie zmien v subore
                config.SaveConfig();
                // Marked before the event is raised. An exception from an OnSaveConfFile
                // subscriber is therefore reported by the catch, yet the success message still
                // appears and the form still closes.
                saved = true;
                //udalost na ulozenie konfiguracie aplikacie
                if (OnSaveConfFile != null)
                {
                    // Subscribers are notified only after the file has been written.
                    OnSaveConfFile(this, new EventArgs());
                    
                }
            }
            catch(Exception ex)
            {
                MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.unknownErrorText"),
                    ex.ToString(), MessageType.Error);
            }
            finally
            {
                // The saved message is shown and the dialog closes only when saving succeeded.
                if (saved)
                {
                    // Runs after the catch block too, but only for a completed save. The restart
                    // warning follows the confirmation.
                    MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.configSaveInfoText"), MessageType.Info);
                    if (isRestartNeeded)
                        MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.restartInfoText"), MessageType.Warning);
                    Close();
                }
            }
        }

        /// <summary>
        /// Udalost pridania url na update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddUrl_Click(object sender, EventArgs e)
        {
            // Text that is empty after trimming skips the Uri check. The Add button is disabled
            // for such text anyway, so this path is normally not reached.
            if (!String.IsNullOrEmpty(txtUrl.Text.Trim()))
            {
                try
                {
                    Uri uri = new Uri(txtUrl.Text);
                }
                catch
                {
                    MessageForm.ShowMessage(this, 
                        LanguageReader.GetString("Forms.frmMain.Code.badUriFormat") + Environment.NewLine + "Adresa pre aktualizácie.", MessageType.Error);
                    return;
                }
            }
            Boolean add = true;
            foreach (object o in lbUrls.Items)
            {
                if (((VisualUpdate)o).Url == txtUrl.Text.Trim())
                {
                    add = false;
                    MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.addUrlWarningText"), MessageType.Warning);
                    break;
                }
            }
            if (add)
            {
                // New entries are stored trimmed and with an empty Version. Clearing the text box
                // then disables Add again through txtUrl_TextChanged.
                lbUrls.Items.Add(new VisualUpdate { Url = txtUrl.Text.Trim(), Version = "" });
                txtUrl.Text = "";
            }
        }

        /// <summary>
        /// Udalost odobratia url na update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemoveUrl_Click(object sender, EventArgs e)
        {
            // The Remove button is disabled while no row is selected, so this branch only catches
            // a click that arrives without a selection.
            if (lbUrls.SelectedItems.Count == 0)
            {
                MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.removeUrlWarningText"), MessageType.Warning);
                return;
            }
            // Removes only the item at SelectedIndex, even if several are selected.
            lbUrls.Items.RemoveAt(lbUrls.SelectedIndex);
        }

        /// <summary>
        /// Event pre zmenu indexu vo listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbUrls_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The designer starts the Remove button disabled. It is enabled only while a list row
            // is selected.
            if (lbUrls.SelectedIndex >= 0)
            {
                btnRemoveUrl.Enabled = true;
            }
            else
            {
                btnRemoveUrl.Enabled = false;
            }
        }

        /// <summary>
        /// Event pre zmenu textu v txtUrl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtUrl_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text keeps Add disabled. The URL is trimmed when added, and this
            // test uses the same trimmed text.
            if (txtUrl.Text.Trim().Length > 0)
            {
                btnAddUrl.Enabled = true;
            }
            else
            {
                btnAddUrl.Enabled = false;
            }
        }

        /// <summary>
        /// Event pre zmenu vybraného jazyka
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Nastavenie textu
        /// </summary>
        private void setText()
        {
            // Replaces the designer's fixed Slovak texts with strings looked up by key in
            // LanguageReader.
            gbActConfig.Text = LanguageReader.GetString("Forms.frmAppConfig.gbActConfig.Text");
            chckAcceptInvalidSSLConnection.Text = LanguageReader.GetString("Forms.frmAppConfig.chckAcceptInvalidSSLConnection.Text");

            lblUserAccountDomain.Text = LanguageReader.GetString("Forms.frmAppConfig.lblUserAccountDomain.Text");
            lblProxyPassword.Text = LanguageReader.GetString("Forms.frmAppConfig.lblProxyPassword.Text");
            lblProxyLogin.Text = LanguageReader.GetString("Forms.frmAppConfig.lblProxyLogin.Text");
            lblUrlProxy.Text = LanguageReader.GetString("Forms.frmAppConfig.lblUrlProxy.Text");
            lblProxyPort.Text = LanguageReader.GetString("Forms.frmAppConfig.lblProxyPort.Text");
            btnRemoveUrl.Text = LanguageReader.GetString("Forms.frmAppConfig.btnRemoveUrl.Text");
            btnAddUrl.Text = LanguageReader.GetString("Forms.frmAppConfig.btnAddUrl.Text");
            lblUrlUpdate.Text = LanguageReader.GetString("Forms.frmAppConfig.lblUrlUpdate.Text");
            gbAppConfig.Text = LanguageReader.GetString("Forms.frmAppConfig.gbAppConfig.Text");
            chckShowExpandedTree.Text = LanguageReader.GetString("Forms.frmAppConfig.chckShowExpandedTree.Text");
            chckShowCert.Text = LanguageReader.GetString("Forms.frmAppConfig.chckShowCert.Text");
            lblStartDir.Text = LanguageReader.GetString("Forms.frmAppConfig.lblStartDir.Text");
            btnSave.Text = LanguageReader.GetString("Forms.frmAppConfig.btnSave.Text");
            btnCancel.Text = LanguageReader.GetString("Forms.frmAppConfig.btnCancel.Text");
            // The group box takes its text from the lblLanguage key, not from a key named after
            // gbLanguage.
            gbLanguage.Text = LanguageReader.GetString("Forms.frmAppConfig.lblLanguage.Text");
            this.Text = LanguageReader.GetString("Forms.frmAppConfig.Text");
        }
    }
}

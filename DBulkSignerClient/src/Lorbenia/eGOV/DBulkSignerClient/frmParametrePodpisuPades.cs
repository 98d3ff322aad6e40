/*
 * Shows and edits the PAdES signing settings held by a configuration provider. The constructor
 * builds the controls, swaps in the shared font family and creates the provider. RefreshForm then
 * reads the stored values into the controls. On save, SaveParameters copies the control values
 * into the shared SettingsProvider.Value model through SaveFormInputParameters, then calls
 * WriteProperties and ConfigurationDBulkSignerProvider.Save, and shows an error or success message
 * for each outcome. Every close of the form ends in frmSetUp_FormClosed, which calls
 * AppLifecycle.Close.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Lorbenia.Sysfra.FrontEnd.DesignUtils;
using System.Windows.Forms.Layout;
using Lorbenia.Sysfra.FrontEnd.Notification;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common;
using System.Linq;


namespace Lorbenia.eGOV.DBulkSignerClient
{
    /// <summary>
    /// Formulář pro nastavení parametrů podpisu PAdES.
    /// </summary>
    public sealed partial class frmParametrePodpisuPades : Form
    {
        #region private variables
        /// <summary>
        /// objekt pro převzetí, zpracování a uložení konfigurace aplikace
        /// </summary>
        protected IConfigurationDataProvider<ParameterePodpisuModel> SettingsProvider;
        #endregion private variables
        #region constructors
        /// <summary>
        /// konstruktor třídy nastavuje formulář z konfigurace aplikace
        /// </summary>
        public frmParametrePodpisuPades()
        {
            // InitializeComponent must run first, because the font loop and RefreshForm below work
            // on the controls it creates.
            this.InitializeComponent();
            
            // nastavení písma ovládacích prvků
            foreach (Control _control in ControlEnumerator.AllChildrenControlDo(this))
            {
                // Each control keeps its own size and style. Only the family is replaced, and the
                // unit stays in pixels like the designer fonts, so a 14-pixel label stays at 14
                // pixels.
                _control.Font = new Font(FontProvider.GetFontNamePix(), _control.Font.Size, _control.Font.Style, GraphicsUnit.Pixel);
            }

            //standardní nastavení formuláře
            Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetForm(this);

            //nastavení data provideru
            this.SettingsProvider = new ParameterePodpisuProvider();

            // RefreshForm needs SettingsProvider, which is set just above, so the stored values
            // are in the controls before the form is shown.
            this.RefreshForm();
        }

        #endregion constructors
        #region methods
        /// <summary>
        /// metoda pro zobrazení / refresh formuláře převzetím hodnot z provider a zobrazení v komponantách formuláře
        /// </summary>
        private void RefreshForm()
        {
            // načteme a zobrazíme spec parametry pro PAdES

            this.SettingsProvider.ReadProperties();

            // The enum values are bound before SelectedItem is assigned further down, because a
            // DropDownList combo can only select an item that is in its list.
            this.cmbPdfA1Level.DataSource = Enum.GetValues(typeof(PDF_A1_LEVEL));

            // The PAdES format's code is Constants._PADES, as DoSignUp reads it; no format has the
            // code "dles" looked up before, so this read dereferenced null. The lookup ignores case.
            var _parametreDles = this.SettingsProvider.Value.FormatyPodpisu.FirstOrDefault(obj => obj.Kod.ToLower() == Constants._PADES);
            // The policy of the matched format goes into the Dles text box, and
            // SaveFormInputParameters writes the box back to that same entry.
            this.txtTypInformaceDles.Text = _parametreDles.PodpisovaPolitika;

            // When PdfParameters has no PAdES block, the null-conditional chain yields null and
            // the text box shows empty text.
            this.txtReasonInfo.Text = this.SettingsProvider.Value.PdfParameters?.PAdESParameters?.Reason;
            this.txtLocation.Text = this.SettingsProvider.Value.PdfParameters?.PAdESParameters?.Location;
            this.txtContactInfo.Text = this.SettingsProvider.Value.PdfParameters?.PAdESParameters?.ContactInfo;
            // With no PAdES block the checkbox is left unchecked; otherwise it mirrors
            // PDF_Level.Convert.
            this.ckbVytvoritAddRevocInfoAttrV.Checked = this.SettingsProvider.Value.PdfParameters.PAdESParameters != null  ? this.SettingsProvider.Value.PdfParameters.PAdESParameters.PDF_Level.Convert : false;
            this.cmbPdfA1Level.SelectedItem = this.SettingsProvider.Value.PdfParameters.PAdESParameters?.PDF_Level.PDF_A1_sulad;


        }

        /// <summary>
        /// Updates only the in-memory model. Nothing reaches storage until SaveParameters calls
        /// WriteProperties and Save.
        /// </summary>
        private void SaveFormInputParameters()
        {
            // The PAdES block and its PDF_Level are created together, because the assignments
            // below write through PDF_Level.
            if (this.SettingsProvider.Value.PdfParameters.PAdESParameters == null)
            {
                this.SettingsProvider.Value.PdfParameters.PAdESParameters = new Pades();
                this.SettingsProvider.Value.PdfParameters.PAdESParameters.PDF_Level = new PDFLevelPades();
            }
            this.SettingsProvider.Value.PdfParameters.PAdESParameters.Reason = this.txtReasonInfo.Text;
            this.SettingsProvider.Value.PdfParameters.PAdESParameters.Location = this.txtLocation.Text;
            this.SettingsProvider.Value.PdfParameters.PAdESParameters.ContactInfo = this.txtContactInfo.Text;
            this.SettingsProvider.Value.PdfParameters.PAdESParameters.PDF_Level.Convert = this.ckbVytvoritAddRevocInfoAttrV.Checked;
            // SelectedValue is the enum member taken from the bound list, so it is cast back to
            // PDF_A1_LEVEL.
            this.SettingsProvider.Value.PdfParameters.PAdESParameters.PDF_Level.PDF_A1_sulad = (PDF_A1_LEVEL)this.cmbPdfA1Level.SelectedValue;


            // Uses the same lookup as RefreshForm, so the policy is written to the format entry
            // the user saw.
            var _parametreDles = this.SettingsProvider.Value.FormatyPodpisu.FirstOrDefault(obj => obj.Kod.ToLower() == Constants._PADES);
            _parametreDles.PodpisovaPolitika = this.txtTypInformaceDles.Text;
        }
        #endregion methods

        #region events

        /// <summary>
        /// při načtení formuláře nastaví titulek okna
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_Load(object sender, EventArgs e)
        {
            // The title is stored in AppLifecycle and then read back, so the window shows whatever
            // AppLifecycle keeps.
            AppLifecycle.SetFormTitle(LocalizedResources.GetText10());
            this.Text = AppLifecycle.GetFormTitle();
        }

        /// <summary>
        /// akce formuláře když se zavře
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmSetUp_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs for every close, whether from Storno or after a successful save.
            AppLifecycle.Close();
        }

        /// <summary>
        /// odchod z konfigurace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStorno_Click(object sender, EventArgs e)
        {
            // Closes without calling SaveFormInputParameters, so edits in the controls are never
            // copied into the model.
            this.Close();
        }

        /// <summary>
        /// uloží parametry konfigurace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveParameters(object sender, EventArgs e)
        {

            // The order matters: the model must hold the control values before WriteProperties
            // runs, and the configuration files are saved only after that write succeeds.
            this.SaveFormInputParameters();

            bool _write = this.SettingsProvider.WriteProperties();

            string _error;
            if (!_write)
            {
                // The error list is shown only when the provider implements IValidateModel;
                // otherwise the message has no detail text.
                MessageForm _fm = Lorbenia.Sysfra.FrontEnd.Notification.Tools.GetMessageForm(this, LocalizedResources.GetText02()
                , this.SettingsProvider is IValidateModel ? string.Join(Environment.NewLine, (this.SettingsProvider as IValidateModel).LastValidationErrors.ToArray()) : string.Empty
                , Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Error, null);
                Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(_fm);
                _fm.ShowDialog(this);
            }
            else if (!ConfigurationDBulkSignerProvider.Save(out _error))
            {
                //chyba při ukládání souborů konfigurace
                MessageForm _fm = Lorbenia.Sysfra.FrontEnd.Notification.Tools.GetMessageForm(this, LocalizedResources.GetText02()
                , _error, Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Error, null);
                // This branch runs when WriteProperties succeeded but saving the configuration
                // files failed, and it shows the text returned in _error.
                Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(_fm);
                _fm.ShowDialog(this);

            }
            else
            {
                // Both steps succeeded, so a confirmation is shown modally.
                MessageForm _fm = Lorbenia.Sysfra.FrontEnd.Notification.Tools.GetMessageForm(this, LocalizedResources.GetText15()
                , string.Empty, Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.OK, null);
                Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(_fm);
                _fm.ShowDialog(this);
                // Closing here also triggers frmSetUp_FormClosed.
                this.Close();
            }
        }

        private void lbPrint_Click(object sender, EventArgs e)
        {
        }
        private void frmSetUp_Paint(object sender, PaintEventArgs e)
        {

        }
        private void btnDefaultDles_Click(object sender, EventArgs e)
        {
            // The help dialog is shown modally with no owner, and the using block disposes it once
            // it closes.
            using (HelpDialog _frm = new HelpDialog())
            {
                _frm.ShowDialog();
            }
            
        }
        #endregion events
    }
}

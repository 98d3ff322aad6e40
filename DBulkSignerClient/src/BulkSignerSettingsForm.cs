/*
 * Loads the bulk signer's settings from a configuration provider into this form's text boxes,
 * radio buttons and check boxes, lets the user edit them, and writes them back when Save is
 * pressed. The constructor builds the controls, reads the stored values through InitializeData,
 * and then uses the license type to decide whether the EKR check box is offered at all. There are
 * two parallel sets of directory text boxes and browse buttons, a standard set and an EKR set, and
 * SetEkrModeMessages shows one set and hides the other according to
 * SettingsProvider.Value.EkrRezim. The radio group for what happens to a file after signing drives
 * SetDynamicVisibilityHandle, which enables or disables the destination-folder controls. On Save,
 * WriteData copies every control back into the model and writes it before
 * ConfigurationDBulkSignerProvider.Save is attempted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.Sysfra.FrontEnd.DesignUtils;
using Lorbenia.Sysfra.FrontEnd.Notification;
using Tools = Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools;
using MessageType = Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using System.DirectoryServices;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Licence;

public sealed class BulkSignerSettingsForm : Form
{
    /// <summary>
    /// Shared state of the form: Value is filled by ReadProperties in InitializeData, changed by
    /// the constructor and the EKR check box handler, read by SetEkrModeMessages, and written back
    /// by WriteData.
    /// </summary>
    protected IConfigurationDataProvider<VseobecneNastaveniaModel> SettingsProvider;

    /// <summary>
    /// Owns the two image lists created in InitializeComponent, so Dispose releases them with the
    /// form.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private Button buttonCancel;
    private DirectoryEntry directoryEntry;
    private Label labelTitle;
    private Panel panelAdresarSuborov;
    private Button buttonBrowseAdresarSuborov;
    private TextBox textBoxAdresarSuborov;
    private Label labelSkupinovaOperaciaNastavenia;
    private Panel panelSkupinovaOperacia;
    /// <summary>
    /// These three buttons share one parent panel, so checking one unchecks the other two, and each
    /// change runs SetDynamicVisibilityHandle.
    /// </summary>
    private RadioButton radioButtonVymazat;
    private RadioButton radioButtonPresunut;
    private RadioButton radioButtonPonechat;
    private Label labelSkupinovaOperacia;
    private Label labelNazovSuboru;
    /// <summary>
    /// These two check boxes, like checkBoxEKR, show image 0 of imageListCheckBox when unchecked
    /// and image 1 when checked.
    /// </summary>
    private CheckBox checkBoxAddTimestamp;
    private CheckBox checkBoxDefaultSufix;
    private ImageList imageListCheckBox;
    private ImageList imageList16;
    private Panel panelSeparatorBottom;
    private Button buttonSave;
    private Panel panelAdresare;
    /// <summary>
    /// Shown only for a CentralSigner license. Its Checked state is what WriteData stores as
    /// EkrRezim.
    /// </summary>
    private CheckBox checkBoxEKR;
    private Panel panelVstupnyAdresar;
    private Button buttonBrowseVstupnyAdresar;
    private TextBox textBoxVstupnyAdresar;
    private Label labelVstupnyAdresar;
    private Panel panelAdresarLogov;
    private Button buttonBrowseAdresarLogov;
    private TextBox textBoxAdresarLogov;
    private Label labelAdresarLogov;
    private Panel panelAdresarFormularov;
    private Button buttonBrowseFormular;
    private TextBox textBoxAdresarFormularov;
    private Label labelAdresarSuborov;
    private Panel panelVystupnyAdresar;
    private Button buttonBrowseVystupnyAdresar;
    private TextBox textBoxVystupnyAdresar;
    private Label labelVystupnyAdresar;
    private TableLayoutPanel tableLayoutPanelMain;
    private Panel panelSeparatorMiddle;
    /// <summary>
    /// The EKR twins of the standard directory controls occupy the same panels, and
    /// SetEkrModeMessages keeps exactly one of each pair visible.
    /// </summary>
    private TextBox textBoxAdresarSuborovEKR;
    private TextBox textBoxVstupnyAdresarEKR;
    private TextBox textBoxAdresarFormularovEKR;
    private TextBox textBoxVystupnyAdresarEKR;
    private Button buttonBrowseAdresarSuborovEKR;
    private Button buttonBrowseVstupnyAdresarEKR;
    private Button buttonBrowseFormularEKR;
    private Button buttonBrowseVystupnyAdresarEKR;

    /// <summary>
    /// The order matters: controls must exist before fonts are replaced, and InitializeData must
    /// read the stored model before the license check overrides EkrRezim.
    /// </summary>
    public BulkSignerSettingsForm()
    {
        InitializeComponent();

        // Every nested control gets the core font while keeping its own size and style, with the
        // size now read as pixels.
        foreach (Control control in ControlEnumerator.getControlsRecursive(this))
        {
            control.Font = new Font(FontProvider.GetCoreFont(), control.Font.Size, control.Font.Style, GraphicsUnit.Pixel);
        }

        // inicializacia provider pre serilizaciu/deserializaciu dat
        this.SettingsProvider = new VseobecneNastaveniaProvider();
        // Setting checkBoxEKR.Checked inside InitializeData already fires
        // checkBoxEKR_CheckedChanged when the stored value is true. The branch below repeats that
        // work so the labels are correct in either case.
        InitializeData();
        // GetLicenseType returns a pair, and only its second item, the license type, is used here.
        var licenseType = LicenseTools.GetLicenseType().Item2;
        switch (licenseType)
        {
            case LicenseType.CentralSigner:
                this.checkBoxEKR.Show();
                break;
            // Only the model flag is cleared here. The hidden check box keeps the state
            // InitializeData gave it, and WriteData later takes EkrRezim from that check box.
            default:
                this.checkBoxEKR.Hide();
                this.SettingsProvider.Value.EkrRezim = false;
                break;
        }

        // This repeats the body of checkBoxEKR_CheckedChanged, because that handler runs only when
        // Checked actually changes.
        if (SettingsProvider.Value.EkrRezim)
        {
            //-- Hlavný adresáre
            this.labelVstupnyAdresar.Text = ResourceStrings.ResolveString(-69122170);
            this.labelVystupnyAdresar.Text = ResourceStrings.ResolveString(-69122460);
            this.labelAdresarSuborov.Text = ResourceStrings.ResolveString(-69122437);
            this.labelSkupinovaOperaciaNastavenia.Text = ResourceStrings.ResolveString(-69122524);

            this.checkBoxEKR.ImageIndex = 1;
            //-- Skupinová podpisovacia operácia
            this.SettingsProvider.Value.EkrRezim = true;

            SetEkrModeMessages();
        }
        else
        {
            //-- Hlavný adresáre
            this.labelVstupnyAdresar.Text = ResourceStrings.ResolveString(-69122543);
            this.labelVystupnyAdresar.Text = ResourceStrings.ResolveString(-69122321);
            this.labelAdresarSuborov.Text = ResourceStrings.ResolveString(-69122362);
            this.labelSkupinovaOperaciaNastavenia.Text = ResourceStrings.ResolveString(-69122344);

            this.checkBoxEKR.ImageIndex = 0;
            this.SettingsProvider.Value.EkrRezim = false;

            SetEkrModeMessages();
        }

        // Runs last, after all labels, images and visibility have been set.
        Tools.SetForm(this);
    }
    /// <summary>
    /// Initialize data for handlimng configuration file
    /// </summary>
    private void InitializeData()
    {
        // Must come first so that Value holds the stored settings before any control is filled
        // from it.
        this.SettingsProvider.ReadProperties();
        this.textBoxVstupnyAdresar.Text = this.SettingsProvider.Value.VstupnyAdresar;
        this.textBoxVystupnyAdresar.Text = this.SettingsProvider.Value.VystupnyAdresar;
        this.textBoxAdresarLogov.Text = this.SettingsProvider.Value.AdresarLogovania;
        this.textBoxAdresarFormularov.Text = this.SettingsProvider.Value.AdresarFormularov;
        this.textBoxAdresarSuborov.Text = this.SettingsProvider.Value.AdresarSuborovPoPodpisani;
        // Setting a radio button to true unchecks its siblings, including the designer default
        // radioButtonPonechat. For example, with only VymazatSuborPoPodpisani true, Vymazat ends
        // up checked. If all three flags are false, no button stays checked, and
        // SetDynamicVisibilityHandle then matches no branch.
        this.radioButtonVymazat.Checked = this.SettingsProvider.Value.VymazatSuborPoPodpisani;
        this.radioButtonPresunut.Checked = this.SettingsProvider.Value.PresunutSuborPoPodpisani;
        this.radioButtonPonechat.Checked = this.SettingsProvider.Value.PonechatSuborVPriecinku;
        this.checkBoxAddTimestamp.Checked = this.SettingsProvider.Value.AddTimestampToFileName;
        this.checkBoxDefaultSufix.Checked = this.SettingsProvider.Value.UseDefaultFileExtension;
        //--
        this.textBoxVstupnyAdresarEKR.Text = this.SettingsProvider.Value.VstupnyAdresarEKR;
        this.textBoxVystupnyAdresarEKR.Text = this.SettingsProvider.Value.VystupnyAdresarEKR;
        this.textBoxAdresarFormularovEKR.Text = this.SettingsProvider.Value.AdresarFormularovEKR;
        this.textBoxAdresarSuborovEKR.Text = this.SettingsProvider.Value.AdresarSuborovPoPodpisaniEKR;

        // This raises checkBoxEKR_CheckedChanged only if the stored value differs from the
        // designer's unchecked state.
        this.checkBoxEKR.Checked = this.SettingsProvider.Value.EkrRezim;
        //--
        SetDynamicVisibilityHandle();
    }
    /// <summary>
    /// Method for writing configuration data to memory
    /// </summary>
    private void WriteData()
    {
        //-- Hlavný adresár
        this.SettingsProvider.Value.VstupnyAdresar = this.textBoxVstupnyAdresar.Text;
        // WriteData copies every control into the model before writing, whichever mode is visible,
        // so hidden standard or EKR paths are saved too.
        this.SettingsProvider.Value.VystupnyAdresar = this.textBoxVystupnyAdresar.Text;

        this.SettingsProvider.Value.AdresarLogovania = this.textBoxAdresarLogov.Text;

        this.SettingsProvider.Value.AdresarFormularov = this.textBoxAdresarFormularov.Text;

        this.SettingsProvider.Value.AdresarSuborovPoPodpisani = this.textBoxAdresarSuborov.Text;
        //--
        this.SettingsProvider.Value.VymazatSuborPoPodpisani = this.radioButtonVymazat.Checked;
        this.SettingsProvider.Value.PonechatSuborVPriecinku = this.radioButtonPonechat.Checked;
        this.SettingsProvider.Value.PresunutSuborPoPodpisani = this.radioButtonPresunut.Checked;
        //--
        this.SettingsProvider.Value.AddTimestampToFileName = this.checkBoxAddTimestamp.Checked;
        this.SettingsProvider.Value.UseDefaultFileExtension = this.checkBoxDefaultSufix.Checked;

        //-- Hlavný adresár - EKR
        this.SettingsProvider.Value.VstupnyAdresarEKR = this.textBoxVstupnyAdresarEKR.Text;
        this.SettingsProvider.Value.VystupnyAdresarEKR = this.textBoxVystupnyAdresarEKR.Text;
        this.SettingsProvider.Value.AdresarFormularovEKR = this.textBoxAdresarFormularovEKR.Text;
        this.SettingsProvider.Value.AdresarSuborovPoPodpisaniEKR = this.textBoxAdresarSuborovEKR.Text;

        // Taken from the check box rather than from the value the constructor may have forced, so
        // the saved mode is whatever the box shows.
        this.SettingsProvider.Value.EkrRezim = this.checkBoxEKR.Checked;
        //--
        this.SettingsProvider.WriteProperties();
    }

    /// <summary>
    /// METODA nastaví dynamicke spravanie objektov podľa nastavenein príslušného radiobuttonu v grupe o vymazaní priecinku
    /// </summary>
    private void SetDynamicVisibilityHandle()
    {
        // The branches are tested in the order move, delete, keep. Only the checked button gets
        // GetBitmap83 and black text, while the others get GetBitmap82 and dark gray. If no button
        // is checked, nothing changes.
        if (this.radioButtonPresunut.Checked)
        {
            // Moving files is the only choice that needs a destination, so both the standard and
            // the EKR destination controls are enabled.
            this.textBoxAdresarSuborov.Enabled = true;
            this.buttonBrowseAdresarSuborov.Enabled = true;
            this.buttonBrowseAdresarSuborovEKR.Enabled = true;
            this.textBoxAdresarSuborovEKR.Enabled = true;

            this.radioButtonPresunut.Image = LocalizedResources.GetBitmap83();
            this.radioButtonPresunut.ForeColor = System.Drawing.Color.Black;

            this.radioButtonVymazat.Image = LocalizedResources.GetBitmap82();
            this.radioButtonVymazat.ForeColor = System.Drawing.Color.DarkGray;

            this.radioButtonPonechat.Image = LocalizedResources.GetBitmap82();
            this.radioButtonPonechat.ForeColor = System.Drawing.Color.DarkGray;
        }
        else if (this.radioButtonVymazat.Checked)
        {
            // The standard destination text is cleared, so the next WriteData saves it as empty.
            // The EKR destination text is only disabled, not cleared.
            this.textBoxAdresarSuborov.Text = string.Empty;
            this.textBoxAdresarSuborov.Enabled = false;
            this.buttonBrowseAdresarSuborov.Enabled = false;
            this.buttonBrowseAdresarSuborovEKR.Enabled = false;
            this.textBoxAdresarSuborovEKR.Enabled = false;

            this.radioButtonPresunut.Image = LocalizedResources.GetBitmap82();
            this.radioButtonPresunut.ForeColor = System.Drawing.Color.DarkGray;

            this.radioButtonVymazat.Image = LocalizedResources.GetBitmap83();
            this.radioButtonVymazat.ForeColor = System.Drawing.Color.Black;

            this.radioButtonPonechat.Image = LocalizedResources.GetBitmap82();
            this.radioButtonPonechat.ForeColor = System.Drawing.Color.DarkGray;
        }
        else if (this.radioButtonPonechat.Checked)
        {
            this.textBoxAdresarSuborov.Text = string.Empty;
            this.textBoxAdresarSuborov.Enabled = false;
            this.buttonBrowseAdresarSuborov.Enabled = false;
            this.buttonBrowseAdresarSuborovEKR.Enabled = false;
            this.textBoxAdresarSuborovEKR.Enabled = false;

            this.radioButtonPonechat.Image = LocalizedResources.GetBitmap83();
            this.radioButtonPonechat.ForeColor = System.Drawing.Color.Black;

            this.radioButtonPresunut.Image = LocalizedResources.GetBitmap82();
            this.radioButtonPresunut.ForeColor = System.Drawing.Color.DarkGray;

            this.radioButtonVymazat.Image = LocalizedResources.GetBitmap82();
            this.radioButtonVymazat.ForeColor = System.Drawing.Color.DarkGray;
        }
    }

    #region Buttons and conotrol events handle

    #region Form events
    /// <summary>
    /// The application name is set before the title is taken from AppLifecycle, and FormClosed
    /// releases it again.
    /// </summary>
    private void BulkSignerSettingsForm_Load(object sender, EventArgs e)
    {
        AppLifecycle.SetApplicationName(LocalizedResources.GetText04());
        this.Text = AppLifecycle.GetAssemblyVersion();
    }
    private void BulkSignerSettingsForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        AppLifecycle.ReleaseAssemblyVersion();
    }
    #endregion
    #region Open/browse file handle
    /// <summary>
    /// Each browse handler hands its own text box to OpenFolderDialog_ForTextbox, which fills that
    /// box with the chosen folder.
    /// </summary>
    private void buttonBrowseInputFolder_Click(object sender, EventArgs e)
    {
        ControlEnumerator.OpenFolderDialog_ForTextbox(this.textBoxVstupnyAdresar);
    }
    private void buttonBrowseOutputFolder_Click(object sender, EventArgs e)
    {
        ControlEnumerator.OpenFolderDialog_ForTextbox(this.textBoxVystupnyAdresar);
    }
    private void buttonBrowseLogFolder_Click(object sender, EventArgs e)
    {
        ControlEnumerator.OpenFolderDialog_ForTextbox(this.textBoxAdresarLogov);
    }
    private void buttonBrowseFormFolder_Click(object sender, EventArgs e)
    {
        ControlEnumerator.OpenFolderDialog_ForTextbox(this.textBoxAdresarFormularov);
    }
    private void buttonBrowseAdresarSuborov_Click(object sender, EventArgs e)
    {
        ControlEnumerator.OpenFolderDialog_ForTextbox(this.textBoxAdresarSuborov);
    }
    #endregion
    #region Cancel/Save handle
    /// <summary>
    /// Closes without WriteData, so edits in the controls are not stored. EkrRezim may still have
    /// been changed in memory by the EKR check box.
    /// </summary>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
        this.Close();
    }
    /// <summary>
    /// WriteData must run first so the provider has written the edited values before
    /// ConfigurationDBulkSignerProvider.Save is called.
    /// </summary>
    private void buttonSave_Click(object sender, EventArgs e)
    {
        this.WriteData();

        string errorMessage;
        // On failure an error message is shown and the method returns, so the form stays open with
        // the user's edits.
        if (!ConfigurationDBulkSignerProvider.Save(out errorMessage))
        {
            MessageForm mForm = Lorbenia.Sysfra.FrontEnd.Notification.Tools.GetMessageForm(this, LocalizedResources.GetText02(), string.Empty, MessageType.Error, null);
            Tools.SetButtons(mForm);
            mForm.ShowDialog(this);

            return;
        }

        // On success an info message is shown modally, and the form closes only after the user
        // dismisses it.
        MessageForm mFormConfOK = Lorbenia.Sysfra.FrontEnd.Notification.Tools.GetMessageForm(this, LocalizedResources.GetText15(), string.Empty, MessageType.Info, null);
        Tools.SetButtons(mFormConfOK);
        mFormConfOK.ShowDialog(this);

        this.Close();
        this.DialogResult = DialogResult.OK;
    }
    #endregion

    #region Changed event by some controls
    /// <summary>
    /// For one click this runs for both the newly checked and the unchecked button, and running
    /// SetDynamicVisibilityHandle twice gives the same result.
    /// </summary>
    private void radioButtonVymazat_CheckedChanged(object sender, EventArgs e)
    {
        this.SetDynamicVisibilityHandle();
    }

    private void radioButtonPonechat_CheckedChanged(object sender, EventArgs e)
    {
        this.SetDynamicVisibilityHandle();
    }

    private void radioButtonPresunut_CheckedChanged(object sender, EventArgs e)
    {
        this.SetDynamicVisibilityHandle();
    }

    /// <summary>
    /// Both file-name check boxes reuse checkBoxVymazat_CheckedChanged only to swap their image.
    /// </summary>
    private void checkBoxAddTimestamp_CheckedChanged(object sender, EventArgs e)
    {
        this.checkBoxVymazat_CheckedChanged(sender, e);
    }

    private void checkBoxDynamicSufix_CheckedChanged(object sender, EventArgs e)
    {
        this.checkBoxVymazat_CheckedChanged(sender, e);
    }

    /// <summary>
    /// sender must be a CheckBox or the cast throws. Checked selects image 1 and unchecked selects
    /// image 0 of imageListCheckBox.
    /// </summary>
    private void checkBoxVymazat_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox checkbox = (CheckBox)sender;
        if (checkbox.Checked)
        {
            checkbox.ImageIndex = 1;
        }
        else
        {
            checkbox.ImageIndex = 0;
        }
    }
    /// <summary>
    /// Meothod hanlde dynamic visibilit config control. Hadle user depent avalibilty panel at depend of checkBoxEKR 
    /// user control
    /// </summary>
    private void SetEkrModeMessages()
    {
        // Reads the model flag, not the check box, so callers set EkrRezim before calling. Labels
        // and the log folder controls have no EKR twin and stay visible in both modes.
        if (SettingsProvider.Value.EkrRezim)
        {
            this.textBoxAdresarSuborov.Hide();
            this.textBoxVstupnyAdresar.Hide();
            this.textBoxVystupnyAdresar.Hide();
            this.textBoxAdresarFormularov.Hide();
            this.buttonBrowseVstupnyAdresar.Hide();
            this.buttonBrowseVystupnyAdresar.Hide();
            this.buttonBrowseFormular.Hide();
            this.buttonBrowseAdresarSuborov.Hide();

            this.textBoxAdresarSuborovEKR.Show();
            this.textBoxVstupnyAdresarEKR.Show();
            this.textBoxVystupnyAdresarEKR.Show();
            this.textBoxAdresarFormularovEKR.Show();
            this.buttonBrowseVstupnyAdresarEKR.Show();
            this.buttonBrowseVystupnyAdresarEKR.Show();
            this.buttonBrowseFormularEKR.Show();
            this.buttonBrowseAdresarSuborovEKR.Show();
        }
        else
        {
            this.textBoxAdresarSuborov.Show();
            this.textBoxVstupnyAdresar.Show();
            this.textBoxVystupnyAdresar.Show();
            this.textBoxAdresarFormularov.Show();
            this.buttonBrowseVstupnyAdresar.Show();
            this.buttonBrowseVystupnyAdresar.Show();
            this.buttonBrowseFormular.Show();
            this.buttonBrowseAdresarSuborov.Show();

            this.textBoxAdresarSuborovEKR.Hide();
            this.textBoxVstupnyAdresarEKR.Hide();
            this.textBoxVystupnyAdresarEKR.Hide();
            this.textBoxAdresarFormularovEKR.Hide();
            this.buttonBrowseVstupnyAdresarEKR.Hide();
            this.buttonBrowseVystupnyAdresarEKR.Hide();
            this.buttonBrowseFormularEKR.Hide();
            this.buttonBrowseAdresarSuborovEKR.Hide();
        }
    }
    /// <summary>
    /// Event handle if checkbox is changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void checkBoxEKR_CheckedChanged(object sender, EventArgs e)
    {
        // EkrRezim is set before SetEkrModeMessages because that method reads the flag from the
        // model.
        CheckBox checkbox = (CheckBox)sender;

        if (checkbox.Checked)
        {
            //-- Hlavný adresáre
            this.labelVstupnyAdresar.Text = ResourceStrings.ResolveString(-69122170);
            this.labelVystupnyAdresar.Text = ResourceStrings.ResolveString(-69122460);
            this.labelAdresarSuborov.Text = ResourceStrings.ResolveString(-69122437);
            this.labelSkupinovaOperaciaNastavenia.Text = ResourceStrings.ResolveString(-69122524);

            checkbox.ImageIndex = 1;
            //-- Skupinová podpisovacia operácia
            this.SettingsProvider.Value.EkrRezim = true;

            SetEkrModeMessages();
        }
        else
        {
            //-- Hlavný adresáre
            this.labelVstupnyAdresar.Text = ResourceStrings.ResolveString(-69122543);
            this.labelVystupnyAdresar.Text = ResourceStrings.ResolveString(-69122321);
            this.labelAdresarSuborov.Text = ResourceStrings.ResolveString(-69122362);
            this.labelSkupinovaOperaciaNastavenia.Text = ResourceStrings.ResolveString(-69122344);

            checkbox.ImageIndex = 0;
            this.SettingsProvider.Value.EkrRezim = false;

            SetEkrModeMessages();
        }
    }
    #endregion
    #region EKR changes * * *   
    private void buttonBrowseVstupnyAdresarEKR_Click(object sender, EventArgs e)
    {
        ControlEnumerator.OpenFolderDialog_ForTextbox(this.textBoxVstupnyAdresarEKR);
    }
    private void buttonBrowseVystupnyAdresarEKR_Click(object sender, EventArgs e)
    {
        ControlEnumerator.OpenFolderDialog_ForTextbox(this.textBoxVystupnyAdresarEKR);
    }
    private void buttonBrowseFormularEKR_Click(object sender, EventArgs e)
    {
        ControlEnumerator.OpenFolderDialog_ForTextbox(this.textBoxAdresarFormularovEKR);
    }
    private void buttonBrowseAdresarSuborovEKR_Click(object sender, EventArgs e)
    {
        ControlEnumerator.OpenFolderDialog_ForTextbox(this.textBoxAdresarSuborovEKR);
    }

    #endregion
    #endregion

    #region Designer
    /// <summary>
    /// Disposes the components container before the base form releases its child controls.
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
    /// Builds the layout with layout suspended, then resumes it once at the end. Control names,
    /// texts and resource image keys are resolved at runtime through ResourceStrings.
    /// radioButtonPonechat starts checked, and every check box starts at image index 0.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BulkSignerSettingsForm));
        this.buttonCancel = new Button();
        this.directoryEntry = new DirectoryEntry();
        this.labelTitle = new Label();
        this.panelSkupinovaOperacia = new Panel();
        this.panelSeparatorBottom = new Panel();
        this.panelAdresarSuborov = new Panel();
        this.buttonBrowseAdresarSuborovEKR = new Button();
        this.textBoxAdresarSuborovEKR = new TextBox();
        this.buttonBrowseAdresarSuborov = new Button();
        this.textBoxAdresarSuborov = new TextBox();
        this.labelSkupinovaOperaciaNastavenia = new Label();
        this.labelSkupinovaOperacia = new Label();
        this.checkBoxDefaultSufix = new CheckBox();
        this.imageListCheckBox = new ImageList(this.components);
        this.checkBoxAddTimestamp = new CheckBox();
        this.labelNazovSuboru = new Label();
        this.radioButtonPonechat = new RadioButton();
        this.radioButtonVymazat = new RadioButton();
        this.radioButtonPresunut = new RadioButton();
        this.imageList16 = new ImageList(this.components);
        this.buttonSave = new Button();
        this.panelAdresare = new Panel();
        this.checkBoxEKR = new CheckBox();
        this.panelVstupnyAdresar = new Panel();
        this.buttonBrowseVstupnyAdresarEKR = new Button();
        this.textBoxVstupnyAdresarEKR = new TextBox();
        this.buttonBrowseVstupnyAdresar = new Button();
        this.textBoxVstupnyAdresar = new TextBox();
        this.labelVstupnyAdresar = new Label();
        this.panelAdresarLogov = new Panel();
        this.buttonBrowseAdresarLogov = new Button();
        this.textBoxAdresarLogov = new TextBox();
        this.labelAdresarLogov = new Label();
        this.panelAdresarFormularov = new Panel();
        this.buttonBrowseFormularEKR = new Button();
        this.textBoxAdresarFormularovEKR = new TextBox();
        this.buttonBrowseFormular = new Button();
        this.textBoxAdresarFormularov = new TextBox();
        this.labelAdresarSuborov = new Label();
        this.panelVystupnyAdresar = new Panel();
        this.buttonBrowseVystupnyAdresarEKR = new Button();
        this.textBoxVystupnyAdresarEKR = new TextBox();
        this.buttonBrowseVystupnyAdresar = new Button();
        this.textBoxVystupnyAdresar = new TextBox();
        this.labelVystupnyAdresar = new Label();
        this.tableLayoutPanelMain = new TableLayoutPanel();
        this.panelSeparatorMiddle = new Panel();
        this.panelSkupinovaOperacia.SuspendLayout();
        this.panelAdresarSuborov.SuspendLayout();
        this.panelAdresare.SuspendLayout();
        this.panelVstupnyAdresar.SuspendLayout();
        this.panelAdresarLogov.SuspendLayout();
        this.panelAdresarFormularov.SuspendLayout();
        this.panelVystupnyAdresar.SuspendLayout();
        this.tableLayoutPanelMain.SuspendLayout();
        this.SuspendLayout();
        // 
        // buttonCancel
        // 
        this.buttonCancel.AccessibleDescription = ResourceStrings.ResolveString(-69120244);
        this.buttonCancel.Cursor = Cursors.Hand;
        this.buttonCancel.FlatAppearance.BorderSize = 0;
        this.buttonCancel.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonCancel.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonCancel.FlatStyle = FlatStyle.Flat;
        this.buttonCancel.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69122419));
        this.buttonCancel.Location = new Point(820, 638);
        this.buttonCancel.Margin = new Padding(4);
        this.buttonCancel.Name = ResourceStrings.ResolveString(-69122405);
        this.buttonCancel.Size = new Size(117, 76);
        this.buttonCancel.TabIndex = 8;
        this.buttonCancel.UseVisualStyleBackColor = true;
        this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
        // 
        // labelTitle
        // 
        this.labelTitle.AutoSize = true;
        this.labelTitle.Font = new Font(ResourceStrings.ResolveString(-69121977), 24f, FontStyle.Bold, GraphicsUnit.Pixel);
        this.labelTitle.ForeColor = Color.Black;
        this.labelTitle.Location = new Point(47, 38);
        this.labelTitle.Margin = new Padding(4, 0, 4, 0);
        this.labelTitle.Name = ResourceStrings.ResolveString(-69120468);
        this.labelTitle.Size = new Size(290, 29);
        this.labelTitle.TabIndex = 4;
        this.labelTitle.Text = ResourceStrings.ResolveString(-69122709);
        // 
        // panelSkupinovaOperacia
        // 
        this.panelSkupinovaOperacia.BackColor = Color.FromArgb(243, 242, 241);
        this.panelSkupinovaOperacia.Controls.Add(this.panelSeparatorBottom);
        this.panelSkupinovaOperacia.Controls.Add(this.panelAdresarSuborov);
        this.panelSkupinovaOperacia.Controls.Add(this.labelSkupinovaOperacia);
        this.panelSkupinovaOperacia.Controls.Add(this.checkBoxDefaultSufix);
        this.panelSkupinovaOperacia.Controls.Add(this.checkBoxAddTimestamp);
        this.panelSkupinovaOperacia.Controls.Add(this.labelNazovSuboru);
        this.panelSkupinovaOperacia.Controls.Add(this.radioButtonPonechat);
        this.panelSkupinovaOperacia.Controls.Add(this.radioButtonVymazat);
        this.panelSkupinovaOperacia.Controls.Add(this.radioButtonPresunut);
        this.panelSkupinovaOperacia.Location = new Point(4, 286);
        this.panelSkupinovaOperacia.Margin = new Padding(4);
        this.panelSkupinovaOperacia.Name = ResourceStrings.ResolveString(-69120052);
        this.panelSkupinovaOperacia.Size = new Size(948, 282);
        this.panelSkupinovaOperacia.TabIndex = 2;
        // 
        // panelSeparatorBottom
        // 
        this.panelSeparatorBottom.BackColor = Color.White;
        this.panelSeparatorBottom.Location = new Point(-4, 167);
        this.panelSeparatorBottom.Margin = new Padding(4);
        this.panelSeparatorBottom.Name = ResourceStrings.ResolveString(-69122726);
        this.panelSeparatorBottom.Size = new Size(952, 12);
        this.panelSeparatorBottom.TabIndex = 28;
        // 
        // panelAdresarSuborov
        // 
        this.panelAdresarSuborov.BackColor = Color.FromArgb(243, 242, 241);
        this.panelAdresarSuborov.Controls.Add(this.buttonBrowseAdresarSuborovEKR);
        this.panelAdresarSuborov.Controls.Add(this.textBoxAdresarSuborovEKR);
        this.panelAdresarSuborov.Controls.Add(this.buttonBrowseAdresarSuborov);
        this.panelAdresarSuborov.Controls.Add(this.textBoxAdresarSuborov);
        this.panelAdresarSuborov.Controls.Add(this.labelSkupinovaOperaciaNastavenia);
        this.panelAdresarSuborov.Location = new Point(0, 81);
        this.panelAdresarSuborov.Margin = new Padding(4);
        this.panelAdresarSuborov.Name = ResourceStrings.ResolveString(-69120789);
        this.panelAdresarSuborov.Size = new Size(491, 85);
        this.panelAdresarSuborov.TabIndex = 4;
        // 
        // buttonBrowseAdresarSuborovEKR
        // 
        this.buttonBrowseAdresarSuborovEKR.AccessibleDescription = ResourceStrings.ResolveString(-69122769);
        this.buttonBrowseAdresarSuborovEKR.Cursor = Cursors.Hand;
        this.buttonBrowseAdresarSuborovEKR.FlatAppearance.BorderSize = 0;
        this.buttonBrowseAdresarSuborovEKR.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonBrowseAdresarSuborovEKR.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonBrowseAdresarSuborovEKR.FlatStyle = FlatStyle.Flat;
        this.buttonBrowseAdresarSuborovEKR.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
        this.buttonBrowseAdresarSuborovEKR.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69122789));
        this.buttonBrowseAdresarSuborovEKR.Location = new Point(391, 35);
        this.buttonBrowseAdresarSuborovEKR.Margin = new Padding(4);
        this.buttonBrowseAdresarSuborovEKR.Name = ResourceStrings.ResolveString(-69122624);
        this.buttonBrowseAdresarSuborovEKR.Size = new Size(44, 46);
        this.buttonBrowseAdresarSuborovEKR.TabIndex = 30;
        this.buttonBrowseAdresarSuborovEKR.UseVisualStyleBackColor = true;
        this.buttonBrowseAdresarSuborovEKR.Click += new EventHandler(this.buttonBrowseAdresarSuborovEKR_Click);
        // 
        // textBoxAdresarSuborovEKR
        // 
        this.textBoxAdresarSuborovEKR.AccessibleDescription = ResourceStrings.ResolveString(-69122649);
        this.textBoxAdresarSuborovEKR.Font = new Font(ResourceStrings.ResolveString(-69121977), 12f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)238);
        this.textBoxAdresarSuborovEKR.Location = new Point(12, 41);
        this.textBoxAdresarSuborovEKR.Margin = new Padding(4);
        this.textBoxAdresarSuborovEKR.Name = ResourceStrings.ResolveString(-69122660);
        this.textBoxAdresarSuborovEKR.Size = new Size(368, 21);
        this.textBoxAdresarSuborovEKR.TabIndex = 29;
        // 
        // buttonBrowseAdresarSuborov
        // 
        this.buttonBrowseAdresarSuborov.AccessibleDescription = ResourceStrings.ResolveString(-69122769);
        this.buttonBrowseAdresarSuborov.Cursor = Cursors.Hand;
        this.buttonBrowseAdresarSuborov.FlatAppearance.BorderSize = 0;
        this.buttonBrowseAdresarSuborov.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonBrowseAdresarSuborov.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonBrowseAdresarSuborov.FlatStyle = FlatStyle.Flat;
        this.buttonBrowseAdresarSuborov.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
        this.buttonBrowseAdresarSuborov.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69122957));
        this.buttonBrowseAdresarSuborov.Location = new Point(391, 32);
        this.buttonBrowseAdresarSuborov.Margin = new Padding(4);
        this.buttonBrowseAdresarSuborov.Name = ResourceStrings.ResolveString(-69122979);
        this.buttonBrowseAdresarSuborov.Size = new Size(44, 46);
        this.buttonBrowseAdresarSuborov.TabIndex = 2;
        this.buttonBrowseAdresarSuborov.UseVisualStyleBackColor = true;
        this.buttonBrowseAdresarSuborov.Click += new EventHandler(this.buttonBrowseAdresarSuborov_Click);
        // 
        // textBoxAdresarSuborov
        // 
        this.textBoxAdresarSuborov.AccessibleDescription = ResourceStrings.ResolveString(-69122649);
        this.textBoxAdresarSuborov.Font = new Font(ResourceStrings.ResolveString(-69121977), 12f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)238);
        this.textBoxAdresarSuborov.Location = new Point(13, 41);
        this.textBoxAdresarSuborov.Margin = new Padding(4);
        this.textBoxAdresarSuborov.Name = ResourceStrings.ResolveString(-69123023);
        this.textBoxAdresarSuborov.Size = new Size(368, 21);
        this.textBoxAdresarSuborov.TabIndex = 1;
        // 
        // labelSkupinovaOperaciaNastavenia
        // 
        this.labelSkupinovaOperaciaNastavenia.AutoSize = true;
        this.labelSkupinovaOperaciaNastavenia.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Regular, GraphicsUnit.Pixel);
        this.labelSkupinovaOperaciaNastavenia.ForeColor = Color.Black;
        this.labelSkupinovaOperaciaNastavenia.Location = new Point(15, 16);
        this.labelSkupinovaOperaciaNastavenia.Margin = new Padding(4, 0, 4, 0);
        this.labelSkupinovaOperaciaNastavenia.Name = ResourceStrings.ResolveString(-69123051);
        this.labelSkupinovaOperaciaNastavenia.Size = new Size(278, 18);
        this.labelSkupinovaOperaciaNastavenia.TabIndex = 27;
        this.labelSkupinovaOperaciaNastavenia.Text = ResourceStrings.ResolveString(-69122840);
        // 
        // labelSkupinovaOperacia
        // 
        this.labelSkupinovaOperacia.AutoSize = true;
        this.labelSkupinovaOperacia.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Bold, GraphicsUnit.Pixel);
        this.labelSkupinovaOperacia.ForeColor = Color.Black;
        this.labelSkupinovaOperacia.Location = new Point(15, 11);
        this.labelSkupinovaOperacia.Margin = new Padding(4, 0, 4, 0);
        this.labelSkupinovaOperacia.Name = ResourceStrings.ResolveString(-69120776);
        this.labelSkupinovaOperacia.Size = new Size(315, 18);
        this.labelSkupinovaOperacia.TabIndex = 24;
        this.labelSkupinovaOperacia.Text = ResourceStrings.ResolveString(-69122850);
        // 
        // checkBoxDefaultSufix
        // 
        this.checkBoxDefaultSufix.AccessibleDescription = ResourceStrings.ResolveString(-69117073);
        this.checkBoxDefaultSufix.Appearance = Appearance.Button;
        this.checkBoxDefaultSufix.AutoSize = true;
        this.checkBoxDefaultSufix.BackColor = Color.FromArgb(243, 242, 241);
        this.checkBoxDefaultSufix.FlatAppearance.BorderSize = 0;
        this.checkBoxDefaultSufix.FlatStyle = FlatStyle.Flat;
        this.checkBoxDefaultSufix.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Regular, GraphicsUnit.Pixel);
        this.checkBoxDefaultSufix.ForeColor = SystemColors.ControlText;
        this.checkBoxDefaultSufix.ImageAlign = ContentAlignment.MiddleLeft;
        this.checkBoxDefaultSufix.ImageIndex = 0;
        this.checkBoxDefaultSufix.ImageList = this.imageListCheckBox;
        this.checkBoxDefaultSufix.Location = new Point(495, 235);
        this.checkBoxDefaultSufix.Margin = new Padding(4);
        this.checkBoxDefaultSufix.Name = ResourceStrings.ResolveString(-69117146);
        this.checkBoxDefaultSufix.Size = new Size(325, 28);
        this.checkBoxDefaultSufix.TabIndex = 6;
        this.checkBoxDefaultSufix.Text = ResourceStrings.ResolveString(-69117136);
        this.checkBoxDefaultSufix.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.checkBoxDefaultSufix.UseVisualStyleBackColor = false;
        this.checkBoxDefaultSufix.CheckedChanged += new EventHandler(this.checkBoxDynamicSufix_CheckedChanged);
        // 
        // imageListCheckBox
        // 
        this.imageListCheckBox.ImageStream = (ImageListStreamer)resources.GetObject(ResourceStrings.ResolveString(-69116981));
        this.imageListCheckBox.TransparentColor = Color.Transparent;
        this.imageListCheckBox.Images.SetKeyName(0, ResourceStrings.ResolveString(-69117016));
        this.imageListCheckBox.Images.SetKeyName(1, ResourceStrings.ResolveString(-69117042));
        this.imageListCheckBox.Images.SetKeyName(2, ResourceStrings.ResolveString(-69117341));
        this.imageListCheckBox.Images.SetKeyName(3, ResourceStrings.ResolveString(-69117364));
        this.imageListCheckBox.Images.SetKeyName(4, ResourceStrings.ResolveString(-69117394));
        this.imageListCheckBox.Images.SetKeyName(5, ResourceStrings.ResolveString(-69117439));
        // 
        // checkBoxAddTimestamp
        // 
        this.checkBoxAddTimestamp.AccessibleDescription = ResourceStrings.ResolveString(-69117413);
        this.checkBoxAddTimestamp.Appearance = Appearance.Button;
        this.checkBoxAddTimestamp.AutoSize = true;
        this.checkBoxAddTimestamp.BackColor = Color.FromArgb(243, 242, 241);
        this.checkBoxAddTimestamp.FlatAppearance.BorderSize = 0;
        this.checkBoxAddTimestamp.FlatStyle = FlatStyle.Flat;
        this.checkBoxAddTimestamp.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)0);
        this.checkBoxAddTimestamp.ForeColor = SystemColors.ControlText;
        this.checkBoxAddTimestamp.ImageAlign = ContentAlignment.MiddleLeft;
        this.checkBoxAddTimestamp.ImageIndex = 0;
        this.checkBoxAddTimestamp.ImageList = this.imageListCheckBox;
        this.checkBoxAddTimestamp.Location = new Point(19, 235);
        this.checkBoxAddTimestamp.Margin = new Padding(4);
        this.checkBoxAddTimestamp.Name = ResourceStrings.ResolveString(-69117222);
        this.checkBoxAddTimestamp.Size = new Size(371, 28);
        this.checkBoxAddTimestamp.TabIndex = 5;
        this.checkBoxAddTimestamp.Text = ResourceStrings.ResolveString(-69117254);
        this.checkBoxAddTimestamp.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.checkBoxAddTimestamp.UseVisualStyleBackColor = false;
        this.checkBoxAddTimestamp.CheckedChanged += new EventHandler(this.checkBoxAddTimestamp_CheckedChanged);
        // 
        // labelNazovSuboru
        // 
        this.labelNazovSuboru.AutoSize = true;
        this.labelNazovSuboru.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Bold, GraphicsUnit.Pixel);
        this.labelNazovSuboru.ForeColor = Color.Black;
        this.labelNazovSuboru.Location = new Point(15, 196);
        this.labelNazovSuboru.Margin = new Padding(4, 0, 4, 0);
        this.labelNazovSuboru.Name = ResourceStrings.ResolveString(-69120546);
        this.labelNazovSuboru.Size = new Size(224, 18);
        this.labelNazovSuboru.TabIndex = 25;
        this.labelNazovSuboru.Text = ResourceStrings.ResolveString(-69117651);
        // 
        // radioButtonPonechat
        // 
        this.radioButtonPonechat.AccessibleDescription = ResourceStrings.ResolveString(-69117682);
        this.radioButtonPonechat.Appearance = Appearance.Button;
        this.radioButtonPonechat.BackgroundImageLayout = ImageLayout.None;
        this.radioButtonPonechat.CheckAlign = ContentAlignment.MiddleRight;
        this.radioButtonPonechat.Checked = true;
        this.radioButtonPonechat.FlatAppearance.BorderColor = Color.FromArgb(243, 242, 241);
        this.radioButtonPonechat.FlatAppearance.BorderSize = 0;
        this.radioButtonPonechat.FlatAppearance.CheckedBackColor = Color.FromArgb(243, 242, 241);
        this.radioButtonPonechat.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 242, 241);
        this.radioButtonPonechat.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 242, 241);
        this.radioButtonPonechat.FlatStyle = FlatStyle.Flat;
        this.radioButtonPonechat.Font = new Font(ResourceStrings.ResolveString(-69121977), 13f, FontStyle.Regular, GraphicsUnit.Pixel);
        this.radioButtonPonechat.ForeColor = Color.Black;
        this.radioButtonPonechat.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69117500));
        this.radioButtonPonechat.ImageAlign = ContentAlignment.MiddleLeft;
        this.radioButtonPonechat.Location = new Point(561, 38);
        this.radioButtonPonechat.Margin = new Padding(4);
        this.radioButtonPonechat.Name = ResourceStrings.ResolveString(-69117480);
        this.radioButtonPonechat.Size = new Size(383, 34);
        this.radioButtonPonechat.TabIndex = 3;
        this.radioButtonPonechat.TabStop = true;
        this.radioButtonPonechat.Text = ResourceStrings.ResolveString(-69117514);
        this.radioButtonPonechat.UseVisualStyleBackColor = true;
        this.radioButtonPonechat.CheckedChanged += new EventHandler(this.radioButtonPonechat_CheckedChanged);
        // 
        // radioButtonVymazat
        // 
        this.radioButtonVymazat.AccessibleDescription = ResourceStrings.ResolveString(-69117865);
        this.radioButtonVymazat.Appearance = Appearance.Button;
        this.radioButtonVymazat.FlatAppearance.BorderSize = 0;
        this.radioButtonVymazat.FlatAppearance.MouseDownBackColor = Color.White;
        this.radioButtonVymazat.FlatAppearance.MouseOverBackColor = Color.White;
        this.radioButtonVymazat.FlatStyle = FlatStyle.Flat;
        this.radioButtonVymazat.Font = new Font(ResourceStrings.ResolveString(-69121977), 13f, FontStyle.Regular, GraphicsUnit.Pixel);
        this.radioButtonVymazat.ForeColor = Color.Black;
        this.radioButtonVymazat.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69117911));
        this.radioButtonVymazat.ImageAlign = ContentAlignment.MiddleLeft;
        this.radioButtonVymazat.Location = new Point(413, 38);
        this.radioButtonVymazat.Margin = new Padding(4);
        this.radioButtonVymazat.Name = ResourceStrings.ResolveString(-69117940);
        this.radioButtonVymazat.Size = new Size(140, 34);
        this.radioButtonVymazat.TabIndex = 2;
        this.radioButtonVymazat.TabStop = true;
        this.radioButtonVymazat.Text = ResourceStrings.ResolveString(-69117927);
        this.radioButtonVymazat.UseVisualStyleBackColor = true;
        this.radioButtonVymazat.CheckedChanged += new EventHandler(this.radioButtonVymazat_CheckedChanged);
        // 
        // radioButtonPresunut
        // 
        this.radioButtonPresunut.AccessibleDescription = ResourceStrings.ResolveString(-69117758);
        this.radioButtonPresunut.Appearance = Appearance.Button;
        this.radioButtonPresunut.BackgroundImageLayout = ImageLayout.None;
        this.radioButtonPresunut.CheckAlign = ContentAlignment.MiddleRight;
        this.radioButtonPresunut.FlatAppearance.BorderSize = 0;
        this.radioButtonPresunut.FlatAppearance.MouseDownBackColor = Color.White;
        this.radioButtonPresunut.FlatAppearance.MouseOverBackColor = Color.White;
        this.radioButtonPresunut.FlatStyle = FlatStyle.Flat;
        this.radioButtonPresunut.Font = new Font(ResourceStrings.ResolveString(-69121977), 13f, FontStyle.Regular, GraphicsUnit.Pixel);
        this.radioButtonPresunut.ForeColor = Color.Black;
        this.radioButtonPresunut.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69117820));
        this.radioButtonPresunut.ImageAlign = ContentAlignment.MiddleLeft;
        this.radioButtonPresunut.Location = new Point(15, 38);
        this.radioButtonPresunut.Margin = new Padding(4);
        this.radioButtonPresunut.Name = ResourceStrings.ResolveString(-69117800);
        this.radioButtonPresunut.Size = new Size(436, 34);
        this.radioButtonPresunut.TabIndex = 1;
        this.radioButtonPresunut.TabStop = true;
        this.radioButtonPresunut.Text = ResourceStrings.ResolveString(-69116042);
        this.radioButtonPresunut.UseVisualStyleBackColor = true;
        this.radioButtonPresunut.CheckedChanged += new EventHandler(this.radioButtonPresunut_CheckedChanged);
        // 
        // imageList16
        // 
        this.imageList16.ColorDepth = ColorDepth.Depth8Bit;
        this.imageList16.ImageSize = new Size(16, 16);
        this.imageList16.TransparentColor = Color.Transparent;
        // 
        // buttonSave
        // 
        this.buttonSave.AccessibleDescription = ResourceStrings.ResolveString(-69120707);
        this.buttonSave.Cursor = Cursors.Hand;
        this.buttonSave.FlatAppearance.BorderColor = Color.White;
        this.buttonSave.FlatAppearance.BorderSize = 0;
        this.buttonSave.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonSave.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonSave.FlatStyle = FlatStyle.Flat;
        this.buttonSave.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69115931));
        this.buttonSave.Location = new Point(692, 638);
        this.buttonSave.Margin = new Padding(4);
        this.buttonSave.Name = ResourceStrings.ResolveString(-69115919);
        this.buttonSave.Size = new Size(117, 76);
        this.buttonSave.TabIndex = 7;
        this.buttonSave.UseVisualStyleBackColor = true;
        this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
        // 
        // panelAdresare
        // 
        this.panelAdresare.BackColor = Color.FromArgb(243, 242, 241);
        this.panelAdresare.Controls.Add(this.checkBoxEKR);
        this.panelAdresare.Controls.Add(this.panelVstupnyAdresar);
        this.panelAdresare.Controls.Add(this.panelAdresarLogov);
        this.panelAdresare.Controls.Add(this.panelAdresarFormularov);
        this.panelAdresare.Controls.Add(this.panelVystupnyAdresar);
        this.panelAdresare.Location = new Point(4, 4);
        this.panelAdresare.Margin = new Padding(4);
        this.panelAdresare.Name = ResourceStrings.ResolveString(-69115961);
        this.panelAdresare.Size = new Size(949, 239);
        this.panelAdresare.TabIndex = 1;
        // 
        // checkBoxEKR
        // 
        this.checkBoxEKR.AccessibleDescription = ResourceStrings.ResolveString(-69115948);
        this.checkBoxEKR.Appearance = Appearance.Button;
        this.checkBoxEKR.AutoSize = true;
        this.checkBoxEKR.BackColor = Color.FromArgb(243, 242, 241);
        this.checkBoxEKR.FlatAppearance.BorderSize = 0;
        this.checkBoxEKR.FlatAppearance.MouseDownBackColor = SystemColors.ActiveCaption;
        this.checkBoxEKR.FlatAppearance.MouseOverBackColor = SystemColors.ActiveBorder;
        this.checkBoxEKR.FlatStyle = FlatStyle.Flat;
        this.checkBoxEKR.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)0);
        this.checkBoxEKR.ForeColor = SystemColors.ControlText;
        this.checkBoxEKR.ImageAlign = ContentAlignment.MiddleLeft;
        this.checkBoxEKR.ImageIndex = 0;
        this.checkBoxEKR.ImageList = this.imageListCheckBox;
        this.checkBoxEKR.Location = new Point(22, 27);
        this.checkBoxEKR.Margin = new Padding(4);
        this.checkBoxEKR.Name = ResourceStrings.ResolveString(-69116355);
        this.checkBoxEKR.Size = new Size(539, 28);
        this.checkBoxEKR.TabIndex = 7;
        this.checkBoxEKR.Text = ResourceStrings.ResolveString(-69116401);
        this.checkBoxEKR.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.checkBoxEKR.UseVisualStyleBackColor = false;
        this.checkBoxEKR.CheckedChanged += new EventHandler(this.checkBoxEKR_CheckedChanged);
        // 
        // panelVstupnyAdresar
        // 
        this.panelVstupnyAdresar.BackColor = Color.FromArgb(243, 242, 241);
        this.panelVstupnyAdresar.Controls.Add(this.buttonBrowseVstupnyAdresarEKR);
        this.panelVstupnyAdresar.Controls.Add(this.textBoxVstupnyAdresarEKR);
        this.panelVstupnyAdresar.Controls.Add(this.buttonBrowseVstupnyAdresar);
        this.panelVstupnyAdresar.Controls.Add(this.textBoxVstupnyAdresar);
        this.panelVstupnyAdresar.Controls.Add(this.labelVstupnyAdresar);
        this.panelVstupnyAdresar.Location = new Point(-4, 77);
        this.panelVstupnyAdresar.Margin = new Padding(4);
        this.panelVstupnyAdresar.Name = ResourceStrings.ResolveString(-69120417);
        this.panelVstupnyAdresar.Size = new Size(477, 90);
        this.panelVstupnyAdresar.TabIndex = 1;
        // 
        // buttonBrowseVstupnyAdresarEKR
        // 
        this.buttonBrowseVstupnyAdresarEKR.AccessibleDescription = ResourceStrings.ResolveString(-69116576);
        this.buttonBrowseVstupnyAdresarEKR.Cursor = Cursors.Hand;
        this.buttonBrowseVstupnyAdresarEKR.FlatAppearance.BorderSize = 0;
        this.buttonBrowseVstupnyAdresarEKR.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonBrowseVstupnyAdresarEKR.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonBrowseVstupnyAdresarEKR.FlatStyle = FlatStyle.Flat;
        this.buttonBrowseVstupnyAdresarEKR.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
        this.buttonBrowseVstupnyAdresarEKR.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69116603));
        this.buttonBrowseVstupnyAdresarEKR.Location = new Point(395, 39);
        this.buttonBrowseVstupnyAdresarEKR.Margin = new Padding(4);
        this.buttonBrowseVstupnyAdresarEKR.Name = ResourceStrings.ResolveString(-69116639);
        this.buttonBrowseVstupnyAdresarEKR.Size = new Size(44, 46);
        this.buttonBrowseVstupnyAdresarEKR.TabIndex = 18;
        this.buttonBrowseVstupnyAdresarEKR.UseVisualStyleBackColor = true;
        this.buttonBrowseVstupnyAdresarEKR.Click += new EventHandler(this.buttonBrowseVstupnyAdresarEKR_Click);
        // 
        // textBoxVstupnyAdresarEKR
        // 
        this.textBoxVstupnyAdresarEKR.AccessibleDescription = ResourceStrings.ResolveString(-69116665);
        this.textBoxVstupnyAdresarEKR.Font = new Font(ResourceStrings.ResolveString(-69121977), 12f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)238);
        this.textBoxVstupnyAdresarEKR.Location = new Point(13, 52);
        this.textBoxVstupnyAdresarEKR.Margin = new Padding(4);
        this.textBoxVstupnyAdresarEKR.Name = ResourceStrings.ResolveString(-69116443);
        this.textBoxVstupnyAdresarEKR.Size = new Size(368, 21);
        this.textBoxVstupnyAdresarEKR.TabIndex = 17;
        // 
        // buttonBrowseVstupnyAdresar
        // 
        this.buttonBrowseVstupnyAdresar.AccessibleDescription = ResourceStrings.ResolveString(-69116576);
        this.buttonBrowseVstupnyAdresar.Cursor = Cursors.Hand;
        this.buttonBrowseVstupnyAdresar.FlatAppearance.BorderSize = 0;
        this.buttonBrowseVstupnyAdresar.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonBrowseVstupnyAdresar.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonBrowseVstupnyAdresar.FlatStyle = FlatStyle.Flat;
        this.buttonBrowseVstupnyAdresar.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
        this.buttonBrowseVstupnyAdresar.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69116419));
        this.buttonBrowseVstupnyAdresar.Location = new Point(395, 40);
        this.buttonBrowseVstupnyAdresar.Margin = new Padding(4);
        this.buttonBrowseVstupnyAdresar.Name = ResourceStrings.ResolveString(-69116450);
        this.buttonBrowseVstupnyAdresar.Size = new Size(44, 46);
        this.buttonBrowseVstupnyAdresar.TabIndex = 2;
        this.buttonBrowseVstupnyAdresar.UseVisualStyleBackColor = true;
        this.buttonBrowseVstupnyAdresar.Click += new EventHandler(this.buttonBrowseInputFolder_Click);
        // 
        // textBoxVstupnyAdresar
        // 
        this.textBoxVstupnyAdresar.AccessibleDescription = ResourceStrings.ResolveString(-69116665);
        this.textBoxVstupnyAdresar.Font = new Font(ResourceStrings.ResolveString(-69121977), 12f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)238);
        this.textBoxVstupnyAdresar.Location = new Point(13, 52);
        this.textBoxVstupnyAdresar.Margin = new Padding(4);
        this.textBoxVstupnyAdresar.Name = ResourceStrings.ResolveString(-69116495);
        this.textBoxVstupnyAdresar.Size = new Size(368, 21);
        this.textBoxVstupnyAdresar.TabIndex = 1;
        // 
        // labelVstupnyAdresar
        // 
        this.labelVstupnyAdresar.AutoSize = true;
        this.labelVstupnyAdresar.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Regular, GraphicsUnit.Pixel);
        this.labelVstupnyAdresar.ForeColor = Color.Black;
        this.labelVstupnyAdresar.Location = new Point(15, 23);
        this.labelVstupnyAdresar.Margin = new Padding(4, 0, 4, 0);
        this.labelVstupnyAdresar.Name = ResourceStrings.ResolveString(-69116530);
        this.labelVstupnyAdresar.Size = new Size(114, 18);
        this.labelVstupnyAdresar.TabIndex = 15;
        this.labelVstupnyAdresar.Text = ResourceStrings.ResolveString(-69122543);
        // 
        // panelAdresarLogov
        // 
        this.panelAdresarLogov.BackColor = Color.FromArgb(243, 242, 241);
        this.panelAdresarLogov.Controls.Add(this.buttonBrowseAdresarLogov);
        this.panelAdresarLogov.Controls.Add(this.textBoxAdresarLogov);
        this.panelAdresarLogov.Controls.Add(this.labelAdresarLogov);
        this.panelAdresarLogov.Location = new Point(-4, 167);
        this.panelAdresarLogov.Margin = new Padding(4);
        this.panelAdresarLogov.Name = ResourceStrings.ResolveString(-69123701);
        this.panelAdresarLogov.Size = new Size(477, 93);
        this.panelAdresarLogov.TabIndex = 3;
        // 
        // buttonBrowseAdresarLogov
        // 
        this.buttonBrowseAdresarLogov.AccessibleDescription = ResourceStrings.ResolveString(-69116518);
        this.buttonBrowseAdresarLogov.Cursor = Cursors.Hand;
        this.buttonBrowseAdresarLogov.FlatAppearance.BorderSize = 0;
        this.buttonBrowseAdresarLogov.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonBrowseAdresarLogov.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonBrowseAdresarLogov.FlatStyle = FlatStyle.Flat;
        this.buttonBrowseAdresarLogov.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
        this.buttonBrowseAdresarLogov.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69116807));
        this.buttonBrowseAdresarLogov.Location = new Point(395, 28);
        this.buttonBrowseAdresarLogov.Margin = new Padding(4);
        this.buttonBrowseAdresarLogov.Name = ResourceStrings.ResolveString(-69116847);
        this.buttonBrowseAdresarLogov.Size = new Size(44, 38);
        this.buttonBrowseAdresarLogov.TabIndex = 2;
        this.buttonBrowseAdresarLogov.UseVisualStyleBackColor = true;
        this.buttonBrowseAdresarLogov.Click += new EventHandler(this.buttonBrowseLogFolder_Click);
        // 
        // textBoxAdresarLogov
        // 
        this.textBoxAdresarLogov.AccessibleDescription = ResourceStrings.ResolveString(-69116893);
        this.textBoxAdresarLogov.Font = new Font(ResourceStrings.ResolveString(-69121977), 12f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)238);
        this.textBoxAdresarLogov.Location = new Point(13, 36);
        this.textBoxAdresarLogov.Margin = new Padding(4);
        this.textBoxAdresarLogov.Name = ResourceStrings.ResolveString(-69116925);
        this.textBoxAdresarLogov.Size = new Size(368, 21);
        this.textBoxAdresarLogov.TabIndex = 1;
        // 
        // labelAdresarLogov
        // 
        this.labelAdresarLogov.AutoSize = true;
        this.labelAdresarLogov.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Regular, GraphicsUnit.Pixel);
        this.labelAdresarLogov.ForeColor = Color.Black;
        this.labelAdresarLogov.Location = new Point(15, 7);
        this.labelAdresarLogov.Margin = new Padding(4, 0, 4, 0);
        this.labelAdresarLogov.Name = ResourceStrings.ResolveString(-69116899);
        this.labelAdresarLogov.Size = new Size(126, 18);
        this.labelAdresarLogov.TabIndex = 21;
        this.labelAdresarLogov.Text = ResourceStrings.ResolveString(-69116690);
        // 
        // panelAdresarFormularov
        // 
        this.panelAdresarFormularov.BackColor = Color.FromArgb(243, 242, 241);
        this.panelAdresarFormularov.Controls.Add(this.buttonBrowseFormularEKR);
        this.panelAdresarFormularov.Controls.Add(this.textBoxAdresarFormularovEKR);
        this.panelAdresarFormularov.Controls.Add(this.buttonBrowseFormular);
        this.panelAdresarFormularov.Controls.Add(this.textBoxAdresarFormularov);
        this.panelAdresarFormularov.Controls.Add(this.labelAdresarSuborov);
        this.panelAdresarFormularov.Location = new Point(471, 167);
        this.panelAdresarFormularov.Margin = new Padding(4);
        this.panelAdresarFormularov.Name = ResourceStrings.ResolveString(-69123688);
        this.panelAdresarFormularov.Size = new Size(478, 93);
        this.panelAdresarFormularov.TabIndex = 4;
        // 
        // buttonBrowseFormularEKR
        // 
        this.buttonBrowseFormularEKR.AccessibleDescription = ResourceStrings.ResolveString(-69116730);
        this.buttonBrowseFormularEKR.Cursor = Cursors.Hand;
        this.buttonBrowseFormularEKR.FlatAppearance.BorderSize = 0;
        this.buttonBrowseFormularEKR.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonBrowseFormularEKR.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonBrowseFormularEKR.FlatStyle = FlatStyle.Flat;
        this.buttonBrowseFormularEKR.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
        this.buttonBrowseFormularEKR.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69116762));
        this.buttonBrowseFormularEKR.Location = new Point(395, 30);
        this.buttonBrowseFormularEKR.Margin = new Padding(4);
        this.buttonBrowseFormularEKR.Name = ResourceStrings.ResolveString(-69116742);
        this.buttonBrowseFormularEKR.Size = new Size(44, 38);
        this.buttonBrowseFormularEKR.TabIndex = 27;
        this.buttonBrowseFormularEKR.UseVisualStyleBackColor = true;
        this.buttonBrowseFormularEKR.Click += new EventHandler(this.buttonBrowseFormularEKR_Click);
        // 
        // textBoxAdresarFormularovEKR
        // 
        this.textBoxAdresarFormularovEKR.AccessibleDescription = ResourceStrings.ResolveString(-69116784);
        this.textBoxAdresarFormularovEKR.Font = new Font(ResourceStrings.ResolveString(-69121977), 12f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)238);
        this.textBoxAdresarFormularovEKR.Location = new Point(18, 36);
        this.textBoxAdresarFormularovEKR.Margin = new Padding(4);
        this.textBoxAdresarFormularovEKR.Name = ResourceStrings.ResolveString(-69119119);
        this.textBoxAdresarFormularovEKR.Size = new Size(368, 21);
        this.textBoxAdresarFormularovEKR.TabIndex = 26;
        // 
        // buttonBrowseFormular
        // 
        this.buttonBrowseFormular.AccessibleDescription = ResourceStrings.ResolveString(-69116730);
        this.buttonBrowseFormular.Cursor = Cursors.Hand;
        this.buttonBrowseFormular.FlatAppearance.BorderSize = 0;
        this.buttonBrowseFormular.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonBrowseFormular.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonBrowseFormular.FlatStyle = FlatStyle.Flat;
        this.buttonBrowseFormular.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
        this.buttonBrowseFormular.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69119153));
        this.buttonBrowseFormular.Location = new Point(395, 30);
        this.buttonBrowseFormular.Margin = new Padding(4);
        this.buttonBrowseFormular.Name = ResourceStrings.ResolveString(-69119200);
        this.buttonBrowseFormular.Size = new Size(44, 38);
        this.buttonBrowseFormular.TabIndex = 2;
        this.buttonBrowseFormular.UseVisualStyleBackColor = true;
        this.buttonBrowseFormular.Click += new EventHandler(this.buttonBrowseFormFolder_Click);
        // 
        // textBoxAdresarFormularov
        // 
        this.textBoxAdresarFormularov.AccessibleDescription = ResourceStrings.ResolveString(-69116784);
        this.textBoxAdresarFormularov.Font = new Font(ResourceStrings.ResolveString(-69121977), 12f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)238);
        this.textBoxAdresarFormularov.Location = new Point(19, 36);
        this.textBoxAdresarFormularov.Margin = new Padding(4);
        this.textBoxAdresarFormularov.Name = ResourceStrings.ResolveString(-69119181);
        this.textBoxAdresarFormularov.Size = new Size(368, 21);
        this.textBoxAdresarFormularov.TabIndex = 1;
        // 
        // labelAdresarSuborov
        // 
        this.labelAdresarSuborov.AutoSize = true;
        this.labelAdresarSuborov.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Regular, GraphicsUnit.Pixel);
        this.labelAdresarSuborov.ForeColor = Color.Black;
        this.labelAdresarSuborov.Location = new Point(17, 7);
        this.labelAdresarSuborov.Margin = new Padding(4, 0, 4, 0);
        this.labelAdresarSuborov.Name = ResourceStrings.ResolveString(-69119218);
        this.labelAdresarSuborov.Size = new Size(134, 18);
        this.labelAdresarSuborov.TabIndex = 24;
        this.labelAdresarSuborov.Text = ResourceStrings.ResolveString(-69119208);
        // 
        // panelVystupnyAdresar
        // 
        this.panelVystupnyAdresar.BackColor = Color.FromArgb(243, 242, 241);
        this.panelVystupnyAdresar.Controls.Add(this.buttonBrowseVystupnyAdresarEKR);
        this.panelVystupnyAdresar.Controls.Add(this.textBoxVystupnyAdresarEKR);
        this.panelVystupnyAdresar.Controls.Add(this.buttonBrowseVystupnyAdresar);
        this.panelVystupnyAdresar.Controls.Add(this.textBoxVystupnyAdresar);
        this.panelVystupnyAdresar.Controls.Add(this.labelVystupnyAdresar);
        this.panelVystupnyAdresar.Location = new Point(473, 77);
        this.panelVystupnyAdresar.Margin = new Padding(4);
        this.panelVystupnyAdresar.Name = ResourceStrings.ResolveString(-69118991);
        this.panelVystupnyAdresar.Size = new Size(475, 90);
        this.panelVystupnyAdresar.TabIndex = 2;
        // 
        // buttonBrowseVystupnyAdresarEKR
        // 
        this.buttonBrowseVystupnyAdresarEKR.AccessibleDescription = ResourceStrings.ResolveString(-69119034);
        this.buttonBrowseVystupnyAdresarEKR.Cursor = Cursors.Hand;
        this.buttonBrowseVystupnyAdresarEKR.FlatAppearance.BorderSize = 0;
        this.buttonBrowseVystupnyAdresarEKR.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonBrowseVystupnyAdresarEKR.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonBrowseVystupnyAdresarEKR.FlatStyle = FlatStyle.Flat;
        this.buttonBrowseVystupnyAdresarEKR.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
        this.buttonBrowseVystupnyAdresarEKR.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69119068));
        this.buttonBrowseVystupnyAdresarEKR.Location = new Point(393, 41);
        this.buttonBrowseVystupnyAdresarEKR.Margin = new Padding(4);
        this.buttonBrowseVystupnyAdresarEKR.Name = ResourceStrings.ResolveString(-69119045);
        this.buttonBrowseVystupnyAdresarEKR.Size = new Size(44, 46);
        this.buttonBrowseVystupnyAdresarEKR.TabIndex = 21;
        this.buttonBrowseVystupnyAdresarEKR.UseVisualStyleBackColor = true;
        this.buttonBrowseVystupnyAdresarEKR.Click += new EventHandler(this.buttonBrowseVystupnyAdresarEKR_Click);
        // 
        // textBoxVystupnyAdresarEKR
        // 
        this.textBoxVystupnyAdresarEKR.AccessibleDescription = ResourceStrings.ResolveString(-69119076);
        this.textBoxVystupnyAdresarEKR.Font = new Font(ResourceStrings.ResolveString(-69121977), 12f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)238);
        this.textBoxVystupnyAdresarEKR.Location = new Point(16, 52);
        this.textBoxVystupnyAdresarEKR.Margin = new Padding(4);
        this.textBoxVystupnyAdresarEKR.Name = ResourceStrings.ResolveString(-69119373);
        this.textBoxVystupnyAdresarEKR.Size = new Size(368, 21);
        this.textBoxVystupnyAdresarEKR.TabIndex = 20;
        // 
        // buttonBrowseVystupnyAdresar
        // 
        this.buttonBrowseVystupnyAdresar.AccessibleDescription = ResourceStrings.ResolveString(-69119034);
        this.buttonBrowseVystupnyAdresar.Cursor = Cursors.Hand;
        this.buttonBrowseVystupnyAdresar.FlatAppearance.BorderSize = 0;
        this.buttonBrowseVystupnyAdresar.FlatAppearance.MouseDownBackColor = Color.White;
        this.buttonBrowseVystupnyAdresar.FlatAppearance.MouseOverBackColor = Color.White;
        this.buttonBrowseVystupnyAdresar.FlatStyle = FlatStyle.Flat;
        this.buttonBrowseVystupnyAdresar.Font = new Font(ResourceStrings.ResolveString(-69121977), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)238);
        this.buttonBrowseVystupnyAdresar.Image = (Image)resources.GetObject(ResourceStrings.ResolveString(-69119404));
        this.buttonBrowseVystupnyAdresar.Location = new Point(393, 41);
        this.buttonBrowseVystupnyAdresar.Margin = new Padding(4);
        this.buttonBrowseVystupnyAdresar.Name = ResourceStrings.ResolveString(-69119448);
        this.buttonBrowseVystupnyAdresar.Size = new Size(44, 46);
        this.buttonBrowseVystupnyAdresar.TabIndex = 2;
        this.buttonBrowseVystupnyAdresar.UseVisualStyleBackColor = true;
        this.buttonBrowseVystupnyAdresar.Click += new EventHandler(this.buttonBrowseOutputFolder_Click);
        // 
        // textBoxVystupnyAdresar
        // 
        this.textBoxVystupnyAdresar.AccessibleDescription = ResourceStrings.ResolveString(-69119076);
        this.textBoxVystupnyAdresar.Font = new Font(ResourceStrings.ResolveString(-69121977), 12f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)238);
        this.textBoxVystupnyAdresar.Location = new Point(16, 52);
        this.textBoxVystupnyAdresar.Margin = new Padding(4);
        this.textBoxVystupnyAdresar.Name = ResourceStrings.ResolveString(-69119482);
        this.textBoxVystupnyAdresar.Size = new Size(368, 21);
        this.textBoxVystupnyAdresar.TabIndex = 1;
        // 
        // labelVystupnyAdresar
        // 
        this.labelVystupnyAdresar.AutoSize = true;
        this.labelVystupnyAdresar.Font = new Font(ResourceStrings.ResolveString(-69121977), 14f, FontStyle.Regular, GraphicsUnit.Pixel);
        this.labelVystupnyAdresar.ForeColor = Color.Black;
        this.labelVystupnyAdresar.Location = new Point(17, 23);
        this.labelVystupnyAdresar.Margin = new Padding(4, 0, 4, 0);
        this.labelVystupnyAdresar.Name = ResourceStrings.ResolveString(-69119460);
        this.labelVystupnyAdresar.Size = new Size(121, 18);
        this.labelVystupnyAdresar.TabIndex = 18;
        this.labelVystupnyAdresar.Text = ResourceStrings.ResolveString(-69122321);
        // 
        // tableLayoutPanelMain
        // 
        this.tableLayoutPanelMain.BackColor = Color.FromArgb(243, 242, 241);
        this.tableLayoutPanelMain.ColumnCount = 2;
        this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 98.89043f));
        this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 1.10957f));
        this.tableLayoutPanelMain.Controls.Add(this.panelAdresare, 0, 0);
        this.tableLayoutPanelMain.Controls.Add(this.panelSkupinovaOperacia, 0, 2);
        this.tableLayoutPanelMain.Controls.Add(this.panelSeparatorMiddle, 0, 1);
        this.tableLayoutPanelMain.Location = new Point(-3, 71);
        this.tableLayoutPanelMain.Margin = new Padding(4);
        this.tableLayoutPanelMain.Name = ResourceStrings.ResolveString(-69120441);
        this.tableLayoutPanelMain.RowCount = 3;
        this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 42.61168f));
        this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 6.185567f));
        this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 51.37457f));
        this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
        this.tableLayoutPanelMain.Size = new Size(968, 582);
        this.tableLayoutPanelMain.TabIndex = 6;
        // 
        // panelSeparatorMiddle
        // 
        this.panelSeparatorMiddle.BackColor = Color.White;
        this.panelSeparatorMiddle.Location = new Point(4, 251);
        this.panelSeparatorMiddle.Margin = new Padding(4);
        this.panelSeparatorMiddle.Name = ResourceStrings.ResolveString(-69120567);
        this.panelSeparatorMiddle.Size = new Size(949, 10);
        this.panelSeparatorMiddle.TabIndex = 29;
        // 
        // BulkSignerSettingsForm
        // 
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new Size(946, 720);
        this.Controls.Add(this.tableLayoutPanelMain);
        this.Controls.Add(this.labelTitle);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonSave);
        this.Margin = new Padding(4);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = ResourceStrings.ResolveString(-69119255);
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = ResourceStrings.ResolveString(-69119255);
        this.FormClosed += new FormClosedEventHandler(this.BulkSignerSettingsForm_FormClosed);
        this.Load += new EventHandler(this.BulkSignerSettingsForm_Load);
        this.panelSkupinovaOperacia.ResumeLayout(false);
        this.panelSkupinovaOperacia.PerformLayout();
        this.panelAdresarSuborov.ResumeLayout(false);
        this.panelAdresarSuborov.PerformLayout();
        this.panelAdresare.ResumeLayout(false);
        this.panelAdresare.PerformLayout();
        this.panelVstupnyAdresar.ResumeLayout(false);
        this.panelVstupnyAdresar.PerformLayout();
        this.panelAdresarLogov.ResumeLayout(false);
        this.panelAdresarLogov.PerformLayout();
        this.panelAdresarFormularov.ResumeLayout(false);
        this.panelAdresarFormularov.PerformLayout();
        this.panelVystupnyAdresar.ResumeLayout(false);
        this.panelVystupnyAdresar.PerformLayout();
        this.tableLayoutPanelMain.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}

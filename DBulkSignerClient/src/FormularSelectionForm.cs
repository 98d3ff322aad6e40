/*
 * Lists the files matching *.cep in the folder set in the DBulkSigner configuration in a read-only
 * grid, whose columns bind to the item properties Nazov, PlatnyOd, Rozmer and Zaradeny. The list
 * is filled when the form is built and again after the settings dialog closes. If the folder is
 * missing, an error message is shown instead. Loading sets the window title, and closing calls
 * AppLifecycle.UvolniNastavenia.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System.IO;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;

public sealed partial class FormularSelectionForm : Form
{
    /// <summary>
    /// Lists the form cards (.cep) from the configured folder in a read-only grid; the settings
    /// button reloads the list after its dialog closes.
    /// </summary>
    public FormularSelectionForm()
    {
        InitializeComponent();

        // Runs after InitializeComponent so the provider's typeface replaces the designer fonts,
        // keeping each control's size and style.
        foreach (Control ctrl in ControlEnumerator.GetAllControls(this))
        {
            ctrl.Font = new Font(FontProvider.TypPisma(), ctrl.Font.Size, ctrl.Font.Style, GraphicsUnit.Pixel);
        }

        // Runs in the constructor, so a missing folder shows its error dialog before this form is
        // displayed.
        NaplnitZoznamFormularov();

        Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetForm(this);
    }

    private void NaplnitZoznamFormularov()
    {
        if (Directory.Exists(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularov))
        {
            eFormularList zoznamSuborov = new eFormularList(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularov, "*.cep");
            // Must run before Zoznam_eFormular is read.
            zoznamSuborov.LoadFileInfo();

            BindingList<eFormularItem> formulare = new BindingList<eFormularItem>(zoznamSuborov.Zoznam_eFormular);

            // Each call binds a new BindingSource, replacing the old rows with the folder's
            // current contents.
            eFormulareView.DataSource = new BindingSource(formulare, null);               
        }
        else
        {
            using (Lorbenia.Sysfra.FrontEnd.Notification.MessageForm form = Lorbenia.Sysfra.FrontEnd.Notification.Tools.GetMessageForm(this, "Nepodarilo sa naplniť zoznam formulárov!", "Adresár nebol nájdený!", Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Error, null))
            {
                Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(form);
                form.ShowDialog(this);
            }
        }
    }

    private void A00_RefreshClient_Load(object sender, EventArgs e)
    {
        AppLifecycle.InitializeText(LocalizedResources.GetText06());
        this.Text = AppLifecycle.NazovAplikacie();
    }

    private void A00_RefreshClient_FormClosed(object sender, FormClosedEventArgs e)
    {
        AppLifecycle.UvolniNastavenia();
    }

    private void btnAktualizacia_Click(object sender, EventArgs e)
    {
        EFormSettingsForm updatesClient = new EFormSettingsForm();
        try
        {
            updatesClient.ShowDialog();

            // Reloads whatever result the settings dialog closed with.
            NaplnitZoznamFormularov();
        }
        finally
        {
            // Disposes the dialog even if the reload throws.
            updatesClient.Dispose();
        }
    }

    private void btnKoniec_Click(object sender, EventArgs e)
    {
        Close();
    }


}

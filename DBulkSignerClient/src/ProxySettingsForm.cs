using System;
using System.Drawing;
using System.Windows.Forms;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using MessageType = Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType;

/// <summary>
/// The proxy through which the program downloads form cards and asks the time-stamp server: address,
/// user, password and domain, saved with the program's settings.
/// </summary>
public sealed class ProxySettingsForm : Form
{
    private readonly IConfigurationDataProvider<ProxyModel> SettingsProvider = new ProxyProvider();
    private readonly TextBox textBoxAdresa = new TextBox();
    private readonly TextBox textBoxMeno = new TextBox();
    private readonly TextBox textBoxHeslo = new TextBox { UseSystemPasswordChar = true };
    private readonly TextBox textBoxDomena = new TextBox();

    public ProxySettingsForm()
    {
        TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
        AddField(fields, "Adresa proxy servera", textBoxAdresa);
        AddField(fields, "Meno používateľa", textBoxMeno);
        AddField(fields, "Heslo", textBoxHeslo);
        AddField(fields, "Doména", textBoxDomena);
        Button buttonSave = new Button { Text = "Uložiť", Dock = DockStyle.Right, Width = 120 };
        Button buttonCancel = new Button { Text = "Zrušiť", Dock = DockStyle.Right, Width = 120, DialogResult = DialogResult.Cancel };
        Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
        buttons.Controls.Add(buttonSave);
        buttons.Controls.Add(buttonCancel);
        Controls.Add(fields);
        Controls.Add(buttons);
        AcceptButton = buttonSave;
        CancelButton = buttonCancel;
        buttonSave.Click += buttonSave_Click;
        ClientSize = new Size(480, 190);
        StartPosition = FormStartPosition.CenterParent;
        Text = AppLifecycle.GetApplicationName() + " - Proxy";
        Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetForm(this);

        SettingsProvider.ReadProperties();
        textBoxAdresa.Text = SettingsProvider.Value.AdresaProxy;
        textBoxMeno.Text = SettingsProvider.Value.MenoPouzivatela;
        textBoxHeslo.Text = SettingsProvider.Value.HesloPouzivatela;
        textBoxDomena.Text = SettingsProvider.Value.Domena;
    }

    private static void AddField(TableLayoutPanel fields, string label, TextBox textBox)
    {
        textBox.Dock = DockStyle.Fill;
        fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
        fields.Controls.Add(textBox);
    }

    private void buttonSave_Click(object sender, EventArgs e)
    {
        SettingsProvider.Value.AdresaProxy = textBoxAdresa.Text;
        SettingsProvider.Value.MenoPouzivatela = textBoxMeno.Text;
        SettingsProvider.Value.HesloPouzivatela = textBoxHeslo.Text;
        SettingsProvider.Value.Domena = textBoxDomena.Text;
        string error;
        if (!SettingsProvider.WriteProperties() || !ConfigurationDBulkSignerProvider.Save(out error))
        {
            Lorbenia.Sysfra.FrontEnd.Notification.Tools.ShowMessage(this, LocalizedResources.GetText02(), MessageType.Error);
            return;
        }
        DialogResult = DialogResult.OK;
    }
}

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.eGOV.DBulkSignerClient;
using MessageType = Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType;

/// <summary>
/// The signature parameters: which of the configured signature formats (XAdES ZEP 1.0/1.1/2.0, ASiC-E,
/// PAdES) the run uses, and the way to the PAdES parameters.
/// </summary>
public sealed class PrmtrPodpisuSwitch : Form
{
    private readonly IConfigurationDataProvider<ParameterePodpisuModel> SettingsProvider = new ParameterePodpisuProvider();
    private readonly ComboBox comboBoxFormat = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Name = "comboBoxFormat" };

    public PrmtrPodpisuSwitch()
    {
        Button buttonPades = new Button { Text = "Parametre PAdES", Dock = DockStyle.Left, Width = 140 };
        Button buttonSave = new Button { Text = "Uložiť", Dock = DockStyle.Right, Width = 120, Name = "buttonSave" };
        Button buttonCancel = new Button { Text = "Zrušiť", Dock = DockStyle.Right, Width = 120, DialogResult = DialogResult.Cancel };
        Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
        buttons.Controls.Add(buttonPades);
        buttons.Controls.Add(buttonSave);
        buttons.Controls.Add(buttonCancel);
        Controls.Add(comboBoxFormat);
        Controls.Add(new Label { Text = "Formát podpisu", Dock = DockStyle.Top });
        Controls.Add(buttons);
        AcceptButton = buttonSave;
        CancelButton = buttonCancel;
        buttonSave.Click += buttonSave_Click;
        buttonPades.Click += (s, e) =>
        {
            // The using block disposes the PAdES dialog as soon as it closes.
            using (frmParametrePodpisuPades pades = new frmParametrePodpisuPades())
            {
                pades.ShowDialog(this);
            }
        };
        ClientSize = new Size(420, 100);
        StartPosition = FormStartPosition.CenterParent;
        Text = AppLifecycle.GetApplicationName() + " - Parametre podpisu";

        // Properties are read before the combo is filled, since Value supplies both the items and
        // the initial selection.
        SettingsProvider.ReadProperties();
        // Nazov is the FormatPodpisu property shown in the list.
        comboBoxFormat.DisplayMember = "Nazov";
        comboBoxFormat.Items.AddRange(SettingsProvider.Value.FormatyPodpisu.ToArray());
        // If no format is marked Selected, FirstOrDefault gives null and the combo starts with
        // nothing selected.
        comboBoxFormat.SelectedItem = SettingsProvider.Value.FormatyPodpisu.FirstOrDefault(f => f.Selected);
    }

    private void buttonSave_Click(object sender, EventArgs e)
    {
        foreach (FormatPodpisu format in SettingsProvider.Value.FormatyPodpisu)
        {
            // SelectedItem is an object, so this compares references. Only the very item picked is
            // marked and every other format is cleared; with nothing picked, all are cleared.
            format.Selected = format == comboBoxFormat.SelectedItem;
        }
        string error;
        // The second condition is evaluated only if the first succeeds, so the configuration is
        // saved only after the provider has written its properties.
        if (!SettingsProvider.WriteProperties() || !ConfigurationDBulkSignerProvider.Save(out error))
        {
            // The text lists the provider's last validation errors, one per line.
            Lorbenia.Sysfra.FrontEnd.Notification.Tools.ShowMessage(this, LocalizedResources.GetText02(),
                string.Join(Environment.NewLine, ((IValidateModel)SettingsProvider).LastValidationErrors), MessageType.Error);
            // Returning without a DialogResult keeps the dialog open with the edits in place.
            return;
        }
        DialogResult = DialogResult.OK;
    }
}

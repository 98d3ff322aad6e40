using System;
using System.Drawing;
using System.Windows.Forms;
using Lorbenia.Commerce.Tools;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Licence;

/// <summary>
/// Shown instead of signing when the licence is not valid (or only limited): it says so and offers the
/// activation of the licensing client.
/// </summary>
public sealed class LicenseActivationForm : Form
{
    public LicenseActivationForm()
    {
        Label message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = NotificationTools.LicenseActivationText };
        Button activate = new Button { Text = "Aktivovať licenciu", Dock = DockStyle.Right, Width = 140 };
        Button close = new Button { Text = "Zavrieť", Dock = DockStyle.Right, Width = 120, DialogResult = DialogResult.Cancel };
        Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
        buttons.Controls.Add(activate);
        buttons.Controls.Add(close);
        Controls.Add(message);
        Controls.Add(buttons);
        CancelButton = close;
        activate.Click += activate_Click;
        ClientSize = new Size(480, 130);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        Text = AppLifecycle.GetApplicationName() + " - Licencia";
    }

    private void activate_Click(object sender, EventArgs e)
    {
        bool activated;
        try
        {
            activated = LicenseConfiguration.GetLicenseBox().ActivateLicense(null, NotificationTools.LicenseActivationText);
        }
        catch (Exception)
        {
            // A licence box that can't be built (under Mono its WPF half fails to load) activates nothing.
            activated = false;
        }
        DialogResult = activated ? DialogResult.OK : DialogResult.Cancel;
    }
}

using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asked before signing when a PDF is among the picked files, the files are signed together and the
/// signature is XAdES: OK signs, Cancel stops.
/// </summary>
public sealed class ConfirmationForm : Form
{
    public ConfirmationForm()
    {
        Label message = new Label
        {
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleCenter,
            Text = "Medzi vybranými súbormi je dokument PDF, ktorý sa podpíše spolu s ostatnými v jednom podpise XAdES. Chcete pokračovať?"
        };
        Button ok = new Button { Text = "Pokračovať", Dock = DockStyle.Right, Width = 120, DialogResult = DialogResult.OK };
        Button cancel = new Button { Text = "Zrušiť", Dock = DockStyle.Right, Width = 120, DialogResult = DialogResult.Cancel };
        Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
        buttons.Controls.Add(ok);
        buttons.Controls.Add(cancel);
        Controls.Add(message);
        Controls.Add(buttons);
        AcceptButton = ok;
        CancelButton = cancel;
        ClientSize = new Size(480, 130);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        Text = AppLifecycle.GetApplicationName();
    }
}

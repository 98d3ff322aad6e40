using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// About the program: its name and version.
/// </summary>
public sealed class AboutForm : Form
{
    public AboutForm()
    {
        Label about = new Label
        {
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleCenter,
            Text = AppLifecycle.GetApplicationName() + "\nVerzia " + Assembly.GetExecutingAssembly().GetName().Version
        };
        Button close = new Button { Text = "Zavrieť", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
        Controls.Add(about);
        Controls.Add(close);
        AcceptButton = close;
        ClientSize = new Size(360, 140);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = AppLifecycle.GetApplicationName();
        Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetForm(this);
    }
}

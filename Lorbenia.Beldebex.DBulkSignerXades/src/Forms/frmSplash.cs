using System.Drawing;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DBulkSignerXades.Forms
{
    /// <summary>
    /// Okno "čakajte prosím", ktoré Tools.ShowSplash zobrazí počas dlhšej operácie.
    /// </summary>
    class frmSplash : Form
    {
        public frmSplash()
        {
            // Borderless, topmost and kept off the taskbar, so it stays above the other windows
            // during the operation and has no taskbar entry of its own.
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ClientSize = new Size(238, 84);
            this.Controls.Add(new Label() { Text = "Čakajte prosím ...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, BorderStyle = BorderStyle.FixedSingle });
        }
    }
}

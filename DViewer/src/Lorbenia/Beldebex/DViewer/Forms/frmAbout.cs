using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewer.Utils;

namespace Lorbenia.Beldebex.DViewer.Forms
{
    /// <summary>
    /// Okno O programe: nazov a verzia aplikacie.
    /// </summary>
    public class frmAbout : Form
    {
        private Label lblProduct;
        private Label lblVersion;
        private Button btnClose;

        public frmAbout()
        {
            InitializeComponent();
            // The texts are read once, at construction, so the dialog shows the language loaded
            // when it is created.
            this.Text = LanguageReader.GetString("Forms.frmAbout.Text");
            lblProduct.Text = LanguageReader.GetString("Forms.frmMain.Text");
            // The version fills {0} of the localized format, for example 1.2.0.0. A higher
            // placeholder index would throw FormatException.
            lblVersion.Text = String.Format(LanguageReader.GetString("Forms.frmAbout.lblVersion.Text"), Assembly.GetExecutingAssembly().GetName().Version);
            btnClose.Text = LanguageReader.GetString("Forms.frmAbout.btnClose.Text");
        }

        /// <summary>
        /// btnClose is both AcceptButton and CancelButton, so Enter and Esc both close the dialog
        /// with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblProduct = new Label { Name = "lblProduct", Location = new Point(12, 12), AutoSize = true, Font = new Font(Control.DefaultFont.FontFamily, 12F, FontStyle.Bold) };
            this.lblVersion = new Label { Name = "lblVersion", Location = new Point(12, 44), AutoSize = true };
            this.btnClose = new Button { Name = "btnClose", Location = new Point(197, 76), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(284, 111);
            this.Controls.AddRange(new Control[] { this.lblProduct, this.lblVersion, this.btnClose });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "frmAbout";
        }
    }
}

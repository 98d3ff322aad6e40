/*
 * Borderless splash window with a loading animation; its constructor replaces the info label text
 * with a localized string.
 */
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewer.Utils;

namespace Lorbenia.Beldebex.DViewer.Forms
{
    internal partial class frmSplash : Form
    {
        public frmSplash()
        {
            InitializeComponent();
            lblInfo.Text = LanguageReader.GetString("Forms.frmSplash.lblInfo.Text");
        }

    }
}

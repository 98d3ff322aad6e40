using System.Drawing;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    /// <summary>
    /// Hlavicka nad detailom vybraneho uzla stromu (HeaderText ovladacieho prvku).
    /// </summary>
    internal class ucHeader : UserControl
    {
        private readonly Label lblHeader = new Label();

        public ucHeader()
        {
            lblHeader.Dock = DockStyle.Fill;
            lblHeader.TextAlign = ContentAlignment.MiddleLeft;
            lblHeader.Padding = new Padding(6, 0, 0, 0);
            // Bold copy of the control's font, taken at construction. Because the label's Font is
            // set explicitly, it no longer follows later changes to the header's font.
            lblHeader.Font = new Font(Font, FontStyle.Bold);
            Controls.Add(lblHeader);
            // Fixed 28-pixel strip. ucMain docks it to the top of the detail pane.
            Height = 28;
        }

        public void SetText(string text)
        {
            lblHeader.Text = text;
        }

        public string GetText()
        {
            return lblHeader.Text;
        }
    }
}

/*
 * Draws a two-pixel-high divider: a dark line on row 0 over a light line on row 1, spanning the
 * parent's width minus 3 pixels at each end.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    internal class Separator : Panel
    {
        public Separator()
        {
            this.Left = 0;
            this.Height = 2;
            this.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.SetStyle(
                ControlStyles.OptimizedDoubleBuffer,
                 true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Line length comes from the parent, not this panel, so nothing is drawn without one;
            // a 200-wide parent gives lines from x=3 to x=197.
            if (this.Parent != null)
            {
                e.Graphics.DrawLine(SystemPens.ControlLightLight, 3, 1, this.Parent.ClientSize.Width - 3, 1);
                e.Graphics.DrawLine(SystemPens.ControlDark, 3, 0, this.Parent.ClientSize.Width - 3, 0);
            }
        }
    }
}

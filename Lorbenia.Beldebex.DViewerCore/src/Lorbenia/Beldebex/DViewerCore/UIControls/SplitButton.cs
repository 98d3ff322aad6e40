using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    /// <summary>
    /// Tlacidlo s ponukou: with a ContextMenuStrip set, a click opens the menu under the button
    /// (one item per visualization); without one it is a plain button.
    /// </summary>
    internal class SplitButton : Button
    {
        protected override void OnClick(EventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                ContextMenuStrip.Show(this, new Point(0, Height));
                return;
            }
            base.OnClick(e);
        }
    }
}

using System.Windows.Forms;

namespace Lorbenia.eDesk.Tools.Controls
{
    /// <summary>
    /// Správa používateľovi nad oknom, ktoré ju vyvolalo.
    /// </summary>
    public static class CenteredMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // The owner ties the box to the calling window.
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Without an owner the box is tied to the active window.
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}

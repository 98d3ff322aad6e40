/*
 * Static wrappers around the Windows Forms folder and file pickers. Each opens a modal dialog and
 * returns the chosen path, or an empty string when the user cancels or the choice is blank.
 */
using System.Windows.Forms;

namespace Lorbenia.eDesk.Bulk.Sender.App.Helpers
{
    public class OpenFileDialogHelper
    {
        public static string SelectFolder()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                    return dialog.SelectedPath;
            }
            return string.Empty;
        }

        public static string SelectFile(string filter = null)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // A null filter leaves the dialog without file-type filtering, so all files are
                // listed.
                dialog.Filter = filter;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.FileName))
                    return dialog.FileName;
            }
            return string.Empty;
        }
    }
}

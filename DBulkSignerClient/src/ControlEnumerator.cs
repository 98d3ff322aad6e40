using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Helpers of the forms: every control under a control (depth first, the control itself left out),
/// the choice of a folder into a text box, and a list of messages as one text.
/// </summary>
internal static class ControlEnumerator
{
    internal static IEnumerable<Control> GetAllControls(Control parent)
    {
        foreach (Control control in parent.Controls)
        {
            yield return control;
            foreach (Control child in GetAllControls(control))
            {
                yield return child;
            }
        }
    }

    internal static IEnumerable<Control> getControlsRecursive(Control parent) { return GetAllControls(parent); }
    internal static IEnumerable<Control> GetDescendantControls(Control parent) { return GetAllControls(parent); }
    internal static IEnumerable<Control> AllChildrenControlDo(Control parent) { return GetAllControls(parent); }

    internal static IEnumerable<Control> GetChildControls(this Control parent) { return GetAllControls(parent); }

    /// <summary>
    /// One message a line.
    /// </summary>
    internal static string JoinMessages(List<string> messages)
    {
        return messages == null ? string.Empty : string.Join(Environment.NewLine, messages);
    }

    /// <summary>
    /// Asks for a folder, starting at the one in the text box, and puts the chosen one there.
    /// </summary>
    internal static void BrowseFolder(TextBox textBox)
    {
        using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = textBox.Text })
        {
            if (dialog.ShowDialog(textBox.FindForm()) == DialogResult.OK)
            {
                textBox.Text = dialog.SelectedPath;
            }
        }
    }

    internal static void OpenFolderDialog_ForTextbox(TextBox textBox) { BrowseFolder(textBox); }
}

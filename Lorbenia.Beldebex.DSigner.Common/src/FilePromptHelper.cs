/*
 * Prompts for credentials in a modal password dialog owned by the given window.
 */
using System;
using System.Windows;
using Dialogs;

internal sealed class FilePromptHelper
{
    private Window owner;
    public FilePromptHelper(Window window)
    {
        owner = window;
    }
    internal bool PromptForFile(string message, out string userName, out string password, out string domain)
    {
        PasswordDialog dialog = new PasswordDialog();
        dialog.SetMessage(message);
        dialog.Owner = owner;
        if (dialog.ShowDialog().GetValueOrDefault())
        {
            if (dialog.GetUsername().IndexOf('\\') > 0)
            {
                string[] parts = dialog.GetUsername().Split(new char[] { '\\' });
                userName = parts[1];
                password = dialog.GetPassword();
                domain = parts[0];
            }
            else
            {
                userName = dialog.GetUsername();
                password = dialog.GetPassword();
                domain = null;
            }
            return true;
        }
        // Reached on cancel or close, so every out value is null.
        userName = null;
        password = null;
        domain = null;
        return false;
    }
}

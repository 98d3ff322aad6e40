/*
 * Shows a modal message dialog. The two shorter overloads pass null for the exception text and the
 * URL and call the full one. The full overload puts the description in the dialog, the exception
 * text in the detail, and the URL into the description only when exception text is also given.
 */
using System;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewer.Forms;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    public class MessageForm
    {
        public static void ShowMessage(Form parent, string messageDesciption, MessageType mt)
        {
            ShowMessage(parent, messageDesciption, null, mt);
        }

        public static void ShowMessage(Form parent, string messageDescription, string messageException, MessageType mt)
        {
            ShowMessage(parent, messageDescription, messageException, null, mt);
        }

        public static void ShowMessage(Form parent, string messageDescription, string messageException, string messageUrl, MessageType mt)
        {
            frmMessage frm = new frmMessage(mt);
            if (String.IsNullOrEmpty(messageException))
            {
                frm.MessageDescription = String.Format("{0}", messageDescription);
            }
            else if (String.IsNullOrEmpty(messageUrl))
            {
                frm.MessageDescription = String.Format("{0}", messageDescription);
                frm.MessageDetail = messageException;
            }
            else
            {
                // For example, description "Load failed" with URL u shows "Load failed", a line
                // break, then "Zdroj: u".
                frm.MessageDescription = String.Format("{0}\n{1}: {2}", messageDescription, "Zdroj", messageUrl);
                frm.MessageDetail = messageException;
            }
            // With a parent, the dialog is owned by that form. Without one, ShowDialog uses the
            // currently active window as owner.
            if (parent != null)
            {
                frm.ShowDialog(parent);
            }
            else
            {
                frm.ShowDialog();
            }
        }
    }
}

using System;
using System.Windows.Forms;


namespace Lorbenia.Beldebex.DViewerXades.Utils
{
	/// <summary>
	/// Typ zprávy
	/// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Informace
        /// </summary>
        Info = 0,
        /// <summary>
        /// Varování
        /// </summary>
        Warning = 1,
        /// <summary>
        /// Chyba
        /// </summary>
        Error = 2,
    }

    /// <summary>
    /// Static helpers that build a frmMessage of the given type and show it modally. The shorter
    /// overloads pass null for the missing exception text and source.
    /// </summary>
    public class MessageForm
    {
        /// <summary>
        /// MessageBox s oznámením
        /// </summary>
        /// <param name="messageDesciption">Popis chyby</param>
        /// <param name="mt">Typ zprávy</param>
        public static void ShowMessage(Form parent, string messageDesciption, MessageType mt)
        {
            ShowMessage(parent, messageDesciption, null, mt);
        }


        /// <summary>
        /// MessageBox s oznámením
        /// </summary>
        /// <param name="messageDescription">Popis chyby</param>
        /// <param name="messageException">Exception</param>
        /// <param name="mt">Typ zprávy</param>
        public static void ShowMessage(Form parent,
            string messageDescription, string messageException, MessageType mt)
        {
            ShowMessage(parent, messageDescription, messageException, null, mt);
        }


        /// <summary>
        /// MessageBox s oznámením
        /// </summary>
        /// <param name="messageDescription">Popis chyby</param>
        /// <param name="messageException">Exception</param>
        /// <param name="messageUrl">Url od vznikl</param>
        /// <param name="mt">Typ zprávy</param>
        public static void ShowMessage(Form parent,
            string messageDescription, string messageException, string messageUrl, MessageType mt)
        {
			Forms.frmMessage f = new Forms.frmMessage(mt);
            // The source URL is shown only together with exception text. A URL given with an empty
            // exception is ignored, and no detail is set.
            if (String.IsNullOrEmpty(messageException))
            {
				f.MessageDescription = String.Format("{0}", messageDescription);
            }
            else
            {
                if (String.IsNullOrEmpty(messageUrl))
                {
					f.MessageDescription = String.Format("{0}", messageDescription);
					f.MessageDetail = messageException;
                }
                else
                {
					// Example: description "X" and url "u" give "X", a newline, then "Zdroj: u".
					// The exception text goes to the detail part.
					f.MessageDescription = String.Format("{0}\nZdroj: {1}", messageDescription, messageUrl);
					f.MessageDetail = messageException;
                }
            }

            // MessageBox modálně k předanému formuláři
            if (parent != null)
            {
				// With a parent, the dialog is owned by that form and blocks it. Without one, it
				// is shown with no explicit owner.
				f.ShowDialog(parent);                
            }
            else
            {
				f.ShowDialog();
            }
        }
    }
}

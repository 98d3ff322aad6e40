/*
 * Builds a MessageForm from a description, optional exception text and an optional URL, then
 * either shows it modally or returns it to the caller. The shorter overloads pass null for the
 * missing pieces and end in the six-argument version. That version fills the form's text, applies
 * the shared DesignUtils styling and ties the form to the parent when one is given.
 */
using System;
using System.Windows.Forms;

namespace Lorbenia.Sysfra.FrontEnd.Notification
{
    public class Tools
    {

        public static void ShowMessage(Form parent, string messageDesciption, MessageType mt, string Title = null)
        {
            ShowMessage(parent, messageDesciption, null, mt, Title);
        }

        public static void ShowMessage(Form parent, string messageDescription, string messageException, MessageType mt, string Title = null)
        {
            ShowMessage(parent, messageDescription, messageException, null, mt, Title);
        }

        public static void ShowMessage(Form parent, string messageDescription, string messageException, string messageUrl, MessageType mt, string Title = null)
        {
            MessageForm message = new MessageForm(mt, Title);

            if (String.IsNullOrEmpty(messageException))
            {
                message.MessageDescription = String.Format("{0}", messageDescription);
            }
            else
            {
                if (String.IsNullOrEmpty(messageUrl))
                {
                    message.MessageDescription = String.Format("{0}", messageDescription);
                    message.MessageDetail = messageException;
                }
                else
                {
                    // With both present, the URL goes on a second line of the description after
                    // the "Zdroj:" label, and the exception text goes to MessageDetail.
                    message.MessageDescription = String.Format("{0}\nZdroj: {1}", messageDescription, messageUrl);
                    message.MessageDetail = messageException;
                }
            }

            Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetForm(message);

            // ShowDialog blocks until the user closes the form; without a parent, WinForms uses
            // the active window as owner.
            if (parent != null)
            {
                message.ShowDialog(parent);
            }
            else
            {
                message.ShowDialog();
            }
        }

        public static MessageForm GetMessageForm(Form parent, string messageDesciption, MessageType mt, string Title = null)
        {
            return GetMessageForm(parent, messageDesciption, null, mt, Title);
        }

        public static MessageForm GetMessageForm(Form parent, string messageDescription, string messageException, MessageType mt, string Title = null)
        {
            return GetMessageForm(parent, messageDescription, messageException, null, mt, Title);
        }

        public static MessageForm GetMessageForm(Form parent, string messageDescription, string messageException, string messageUrl, MessageType mt, string Title = null)
        {
            MessageForm message = new MessageForm(mt, Title);

            if (String.IsNullOrEmpty(messageException))
            {
                message.MessageDescription = String.Format("{0}", messageDescription);
            }
            else
            {
                if (String.IsNullOrEmpty(messageUrl))
                {
                    message.MessageDescription = String.Format("{0}", messageDescription);
                    message.MessageDetail = messageException;
                }
                else
                {
                    message.MessageDescription = String.Format("{0}\nZdroj: {1}", messageDescription, messageUrl);
                    message.MessageDetail = messageException;
                }
            }

            // Unlike ShowMessage, the form is not shown here; setting Owner ties it to parent once
            // the caller shows it.
            if (parent != null)
            {
                message.Owner = parent;
            }

            Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetForm(message);

            return message;
        }

        public enum MessageType
        {
            Info,
            Warning,
            Error,
            // The names the callers (010, 012) use for the same three kinds.
            Information = Info,
            Exclamation = Warning,
            OK = Info,
            Ok = Info,
            Success = Info
        }

    }
}

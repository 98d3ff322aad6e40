using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.UserControls
{
    /// <summary>
    /// The web browser of the preview. Where the runtime has no browser engine (Mono), a page set
    /// through DocumentText is shown as its text in a read-only text box that lies over the
    /// browser and is shown and hidden with it.
    /// </summary>
    public class DocumentBrowser : WebBrowser
    {
        private static readonly bool NoEngine = Type.GetType("Mono.Runtime") != null;
        private TextBox pageText;

        public new string DocumentText
        {
            get { return pageText != null ? pageText.Text : base.DocumentText; }
            set
            {
                base.DocumentText = value;
                if (NoEngine && Parent != null)
                {
                    if (pageText == null)
                    {
                        pageText = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = Dock, BackColor = System.Drawing.Color.White, Visible = Visible };
                        Parent.Controls.Add(pageText);
                        pageText.BringToFront();
                    }
                    pageText.Text = ToText(value);
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (pageText != null)
            {
                pageText.Visible = Visible;
                pageText.BringToFront();
            }
        }

        private static string ToText(string html)
        {
            string text = Regex.Replace(html ?? string.Empty, @"<(script|style|head)\b.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|tr|li|h\d)>", Environment.NewLine, RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty)).Trim();
        }
    }
}

using System;
using System.Text.RegularExpressions;

namespace Lorbenia.Kep.DSigner.Utils
{
    /// <summary>
    /// Struktura pre drzanie tagov pre HTML parser.
    /// </summary>
    internal class HtmlTag
    {
        public string Name;
    }

    /// <summary>
    /// Jednoduchy HTML parser: postupne vyhladava otvaracie tagy v texte.
    /// </summary>
    internal class HtmlParser
    {
        private string html;
        private int pos;

        public HtmlParser(string html)
        {
            this.html = html ?? "";
        }

        /// <summary>
        /// Finds the next opening tag with the given name, ignoring case. End tags and comments
        /// are skipped, and quoted attribute values are stepped over.
        /// </summary>
        public bool ParseNext(string name, out HtmlTag tag)
        {
            tag = null;
            while ((pos = html.IndexOf('<', pos)) >= 0)
            {
                pos++;
                if (string.CompareOrdinal(html, pos, "!--", 0, 3) == 0)
                {
                    int end = html.IndexOf("-->", pos, StringComparison.Ordinal);
                    pos = end < 0 ? html.Length : end + 3;
                    continue;
                }
                int nameStart = pos;
                while (pos < html.Length && (char.IsLetterOrDigit(html[pos]) || html[pos] == ':' || html[pos] == '-'))
                {
                    pos++;
                }
                string tagName = html.Substring(nameStart, pos - nameStart);
                // Skip to the end of the tag, stepping over quoted attribute values.
                for (char quote = '\0'; pos < html.Length; pos++)
                {
                    char c = html[pos];
                    if (quote != '\0') { if (c == quote) quote = '\0'; }
                    else if (c == '"' || c == '\'') quote = c;
                    else if (c == '>') break;
                }
                if (tagName.Length > 0 && string.Equals(tagName, name, StringComparison.OrdinalIgnoreCase))
                {
                    tag = new HtmlTag();
                    tag.Name = tagName;
                    return true;
                }
            }
            pos = html.Length;
            return false;
        }

        /// <summary>
        /// True when the text has an event handler attribute (on...=) or a javascript: link in a tag.
        /// </summary>
        public static bool HasActiveContent(string html)
        {
            return Regex.IsMatch(html, @"<[a-zA-Z][^>]*\son[a-zA-Z]+\s*=", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(html, @"<[a-zA-Z][^>]*=\s*[""']?\s*javascript\s*:", RegexOptions.IgnoreCase);
        }
    }
}
